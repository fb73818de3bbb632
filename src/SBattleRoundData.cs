/*
 * Parses one battle round: its index and the orders in the opps array, kept in array order. Each
 * element becomes an SBattleOrderData through its own InitFromJson. A null, non-array or empty
 * opps leaves OrderDataList empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBattleRoundData : VOData
{
    public int RoundIndex;
    public List<SBattleOrderData> OrderDataList;

    public SBattleRoundData()
    {
        OrderDataList = new List<SBattleOrderData>();
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            RoundIndex = int.Parse(data["round"].ToString());

            LitJson.JsonData tempOrderList = data["opps"];

            if (tempOrderList != null && tempOrderList.IsArray && tempOrderList.Count > 0)
            {
                int len = tempOrderList.Count;
                // 遍历初始化指令数据
                for (int i = 0; i < len; i++)
                {
                    SBattleOrderData sd = new SBattleOrderData();
                    // A null element still adds an order with default fields, because the order's
                    // InitFromJson returns false on null without throwing.
                    sd.InitFromJson(tempOrderList[i]);
                    OrderDataList.Add(sd);
                }
            }
            retValue = true;
        }
        return retValue;
    }

    public override void InitFromLocal()
    {
        // This sample's orders cover the order parser's edge cases. A null uuid leaves SenderStrID
        // null, a uuid of 1 becomes "1", and a target of [2] becomes "2". The string "null" target
        // is not an array, so that order's targetlist stays empty.
        string sSLevelBattleRoundData = "{\"round\":1,\"opps\":[{\"uuid\":\"atk_1\",\"opp\":1001,\"target\":null,\"value\":0,\"cardpositions\":[]},{\"uuid\":\"def_1\",\"opp\":1001,\"target\":null,\"value\":0,\"cardpositions\":[]},{\"uuid\":null,\"opp\":1021,\"target\":null,\"value\":-1,\"cardpositions\":[]},{\"uuid\":\"atk_1\",\"opp\":1002,\"target\":null,\"value\":1,\"cardpositions\":[]},{\"uuid\":\"def_1\",\"opp\":1002,\"target\":null,\"value\":1,\"cardpositions\":[]},{\"uuid\":\"atk_1\",\"opp\":1030,\"target\":[\"def_1\"],\"value\":10,\"cardpositions\":[]},{\"uuid\":\"def_1\",\"opp\":1040,\"target\":[\"def_1\"],\"value\":-20,\"cardpositions\":[]},{\"uuid\":\"def_1\",\"opp\":1030,\"target\":[\"atk_1\"],\"value\":10,\"cardpositions\":[]},{\"uuid\":\"atk_1\",\"opp\":1030,\"target\":[2],\"value\":5,\"cardpositions\":[]},{\"uuid\":1,\"opp\":1022,\"target\":\"null\",\"value\":-5,\"cardpositions\":[]},{\"uuid\":\"def_1\",\"opp\":1003,\"target\":\"null\",\"value\":0,\"cardpositions\":[]}]}";
        this.InitFromNet(sSLevelBattleRoundData);
    }
}
