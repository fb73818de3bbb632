/*
 * Parses one challenge type's id, text fields, weekday numbers and rewards, and collects the
 * sections attached to it. InitFromJson resets sectionList to empty, so it must run before
 * AddSection or earlier sections are lost.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SChallengeTypeDefaultData : VOData
{
    public int typeID;

    public List<int> weekday;

    public string desc;

    public string opentime;

    public string name;

    public List<SRewardData> rewardList;

    public List<SChallengeSectionDefaultData> sectionList;

    public override bool InitFromJson(JsonData data)
    {
        this.typeID = int.Parse(data["specialtype"].ToString());

        this.desc = data["desc"].ToString();
        this.opentime = data["opentime"].ToString();
        this.name = data["name"].ToString();


        this.weekday = new List<int>();
        JsonData wkdj = data["weekday"];
        int count = wkdj.Count;
        for (int i = 0; i < count; i++)
        {
            this.weekday.Add(int.Parse(wkdj[i].ToString()));
        }

        this.rewardList = new List<SRewardData>();
        JsonData rwdj = data["rewards"];
        // rewards is an object; its keys are ignored and each value becomes one SRewardData.
        foreach (string key in rwdj.Keys)
        {
            JsonData rj = rwdj[key];
            SRewardData retValue = new SRewardData();
            retValue.InitFromJson(rj);
            rewardList.Add(retValue);
        }

        this.sectionList = new List<SChallengeSectionDefaultData>();

        return true;
    }

    /// <summary>
    /// Creates the list if parsing has not run yet, and uses List.Contains so the same section is
    /// not added twice.
    /// </summary>
    public void AddSection(SChallengeSectionDefaultData section)
    {
        if (sectionList == null)
        {
            sectionList = new List<SChallengeSectionDefaultData>();
        }

        if (!sectionList.Contains(section))
        {
            this.sectionList.Add(section);
        }
    }
}
