/*
 * Parses one side of a battle: the identity and health fields, the card list and the player's NPC
 * skill. InitFromJson fills the scalars first. It then hands the cards to InitCardList and the
 * skill to the playerSkilldata instance made in the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBattlePlayerData : VOData
{
    public int UserID;
    public string NickName;
    public int AvataID;
    public int Level;
    public int Hp;
    public int MaxHp;
    public List<SUserBattleCardData> BattleCardList;
    public string picture40;
    public string picture100;
    public SBattleNPCSkillData playerSkilldata;

    public SBattlePlayerData()
    {
        BattleCardList = new List<SUserBattleCardData>();
        // Created here so InitFromJson can fill it in place, and so it is non-null after
        // construction.
        playerSkilldata = new SBattleNPCSkillData();
    }

    /// <summary>
    /// Appends one SUserBattleCardData per element. Returns false for null, non-array or empty
    /// input and leaves BattleCardList unchanged in that case.
    /// </summary>
    private bool InitCardList(LitJson.JsonData data)
    {
        if (data != null && data.IsArray && data.Count > 0)
        {
            int len = data.Count;
            for (int i = 0; i < len; i++)
            {
                SUserBattleCardData sdata = new SUserBattleCardData();
                sdata.InitFromJson(data[i]);
                this.BattleCardList.Add(sdata);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            // uid, avatar, level, hp and maxhp must be integer strings; int.Parse throws
            // otherwise.
            this.UserID = int.Parse(data["uid"].ToString());
            this.NickName = data["nickname"].ToString();
            this.AvataID = int.Parse(data["avatar"].ToString());
            this.Level = int.Parse(data["level"].ToString());
            this.Hp = int.Parse(data["hp"].ToString());
            this.MaxHp = int.Parse(data["maxhp"].ToString());
            // picture40 and picture100 are optional and stay null when absent.
            if (data.Contains("picture40"))
            {
                this.picture40 = data["picture40"].ToString();
            }
            if (data.Contains("picture100"))
            {
                this.picture100 = data["picture100"].ToString();
            }
            retValue = InitCardList(data["cards"]);
            // This assignment replaces the card-list result, so the return value reports only the
            // npcskill parse. For example, an empty cards array with a valid npcskill still
            // returns true.
            retValue = playerSkilldata.InitFromJson(data["npcskill"]);
        }
        return retValue;
    }

    public override void InitFromLocal()
    {
        // Feeds a fixed three-card sample through InitFromNet.
        string testStr = "{\"uid\":1,\"nickname\":\"testplayer\",\"level\":1,\"hp\":20,\"maxhp\":20,\"cards\":[{\"uuid\":\"atk_1\",\"cardid\":1,\"usercardid\":1,\"atk\":30,\"extraatk\":20,\"hp\":20,\"wait\":2,\"level\":20,\"pack\":1,\"position\":1,\"maxhp\":20,\"extrahp\":20},{\"uuid\":\"atk_2\",\"cardid\":2,\"usercardid\":2,\"atk\":30,\"extraatk\":20,\"hp\":20,\"wait\":20,\"level\":20,\"pack\":1,\"position\":1,\"maxhp\":20,\"extrahp\":20},{\"uuid\":\"atk_3\",\"cardid\":3,\"usercardid\":3,\"atk\":30,\"extraatk\":20,\"hp\":20,\"wait\":2,\"level\":20,\"pack\":1,\"position\":1,\"maxhp\":20,\"extrahp\":20}],\"summon\":{\"uuid\":\"def_10\",\"summonid\":1,\"usersummonid\":1,\"atk\":1,\"extraatk\":1,\"hp\":1,\"level\":1,\"pack\":1,\"position\":1,\"maxhp\":1,\"extrahp\":1,\"maxround\":1,\"round\":1}}";
        this.InitFromNet(testStr);
    }

}
