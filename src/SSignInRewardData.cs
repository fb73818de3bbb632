/*
 * Parses the daily sign-in response and provides reward parsing shared with other callers.
 * SignInRewardData reads the current day, parses today's reward through RewardUtils.parseReWard
 * into parallel rewardList and typeList, and reads the full schedule as RewardList objects of
 * SRewardData. RewardUtils.AddRewardToUserData then takes such a rewardList and applies each
 * object to the player held by PlayerController, picking the update method by runtime type.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RewardList
{
    public List<SRewardData> rewardinfos = new List<SRewardData>();
    public RewardList()
    {
    }

    public int day { get; set; }

    /// <summary>
    /// rewardid, typeid and num use LitJson's explicit int cast, which needs the value to hold a
    /// JSON integer, while type goes through int.Parse of its text. A non-array value adds nothing,
    /// and entries append to rewardinfos, so repeated calls accumulate.
    /// </summary>
    public void InitRewardinfos(LitJson.JsonData data)
    {
        if (data.IsArray)
        {
            for (int i = 0; i < data.Count; ++i)
            {
                SRewardData reward = new SRewardData();
                reward.rewardID = (int)data[i]["rewardid"];
                reward.rewardType =((SItemType)int.Parse(data[i]["type"].ToString()));
                reward.typeID = (int)data[i]["typeid"];
                reward.num = (int)data[i]["num"];
                rewardinfos.Add(reward);
            }
        }
        
    }
}

public class SignInRewardData : VOData
{
    public Dictionary<int,RewardList> RewardDic = new Dictionary<int, RewardList>();
    /// <summary>
    /// received and currDay are set only by InitFromJson and read through GetReceived and
    /// GetCurrDay.
    /// </summary>
    private bool received = false;
    private int currDay;
    public List<object> rewardList;
    public List<SItemType> typeList;
    public SignInRewardData()
    {
    }

    public bool GetReceived()
    {
        return received;
    }

    public int GetCurrDay()
    {
        return currDay;
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        // current is required; it is logged first and then parsed as the day number.
        UnityEngine.Debug.Log("the currday is: " + data["current"].ToString());
        currDay = int.Parse(data["current"].ToString());

        rewardList = new List<object>();
        typeList = new List<SItemType>();

        LitJson.JsonData temprewarddata = data["currReward"];
        // A null currReward means today's reward has already been taken: received becomes true,
        // and rewardList and typeList stay empty.
        if (temprewarddata != null)
        {
            RewardUtils.parseReWard(temprewarddata, rewardList, typeList);
            received = false;
        }
        else
        {
            UnityEngine.Debug.Log("已领过奖励了");
            received = true;
        }

        
        LitJson.JsonData temprewardData = data["rewardlist"];

        // rewardlist is required and walked by Count; each element needs day and rewardinfos.
        for (int i = 0; i < temprewardData.Count; i++)
        {
            RewardList Reward = new RewardList();
            Reward.day = int.Parse(temprewardData[i]["day"].ToString());
            int temp = temprewardData[i]["rewardinfos"].Count;

            LitJson.JsonData temprewardinfo = temprewardData[i]["rewardinfos"];
            Reward.InitRewardinfos(temprewardinfo);
            // Keyed by position in rewardlist, not by day, so an entry with day 1 at the front is
            // stored under key 0. RewardDic.Add throws on a key already present, so a second
            // InitFromJson on the same instance fails here.
            RewardDic.Add(i, Reward);
        }

        return true;
    }
}

public class RewardUtils
{
    /// <summary>
    /// Appends to the caller's lists and keeps rewardList[i] and typeList[i] in step. When typeList
    /// is omitted or null, a local list is used and its types are discarded, so the caller gets
    /// only the reward objects. Unlike SSectionRewardData.InitFromJson, it reads neither freecash
    /// nor dungeoncoins, and npcskill entries come after cash.
    /// </summary>
    public static void parseReWard(LitJson.JsonData currReward, List<object> rewardList, List<SItemType> typeList = null)
    {
        if (typeList == null)
        {
            typeList = new List<SItemType>();
        }


        if (currReward.Keys.Contains("coins"))
        {
            int tempcoins = int.Parse(currReward["coins"].ToString());
            typeList.Add(SItemType.COIN);
            rewardList.Add(tempcoins);
        }

        if (currReward.Keys.Contains("card"))
        {
            LitJson.JsonData cardArr = currReward["card"];
            int length = cardArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserCardData userCard = new SUserCardData();
                userCard.InitFromJson(cardArr[i]);
                typeList.Add(SItemType.CARD);
                rewardList.Add(userCard);
            }
        }

        if (currReward.Keys.Contains("equipment"))
        {
            LitJson.JsonData equimentArr = currReward["equipment"];
            int length = equimentArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserCardEquipData userEquipment = new SUserCardEquipData();
                userEquipment.InitFromJson(equimentArr[i]);
                typeList.Add(SItemType.EQUIPMENT);
                rewardList.Add(userEquipment);
            }
        }


        if (currReward.Keys.Contains("chip"))
        {
            LitJson.JsonData chipArr = currReward["chip"];
            int length = chipArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserChipData chipData = new SUserChipData();
                chipData.InitFromJson(chipArr[i]);
                typeList.Add(SItemType.CHIP);
                rewardList.Add(chipData);
            }
        }

        if (currReward.Keys.Contains("exp"))
        {
            int tempexp = int.Parse(currReward["exp"].ToString());
            typeList.Add(SItemType.EXP);
            rewardList.Add(tempexp);
        }
        if (currReward.Keys.Contains("ticket"))
        {
            int tempticket = int.Parse(currReward["ticket"].ToString());
            typeList.Add(SItemType.TICKET);
            rewardList.Add(tempticket);
        }

        if (currReward.Keys.Contains("cardticket"))
        {
            int tempcardticket = int.Parse(currReward["cardticket"].ToString());
            typeList.Add(SItemType.CARD_TICKET);
            rewardList.Add(tempcardticket);
        }

        if (currReward.Keys.Contains("energy"))
        {
            int tempenergy = int.Parse(currReward["energy"].ToString());
            typeList.Add(SItemType.ACTION_POINT);
            rewardList.Add(tempenergy);
        }

        if (currReward.Keys.Contains("cash"))
        {
            int tempcash = int.Parse(currReward["cash"].ToString());
            typeList.Add(SItemType.CASH);
            rewardList.Add(tempcash);
        }

        if (currReward.Keys.Contains("npcskill"))
        {
            LitJson.JsonData npcSkillArr = currReward["npcskill"];
            int length = npcSkillArr.Count;
            for (int i = 0; i < length; i++)
            {
                SUserNPCSkillData skillData = new SUserNPCSkillData();
                skillData.InitFromJson(npcSkillArr[i]);
                typeList.Add(SItemType.NPC_SKILL);
                rewardList.Add(skillData);
            }
        }
        if (currReward.Keys.Contains("prop"))
        {
            LitJson.JsonData gameitemArr = currReward["prop"];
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
    }

    // 把奖励添加到本地数据缓存中
    public static void AddRewardToUserData(List<object> rewards)
    {
        // Objects of any other type, including the int amounts that parseReWard adds for
        // currencies, fall to the empty else branch, so those amounts are not applied here.
        foreach (object data in rewards)
        {
            if (data is SUserCardData)
            {
                PlayerController.GetInstance().GetSplayer().AddUserCard(data as SUserCardData);
            }
            else if (data is SUserCardEquipData)
            {
                PlayerController.GetInstance().GetSplayer().ModifyUserEquip(data as SUserCardEquipData);
            }
            else if (data is SUserChipData)
            {
                SUserChipData chipData = data as SUserChipData;
                // Chips are applied only when their template's Chiptype is 1 or 2; chips of any
                // other type are left out.
                SChipDefaultData defaultChipData = DefaultDataManager.Instance.GetDefaultChip(chipData.chipID);
                // 添加卡片碎片
                if (defaultChipData.Chiptype == 1 || defaultChipData.Chiptype == 2)
                {
                    PlayerController.GetInstance().GetSplayer().ModifyUserChip(data as SUserChipData);
                }
            }
            else if (data is SUserGameItemData)
            {
                PlayerController.GetInstance().GetSplayer().ModifyGameItem(data as SUserGameItemData);
            }
            else
            {
            }
        }
    }
}
