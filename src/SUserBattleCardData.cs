/*
 * Parses a card's battle state, replacing the base SUserCardData parse with battle keys such as
 * uuid, attack, wait, pack and position. Quality comes from the quality key but is overridden by
 * the monster default data when monsterid is present. Equipment entries go to EquipmentList, not
 * the base UserCardEquipDataList.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SUserBattleCardData : SUserCardData
{
    public string RoleUStrID;

    public int MonsterID;

    public int MaxHP;
    public int MaxAtk;
    public int ExtraHP;
    public int Wait;



    public int PackPos;
    public int IndexPos;


    // 牌的装备列表
    public List<SUserCardEquipData> EquipmentList;



    public SUserBattleCardData()
    {
        EquipmentList = new List<SUserCardEquipData>();
    }

    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            // The base fields Exp and equipment1 to equipment3 are not read here, and the base
            // InitFromJson is not called.
            RoleUStrID = data["uuid"].ToString();
            CardID = int.Parse(data["cardid"].ToString());
            UserCardID = int.Parse(data["usercardid"].ToString());
            Atk = int.Parse(data["attack"].ToString());
            MaxAtk = Atk;
            Hp = int.Parse(data["hp"].ToString());
            Wait = int.Parse(data["wait"].ToString());
            Level = int.Parse(data["level"].ToString());
            PackPos = int.Parse(data["pack"].ToString());
            IndexPos = int.Parse(data["position"].ToString());
            MaxHP = int.Parse(data["maxhp"].ToString());
            ExtraHP = int.Parse(data["extrahp"].ToString());

            if (data.Keys.Contains("quality")) 
            {
                this.quality = int.Parse(data["quality"].ToString());
            }

            // When monsterid is present, a found monster's quality replaces any quality read
            // above, and a lookup that returns null keeps it. Without the key, MonsterID is -1.
            if (data.Keys.Contains("monsterid"))
            {
                MonsterID = int.Parse(data["monsterid"].ToString());
                SMonsterDefaultData monData = DefaultDataManager.Instance.GetDefaultMonster(MonsterID);
                if (monData != null)
                {
                    quality = monData.quality;
                }
            }
            else
            {
                MonsterID = -1;
            }
            if (data.Keys.Contains("skill"))
            {
                LitJson.JsonData skillJson = data["skill"];
                // A skill array replaces the three-slot skillArray with one sized to its count;
                // for example, [5] gives length 1, so code indexing slots 0 to 2 must check
                // Length.
                if (skillJson.IsArray)
                {
                    skillArray = new int[skillJson.Count];
                    for (int i = 0; i < skillJson.Count; i++)
                    {
                        skillArray[i] = int.Parse(skillJson[i].ToString());
                    }
                }
            }

            // 读取卡牌的装备数组信息
            if (data.Contains("equipmentids") && data["equipmentids"].IsArray)
            {
                // Each equipmentids element goes through SUserCardEquipData, which ignores
                // non-objects but still yields an entry here.
                JsonData equipmentList = data["equipmentids"];
                for (int i = 0; i < equipmentList.Count; i++)
                {
                    SUserCardEquipData ScardEquipmentData = new SUserCardEquipData();
                    ScardEquipmentData.InitFromJson(equipmentList[i]);
                    this.EquipmentList.Add(ScardEquipmentData);
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public override void InitFromLocal()
    {
        // Feeds a fixed sample string through InitFromNet.
        string testStr = "{\"cards\":{\"uuid\":\"def_1\",\"cardid\":1,\"usercardid\":1,\"atk\":30,\"extraatk\":20,\"hp\":20,\"wait\":2,\"level\":20,\"pack\":20,\"position\":1,\"maxhp\":20,\"extrahp\":20}}";
        this.InitFromNet(testStr);
    }
}
