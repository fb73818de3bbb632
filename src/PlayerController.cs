/*
 * Holds the process-wide player object and a list of observing UI controllers, and refreshes parts
 * of the player's data from the server. Most fetch methods first serve SPlayer's cached list when
 * it is non-empty and no forced refresh is asked. Otherwise they request the server, parse the
 * reply into data objects and store them through SPlayer's Reset or Update methods. The result is
 * then broadcast with NotifyUIController to every registered observer, and the optional ReturnGet
 * callback receives the same result, or the previous or empty value when the reply fails. Clear
 * drops both the observers and the player data.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController
{
    /// <summary>
    /// 单例对象
    /// </summary>
    internal static PlayerController s_Instance;

    //存储正在观察的UIcontroller;
    List<SUIController> allUIControllers;

    /// <summary>
    /// Created once in the private constructor and handed out by GetSplayer, so every caller shares
    /// this instance.
    /// </summary>
    SPlayer player;//玩家对象

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to obtain a PlayerController.
    /// </summary>
    private PlayerController()
    {
        allUIControllers = new List<SUIController>();
        player = new SPlayer();
    }

    private static readonly object lockHelper = new object();
    /// <summary>
    /// Double-checked locking: the outer check skips the lock once the instance exists, and the
    /// inner check stops two threads that both passed the outer check from each creating an
    /// instance.
    /// </summary>
    public static PlayerController GetInstance()
    {
        if (s_Instance == null)
        {
            lock (lockHelper)
            {
                if (s_Instance == null)
                    s_Instance = new PlayerController();
            }
        }
        return s_Instance;
    }

    public SPlayer GetSplayer()
    {
        // Returns the shared object itself, so changes made by callers are seen by everyone.
        return player;
    }

    public void AddObserverUI(SUIController ctrl)
    {
        // There is no duplicate check, so registering the same controller twice makes it receive
        // each notification twice.
        allUIControllers.Add(ctrl);
        Debug.Log("add UIController:" + ctrl.GetID() + "to PlayerController!");
    }

    public void ClearObserverUI()
    {
        // Used by Clear on logout; after this no controller receives pushes until observers are
        // added again.
        allUIControllers.Clear();
    }

    //当退出登陆时清段数据
    public void Clear()
    {
        ClearObserverUI();
        // Observers are dropped before the player data is cleared.
        player.Clear();
    }
    public void NotifyUIController(object data)
    {
        // The live list is enumerated with foreach, so an observer that adds or clears observers
        // inside OnNetUpdate modifies the list mid-iteration and List throws
        // InvalidOperationException.
        foreach (SUIController ctrl in allUIControllers)
        {
            ctrl.OnNetUpdate(data);
        }
    }

    public bool CheckResponse(Response res)
    {
        // A reply succeeds only if it is non-null, has Status 0 and has non-null DetailData.
        if (res == null || res.Status != 0 || res.DetailData == null) return false;
        return true;
    }

    /// <summary>
    /// 外围触发更新玩家数据到本地
    /// </summary>
    /// <param name="ret">回调</param>
    public void UpdatePlayerInfo(ReturnGet ret)
    {
        /*调用协议获得玩家数据*/
        HttpClient.GetInstance().Request(ConfigStrings.GET_USER, null, (Response res) =>
        {
            // newdata stays null unless the reply succeeds, so ret receives null on failure and
            // observers are notified only on success.
            SUserData newdata = null;
            if (CheckResponse(res))
            {
                LitJson.JsonData newinfdata = res.DetailData;
                newdata = new SUserData();
                newdata.InitFromJson(newinfdata);
                player.SetUserData(newdata);
                NotifyUIController(newdata);
                CrashReportLog.logCrash();
            }
            if (ret != null)
            {
                ret(newdata);
            }
        }, true);
    }

    /// <summary>
    /// 更新玩家任务数据
    /// </summary>
    /// <param name="data">任务数据</param>
    public void TaskChangeUpdate(LitJson.JsonData data)
    {

        // Only JSON arrays are accepted. They are wrapped in a task-modify ItemTipMsg before being
        // broadcast; anything else is only logged.
        if (data != null && data.IsArray)
        {
            ItemTipMsg msg = new ItemTipMsg(MsgTipType.ITT_Task, MsgOpCode.IOC_MODIFY);
            msg.tipObj = data;
            NotifyUIController(msg);
        }
        else
        {
            Debug.LogError("task Change Wrong!!!");
        }

    }

    /// <summary>
    /// 获得玩家腾讯账户的信息更新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    public void UpdateTecentPlayerInfo(ReturnGet ret, bool firstGet = true)
    {
        /*调用协议获得玩家数据*/
        HttpClient.GetInstance().Request("shop.php?do=GetTencentCoins", null, (Response res) =>
        {
            // On a later call (firstGet false), ClientNowMoney keeps the value already held in
            // player.tpinfo instead of taking save_amt. Example: held 100 and server save_amt 150
            // keep 100, while firstGet true would give 150.
            TecentPlayerInfo newdata = null;
            if (CheckResponse(res))
            {
                LitJson.JsonData newinfdata = res.DetailData;
                newdata = res.DetailData.GetType<TecentPlayerInfo>();
                //用于在线进入充值界面时，更新玩家账户金额为上一次客户端充值界面显示的金额，下线时刻充值数据在账户再次同步
                if (firstGet)
                {
                    newdata.ClientNowMoney = newdata.save_amt;
                }
                else
                {
                    newdata.ClientNowMoney = player.tpinfo.ClientNowMoney;
                }
                if (player != null)
                {
                    // tpinfo is replaced with the new object, so the broadcast below sends this
                    // same newdata.
                    player.tpinfo = newdata;
                }

                NotifyUIController(player.tpinfo);

            }
            if (ret != null)
            {
                ret(newdata);
            }
        }, false);
    }

    /// <summary>
    /// 获得玩家卡包信息，并更新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    /// <param name="forceRefresh">是否强制刷新</param>
    public void GetPlayerCardPack(ReturnGet ret, bool forceRefresh = false)
    {
        // A non-empty cache is broadcast and returned with no request. An empty cache always goes
        // to the server, even without forceRefresh.
        List<SCardPackData> packlist = GetSplayer().GetPlayerPacks();
        if (!forceRefresh && packlist.Count > 0)
        {
            NotifyUIController(packlist);
            if (ret != null) ret(packlist);
            return;
        }
        HttpClient.GetInstance().Request(ConfigStrings.GET_CardPack, null, (Response res) =>
        {
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                if (workdata != null)
                {
                    // The default pack id and pack limit are parsed with int.Parse and stored
                    // before the pack array is read.
                    int defaultpackid = int.Parse(workdata["defaultpackid"].ToString());
                    int packlimit = int.Parse(workdata["packlimit"].ToString());
                    GetSplayer().UpdatePackData(defaultpackid, packlimit);

                    LitJson.JsonData newpackdata = workdata["cardpacks"];
                    // If cardpacks is missing or not an array, packlist stays the cached list and
                    // ResetCardPacks is still called with it.
                    if (newpackdata != null && newpackdata.IsArray)
                    {
                        int num = newpackdata.Count;
                        packlist = new List<SCardPackData>();
                        for (int i = 0; i < num; i++)
                        {
                            SCardPackData crrdata = new SCardPackData();
                            crrdata.InitFromJson(newpackdata[i]);
                            packlist.Add(crrdata);
                        }
                    }
                    GetSplayer().ResetCardPacks(packlist);
                    NotifyUIController(packlist);
                }
            }
            // ret runs on both success and failure; on failure it receives the cached list
            // unchanged.
            if (ret != null) ret(packlist);
        }, false);
    }

    /// <summary>
    /// 获得玩家卡片信息并刷新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    /// <param name="forceRefresh">是否强制刷新</param>
    public void GetAllPlayerCards(ReturnGet ret, bool forceRefresh = false)
    {
        // Same cache rule as the card packs. Here the reset and broadcast happen only when
        // usercards is an array.
        List<SUserCardData> cardlist = GetSplayer().GetPlayerUserCards();
        if (!forceRefresh && cardlist.Count > 0)
        {
            NotifyUIController(cardlist);
            if (ret != null) ret(cardlist);
            return;
        }
        HttpClient.GetInstance().Request(ConfigStrings.GET_ALLUSERCARDS, null, (Response res) =>
        {
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                if (workdata != null)
                {
                    LitJson.JsonData newcarddata = workdata["usercards"];
                    if (newcarddata != null && newcarddata.IsArray)
                    {
                        cardlist = new List<SUserCardData>();
                        int num = newcarddata.Count;

                        for (int i = 0; i < num; i++)
                        {
                            SUserCardData crrcard = new SUserCardData();
                            crrcard.InitFromJson(newcarddata[i]);
                            cardlist.Add(crrcard);
                        }
                        GetSplayer().ResetUserCards(cardlist);
                        NotifyUIController(cardlist);
                    }
                }
            }
            if (ret != null) ret(cardlist);
        }, true);
    }

    /// <summary>
    /// 获得玩家所有卡片装备data并刷新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    /// <param name="forceRefresh">是否强制刷新</param>
    public void GetAllPlayerEquips(ReturnGet ret, bool forceRefresh = false)
    {
        // Unlike the card fetch, ResetUserEquips and the broadcast run even when userequipments is
        // absent, in which case they use the cached list.
        List<SUserCardEquipData> equiplist = GetSplayer().GetPlayerEquips();
        if (!forceRefresh && equiplist.Count > 0)
        {
            NotifyUIController(equiplist);
            if (ret != null) ret(equiplist);
            return;
        }
        HttpClient.GetInstance().Request(ConfigStrings.GET_ALLUSEREQUIPMENTS, null, (Response res) =>
        {
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                if (workdata != null)
                {
                    LitJson.JsonData equipdata = workdata["userequipments"];
                    if (equipdata != null && equipdata.IsArray)
                    {
                        equiplist = new List<SUserCardEquipData>();
                        for (int i = 0; i < equipdata.Count; i++)
                        {
                            SUserCardEquipData equipitem = new SUserCardEquipData();
                            equipitem.InitFromJson(equipdata[i]);
                            equiplist.Add(equipitem);
                        }
                    }
                    GetSplayer().ResetUserEquips(equiplist);
                    NotifyUIController(equiplist);
                }
            }
            if (ret != null) ret(equiplist);
        }, true);
    }

    /// <summary>
    /// 获得玩家所有技能书data并刷新本地
    /// </summary>
    /// <param name="ret">回调</param>
    /// <param name="forceRefresh">是否强制刷新</param>
    public void GetAllPlayerGameItems(ReturnGet ret, bool forceRefresh = false)
    {
        List<SUserGameItemData> itemlist = GetSplayer().GetPlayerGameItems();
        if (!forceRefresh && itemlist.Count > 0)
        {
            NotifyUIController(itemlist);
            if (ret != null) ret(itemlist);
            return;
        }
        HttpClient.GetInstance().Request("prop.php?do=GetUserPropList", null, (Response res) =>
        {
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                // The key is checked with Keys.Contains before indexing, so a reply without
                // userprops skips the update and ret gets the cached list.
                if (workdata != null && workdata.Keys.Contains("userprops"))
                {
                    LitJson.JsonData itemdata = workdata["userprops"];
                    if (itemdata != null && itemdata.IsArray)
                    {
                        int datalength = itemdata.Count;
                        itemlist = new List<SUserGameItemData>();
                        for (int i = 0; i < datalength; i++)
                        {
                            SUserGameItemData gameitem = new SUserGameItemData();
                            gameitem.InitFromJson(itemdata[i]);
                            itemlist.Add(gameitem);
                        }
                    }
                    GetSplayer().ResetPlayerGameItems(itemlist);
                    NotifyUIController(itemlist);
                }
            }
            if (ret != null) ret(itemlist);
        }, true);
    }

    /// <summary>
    /// 获得玩家所有碎片data并刷新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    /// <param name="forceRefresh">是否强制刷新</param>
    public void GetAllPlayerChips(enumChipItemType chiptype, ReturnGet ret, bool forceRefresh = false)
    {
        // Only card chips are handled. Any other chip type is logged, and ret receives null.
        if (chiptype != enumChipItemType.CIT_Card)
        {
            Debug.LogError("do not deal with no CardItem Chip!!!");
            if (ret != null) ret(null);
            return;
        }
        List<SUserChipData> userchiplist = GetSplayer().GetPlayerChips();
        List<SChipItem> chipitemlist = new List<SChipItem>();
        //如果本地已经有数据直接返回
        if (!forceRefresh && userchiplist.Count > 0)
        {
            // The cache path builds new SChipItem wrappers on every call. Observers and ret get
            // wrappers, while SPlayer keeps the raw chip data.
            for (int i = 0; i < userchiplist.Count; i++)
            {
                SChipItem chip = new SChipItem(userchiplist[i]);
                chipitemlist.Add(chip);
            }
            NotifyUIController(chipitemlist);
            if (ret != null) ret(chipitemlist);
            return;
        }

        WWWForm getchipform = new WWWForm();
        getchipform.AddField("type", (int)chiptype);
        HttpClient.GetInstance().Request(ConfigStrings.GET_ALLUSERCHIPS, getchipform, (Response res) =>
        {
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                if (workdata != null && workdata.Keys.Contains("userchips"))
                {
                    LitJson.JsonData chiplist = workdata["userchips"];
                    if (chiplist != null && chiplist.IsArray)
                    {
                        // The raw list and the wrapper list are built side by side: SPlayer stores
                        // the raw data, and observers get the wrappers.
                        userchiplist = new List<SUserChipData>();
                        for (int i = 0; i < chiplist.Count; i++)
                        {
                            SUserChipData userchip = new SUserChipData();
                            userchip.InitFromJson(chiplist[i]);
                            userchiplist.Add(userchip);

                            SChipItem chipitem = new SChipItem(userchip);
                            chipitemlist.Add(chipitem);
                        }
                        player.ResetUserChips(userchiplist);
                        NotifyUIController(chipitemlist);
                    }
                }
            }
            // On a failed reply chipitemlist is still the empty list created above, so ret
            // receives an empty list rather than the cached chips.
            if (ret != null) ret(chipitemlist);
        }, true);
    }


    /// <summary>
    /// 获得玩家所有NPC技能data并刷新到本地
    /// </summary>
    /// <param name="ret">回调</param>
    public void GetAllUserNpcSkill(ReturnGet ret)
    {
        HttpClient.GetInstance().Request("card.php?do=GetAllUserNpcSkill", null, (Response res) =>
        {
            // There is no cache check; every call requests the server. The current local skill
            // list is what ret receives if the reply fails or lacks usernpcskills.
            List<SUserNPCSkillData> skilllist = GetSplayer().GetPlayerSkills();
            if (CheckResponse(res))
            {
                LitJson.JsonData workdata = res.DetailData;
                if (workdata != null && workdata.Keys.Contains("usernpcskills"))
                {
                    LitJson.JsonData skillssdata = workdata["usernpcskills"];
                    if (skillssdata != null && skillssdata.IsArray)
                    {
                        skilllist = new List<SUserNPCSkillData>();
                        int num = skillssdata.Count;
                        for (int i = 0; i < num; i++)
                        {
                            SUserNPCSkillData crrskilldata = new SUserNPCSkillData();
                            crrskilldata.InitFromJson(skillssdata[i]);
                            skilllist.Add(crrskilldata);
                        }
                        GetSplayer().ResetPlayerSkills(skilllist);
                        NotifyUIController(skilllist);
                    }
                }
            }
            if (ret != null) ret(skilllist);
        }, false);
    }

    /// <summary>
    /// 单独更新玩家数据并刷新到本地
    /// </summary>
    /// <param name="updatedata">更新的数据（不一定涵盖全部）</param>
    public void UpdateUserData(LitJson.JsonData updatedata)
    {
        // Only JSON objects are accepted. SUserUpdateData may carry only some fields, and
        // SPlayer.UpdateUserdata applies it over the stored data.
        if (updatedata != null && updatedata.IsObject)
        {
            SUserUpdateData refreshData = new SUserUpdateData();
            refreshData.InitFromJson(updatedata);
            GetSplayer().UpdateUserdata(refreshData);
            NotifyUIController(refreshData);
        }
        else
        {
            Debug.Log("update playerdate failed!!");
        }
    }

    /// <summary>
    /// 更新主线关卡进度数据
    /// </summary>
    public void UpdateUserSectionProgress(ReturnGet ret)
    {
        /*调用协议获得玩家关卡数据*/
        HttpClient.GetInstance().Request(ConfigStrings.GET_SECTION, null, (Response response) =>
        {
            if(CheckResponse(response))
            {
                // This method reads response.resData["data"] rather than DetailData, which is the
                // field that CheckResponse checked.
                LitJson.JsonData getdata = response.resData["data"];
                if (getdata != null && getdata["maps"].IsArray)
                {
                    LitJson.JsonData maplist = getdata["maps"];
                    // User section data is cleared before the maps are parsed, and each map is
                    // initialised through SUserSectionMapData.InitFromJson.
                    SectionDataFastIndex.ClearUserData();
                    int len = maplist.Count;

                    for (int i = 0; i < len; i++)
                    {
                        LitJson.JsonData crrdata = maplist[i];
                        SUserSectionMapData mapdata = new SUserSectionMapData();
                        mapdata.InitFromJson(crrdata);
                    }
                }
            }
            // ret always receives null, so for callers it marks completion only.
            if (ret != null) ret(null);
        }, true);
    }
}
