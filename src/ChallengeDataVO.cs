/*
 * Parses challenge JSON into value objects: SChallengeSectionDefaultData holds one challenge
 * section's config and its reward list, SChallengeData holds a count plus cooldown entries keyed
 * by type, and SChallengeTypeData parses each of those entries. Every number goes through
 * int.Parse on the value's text, so a missing key or non-numeric text throws instead of returning
 * false.
 */
using System.Collections.Generic;
using LitJson;


public class SChallengeSectionDefaultData: VOData
{
    public int challengeID;
    public int npcID;
    public int energy;
    public string level;
    public int difficulty;
    public int type;
    public int minLevel;
    public int maxLevel;
    public List<SRewardData> rewardList;

    public override bool InitFromJson(JsonData data)
    {
        challengeID = int.Parse(data["specialid"].ToString());
        npcID = int.Parse(data["npcid"].ToString());
        energy = int.Parse(data["energy"].ToString());
        // level is kept as raw text, unlike the other fields, so no numeric format is enforced on
        // it.
        level = data["level"].ToString();
        difficulty = int.Parse(data["difficulty"].ToString());
        type = int.Parse(data["type"].ToString());
        minLevel = int.Parse(data["minlevel"].ToString());
        maxLevel = int.Parse(data["maxlevel"].ToString());

        rewardList = new List<SRewardData>();
        JsonData dataRewardList = data["rewards"];
        // rewards is read as a JSON object; its keys are ignored and only each value is parsed
        // into an SRewardData.
        foreach (string key in dataRewardList.Keys)
        {
            JsonData dataReward = dataRewardList[key];
            SRewardData vData = new SRewardData();
            vData.InitFromJson(dataReward);
            rewardList.Add(vData);
        }
        return true;
    }
}


public class SChallengeData:VOData
{
    public int count;
    public Dictionary<int, SChallengeTypeData> typeDic;

    public override bool InitFromJson(JsonData data)
    {
        count = int.Parse(data["count"].ToString());
        typeDic = new Dictionary<int, SChallengeTypeData>();

        JsonData typeData = data["cds"];

        int len = typeData.Count;
        for (int i = 0; i < len; i++)
        {
            JsonData oneTypeData = typeData[i];
            SChallengeTypeData vData = new SChallengeTypeData();
            vData.InitFromJson(oneTypeData);
            int type = vData.typeID;
            // A later entry with the same type replaces the earlier one, so typeDic holds one
            // entry per type; with two type 2 entries, the second one's cd wins.
            if(typeDic.ContainsKey(type)==true){
                typeDic[type]=vData;
            }else{
                typeDic.Add(type, vData);
            }
        }

        return true;
    }
}

public class SChallengeTypeData : VOData
{
    public int typeID;
    public int cd;
    public int remainTime;
    public int isOpen;

    /// <summary>
    /// remainTime starts at the cooldown; the challenge top page's timer lowers it from there.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        typeID = int.Parse(data["type"].ToString());
        cd = int.Parse(data["cd"].ToString());
        remainTime = cd;
        isOpen = int.Parse(data["isOpen"].ToString());

        return true;
    }
}
