/*
 * Turns LitJson objects into three flat records: NPC defaults, NPC skill defaults and a player's
 * NPC skill entry. Each record is filled by its InitFromJson override of VOData. Every numeric
 * field is read by taking the JSON value's ToString and passing it to int.Parse, so a number
 * stored as a JSON string parses the same as a bare number, and a non-numeric value throws
 * FormatException. The classes differ in which keys may be absent: only keys guarded by a Contains
 * check are optional, and an absent one leaves its field at whatever it held before.
 */
using UnityEngine;
using System;

/// <summary>
/// NPC template where every key is optional, so a sparse JSON object fills only the fields it
/// names.
/// </summary>
public class SNPCDefaultData : VOData
{
    public int npcid;
    public string npcname;
    public int race;
    public int hp;
    public int[] monsterArray;
    public int avatar;
    public int level;

    public SNPCDefaultData()
    {
    }


    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            if (data.Contains("npcid"))
            {
                this.npcid = int.Parse(data["npcid"].ToString());
            }


            if (data.Contains("npcname"))
            {
                this.npcname = data["npcname"].ToString();
            }


            if (data.Contains("race"))
            {
                this.race =int.Parse(data["race"].ToString());
            }


            if (data.Contains("hp"))
            {
                this.hp = int.Parse(data["hp"].ToString());
            }


            // The JSON key is monsterids but the field is monsterArray. A new array sized to the
            // JSON list is built only when the value is an array, so [3, 7] gives {3, 7}. A
            // missing or non-array value leaves monsterArray unchanged, which is null on a fresh
            // instance.
            if (data.Contains("monsterids"))
            {
                LitJson.JsonData mlist = data["monsterids"];
                if (mlist != null && mlist.IsArray)
                {
                    this.monsterArray = new int[mlist.Count];
                    for (int i = 0; i < mlist.Count; i++)
                    {
                        this.monsterArray[i] = int.Parse(mlist[i].ToString());
                    }
                }
            }
            if (data.Contains("avatar"))
            {
                this.avatar = int.Parse(data["avatar"].ToString());
            }


            if (data.Contains("level"))
            {
                this.level = int.Parse(data["level"].ToString());
            }
        }
        return result;
    }
}
/// <summary>
/// Unlike SNPCDefaultData, the scalar keys here are read without a Contains check, so each of them
/// must be present in the object.
/// </summary>
public class SDefaultNPCSkillData:VOData
{
    public int npcSkillID;
    public string npcSkillName;
    public int iconID;
    public string summonName;
    public int summonID;
    public int type;
    public int race;
    public int[] affectvalue1;
    public int[] affectvalue2;
    public int[] targetcount;
    public string desc;
    public int energy;

    public SDefaultNPCSkillData()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            this.npcSkillID = int.Parse(data["npcskillid"].ToString());
            this.npcSkillName = data["npcskillname"].ToString();
            this.iconID = int.Parse(data["iconid"].ToString());
            this.summonName = data["summonname"].ToString();
            this.summonID = int.Parse(data["summonid"].ToString());
            this.type = int.Parse(data["type"].ToString());
            this.race = int.Parse(data["race"].ToString());
            // The three integer arrays are optional. Each is rebuilt from scratch when present, so
            // its length always matches the JSON list.
            if(data.Keys.Contains("affectvalue1"))
            {
                LitJson.JsonData i2 = data["affectvalue1"];
                if(i2!= null && i2.IsArray)
                {
                    affectvalue1 = new int[i2.Count];
                    for(int i=0;i<i2.Count;i++)
                    {
                        affectvalue1[i]=int.Parse(i2[i].ToString());
                    }
                }
            }
            if (data.Keys.Contains("affectvalue2"))
            {
                LitJson.JsonData i2 = data["affectvalue2"];
                if (i2 != null && i2.IsArray)
                {
                    affectvalue2 = new int[i2.Count];
                    for (int i = 0; i < i2.Count; i++)
                    {
                        affectvalue2[i] = int.Parse(i2[i].ToString());
                    }
                }
            }
            if (data.Keys.Contains("targetcount"))
            {
                LitJson.JsonData i2 = data["targetcount"];
                if (i2 != null && i2.IsArray)
                {
                    targetcount = new int[i2.Count];
                    for (int i = 0; i < i2.Count; i++)
                    {
                        targetcount[i] = int.Parse(i2[i].ToString());
                    }
                }
            }
            this.desc =data["desc"].ToString();
            this.energy = int.Parse(data["energy"].ToString());
            // Reached only after every required key has parsed, because any parse failure above
            // throws before this point.
            result = true;
        }

        return result;
    }
}

/// <summary>
/// A player's copy of an NPC skill, keyed by usernpcskillid and linked to its template through
/// npcskillid.
/// </summary>
public class SUserNPCSkillData :VOData
{
    public int userNPCSkillid;
    public int userID;
    public int npcSkillid;
    public int level;
    public int chipNum;
    public int needCount;
    public SUserNPCSkillData()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if(data==null)
        {
            return false;
        }
        this.userNPCSkillid = int.Parse(data["usernpcskillid"].ToString());
        this.userID = int.Parse(data["uid"].ToString());
        this.npcSkillid = int.Parse(data["npcskillid"].ToString());
        this.level = int.Parse(data["level"].ToString());
        // chipnum and needcount are optional; when absent they keep their previous value, which is
        // zero on a fresh instance.
        if(data.Keys.Contains("chipnum"))
        {
            this.chipNum=int.Parse(data["chipnum"].ToString());
        }

        if (data.Keys.Contains("needcount"))
        {
            this.needCount=int.Parse(data["needcount"].ToString());
        }
        result = true;
        return result;
    }
}
