/*
 * Holds a player's profile, parsed from a JSON object by InitFromJson. Most fields are indexed
 * directly and run through int.Parse, so a non-numeric value throws rather than returning false.
 * Only cash, freecash, viplevel, exitcount and the two picture fields are checked for presence
 * first. Fields not read here, such as Rank, PrevExp, NextExp and TotalCost, keep their defaults.
 */
using UnityEngine;
using LitJson;

public class SUserData : VOData
{
    public int UserID;
    public int AvatarID;
    public string NickName;
    public int WinTimes;
    public int LoseTime;
    public int Rank;
    public int Level;
    public int Exp;
    public int PrevExp;
    public int NextExp;
    public int Coins;
    public int Cash;
    public int FreeCash;
    public int Ticket;
    public int CardTicket;
    public int HonorPoint;
    public int FreshMan;
    public int TotalCost;
    /// <summary>
    /// 地下城货币
    /// </summary>
    public int DungeonPoint;
    /// <summary>
    /// 新手引导步骤
    /// </summary>
    public int FreshStep;
    public int Energy;
    public int EnergyMax;
    public int FriendApplyNum;
    public int FriendNum;
    public int FriendNumMax;
    public string LastLogin;
    public string InviteCode;
    public int InviteNum;
    public int NewEmail;
    public int IsFirstLogin;
    public int Push;
    public int exitCount;
    /// <summary>
    /// 腾讯平台能取的qq头像
    /// </summary>
    public string Picture100 = "http://q.qlogo.cn/qqapp/YOUR_APP_ID/00000000000000000000000000000000/100";
    public string Picture40 = "http://q.qlogo.cn/qqapp/YOUR_APP_ID/00000000000000000000000000000000/40";
    public int viplevel;

    public override bool InitFromJson(JsonData data)
    {
        bool res = false;
        // Returns false without touching any field when data is null or is not a JSON object.
        if (data != null && data.IsObject)
        {
            UserID = int.Parse(data["uid"].ToString());
            Debug.LogWarning("<color=red>每个人都需要看的uid是:" + UserID.ToString() + "</color>");
            NickName = data["nickname"].ToString();
            AvatarID = int.Parse(data["avatar"].ToString());
            WinTimes = int.Parse(data["win"].ToString());
            LoseTime = int.Parse(data["lose"].ToString());
            Level = int.Parse(data["level"].ToString());
            Exp = int.Parse(data["exp"].ToString());
            Coins = int.Parse(data["coins"].ToString());
            if (data.Contains("cash"))
            {
                Cash = int.Parse(data["cash"].ToString());
            }
            if (data.Contains("freecash"))
            {
                FreeCash = int.Parse(data["freecash"].ToString());
            }
            Ticket = int.Parse(data["ticket"].ToString());
            CardTicket = int.Parse(data["cardticket"].ToString());
            HonorPoint = int.Parse(data["honorpoint"].ToString());
            FreshMan = int.Parse(data["freshman"].ToString());           
            Energy = int.Parse(data["energy"].ToString());
            EnergyMax = int.Parse(data["energymax"].ToString());
            FriendNumMax = int.Parse(data["friendnummax"].ToString());
            LastLogin = data["lastlogin"].ToString();
            InviteCode = data["invitecode"].ToString();
            InviteNum = int.Parse(data["invitenum"].ToString());
            DungeonPoint = int.Parse(data["dungeoncoins"].ToString());
            // TryParse leaves FreshStep at 0 when freshstep is not a plain integer, instead of
            // throwing as int.Parse does for the other fields.
            int.TryParse(data["freshstep"].ToString(), out FreshStep);
            // viplevel and exitcount are optional. When they are absent, the fields keep their
            // previous values.
            if(data.Keys.Contains("viplevel"))
            {
              viplevel=data["viplevel"].GetType<int>();
            }
            if(data.Keys.Contains("exitcount"))
            {
                exitCount = int.Parse(data["exitcount"].ToString());
            }
            // The picture fields keep their initial values unless the response supplies a non-null
            // value for them.
            if(data.Keys.Contains("picture100") && data["picture100"] != null)
            {
                Picture100 = data["picture100"].ToString();
            }
            if (data.Keys.Contains("picture40") && data["picture40"] != null)
            {
                Picture40 = data["picture40"].ToString();
            }
            res = true;
        }
        return res;
    }
}
