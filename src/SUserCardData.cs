/*
 * Holds a player's card, filled either from server JSON by InitFromJson or from a base card
 * definition by InitFromDefaultData. Both paths write into the three-slot skillArray set up by the
 * constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
public class SUserCardData : VOData
{
    public int UserCardID;
    public int CardID;
    public int Level;
    public int Exp;
    public int Atk;
    public int Hp;
    public int quality; // 根据monsterID判定的品质属性

    public int equipment1;
    public int equipment2;
    public int equipment3;

    // 牌的装备列表（ SUserCarEquipData ）
    public List<SUserCardEquipData> UserCardEquipDataList;

    /// <summary>
    /// CardSkill is not set by either initializer.
    /// </summary>
    public int CardSkill;

    public int[] skillArray = new int[3]; // 话说总共有三个技能啊

    public SUserCardData()
    {
        // UserCardEquipDataList is created empty and is not filled by either initializer.
        UserCardEquipDataList = new List<SUserCardEquipData>();
        for (int i = 0; i < 3; i++)
        {
            skillArray[i] = 0;
        }
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        // Non-object input returns false. usercardid, cardid, level, exp, skill1 to skill3 and
        // equipment1 to equipment3 are required integer strings.
        if (data != null && data.IsObject)
        {

            UserCardID = int.Parse(data["usercardid"].ToString());
            CardID = int.Parse(data["cardid"].ToString());
            Level = int.Parse(data["level"].ToString());
            Exp = int.Parse(data["exp"].ToString());
            skillArray[0] = int.Parse(data["skill1"].ToString());
            skillArray[1] = int.Parse(data["skill2"].ToString());
            skillArray[2] = int.Parse(data["skill3"].ToString());
            equipment1 = int.Parse(data["equipment1"].ToString());
            equipment2 = int.Parse(data["equipment2"].ToString());
            equipment3 = int.Parse(data["equipment3"].ToString());
            // atk, hp and quality are optional; absent ones keep their earlier values, which are 0
            // on a new object.
            if (data.Contains("atk"))
            {
                Atk = int.Parse(data["atk"].ToString());
            }
            if (data.Contains("hp"))
            {
                Hp = int.Parse(data["hp"].ToString());
            }
            if (data.Contains("quality"))
            {
                this.quality = int.Parse(data["quality"].ToString());
            }
            retValue = true;
        }
        return retValue;
    }

    /// <summary>
    /// 通过默认卡牌数据初始化卡牌(用于卡牌展示界面)
    /// </summary>
    public bool InitFromDefaultData(SNewCardDefaultData defaultData)
    {
        bool retValue = false;
        if (defaultData != null)
        {
            // Builds a display-only card: user id, exp and equipment are zeroed, stats come from
            // baseatk and basehp, and quality is fixed at 1. Skill ids are copied by value, so the
            // default data's skillArray needs at least three entries.
            this.UserCardID = 0;
            this.CardID = defaultData.CardID;
            this.Level = defaultData.level;
            this.Exp = 0;
            this.skillArray[0] = defaultData.skillArray[0];
            this.skillArray[1] = defaultData.skillArray[1];
            this.skillArray[2] = defaultData.skillArray[2];
            this.equipment1 = 0;
            this.equipment2 = 0;
            this.equipment3 = 0;
            this.Atk = defaultData.baseatk;
            this.Hp = defaultData.basehp;
            this.quality = 1;
            retValue = true;
        }
        return retValue;
    }
}
