/*
 * Describes rewards in two shapes. SRewardData is one typed entry holding an item type, a type id
 * and a count. SSectionRewardData is a mixed collection parsed from a response object that has one
 * key per reward kind. Item names come from DefaultDataManager template lookups, and currency
 * labels come from ConfigStrings. GetRewardDisplayString is a static helper that formats an
 * SRewardData differently from SRewardData's own ToString.
 */
using System.Collections.Generic;

/// <summary>
/// rewardid is optional, while type, typeid and num are read unconditionally. The numeric type is
/// cast straight to SItemType, so an unknown number still casts and later reaches the default
/// branch of ToString.
/// </summary>
public class SRewardData : VOData
{

    public int rewardID;
    public SItemType rewardType;
    public int typeID;
    public int num;
    public SRewardData()
    {
    }
    public override bool InitFromJson(LitJson.JsonData data)
    {
        if (data.Keys.Contains("rewardid"))
        {
            this.rewardID = int.Parse(data["rewardid"].ToString());
        }
        this.rewardType = ((SItemType)int.Parse(data["type"].ToString()));
        this.typeID = int.Parse(data["typeid"].ToString());
        this.num = int.Parse(data["num"].ToString());


        return true;
    }
    /// <summary>
    /// Builds the name from the item kind and always appends two spaces, an x and num; for example,
    /// COIN with num 50 gives the coin label followed by "  x50". Named kinds look up their
    /// template by typeID. SUMMON_SKILL leaves the name empty, so only "  x" and the count remain,
    /// and kinds without a case use the default label.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        switch (rewardType)
        {
            case SItemType.COIN:
                str = ConfigStrings.REWARDTYPE_COIN;
                break;
            case SItemType.CARD:
                SNewCardDefaultData newCardData = DefaultDataManager.Instance.GetNewDefaultCard(typeID);
                str = newCardData.CardName;
                break;
            case SItemType.EQUIPMENT:
                SCardEquipDefaultData equipData = DefaultDataManager.Instance.GetDefaultCardEquip(typeID);
                str = equipData.EquipmentName;
                break;
            case SItemType.NPC_SKILL:
                SDefaultNPCSkillData skillData = DefaultDataManager.Instance.GetDefaultNPCSkill(typeID);
                str = skillData.npcSkillName;
                break;
            case SItemType.SUMMON_SKILL:
                break;
            case SItemType.CHIP:
                SChipDefaultData chipData = DefaultDataManager.Instance.GetDefaultChip(typeID);
                str = chipData.Chipname;
                break;
            case SItemType.EXP:
                str = ConfigStrings.REWARDTYPE_EXP;
                break;
            case SItemType.TICKET:
                str = ConfigStrings.REWARDTYPE_TICKET;
                break;
            case SItemType.CARD_TICKET:
                str = ConfigStrings.REWARDTYPE_CARDTICKET;
                break;
            case SItemType.ACTION_POINT:
                str = ConfigStrings.REWARDTYPE_ACTION_POINT;
                break;
            case SItemType.CASH:
                str = ConfigStrings.REWARDTYPE_CASH;
                break;
            case SItemType.DUNGEON_ICON:
                str = ConfigStrings.REWARDTYPE_DUNGEON_COIN;
                break;
            case SItemType.SKILL_BOOK:
                SGameItemDefaultData itemData = DefaultDataManager.Instance.GetGameItemDefaultData(typeID);
                str = itemData.itemName;
                break;
            default: str = "未知"; break;
        }
        str = str + "  x" + num;
        return str;
    }
}

public class SSectionRewardData : VOData
{
    /// <summary>
    /// rewardList and typeList are parallel: rewardList[i] holds either an int amount or a user
    /// data object, and typeList[i] names its SItemType, so both must be read by the same index.
    /// </summary>
    public List<object> rewardList;
    public List<SItemType> typeList;
    public SSectionRewardData()
    {
    }

    /// <summary>
    /// Each call replaces both lists. Entries are appended in this fixed key order, not in the
    /// order the keys appear in the JSON.
    /// </summary>
    public override bool InitFromJson(LitJson.JsonData data)
    {
        rewardList = new List<object>();
        typeList = new List<SItemType>();

        if (data.Keys.Contains("coins"))
        {
            int tempcoins = int.Parse(data["coins"].ToString());
            typeList.Add(SItemType.COIN);
            rewardList.Add(tempcoins);
        }

        if (data.Keys.Contains("card"))
        {
            LitJson.JsonData cardArr = data["card"];
            int length = cardArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserCardData userCard = new SUserCardData();
                // The return value of each element's InitFromJson is not used here or in the loops
                // below, so every array element becomes one entry.
                userCard.InitFromJson(cardArr[i]);
                typeList.Add(SItemType.CARD);
                rewardList.Add(userCard);
            }
        }

