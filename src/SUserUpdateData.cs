/*
 * Parses a partial player update. Each known key present in the JSON sets its field and is also
 * recorded in updateDataInfoDic under the same key, so callers can see which values arrived by
 * checking that dictionary. Absent keys leave their fields unchanged. PrevExp is never set here.
 */
using System.Collections.Generic;
//玩家数据更新
using LitJson;

public class SUserUpdateData : VOData
{
    public int CurrentEnergy;

    public int Coins;
    public int Cash;
    public int FreeCash;
    public int Ticket;
    public int CardTicket;
    public int Level;
    public int Exp;
    public int PrevExp;
    public int NextExp;
    /// <summary>
    /// 地下城货币
    /// </summary>
    public int DungeonPoint;
    public int AvatarID;
    public int exitCount;
    public Dictionary<string,int> updateDataInfoDic;
    public SUserUpdateData()
    {
        // Created once per instance. InitFromJson only adds to it, so a second call on the same
        // object with an overlapping key makes Dictionary.Add throw.
        updateDataInfoDic=new Dictionary<string, int>();
    }
    public override bool InitFromJson(JsonData data)
    {
        bool res = false;
        // Any non-null data counts as success, even when none of the known keys is present and the
        // dictionary stays empty.
        if (data != null)
        {

            // Example: {"energy":30,"coins":500} sets CurrentEnergy to 30 and Coins to 500, and
            // leaves the dictionary with exactly those two entries.
            if(data.Keys.Contains("energy"))
            {
                CurrentEnergy = int.Parse(data["energy"].ToString());
                updateDataInfoDic.Add("energy", CurrentEnergy);
            }
           
            if (data.Keys.Contains("coins"))
            {
                Coins = int.Parse(data["coins"].ToString());
                updateDataInfoDic.Add("coins", Coins);
            }
            
            if (data.Keys.Contains("exp"))
            {
                Exp = int.Parse(data["exp"].ToString());
                updateDataInfoDic.Add("exp", Exp);
            }
            if (data.Keys.Contains("level"))
            {
                Level = int.Parse(data["level"].ToString());
                updateDataInfoDic.Add("level", Level);
            }
            if (data.Keys.Contains("cash"))
            {
                Cash = int.Parse(data["cash"].ToString());
                updateDataInfoDic.Add("cash", Cash);
            }
            if (data.Contains("freecash"))
            {
                FreeCash = int.Parse(data["freecash"].ToString());
                updateDataInfoDic.Add("freecash", FreeCash);
            }
            if (data.Keys.Contains("cardticket"))
            {
                CardTicket = int.Parse(data["cardticket"].ToString());
                updateDataInfoDic.Add("cardticket", CardTicket);
            }
            if (data.Keys.Contains("ticket"))
            {
                Ticket = int.Parse(data["ticket"].ToString());
                updateDataInfoDic.Add("ticket", Ticket);
            }
            if (data.Keys.Contains("nextexp"))
            {
                NextExp = int.Parse(data["nextexp"].ToString());
                updateDataInfoDic.Add("nextexp", NextExp);
            }
            if (data.Keys.Contains("exitcount"))
            {
                exitCount = int.Parse(data["exitcount"].ToString());
                updateDataInfoDic.Add("exitcount", exitCount);
            }
            if (data.Keys.Contains("avatar"))
            {
                AvatarID = int.Parse(data["avatar"].ToString());
                updateDataInfoDic.Add("avatar", AvatarID);
            }
            if (data.Keys.Contains("dungeoncoins"))
            {
                DungeonPoint = int.Parse(data["dungeoncoins"].ToString());
                updateDataInfoDic.Add("dungeoncoins", DungeonPoint);
            }
            res = true;
        }
        return res;
    }
}
