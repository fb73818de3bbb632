/*
 * Parses one battle record: the battle id, both players, the ordered per-round data, the integer
 * win result and two optional extras. Player and round parsing is handed to SBattlePlayerData and
 * SBattleRoundData, each built fresh here. The round and prepare lists are appended to lists made
 * in the constructor. Only null input returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBattleData : VOData
{
    public string BattleID;
    public SBattlePlayerData attackPlayer;
    public SBattlePlayerData defendPlayer;
    public List<SBattleRoundData> roundDataList;
    public List<string> waitOrderList;
    public int BattleResult;

    // 扩展参数，用于获取skillID发动技能
    public LitJson.JsonData ExtraData;

    public int tipCode;

    /// <summary>
    /// The lists are created up front so the parse loops can append without null checks, and so an
    /// absent battle or prepare section still leaves empty lists.
    /// </summary>
    public SBattleData()
    {
        roundDataList = new List<SBattleRoundData>();
        waitOrderList = new List<string>();
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            BattleID = data["battleid"].ToString();
            LitJson.JsonData tempPlayerData = data["attackplayer"];
            attackPlayer = new SBattlePlayerData();
            attackPlayer.InitFromJson(tempPlayerData);

            LitJson.JsonData tempPlayerData2 = data["defendplayer"];
            defendPlayer = new SBattlePlayerData();
            defendPlayer.InitFromJson(tempPlayerData2);

            // 战斗过程数据

            LitJson.JsonData tempBattleList = data["battle"];

            // A null, non-array or empty battle value leaves roundDataList empty instead of
            // failing.
            if (tempBattleList != null && tempBattleList.IsArray && tempBattleList.Count > 0)
            {
                // 遍历回合，加载回合数据
                for (int i = 0; i < tempBattleList.Count; i++)
                {
                    SBattleRoundData tempSLevelBattleRoundData = new SBattleRoundData();
                    tempSLevelBattleRoundData.InitFromJson(tempBattleList[i]);
                    this.roundDataList.Add(tempSLevelBattleRoundData);
                }
            }

            BattleResult = int.Parse(data["win"].ToString());
            // 扩展参数，用于获取skillID发动技能
            if (data.Keys.Contains("extdata"))
            {
                // Keeps a reference to the raw extdata node; ExtraData stays null when the key is
                // absent.
                ExtraData = data["extdata"];
            }
            // 当前玩家武将准备
            if (data.Keys.Contains("prepare"))
            {
                LitJson.JsonData tempWaitOrderList = data["prepare"];
                // Each prepare entry is stored as its string form, in array order; a null,
                // non-array or empty value adds nothing.
                if (tempWaitOrderList != null && tempWaitOrderList.IsArray && tempWaitOrderList.Count > 0)
                {
                    for (int i = 0; i < tempWaitOrderList.Count; i++)
                    {
                        string SUuidID = tempWaitOrderList[i].ToString();
                        this.waitOrderList.Add(SUuidID);
                    }
                }
            }

            retValue = true;
        }
        return retValue;
    }

}
