/*
 * Holds one summon skill's configuration read from JSON, including the id of the skill for its
 * next level.
 */
using LitJson;

public class SSummonSkillDefaultData : VOData
{
    public int Summonskillid;
    public string Summonskillname;
    public int Lanchtype;
    public int Level;
    public int Levelgold;
    public int Levelexp;
    public int Outputexp;
    public int Kind;
    public int Rank;
    public string Desc;
    public int Nextskillid;
    public string IconName;

    public SSummonSkillDefaultData()
    {
    }

    /// <summary>
    /// Reads fields without a null check and returns true once every field has parsed; Lanchtype is
    /// not read and keeps its default.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        this.Summonskillid = int.Parse(data["summonskillid"].ToString());
        this.Summonskillname = data["summonskillname"].ToString();
        this.Level = int.Parse(data["level"].ToString());
        this.Levelgold = int.Parse(data["levelgold"].ToString());
        this.Levelexp = int.Parse(data["levelexp"].ToString());
        this.Outputexp = int.Parse(data["outputexp"].ToString());
        this.Kind = int.Parse(data["kind"].ToString());
        this.Rank = int.Parse(data["rank"].ToString());
        this.Desc = data["desc"].ToString();
        // Concatenating with an empty string yields the value's text, which must parse as an
        // integer id.
        this.Nextskillid = int.Parse(data["nextskillid"] + "");
        this.IconName = data["iconname"].ToString();
        return true;
    }
}
