/*
 * Parses one row of the VIP privilege table: ids, price, gift bag ids and reward details, a speed
 * list, and per-feature counts. SVIPTableCollection stores each row under vipLevel, which stays 0
 * when the row has no viplevel. Required numeric fields go through int.Parse, so a bad value
 * throws.
 */
using System;
using UnityEngine;
using LitJson;
public class SVIPInfo:VOData
{
    public int vipid;
    public int vipLevel;
    public int vipprice;
    public string giftbagname;
    public int[] giftbagids;


    /// <summary>
    /// 礼包信息
    /// </summary>
    public SRewardData[] giftbaginfo;


    public int[] speedtime;
    public int energytime;
    public int tournamenttime;
    public int elitetime;
    public int towertime;
    public int search;
    public int specialtime;     // 特训次数
    public int dungeontime;     // 地下城扫荡次数
    public int goldtime;        // 金币副本扫荡次数
    public override bool InitFromJson(JsonData jsonData)
    {
        if (jsonData != null && jsonData.IsObject)
        {
            vipid = int.Parse(jsonData["vipid"].ToString());
            if (jsonData.Contains("viplevel"))
            {
                vipLevel = int.Parse(jsonData["viplevel"].ToString());
            }
            vipprice = int.Parse(jsonData["vipprice"].ToString());
            giftbagname = jsonData["giftbagname"].ToString();
            // Gift bag fields are optional, and a non-array value is ignored, leaving the arrays
            // null.
            if (jsonData.Contains("giftbagids") && jsonData["giftbagids"].IsArray)
            {
                JsonData temp = jsonData["giftbagids"];
                giftbagids = new int[temp.Count];
                for (int i = 0; i < temp.Count; i++)
                {
                    // TryParse writes 0 into the slot for any id that is not an integer, so the
                    // array length always matches the JSON array.
                    int.TryParse(temp[i].ToString(),out giftbagids[i]);
                }
            }
            if(jsonData.Contains("giftbaginfo") && jsonData["giftbaginfo"].IsArray)
            {
                JsonData temp = jsonData["giftbaginfo"];
                giftbaginfo = new SRewardData[temp.Count];
                for (int i = 0; i < temp.Count; i++)
                {
                    SRewardData reward = new SRewardData();
                    reward.InitFromJson(temp[i]);
                    giftbaginfo[i] = reward;
                }
            }
            if (jsonData.Contains("speedtime"))
            {

                string tempstr = jsonData["speedtime"].ToString();
                // Example: "2_3__5" splits to "2", "3", "5" because empty pieces are dropped,
                // giving speedtime {2, 3, 5}. An empty string gives a zero-length array.
                string[] strs = tempstr.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                if (strs != null)
                {
                    speedtime = new int[strs.Length];
                    for (int i = 0; i < strs.Length; i++)
                    {
                        speedtime[i] = int.Parse(strs[i]);
                    }
                }
            }
            energytime = int.Parse(jsonData["energytime"].ToString());
            tournamenttime = int.Parse(jsonData["tournamenttime"].ToString());
            elitetime = int.Parse(jsonData["elitetime"].ToString());
            towertime = int.Parse(jsonData["towertime"].ToString());
            search = int.Parse(jsonData["search"].ToString());
            specialtime = int.Parse(jsonData["specialtime"].ToString());
            dungeontime = int.Parse(jsonData["dungeontime"].ToString());
            goldtime = int.Parse(jsonData["goldtime"].ToString());
        }
        // Returns true even when jsonData is null or not an object, in which case no field is set.
        return true;
    }
}
