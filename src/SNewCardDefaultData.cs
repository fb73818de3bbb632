/*
 * Parses a base card definition: stats, three skill ids, per-level advance equipment lists and
 * optional advance HP and ATK arrays. GetCurrentLvEquipmentID then reads the advance lists by
 * 1-based level. maxlevel is never set by InitFromJson.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 武将基础信息
/// </summary>
public class SNewCardDefaultData : VOData
{
    // 武将ID
    public int CardID;

    // 武将名称
    public string CardName;

    // 武将描述
    public string CardDes;

    // 等级
    public int level;

    // 最大等级
    public int maxlevel;

    // 种族
    public int race;

    //武将等待时间
    public int wait;

    // 星级
    public int star;

    // 基础攻击
    public int baseatk;

    // 攻击加成
    public int atkgrowup;

    // 基础血量
    public int basehp;

    //  血量加成
    public int hpgrowup;

    // 攻击目标
    public int target;

    // 攻击位置
    public int position;

    // 攻击范围
    public int scope;

    public int atksound;

    public int[] advanceHP;

    public int[] advanceATK;
    
    /// <summary>
    /// Holds one id list per array entry of advance. It is filled by InitFromJson and read only
    /// through GetCurrentLvEquipmentID.
    /// </summary>
    private List<List<int>> advanceEquipList = new List<List<int>>();

    // 武将的技能列表（装备技能ID）
    public int[] skillArray = new int[3]; // 话说总共有三个技能啊

    /// <summary>
    /// Sets all three skill slots to 0; InitFromJson then overwrites them from skill1 to skill3.
    /// </summary>
    public SNewCardDefaultData()
    {
        for (int i = 0; i < 3; i++)
        {
            skillArray[i] = 0;
        }
    }

    public override bool InitFromJson(JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            this.CardID = int.Parse(data["cardid"].ToString());
            this.CardName = data["cardname"].ToString();
            this.CardDes = data["desc"].ToString();
            this.level = int.Parse(data["level"].ToString());
            this.race = int.Parse(data["race"].ToString());
            this.wait = int.Parse(data["wait"].ToString());
            this.star = int.Parse(data["star"].ToString());
            this.scope = int.Parse(data["scope"].ToString());
            this.baseatk = int.Parse(data["baseatk"].ToString());
            this.atkgrowup = int.Parse(data["atkgrowup"].ToString());
            this.basehp = int.Parse(data["basehp"].ToString());
            this.hpgrowup = int.Parse(data["hpgrowup"].ToString());
            this.target = int.Parse(data["target"].ToString());
            this.position = int.Parse(data["position"].ToString());
            // atksound is optional and stays 0 when absent.
            if (data.Keys.Contains("atksound"))
            {
                 this.atksound = int.Parse(data["atksound"].ToString());
            }
         
            // skill1 to skill3 are required integer values.
            this.skillArray[0] = int.Parse(data["skill1"].ToString());
            this.skillArray[1] = int.Parse(data["skill2"].ToString());
            this.skillArray[2] = int.Parse(data["skill3"].ToString());

            // Entries that are not arrays are skipped, so list positions can shift: advance
            // [[1,2],5,[3]] gives two lists, and level 2 maps to [3]. Lists are appended, so a
            // repeated parse doubles them.
            if (data.Keys.Contains("advance") && data["advance"].IsArray)
            {
                JsonData advacnelist = data["advance"];

                for (int i = 0; i < advacnelist.Count; i++)
                {
                    if (advacnelist[i].IsArray)
                    {
                        int len = advacnelist[i].Count;
                        List<int> thislvlist = new List<int>();
                        for (int j = 0; j < len; j++)
                        {
                            thislvlist.Add(int.Parse(advacnelist[i][j].ToString()));
                        }
                        this.advanceEquipList.Add(thislvlist);
                    }
                }
            }

            // 进阶需求信息
            if (data.Keys.Contains("advanceHP") && data["advanceHP"].IsArray)
            {
                // advanceHP and advanceATK are sized to their arrays and stay null when absent or
                // not arrays.
                JsonData hplist = data["advanceHP"];
                advanceHP = new int[hplist.Count];
                for (int i=0;i<hplist.Count; ++i)
                {
                    advanceHP[i] = int.Parse(hplist[i].ToString());
                }
            }

            if (data.Keys.Contains("advanceATK") && data["advanceATK"].IsArray)
            {
                JsonData atklist = data["advanceATK"];
                advanceATK = new int[atklist.Count];
                for (int i=0;i<atklist.Count; ++i)
                {
                    advanceATK[i] = int.Parse(atklist[i].ToString());
                }
            }
            

            // Only null input returns false; a missing required field or non-integer value throws.
            retValue = true;
        }
        return retValue;
    }

    /// <summary>
    /// Maps level 1 to index 0, and a level below 1 or above the list count returns null; with two
    /// lists, level 3 gives null. The returned list is the stored one, so a caller's changes alter
    /// it.
    /// </summary>
    public List<int> GetCurrentLvEquipmentID(int curlevel)
    {
        if (curlevel < 1 || curlevel > this.advanceEquipList.Count)
        {
            return null;
        }
        else
        {
            return this.advanceEquipList[curlevel-1];
        }
    }
}
