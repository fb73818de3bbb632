/*
 * Holds one summon's configuration, read from JSON fields into public values, with level-up gold
 * costs read into an array that accepts two JSON shapes.
 */
using LitJson;

public class SSummonDefaultData : VOData
{
    public int SummonID;
    public string SummonName;
    public int Kind;
    public int Round;
    public int Star;
    public int BaseAtk;
    public int AtkGrow;
    public int BaseHp;
    public int HpGrow;
    public int HPConvert;
    public int BaseSkillID;
    public int[] LvUpByGold;
    public int Level;
    public int MaxLevel;
    public int MaxUnlockSkillSlot;
    public int[] RandomSkillRate;
    public int Target;
    public string SummonDes;

    public SSummonDefaultData()
    {
    }

    /// <summary>
    /// Accepts either a JSON array or an object keyed "1" to "n"; for example, {"1":100,"2":250}
    /// and [100,250] both give [100,250]. Null gives an empty array.
    /// </summary>
    private int[] GetIntArrayFromJsonData(JsonData data)
    {
        if (data != null)
        {
            if (!data.IsArray)
            {
                int[] array = new int[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    // Object keys must run without gaps from "1", because each index i is looked
                    // up as key i+1.
                    array[i] = int.Parse(data[(i + 1) + ""].ToString());
                }
                return array;
            }
            else
            {
                int[] array = new int[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    array[i] = int.Parse(data[i] + "");
                }
                return array;
            }
        }
        return new int[] { };
    }
    /// <summary>
    /// Returns false for null data and leaves every field at its default. Level,
    /// MaxUnlockSkillSlot, RandomSkillRate and Target are not read here, so they keep their
    /// defaults. Every other numeric field must be integer text, or int.Parse throws.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;
        if (data != null)
        {
            this.SummonID = int.Parse(data["summonid"].ToString());
            this.SummonName = data["summonname"].ToString();
            this.Kind = int.Parse(data["kind"].ToString());
            this.Round = int.Parse(data["round"].ToString());
            this.Star = int.Parse(data["star"].ToString());
            this.BaseAtk = int.Parse(data["baseatk"].ToString());
            this.AtkGrow = int.Parse(data["atkgrowup"].ToString());
            this.BaseHp = int.Parse(data["basehp"].ToString());
            this.HpGrow = int.Parse(data["hpgrowup"].ToString()); ;
            this.HPConvert = int.Parse(data["hpconvert"].ToString()); ;
            this.BaseSkillID = int.Parse(data["baseskill"].ToString());
            this.SummonDes = data["desc"].ToString();
            this.LvUpByGold = GetIntArrayFromJsonData(data["levelgold"]);
            this.MaxLevel = int.Parse(data["maxlevel"].ToString());
            ret = true;
        }
        return ret;
    }
}
