/*
 * Parses one battle order: the sender uuid, the opp code, the target uuids and a value.
 * SbattlePostionDatalist is created but never filled here.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBattleOrderData : VOData
{
    public string SenderStrID;
    public int OppCode;

    public List<string> targetlist;
    public int Avalue;

    public List<SBattelPostionData> SbattlePostionDatalist;

    public SBattleOrderData()
    {
        targetlist = new List<string>();
        SbattlePostionDatalist = new List<SBattelPostionData>();
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            // A JSON null uuid leaves SenderStrID null; a numeric uuid such as 1 is stored as the
            // string "1".
            if (data["uuid"] != null)
            {
                SenderStrID = data["uuid"].ToString();
            }
            OppCode = int.Parse(data["opp"].ToString());

            LitJson.JsonData tempTargetList = data["target"];

            // A null, string or empty target adds nothing, and each array element is kept as its
            // string form.
            if (tempTargetList != null && tempTargetList.IsArray && tempTargetList.Count > 0)
            {
                for (int i = 0; i < tempTargetList.Count; i++)
                {
                    this.targetlist.Add(tempTargetList[i].ToString());
                }
            }

            // TryParse sets Avalue to 0 on a non-integer value instead of throwing, unlike opp
            // above.
            int.TryParse(data["value"].ToString(), out Avalue);
            retValue = true;
        }
        return retValue;
    }

    public override void InitFromLocal()
    {
        // Feeds a fixed sample order with a null target through InitFromNet.
        string sSLevelBattleRoundData = "{\"uuid\":\"atk_1\",\"opp\":1001,\"target\":null,\"value\":0,\"cardpositions\":[]}";
        this.InitFromNet(sSLevelBattleRoundData);
    }
}
