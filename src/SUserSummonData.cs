/*
 * Parses one player-owned summon, along with its skill records and its count of unlocked skill
 * slots.
 */
using System;
using System.Collections.Generic;

using LitJson;

public class SUserSummonData : VOData
{
    public int UserSummonID;
    /// <summary>
    /// Stays -1 until a parse sets it.
    /// </summary>
    public int SummonID = -1;
    public int Level;
    public int unlockSkills; 
    public List<SUserSummonSkillData> summonskills;
    public bool IsInPackGroup;
    public SUserSummonData()
    {
        this.summonskills = new List<SUserSummonSkillData>();
    }

    /// <summary>
    /// Returns false only for null data. Skill records are appended to summonskills without
    /// clearing it first, and a usersummonskills value that is not an array is skipped.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        if (data != null)
        {
            this.UserSummonID = int.Parse(data["usersummonid"].ToString());
            this.SummonID = int.Parse(data["summonid"].ToString());
            this.Level = int.Parse(data["level"].ToString());
            if (data.Contains("usersummonskills"))
            { 
                JsonData infos = data["usersummonskills"];
                if (infos.IsArray)
                {
                    for (int i = 0; i < infos.Count; i++)
                    {
                        SUserSummonSkillData data2 = new SUserSummonSkillData();
                        // The skill's parse result is ignored, so every array entry is added.
                        data2.InitFromJson(infos[i]);
                        this.summonskills.Add(data2);
                    }
                }
            }
            this.unlockSkills = int.Parse(data["summonskillslots"].ToString());
            ret = true;
        }
        return ret;
    }
}
