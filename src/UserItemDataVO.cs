/*
 * Parses static item config, the player's item counts and static monster card config from JSON
 * into value objects. Each parser returns false for null input and otherwise expects its required
 * keys, throwing on missing or non-numeric values.
 */
using LitJson;

/// <summary>
/// 道具段数据
/// </summary>
public class SGameItemDefaultData : VOData
{
    public int itemID;
    public string itemIcon;
    public string itemName;
    public string itemDes;
    //道具能携带的最大数量
    public int itemmaxUp;

    public override bool InitFromJson(JsonData data)
    {
        if (data == null)
        {
            return false;
        }

        // Item keys use the prop prefix; itemmaxUp is read from maxup.
        this.itemID = int.Parse(data["propid"].ToString());
        this.itemIcon = data["propicon"].ToString();
        this.itemName = data["propname"].ToString();
        this.itemDes = data["propdesc"].ToString();
        this.itemmaxUp = int.Parse(data["maxup"].ToString());
        return true;
    }
}

/// <summary>
/// 玩家道具信息段
/// </summary>
public class SUserGameItemData : VOData
{
    //道具id
    public int itemID;
    //数量
    public int itemNum;

    public override bool InitFromJson(JsonData data)
    {
        if (data == null)
        {
            return false;
        }
        // Uses the same propid key as SGameItemDefaultData, so the two can be matched by itemID.
        this.itemID = int.Parse(data["propid"].ToString());
        this.itemNum = int.Parse(data["num"].ToString());
        return true;
    }
}


/// <summary>
/// 卡牌怪物数据段
/// </summary>
public class SMonsterDefaultData : VOData
{
    //怪物ID
    public int monsterID;
    //怪物名字
    public string monsterName;
    //怪物攻击
    public int monsterAtk;
    //怪物体力
    public int monsterHp;
    //怪物对应的卡牌ID
    public int monsterCardID;
    //怪物的技能列表
    public int[] monsterCardSkill;
    //怪物的初始位
    public int monsterPos;
    public int monsterTarget;
    //怪物的圆位数字
    public int monsterWait;
    /// <summary>
    /// 怪物的品质
    /// </summary>
    public int quality;
    //怪物的简介
    public string monsterDes;
    //怪物的种族
    public int monsterRace;
    //怪物的星级
    public int monsterStar;
    //怪物品质
    public int monsterQuality;
    public override bool InitFromJson(JsonData data)
    {

        bool flag = false;
        if (data == null)
        {
            return flag;
        }
        this.monsterID = int.Parse(data["monsterid"].ToString());
        this.monsterName = data["monstername"].ToString();
        this.monsterAtk = int.Parse(data["atk"].ToString());
        this.monsterHp = int.Parse(data["hp"].ToString());
        this.monsterCardID = int.Parse(data["cardid"].ToString());

        JsonData skillData = data["skill"];
        // A null or non-array skill value leaves monsterCardSkill null rather than empty.
        if (skillData != null && skillData.IsArray)
        {
            this.monsterCardSkill = new int[skillData.Count];
            for (int i = 0; i < skillData.Count; i++)
            {
                // The explicit JsonData-to-int conversion needs integer elements; a string such as
                // "5" throws InvalidCastException, unlike the int.Parse used for the other fields.
                this.monsterCardSkill[i] = (int)skillData[i];
            }
        }
        // quality is optional. When it is present, it is written to both quality and
        // monsterQuality, so the two match after the parse; without it, both keep their prior
        // values.
        if (data.Contains("quality")) {
            this.quality = int.Parse(data["quality"].ToString());
        }
        this.monsterPos = int.Parse(data["position"].ToString());
        this.monsterTarget = int.Parse(data["target"].ToString());
        this.monsterWait = int.Parse(data["wait"].ToString());
        // desc is required here, unlike in PlayerCardData, where it is optional.
        this.monsterDes = data["desc"].ToString();
        this.monsterRace = int.Parse(data["race"].ToString());
        this.monsterStar = int.Parse(data["star"].ToString());
        if (data.Keys.Contains("quality")) {
            this.monsterQuality = int.Parse(data["quality"].ToString());
        }
        flag = true;
        return flag;
    }
}