        if (data.Keys.Contains("equipment"))
        {
            LitJson.JsonData equimentArr = data["equipment"];
            int length = equimentArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserCardEquipData userEquipment = new SUserCardEquipData();
                userEquipment.InitFromJson(equimentArr[i]);
                typeList.Add(SItemType.EQUIPMENT);
                rewardList.Add(userEquipment);
            }
        }

        // npcskill elements go through SUserNPCSkillData, which reads usernpcskillid, uid,
        // npcskillid and level without presence checks.
        if (data.Keys.Contains("npcskill"))
        {
            LitJson.JsonData npcSkillArr = data["npcskill"];
            int length = npcSkillArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserNPCSkillData skillData = new SUserNPCSkillData();
                skillData.InitFromJson(npcSkillArr[i]);
                typeList.Add(SItemType.NPC_SKILL);
                rewardList.Add(skillData);
            }
        }

        if (data.Keys.Contains("chip"))
        {
            LitJson.JsonData chipArr = data["chip"];
            int length = chipArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserChipData chipData = new SUserChipData();
                chipData.InitFromJson(chipArr[i]);
                typeList.Add(SItemType.CHIP);
                rewardList.Add(chipData);
            }
        }
        if (data.Keys.Contains("exp"))
        {
            int tempexp = int.Parse(data["exp"].ToString());
            typeList.Add(SItemType.EXP);
            rewardList.Add(tempexp);
        }
        if (data.Keys.Contains("ticket"))
        {
            int tempticket = int.Parse(data["ticket"].ToString());
            typeList.Add(SItemType.TICKET);
            rewardList.Add(tempticket);
        }

        if (data.Keys.Contains("cardticket"))
        {
            int tempcardticket = int.Parse(data["cardticket"].ToString());
            typeList.Add(SItemType.CARD_TICKET);
            rewardList.Add(tempcardticket);
        }

        if (data.Keys.Contains("energy"))
        {
            int tempenergy = int.Parse(data["energy"].ToString());
            typeList.Add(SItemType.ACTION_POINT);
            rewardList.Add(tempenergy);
        }

        if (data.Keys.Contains("cash"))
        {
            int tempcash = int.Parse(data["cash"].ToString());
            typeList.Add(SItemType.CASH);
            rewardList.Add(tempcash);
        }

        // cash and freecash both map to SItemType.CASH and are not summed. For example, cash 100
        // with freecash 20 yields two entries, (CASH, 100) and (CASH, 20).
        if (data.Keys.Contains("freecash"))
        {
            int tempfreecash = int.Parse(data["freecash"].ToString());
            typeList.Add(SItemType.CASH);
            rewardList.Add(tempfreecash);
        }

        // This key is tested with data.Contains rather than Keys.Contains; both check whether the
        // key is present.
        if(data.Contains("dungeoncoins"))
        {
            int tempcoins = int.Parse(data["dungeoncoins"].ToString());
            typeList.Add(SItemType.DUNGEON_ICON);
            rewardList.Add(tempcoins);
        }

        // prop items are typed as SKILL_BOOK. Unlike the other arrays, a non-array prop value is
        // skipped instead of being iterated.
        if (data.Keys.Contains("prop"))
        {
            LitJson.JsonData gameitemArr = data["prop"];
            if (gameitemArr.IsArray)
            {
                int length = gameitemArr.Count;
                for (int i = 0; i < length; i++)
                {
                    SUserGameItemData gameitemData = new SUserGameItemData();
                    gameitemData.InitFromJson(gameitemArr[i]);
                    typeList.Add(SItemType.SKILL_BOOK);
                    rewardList.Add(gameitemData);
                }
            }
        }


        return true;
    }

    /// <summary>
    /// Unlike ToString, the count is shown as "*num", and for named items only when num is above 1:
    /// a CARD with num 1 gives just the card name, and with num 3 the name followed by "*3". A null
    /// reward returns null, a missing template leaves the text empty, and kinds with no case here,
    /// such as EQUIPMENT or NPC_SKILL, return an empty string.
    /// </summary>
    public static string GetRewardDisplayString(SRewardData reward)
    {
        if (reward == null)
        {
            return null;
        }
        string str = string.Empty;
        switch (reward.rewardType)
        {
            case SItemType.COIN:
                str = ConfigStrings.REWARDTYPE_COIN + "*" + reward.num;
                break;
            case SItemType.CARD:
                SNewCardDefaultData newCardData = DefaultDataManager.Instance.GetNewDefaultCard(reward.typeID);
                if (newCardData != null)
                {
                    str = newCardData.CardName;
                    if (reward.num > 1)
                    {
                        str = str + "*" + reward.num;
                    }
                }
                break;
            case SItemType.SUMMON:
                SSummonDefaultData summonData = DefaultDataManager.Instance.GetDefaultSummon(reward.typeID);
                if (summonData != null)
                {
                    str = summonData.SummonName;
                    if (reward.num > 1)
                    {
                        str = str + "*" + reward.num;
                    }
                }
                break;
            case SItemType.SUMMON_SKILL:
                SSummonSkillDefaultData summonSkillData = DefaultDataManager.Instance.GetDefaultSummonSkill(reward.typeID);
                if (summonSkillData != null)
                {
                    str = summonSkillData.Summonskillname;
                    if (reward.num > 1)
                    {
                        str = str + "*" + reward.num;
                    }
                }
                break;
            case SItemType.CHIP:
                SChipDefaultData chipData = DefaultDataManager.Instance.GetDefaultChip(reward.typeID);
                if (chipData != null)
                {
                    str = chipData.Chipname;
                    if (reward.num > 1)
                    {
                        str = str + "*" + reward.num;
                    }
                }
                break;
            case SItemType.EXP:
                str = ConfigStrings.REWARDTYPE_EXP + "*" + reward.num;
                break;
            case SItemType.TICKET:
                str = ConfigStrings.REWARDTYPE_TICKET + "*" + reward.num;
                break;
            case SItemType.CARD_TICKET:
                str = ConfigStrings.REWARDTYPE_CARDTICKET + "*" + reward.num;
                break;
            case SItemType.ACTION_POINT:
                str = ConfigStrings.REWARDTYPE_ACTION_POINT + "*" + reward.num;
                break;
            case SItemType.CASH:
                str = ConfigStrings.REWARDTYPE_CASH + "*" + reward.num;
                break;
        }

        return str;
    }
}
