/*
 * Parses one card pack: its id, the user cards keyed by UserCardID, and an optional NPC skill.
 * Input lacking any of packid, usercards or npcskill returns false without parsing anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class SCardPackData : VOData
{
    public int PackID;

    public Dictionary<int, SUserCardData> userCardDataDic = new Dictionary<int, SUserCardData>();

    public SUserNPCSkillData userSkillData;

    public SCardPackData()
    {

    }

    /// <summary>
    /// Builds a fresh list on each access, so changing it does not change the dictionary; the order
    /// follows dictionary enumeration.
    /// </summary>
    public List<SUserCardData> UserCardDataList
    {
        get
        {
            List<SUserCardData> retList = new List<SUserCardData>();
            foreach (SUserCardData card in this.userCardDataDic.Values)
            {
                retList.Add(card);
            }
            return retList;
        }
    }

    public override bool InitFromJson(JsonData data)
    {
        bool retValue = false;

        if (data != null
                && data.Keys.Contains("packid")
                && data.Keys.Contains("usercards")
                && data.Keys.Contains("npcskill"))
        {
            this.PackID = int.Parse(data["packid"].ToString());

            JsonData tempJsonList = data["usercards"];
            if (tempJsonList != null && tempJsonList.IsArray)
            {
                for (int i = 0; i < tempJsonList.Count; i++)
                {
                    SUserCardData ScardData = new SUserCardData();
                    ScardData.InitFromJson(tempJsonList[i]);
                    // A duplicate UserCardID makes Add throw. A non-object element is still added
                    // with UserCardID 0, so two such elements also collide.
                    userCardDataDic.Add(ScardData.UserCardID, ScardData);
                }
            }

            JsonData skillDataJD = data["npcskill"];
            // userSkillData stays null unless npcskill is an object.
            if (skillDataJD != null && skillDataJD.IsObject)
            {
                this.userSkillData = new SUserNPCSkillData();
                this.userSkillData.InitFromJson(skillDataJD);
            }

            retValue = true;
        }

        return retValue;
    }
}
