/*
 * Client-side data model for the logged-in player and for single cards. SPlayer holds the player's
 * profile and several dictionaries keyed by ID: card packs, cards, enhancement equips, chips,
 * skills, game items and chip wrappers. Many of its mutators send an ItemTipMsg to the UI
 * controller through PlayerController so that views can refresh. A card can also sit in one or
 * more packs, so card changes are copied into each pack's own dictionary. SUserCard joins a player
 * card record with its design-table defaults and works out experience progress and level gains
 * from UTTools curves. AniRoot scales its object by screen height, and DataInfo and
 * InstanceLvDataInfo carry no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

///  <summary>
///   曾经把数据类写到各个模块里，这样导致读取不方便。
///   纵观整个程序，应该把数据类放到一个集合里，统一管理。
///   这样以后要修改数据类中的属性等了，就方便很多
///   modelnew 重写model层
///  </summary>


public class SPlayer
{
    /// <summary>
    /// Null until SetUserData runs; until then the profile getters log an error and return -1 or an
    /// empty string.
    /// </summary>
    private SUserData UserData;

    /// <summary>
    /// Only stored here; GetCurrentCardPack looks it up in playerCardPacksDic and gives null if no
    /// pack has this ID.
    /// </summary>
    private int currentPackID;              //当前的卡组ID
    private int currentPackLimitNum;         //当前卡组的上限

    //存储玩家的卡牌卡组信息
    private Dictionary<int, SCardPackData> playerCardPacksDic = new Dictionary<int, SCardPackData>();
    //存储玩家所有的卡牌信息
    private Dictionary<int, SUserCardData> playerCardsDic = new Dictionary<int, SUserCardData>();
    //存储玩家所有的卡牌强化精华信息
    private Dictionary<int, SUserCardEquipData> playerEquipsDic = new Dictionary<int,SUserCardEquipData>();
    //存储玩家所有的技能卡碎片信息
    private Dictionary<int, SUserChipData> playerCardChipsDic = new Dictionary<int, SUserChipData>();
    //存储玩家拥有的技能卡信息
    private Dictionary<int, SUserNPCSkillData> playerSkillsDic = new Dictionary<int, SUserNPCSkillData>();
    //存储玩家拥有的道具信息
    private Dictionary<int, SUserGameItemData> playerGameItemsDic = new Dictionary<int, SUserGameItemData>();

    //存储玩家碎片信息
    private Dictionary<int, SChipItem> playerChipDic = new Dictionary<int, SChipItem>();

    public TecentPlayerInfo tpinfo = new TecentPlayerInfo();

    /// <summary>
    /// Read and written only through UpdateReadyFlag and GetUserDataReady; Clear sets it to false
    /// but keeps every dictionary as it is.
    /// </summary>
    private bool IsUserDataReday;

    public SPlayer()
    {
    }
    public void Clear()
    {
        UpdateReadyFlag(false); //清除数据状态用于重新登录逻辑
    }
    public SUserData GetUserData()
    {
        return UserData;
    }
    public void SetUserData(SUserData data)
    {
        UserData = data;
        // Also moves the tutorial to the step stored with the user data. A null argument throws on
        // this line, after UserData has already been assigned.
        TutorialController.getInstance().currentStep = data.FreshStep;
    }
    public int GetUserID()
    {
        if (UserData != null)
            return UserData.UserID;

        Debug.LogError("can not GetUserID!!");
        return -1;
    }

    public string GetUserNickName()
    {

        if (UserData != null)
            return UserData.NickName;

        Debug.LogError("can not GetUserNickName!!");
        return string.Empty;
    }

    public int GetUserLevel()
    {
        if (UserData != null)
            return UserData.Level;
        
        Debug.LogError("can not GetUserLevel!!");
        return -1;
    }
    
    /// <summary>
    /// Shared notification path: the mutators below report their category (card, equip, chip or
    /// game item) and the kind of operation here.
    /// </summary>
    public void NotifyMsg(MsgTipType msgtype,MsgOpCode opcode)
    {
        ItemTipMsg msg = new ItemTipMsg(msgtype, opcode);
        PlayerController.GetInstance().NotifyUIController(msg);
    }

    /// <summary>
    /// Sets both the default pack and its capacity at once; the two updaters below change one of
    /// the two each.
    /// </summary>
    public void UpdatePackData(int defaultID, int limitNum)
    {
        currentPackID = defaultID;
        currentPackLimitNum = limitNum;
    }
    public void UpdateDefaultPackID(int defaultID)
    {
        currentPackID = defaultID;
    }
    public void UpdateCardPackLimit(int limitNum)
    {
        currentPackLimitNum = limitNum;
    }
    public SCardPackData GetCardPack(int packID)
    {
        // Unknown pack IDs give null rather than throwing.
        if (playerCardPacksDic.ContainsKey(packID))
            return playerCardPacksDic[packID];
        return null;
    }
    public SCardPackData GetCurrentCardPack()
    {
        return GetCardPack(currentPackID);
    }
    public int GetDefaultPackID()
    {
        return currentPackID;
    }
    public int GetPackLimitNum()
    {
        return currentPackLimitNum;
    }
    /// <summary>
    /// Collects card IDs from every pack and sorts them ascending, keeping duplicates: packs [5,2]
    /// and [2,9] give [2,2,5,9].
    /// </summary>
    public List<int> GetAllCardsFromPacks()
    {
        List<int> cards = new List<int>();
        foreach (SCardPackData packData in playerCardPacksDic.Values)
        {
            List<SUserCardData> list  = packData.UserCardDataList;
            for (int i = 0; i < list.Count; i++)
                cards.Add(list[i].UserCardID);
        }
        cards.Sort();
        return cards;
    }
    public bool ResetCardPacks(List<SCardPackData> list)
    {
        if (list == null) return false;
        // Replaces every pack. Dictionary.Add throws if two packs share a PackID, which leaves the
        // dictionary only partly filled.
        playerCardPacksDic.Clear();
        for (int i = 0; i < list.Count; i++)
            playerCardPacksDic.Add(list[i].PackID, list[i]);
        return true;
    }
    public List<SCardPackData> GetPlayerPacks()
    {
        List<SCardPackData> list = new List<SCardPackData>();
        foreach (var item in playerCardPacksDic)
            list.Add(item.Value);
        return list;
    }
    public void AddUserCard(SUserCardData card)
    {
        // Inserts or replaces by UserCardID; in both cases the pack copies are refreshed and
        // exactly one IOC_ADD notice is sent.
        if (!playerCardsDic.ContainsKey(card.UserCardID))
            playerCardsDic.Add(card.UserCardID, card);
        else
            UpdateUserCard(card);

        LocalUpdatePlayerCardPack(card);
        NotifyMsg(MsgTipType.ITT_UserCard, MsgOpCode.IOC_ADD);
    }
    /// <summary>
    /// Packs keep their own userCardDataDic. This swaps in the new object wherever the card is
    /// already present, but never adds the card to a pack that lacks it.
    /// </summary>
    private void LocalUpdatePlayerCardPack(SUserCardData card)
    {
        foreach (SCardPackData packdata in playerCardPacksDic.Values)
        {
            if (packdata.userCardDataDic.ContainsKey(card.UserCardID))
            {
                packdata.userCardDataDic[card.UserCardID] = card;
            }
        }
    }
    public bool RemoveUserCard(int cardid)
    {
       // Removes the card only from the owned-card dictionary; copies held in packs stay as they
       // are.
       bool succ = playerCardsDic.Remove(cardid);
       if (succ)
           NotifyMsg(MsgTipType.ITT_UserCard, MsgOpCode.IOC_REMOVE);
        return succ;
    }
    /// <summary>
    /// Returns false and changes nothing for an unknown card; AddUserCard uses it for the replace
    /// case.
    /// </summary>
    public bool UpdateUserCard(SUserCardData card)
    {
        if (playerCardsDic.ContainsKey(card.UserCardID))
        {
            playerCardsDic[card.UserCardID] = card;
            LocalUpdatePlayerCardPack(card);
            return true;
        }
        return false;
    }
    public bool ResetUserCards(List<SUserCardData> list)
    {
        if (list == null) return false;
        playerCardsDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            // Each card is pushed into its packs as it is added, so packs must be loaded through
            // ResetCardPacks before the cards for the pack copies to pick up these objects.
            playerCardsDic.Add(list[i].UserCardID, list[i]);
            LocalUpdatePlayerCardPack(list[i]);
        }
        NotifyMsg(MsgTipType.ITT_UserCard, MsgOpCode.IOC_RESET);
        return true;
    }
    public List<SUserCardData> GetPlayerUserCards()
    {
        List<SUserCardData> list = new List<SUserCardData>();
        foreach (var item in playerCardsDic)
            list.Add(item.Value);
        return list;
    }
    /// <summary>
    /// Additive: an existing entry's Num grows by data.Num (stored 3 plus incoming 2 gives 5) and
    /// the incoming object is dropped, while a new ID stores the incoming object itself.
    /// </summary>
    public void ModifyUserEquip(SUserCardEquipData data)
    {
        if (playerEquipsDic.ContainsKey(data.EquipmentID))
            playerEquipsDic[data.EquipmentID].Num += data.Num;
        else
            playerEquipsDic.Add(data.EquipmentID, data);
        NotifyMsg(MsgTipType.ITT_Equip, MsgOpCode.IOC_MODIFY);
    }
    /// <summary>
    /// Replace-or-insert, unlike ModifyUserEquip; it reports IOC_ADD even when it replaced an
    /// entry.
    /// </summary>
    public bool UpdateUserEquip(SUserCardEquipData equip)
    {
        if (!playerEquipsDic.ContainsKey(equip.EquipmentID))
            playerEquipsDic.Add(equip.EquipmentID, equip);
        else
            playerEquipsDic[equip.EquipmentID] = equip;
        NotifyMsg(MsgTipType.ITT_Equip, MsgOpCode.IOC_ADD);
        return true;
    }
    public bool RemoveUserEquip(int equipID)
    {
        bool succ = playerEquipsDic.Remove(equipID);
        if (succ)
            NotifyMsg(MsgTipType.ITT_Equip, MsgOpCode.IOC_REMOVE);
        return succ;
    }
    public bool ResetUserEquips(List<SUserCardEquipData> list)
    {
        if (list == null) return false;
        playerEquipsDic.Clear();
        for (int i = 0; i < list.Count; i++)
            playerEquipsDic.Add(list[i].EquipmentID, list[i]);
        NotifyMsg(MsgTipType.ITT_Equip, MsgOpCode.IOC_RESET);
        return true;
    }
    public List<SUserCardEquipData> GetPlayerEquips()
    {
        List<SUserCardEquipData> list = new List<SUserCardEquipData>();
        foreach (var item in playerEquipsDic)
            list.Add(item.Value);
        return list;
    }
    public SUserCardEquipData GetPlayerEquipData(int equipid)
    {
        if (playerEquipsDic.ContainsKey(equipid))
            return playerEquipsDic[equipid];
        return null;
    }
    /// <summary>
    /// Additive like ModifyUserEquip: for a known ID, chipNum is summed onto the stored entry.
    /// </summary>
    public void ModifyUserChip(SUserChipData chip)
    {
        if (!playerCardChipsDic.ContainsKey(chip.chipID))
            playerCardChipsDic.Add(chip.chipID, chip);
        else
            playerCardChipsDic[chip.chipID].chipNum += chip.chipNum;
        NotifyMsg(MsgTipType.ITT_Chip, MsgOpCode.IOC_MODIFY);
    }
    public void UpdateUserChip(SUserChipData chip)
    {
        if (playerCardChipsDic.ContainsKey(chip.chipID))
            playerCardChipsDic[chip.chipID] = chip;
        else
            playerCardChipsDic.Add(chip.chipID, chip);
        NotifyMsg(MsgTipType.ITT_Chip, MsgOpCode.IOC_ADD);
    }
    public bool RemoveUserChip(int chipid)
    {
        bool succ = playerCardChipsDic.Remove(chipid);
        if (succ)
            NotifyMsg(MsgTipType.ITT_Chip, MsgOpCode.IOC_REMOVE);
        return succ;
    }
    /// <summary>
    /// Unlike the card, equip and game-item resets, this sends no notification.
    /// </summary>
    public bool ResetUserChips(List<SUserChipData> list)
    {
        if (list == null) return false;
        playerCardChipsDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            playerCardChipsDic.Add(list[i].chipID, list[i]);
        }
        return true;
    }
    public List<SUserChipData> GetPlayerChips()
    {
        List<SUserChipData> list = new List<SUserChipData>();
        foreach (var item in playerCardChipsDic)
            list.Add(item.Value);
        return list;
    }

    /// <summary>
    /// Builds new SChipItem wrappers from playerCardChipsDic on every call; it does not read
    /// playerChipDic, which GetChipItem uses.
    /// </summary>
    public List<SChipItem> GetPlayerAllChipItems()
    {
        List<SChipItem> list = new List<SChipItem>();
        foreach(var item in playerCardChipsDic)
        {
            SChipItem newitem = new SChipItem(item.Value);
            list.Add(newitem);
        }
        return list;
    }
    /// <summary>
    /// Skill changes send no UI notification; for a known ID the private overload replaces the
    /// stored object.
    /// </summary>
    public void AddPlayerSkill(SUserNPCSkillData skill)
    {
        if (!playerSkillsDic.ContainsKey(skill.npcSkillid))
            playerSkillsDic.Add(skill.npcSkillid, skill);
        else
            UpdatePlayerSkill(skill);
    }
    private bool UpdatePlayerSkill(SUserNPCSkillData skill)
    {
        if (playerSkillsDic.ContainsKey(skill.npcSkillid))
        {
            playerSkillsDic[skill.npcSkillid] = skill;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Edits level and chipNum in place on the stored object, so any holder of that object sees the
    /// change; returns false for an unknown skill.
    /// </summary>
    public bool UpdatePlayerSkill(int skillid, int level, int chipnum)
	{
		if (playerSkillsDic.ContainsKey(skillid))
		{
			playerSkillsDic[skillid].level = level;
			playerSkillsDic[skillid].chipNum = chipnum;
			return true;
		}
		return false;
	}
    public List<SUserNPCSkillData> GetPlayerSkills()
    {
        List<SUserNPCSkillData> list = new List<SUserNPCSkillData>();
        foreach (var item in playerSkillsDic)
            list.Add(item.Value);
        return list;
    }
    public bool ResetPlayerSkills(List<SUserNPCSkillData> list)
    {
        if (list == null) return false;
        playerSkillsDic.Clear();
        for (int i = 0; i < list.Count; i++)
            playerSkillsDic.Add(list[i].npcSkillid, list[i]);
        return true;
    }
    /// <summary>
    /// Additive on itemNum, like ModifyUserChip, and reported as IOC_MODIFY.
    /// </summary>
    public void ModifyGameItem(SUserGameItemData item)
    {
        if (!playerGameItemsDic.ContainsKey(item.itemID))
            playerGameItemsDic.Add(item.itemID, item);
        else
            playerGameItemsDic[item.itemID].itemNum += item.itemNum;
        NotifyMsg(MsgTipType.ITT_GameItem, MsgOpCode.IOC_MODIFY);
    }
    public void UpdateGameItem(SUserGameItemData item)
    {
        if (playerGameItemsDic.ContainsKey(item.itemID))
            playerGameItemsDic[item.itemID] = item;
        else
            playerGameItemsDic.Add(item.itemID, item);
        NotifyMsg(MsgTipType.ITT_GameItem, MsgOpCode.IOC_ADD);
    }
    public bool UpdateGameItem(int itemID,int itemNum) 
	{
		if (playerGameItemsDic.ContainsKey(itemID))
		{
			playerGameItemsDic[itemID].itemNum = itemNum;
			NotifyMsg(MsgTipType.ITT_GameItem, MsgOpCode.IOC_ADD);
		}
		return false;
	}
    public bool RemoveGameItem(int itemID)
    {
        bool succ = playerGameItemsDic.Remove(itemID);
        if (succ)
            NotifyMsg(MsgTipType.ITT_GameItem, MsgOpCode.IOC_REMOVE);
        return succ;
    }
    public bool ResetPlayerGameItems(List<SUserGameItemData> list)
    {
        if (list == null) return false;
        playerGameItemsDic.Clear();
        for (int i = 0; i < list.Count; i++)
            playerGameItemsDic.Add(list[i].itemID, list[i]);
        NotifyMsg(MsgTipType.ITT_GameItem, MsgOpCode.IOC_RESET);
        return true;
    }
    public List<SUserGameItemData> GetPlayerGameItems()
    {
        List<SUserGameItemData> list = new List<SUserGameItemData>();
        foreach (var item in playerGameItemsDic)
            list.Add(item.Value);
        return list;
    }
    /// <summary>
    /// Partial update: a field is copied only when its lowercase key is present in
    /// updateDataInfoDic, and the dictionary's int values are never read. For example, keys
    /// {"coins","exp"} change Coins and Exp and leave Level untouched. Energy is taken from
    /// CurrentEnergy.
    /// </summary>
    public void UpdateUserdata(SUserUpdateData data)
    {
        // Before the login data arrives there is nothing to patch, so the update is dropped with a
        // warning.
        if (UserData == null)
        {
            Debug.LogWarning("update user data before Get UserData!!!");
            return;
        }
        Dictionary<string, int> dic = data.updateDataInfoDic;
        if (dic.ContainsKey("coins"))
            UserData.Coins = data.Coins;
        if (dic.ContainsKey("energy"))
            UserData.Energy = data.CurrentEnergy;
        if (dic.ContainsKey("level"))
            UserData.Level = data.Level;
		if(dic.ContainsKey("exitcount"))
			UserData.exitCount = data.exitCount;
		if (dic.ContainsKey("avatar"))
            UserData.AvatarID = data.AvatarID;
		if(dic.ContainsKey("dungeoncoins"))
			UserData.DungeonPoint = data.DungeonPoint;
		if(dic.ContainsKey("exp"))
			UserData.Exp = data.Exp;
		if (dic.ContainsKey("cardticket"))
			UserData.CardTicket = data.CardTicket;
		if(dic.ContainsKey("nextexp"))
			UserData.NextExp = data.NextExp;
		if(dic.ContainsKey("ticket"))
			UserData.Ticket = data.Ticket;
    }

    public SChipItem GetChipItem(int chipid)
    {
        if (playerChipDic.ContainsKey(chipid))
       {
           return playerChipDic[chipid];
       }
        return null;
    }

    /// <summary>
    /// Keyed by the wrapper's GetChipID. Existing entries are replaced by new wrappers, and IDs
    /// missing from the list stay as they were.
    /// </summary>
    public void UpdateUserChipContainer(List<SUserChipData> list)
    {
        foreach (var chipdata in list)
        {
            SChipItem item = new SChipItem(chipdata);
            int chipid = item.GetChipID();
           if (playerChipDic.ContainsKey(chipid))
           {
               playerChipDic[chipid] = item;
           }
            else
           {
               playerChipDic.Add(chipid, item);
           }
        }

    }

    /// <summary>
    /// Unknown chip IDs are ignored without any log.
    /// </summary>
    public void UpdateChipItem(int chipid, int chipnum)
    {
        SChipItem chipItem = GetChipItem(chipid);
        if (chipItem != null)
            chipItem.UpdateChipNum(chipnum);
    }


    public void UpdateReadyFlag(bool bready)
    {
        IsUserDataReday = bready;
    }
    public bool GetUserDataReady()
    {
        return IsUserDataReday;
    }

}

/// <summary>
/// View of one player card: public fields copied from the player record and the design-table entry
/// by InitFromSuserCardData, with experience maths up to MAXLEVEL done through UTTools.
/// </summary>
public class SUserCard
{

    /// <summary>
    /// Top level of the experience curve; GetExpPct and preAddlv stop at this level.
    /// </summary>
    const int MAXLEVEL = 60;

    /// <summary>
    /// Set by InitFromSuserCardData even when its data is null; until then CurrentOutputExp returns
    /// 0.
    /// </summary>
    bool isInit;

    //用户卡牌UserCardID,key主键，注意此时上限是INT越上界异常
    public int UserCardID;

    //表格中的卡牌ID，用于查找基本信息
    public int CardID;

    //是否在卡组里面
    bool isinpackgroup;

    public string Cardname;
    public string CardDes;

    public int StarValue;

    public int Exp;

    public int Level;

    public int CostValue;

    public int CardRace;    //卡的种类

    public List<int> LvUpByExpList;

    public List<int> totalupexp;

    public List<int> LvUpByGoldList;

    public List<int> LvOutputExpList;

    public List<int> LvAtkLst;

    public List<int> LvHpLst;

    public List<int> ExpGold;

    private SUserCardData UserCardData;//玩家数据
    private SNewCardDefaultData DefaultCardData;//策划表格数据

    /// <summary>
    /// Starts with empty records so that AttackValue and the growth properties read defaults before
    /// any init.
    /// </summary>
    public SUserCard()
    {
        UserCardData = new SUserCardData();
        DefaultCardData = new SNewCardDefaultData();
    }
    public bool IsInPackGroup
    {
        get { return isinpackgroup; }
        set { isinpackgroup = value; }
    }

    public int AttackValue
    {
        get { return UserCardData.Atk; }
    }

    public int HpValue
    {
        get { return UserCardData.Hp; }
    }

    public int AtkGrowUp
    {
        get { return DefaultCardData.atkgrowup; }
    }

    public int HpGrowUp
    {
        get { return DefaultCardData.hpgrowup; }
    }

    public string Valuestring
    {
        get
        { 
            return "UserCardID:" + UserCardID
            + "\nCardID:" + CardID
            + "\nIsInPackGroup" + isinpackgroup
            + "\nCardName:" + Cardname
            + "\nCardDes:" + CardDes
            + "\nStarValue:" + StarValue
            + "\nAttackValue:" + AttackValue
            + "\nExp:" + Exp
            + "\nLevel:" + Level
            + "\nCostValue:" + CostValue
            + "\nCardRace:" + CardRace
            + "\ncurrentOutPutExp:" + CurrentOutputExp
            + "\n";
        }
    }
    public SUserCardData GetUserCardData()
    {
        return UserCardData;
    }
    public void InitFromSuserCardData(SUserCardData data)
    {
        UserCardData = data;
        if (data != null)
        {
            UserCardID = data.UserCardID;
            CardID = data.CardID;
            Exp = data.Exp;
            Level = data.Level;
            // Design data is looked up by CardID. A missing entry logs an error in
            // InitFromDefaultCardData and leaves name, description, race and star unchanged.
            DefaultCardData = DefaultDataManager.Instance.GetNewDefaultCard(CardID);
            InitFromDefaultCardData(DefaultCardData);
        }
        isInit = true;
    }
    private void InitFromDefaultCardData(SNewCardDefaultData data)
    {
        if (data == null)
        {
            Debug.LogError("Can not find DefaultCardData!");
            return;
        }
        Cardname = data.CardName;
        CardDes = data.CardDes;
        CardRace = data.race;
        StarValue = data.star;
    }

    public int CurrentOutputExp
    {
        get
        {
            // The result depends on StarValue, which is only set by init.
            if (isInit)
                return UTTools.CardOutputExp(StarValue, Exp);
            return 0;
        }
    }
    /// <summary>
    /// 获取当前经验/总需求经验 的进度百分比
    /// </summary>
    /// <returns>The exp pct.</returns>
    /// <param name="totalExp">Total exp.</param>
    public float GetExpPct(int totalExp)
    {
        float pct = 1.0f;
        // Adds totalExp to the card's Exp, then walks levels from the current one. At the first
        // level i where T(i+1) = CardTargetLevelNeedExp(i+1) is at least the total, progress is
        // (total - T(i)) / CardNextLevelNeedExp(i+1). An exact hit on T(i+1) returns 0. Example:
        // Level 5, T(5)=100, T(6)=150, next step 50 and total 120 give (120-100)/50 = 0.4.
        int curAllExp = totalExp + Exp;
        int curMaxLvForNeedExp = UTTools.CardTargetLevelNeedExp(MAXLEVEL, StarValue);
        // Totals past the level-60 threshold count as a full bar.
        if (curAllExp > curMaxLvForNeedExp)
            return 1.0f;

        for (int i = Level; i < MAXLEVEL; i++)
        {
            
            int targetLevel = i;
            if (curAllExp == UTTools.CardTargetLevelNeedExp(targetLevel+1, StarValue))
            {
                return 0.0f;    
            }
            else if(curAllExp <= UTTools.CardTargetLevelNeedExp(targetLevel + 1, StarValue))
            {
                curAllExp -= UTTools.CardTargetLevelNeedExp(targetLevel, StarValue);
                pct = (float)curAllExp / (float)UTTools.CardNextLevelNeedExp(targetLevel + 1, StarValue);
                break;
            }
        }

        return pct;
    }


    /// <summary>
    /// 通过输入的经验值与卡片现有经验值与星级。计算预估提升等级
    /// </summary>
    /// <returns>The addlv.</returns>
    /// <param name="preInputExp">Pre input exp.</param>
    public int preAddlv(int preInputExp)
    {
        int curaddlv = 0;
        // Same walk as GetExpPct but counts whole levels gained. At the first i with total at most
        // T(i+1), an exact hit gives i+1-Level and otherwise i-Level, clamped at 0. Example: Level
        // 5 and T(6)=150 give 0 for a total of 120 and 1 for a total of 150; totals past T(60)
        // give 60-Level.
        int curAllExp = preInputExp + Exp;

        int curMaxLvForNeedExp = UTTools.CardTargetLevelNeedExp(MAXLEVEL, StarValue);
        if (curAllExp > curMaxLvForNeedExp)
            return MAXLEVEL - Level;
        for (int i = Level; i < MAXLEVEL; i++)
        {
            curaddlv = 0;
            int targetLevel = i;
            if (curAllExp == UTTools.CardTargetLevelNeedExp(targetLevel + 1, StarValue))
            {
                curaddlv = targetLevel + 1 - Level;
                break;
            }
            else if (curAllExp <= UTTools.CardTargetLevelNeedExp(targetLevel + 1, StarValue))
            {
                curaddlv = (targetLevel - Level) > 0 ? (targetLevel - Level) : 0;
                break;
            }
        }
        return curaddlv;
    }

    /// <summary>
    /// Gets the pre coins.
    /// </summary>
    /// <returns>The pre coins.</returns>
    /// <param name="preInputExp">Pre input exp.</param>
    public int GetPreCoins(int preInputExp)
    {
        // The cost depends only on the added experience, not on the card's star or level.
        return UTTools.CardNeedGold(preInputExp);
    }

    //获取当前卡牌剩余经验的百分比
    public float GetCurCardRemainExpPct(int curLv)
    {
        float pct = 0f;

        // For curLv above 1, the threshold of curLv is subtracted from Exp before dividing by the
        // step to curLv+1; level 1 skips the subtraction. Example: Exp 120, curLv 5, T(5)=100 and
        // step 50 give 0.4.
        int curCardExp = Exp;
        if (curLv > 1)
            curCardExp -= UTTools.CardTargetLevelNeedExp(curLv, StarValue);

        pct = (float)curCardExp / (float)UTTools.CardNextLevelNeedExp(curLv + 1, StarValue);

        return pct;
    }
}
public class AniRoot : MonoBehaviour {

    public AniRoot()
    {
    }

    void Start()
    {
        // Integer division happens first: a height of 768 gives 384 and a uniform scale of 1/384,
        // and a height of 767 gives 383.
        float width = Screen.height / 2;
       
        gameObject.transform.localScale = new Vector3(1 / width, 1 / width, 1 / width);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
public class DataInfo
{

    public DataInfo()
    {
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
/// <summary>
/// Instance lv data info.
/// 使用关卡等级类
/// </summary>
public class InstanceLvDataInfo
{

    public int LVID;
    public string LVName;
    public string LVDes;
    public int LVStar;

    public InstanceLvDataInfo()
    {
    }
}
