/*
 * Parses a base equipment definition, with optional combine costs and drop locations, inside a try
 * block that turns any parse error into a logged warning and a false result. The nested
 * SCombineInfo holds one id and count pair for the combine list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 装备基础信息
/// </summary>
public class SCardEquipDefaultData : VOData
{
    // 装备ID
    public int EquipmentID;

    // 装备名称
    public string EquipmentName;

    // 装备描述
    public string EquipDes;

    public int EquipType;

    // 装备职业
    public int Race;

    // 装备攻击加成
    public int Atk;

    // 装备血量加成
    public int Hp;

    // NeedLevel
    public int NeedLevel;

    // 颜色等级
    public int ColorLevel;

    // gold
    public int gold;

    // IconName
    public string IconName;

    // 装备消耗
    public List<SCombineInfo> CombineTarget = new List<SCombineInfo>();

    // 从何处获得
    public List<string> DropLocation = new List<string>();

    /// <summary>
    /// Level through HpByLvList are not set by InitFromJson.
    /// </summary>
    public int Level;
    public int MaxLevel;
    public int Baseatk;
    public int Atkgrowup;
    public int Basehp;
    public int Hpgrowup;

    public int[] Levelgold;
    
    public int Star;
    public string desc;


    public int[] AtkByLvList;
    public int[] LvUpExpByLvList;
    public int[] OutPutExp;
    public int Position;
    public int[] HpByLvList;

    public SCardEquipDefaultData()
    {
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            // On an exception, fields assigned before the failing line keep their new values and
            // the lists may hold partial entries, so a false result does not mean the object is
            // untouched.
            try
            {
                this.EquipmentID = int.Parse(data["equipmentid"].ToString());
                this.EquipmentName = data["equipmentname"].ToString();
                // desc is read into EquipDes; the separate desc field is never set here.
                this.EquipDes = data["desc"].ToString();
                // type and gold are optional and stay 0 when absent; the other scalars are
                // required.
                if (data.Keys.Contains("type"))
                {
                    this.EquipType = int.Parse(data["type"].ToString());
                }
                this.IconName = data["iconname"].ToString();
                this.Race = int.Parse(data["race"].ToString());
                this.Atk = int.Parse(data["atk"].ToString());
                this.Hp = int.Parse(data["hp"].ToString());
                this.NeedLevel = int.Parse(data["needlevel"].ToString());
                this.ColorLevel = int.Parse(data["colorlevel"].ToString());
                if (data.Keys.Contains("gold"))
                {
                    this.gold = int.Parse(data["gold"].ToString());
                }
                // 1. 解析合成消耗
                if (data.Keys.Contains("combinetarget") && data["combinetarget"].IsObject)
                {
                    // combinetarget is an object mapping item id keys to counts. For example,
                    // {"2001":3,"2002":1} adds (2001,3) and (2002,1) in the order the keys
                    // enumerate. A non-numeric key or count throws and is caught below.
                    JsonData combinelist = data["combinetarget"];

                    foreach (string key in combinelist.Keys)
                    {
                        SCombineInfo scard = new SCombineInfo(int.Parse(key), int.Parse(combinelist[key].ToString()));
                        this.CombineTarget.Add(scard);
                    }
                }

                if (data.Keys.Contains("drop") && data["drop"].IsArray)
                {
                    // 2. 解析位置
                    JsonData locationlist = data["drop"];
                    // Each drop entry is stored as its string form; a missing or non-array drop
                    // leaves DropLocation empty.
                    for (int i = 0; i < locationlist.Count; i++)
                    {
                        this.DropLocation.Add(locationlist[i].ToString());
                    }
                }

                retValue = true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("exception:" + e.ToString());
                retValue = false;
            }
        }

        return retValue;
    }

    /// <summary>
    /// 用于解析合成目標信息
    /// </summary>
    public class SCombineInfo
    {
        public int itemID;
        public int itemNum;
        public SCombineInfo(int id, int num)
        {
            this.itemID = id;
            this.itemNum = num;
        }
    }
}
