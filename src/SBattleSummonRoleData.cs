/*
 * Parses a summoned unit's battle state from a JSON object: identity, attack, health, board
 * position and round counters, plus a list of summon skill ids. Note the key mappings: hp goes to
 * CurrentHP, pack to PackPos, position to IndexPos and round to CurrentRound.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SBattleSummonRoleData : VOData
{
    public string RoleUStrID;
    public int SummonID;
    public int UserSummonID;
    public int Atk;
    public int ExtraAtk;
    public int CurrentHP;
    public int MaxHP;
    public int ExtraHP;
    public int Level;
    public int PackPos;
    public int IndexPos;
    public int MaxRound;
    public int CurrentRound;

    public List<int> summonSkillList;

    public SBattleSummonRoleData() 
    {        
        summonSkillList = new List<int>();
    }

    public override bool InitFromJson(JsonData data)
    {
        // Non-object input, arrays included, returns false. After that check every scalar key is
        // required and must parse as an integer.
        if (data != null && data.IsObject)
        {
            this.RoleUStrID =data["uuid"].ToString();
            this.SummonID = int.Parse(data["summonid"].ToString());
            this.UserSummonID = int.Parse(data["usersummonid"].ToString());
            this.Atk = int.Parse(data["atk"].ToString());
            this.ExtraAtk = int.Parse(data["extraatk"].ToString());
            this.CurrentHP = int.Parse(data["hp"].ToString());
            this.Level =  int.Parse(data["level"].ToString());
            this.PackPos = int.Parse(data["pack"].ToString());
            this.IndexPos = int.Parse(data["position"].ToString());
            this.MaxHP = int.Parse(data["maxhp"].ToString());
            this.ExtraHP = int.Parse(data["extrahp"].ToString());
            this.MaxRound = int.Parse(data["maxround"].ToString());
            this.CurrentRound = int.Parse(data["round"].ToString());
            JsonData summonSkillJD = data["usersummonskills"];
            // Each usersummonskills element must be an object carrying summonskillid; for example,
            // [{"summonskillid":7},{"summonskillid":9}] appends 7 and 9. A missing or empty array
            // leaves the list as it was.
            if (summonSkillJD != null && summonSkillJD.IsArray &&  summonSkillJD.Count > 0)
            {
                for (int i=0; i<summonSkillJD.Count; ++i)
                {
                    this.summonSkillList.Add(int.Parse(summonSkillJD[i]["summonskillid"].ToString()));
                }
            }
            
            return true;
        }
        else
        {
            return false;
        }
    }
}
