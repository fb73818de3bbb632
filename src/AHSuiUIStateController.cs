/*
 * Defines the screen-level UI controllers that ControllerManager switches between, plus a helper
 * that shows or hides the shared loading view. Most controllers follow one pattern:
 * InitPageControllers registers their pages under fixed numeric page IDs, and Enter peeks the
 * pending SUICommand on the ControllerManager to pick a target page, falling back to the default
 * page ID. The command is only peeked, not removed, so it stays pending for whoever pops it later,
 * for example LadderPage on exit. CombineController also drives tutorial step 7 through the
 * GuiderLesson and TutorialController singletons. DemonController and KnapsackController send HTTP
 * requests and cache the parsed results in public fields before calling the caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches the common PageLoadingView from the ControllerManager singleton on every call instead of
/// keeping a reference, so both methods do nothing while that view is null.
/// </summary>
public class PageControllerLoading
{
    private PageLoadingView loadingView;

    public PageControllerLoading()
    {
    }

    /// <summary>
    /// Callers pair this with EndUILoding inside their request callbacks, so the indicator stays up
    /// for the lifetime of one HTTP request.
    /// </summary>
    public void StartUILoading()
    {
        PageLoadingView pageView = ControllerManager.GetInstance().GetCommonPageLoadingView();
        if (pageView == null)
        {
            return;
        }
        pageView.SetLoading(true);
    }

    public void EndUILoding()
    {
        PageLoadingView pageView = ControllerManager.GetInstance().GetCommonPageLoadingView();
        if (pageView == null)
        {
            return;
        }
        pageView.SetLoading(false);
    }     
}
/// <summary>
/// Single-page controller for page 23 whose Enter, unlike the others, calls base.Enter and always
/// opens the default page, ignoring any pending UI command.
/// </summary>
public class ActivityController : SUIController
{
    public ActivityController(int controllerId, int pageId):base(controllerId, pageId)
    {
    }
    public override void InitPageControllers()
    {
        ActivityMainPage page = new ActivityMainPage(23);
        RegistPageController(page);
    }
    public override void Enter(ControllerManager type)
    {
        base.Enter(type);
        ChangeToPage(GetDefaultPageID());
    }
    public override void Exit(ControllerManager type)
    {
        base.Exit(type);
    }
}
public class AthleticsController : SUIController
{
    public AthleticsController(int id,int pageid)
        : base(id, pageid)
    {
    }
    /// <summary>
    /// Registers pages 26, 27 and 28; Enter can open any of them when a pending command names that
    /// page ID.
    /// </summary>
    public override void InitPageControllers()
    {

        Athletics_Page0 page0 = new Athletics_Page0(26);
        RegistPageController(page0);

        Athleitcs_Page1 page1 = new Athleitcs_Page1(27);
        RegistPageController(page1);

        Athletics_Page2 page2 = new Athletics_Page2(28);
        RegistPageController(page2);
    }
    /// <summary>
    /// Does not call base.Enter, unlike ActivityController; the chosen page comes from the pending
    /// command if there is one, else from the default page ID.
    /// </summary>
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter" + this.GetType().ToString());
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }
        Debug.Log(targetPageId + "最开始的Athlecs.contriller");
        ChangeToPage(targetPageId);
    }
    public override void Exit(ControllerManager type)
    {
        base.Exit(type);
    }
    /// <summary>
    /// Forwards the same payload object to every page registered in pageCtrlDic, whichever page is
    /// currently shown.
    /// </summary>
    public override void OnNetUpdate(object data)
    {
        foreach (SPageController page in pageCtrlDic.Values)
        {
            page.OnNetUpdate(data);
        }
    }

}

public class CombineController : SUIController
{
    /// <summary>
    /// Both tutorial singletons are captured once at construction and shared by all the guider
    /// methods below.
    /// </summary>
    private GuiderLesson m_guiderLesson = GuiderLesson.GetInstance();
    private TutorialController m_tutorialC = TutorialController.getInstance();
    // Tutorial step 7 small steps that CombineGuiderLesson handles (4 eat card, 5 enhance button).
    public static class CG_COMBINE_STEP
    {
        public const int CSC_ReadyDone = 4;
        public const int CSC_DragDone = 5;
    }

    public CombineController(int id, int pageid)
        : base(id, pageid)
    {
    }

    /// <summary>
    /// Registers pages 31 and 35; page 31 is also the page that ChangeToCardEnhance jumps to.
    /// </summary>
    public override void InitPageControllers()
    {
        Combine_Page1 page1 = new Combine_Page1(31);
        RegistPageController(page1);

        Combine_Page5 page5 = new Combine_Page5(35);
        RegistPageController(page5);
    }

    public override void OnNetUpdate(object data)
    {
        foreach (SPageController page in pageCtrlDic.Values)
        {
            page.OnNetUpdate(data);
        }

    }
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter" + this.GetType().ToString());
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }

        ChangeToPage(targetPageId);
    }
    public override void Exit(ControllerManager cm)
    {
        base.Exit(cm);
    }

    /// <summary>
    /// Requires the controller registered as state 4 to hold a Combine_Page1 under page ID 31. The
    /// card is selected on that page first, then a UI command for page 31 is added before
    /// switching, so that Enter's PeekUICommand finds it and opens page 31 with the card already
    /// chosen.
    /// </summary>
    public void ChangeToCardEnhance(int uCardID)
    {
        Combine_Page1 page1 = (ControllerManager.GetInstance().GetStateUIController(4)
            .GetPageController(31)) as Combine_Page1;

        page1.ChooseEnhanceCard(uCardID);
        ControllerManager.GetInstance().AddUICommand(31, null);
        ControllerManager.GetInstance().ChangeToPageController(31);
        
    }

    public void ChangeToSummonEnhance(int uSummonID)
    {
    }

    public void ChangeToSummonSkillEnhance(int uSummonSkillID)
    {
    }

    public void ChangeToEquipEnhance(int uEquipID)
    {
    }

    /// <summary>
    /// Acts only while tutorial step 7 is active and branches on its small step; other small steps
    /// do nothing. Steps 4 and 5 point the guider arrow at the given target from above, and step 4
    /// also shows the step 7/4 description. Step 6 ignores target and instead looks up button 0 of
    /// the CoreMenuView object, advances the small step, marks tutorial 7 finished and shows the
    /// 7/6 description.
    /// </summary>
    public void CombineGuiderLesson(Transform target)
    {
        if (!IsCombineGuider())
        {
            return;
        }
		
        switch (m_tutorialC.smallStep)
        {
            case 4:
            {
                Debug.Log("CombineGuider_SmallStep is 4.");
				// Tip offset is 3% of screen height on y; on a 1080-pixel-high screen that is 1080
				// * 0.03 = 32.4.
				var sizepos = new Vector3(0f,  Screen.height * 0.03f, 0f);
                m_guiderLesson.SetGuiderTargetInfo(target, PosGuiderTip.Up);
                m_guiderLesson.CreateGuiderDestribe(sizepos, m_tutorialC.getStepDescription(7,4), "Combine7_4:");
                break;
            }
            case 5:
            {
                Debug.Log("CombineGuider_SmallStep is 5.");
                m_guiderLesson.SetGuiderTargetInfo(target, false, PosGuiderTip.Up);
                break;
            }
            case 6:
            {
                Debug.Log("CombineGuider_SmallStep is 6.");
                // Requires a GameObject named CoreMenuView carrying a CoreMenuView component to
                // exist in the scene.
                Transform StoneBtnTarget = GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().GetButtonTransform(0);
				var sizepos = new Vector3(0f,  Screen.height * 0.03f, 0f);
                // Must come before SetGuiderTargetInfo, because SetCGSmallStepNext clears the
                // guider; calling it afterwards would wipe the highlight just placed on the stone
                // button.
                SetCGSmallStepNext();
                m_guiderLesson.SetGuiderTargetInfo(StoneBtnTarget, PosGuiderTip.Down);
                m_tutorialC.finishTutorial(7, null);
                m_guiderLesson.CreateGuiderDestribe(sizepos, m_tutorialC.getStepDescription(7,6), "Combine7_6:");
                break;
            }
        }
		
    }

    public bool IsCombineGuider()
    {
        return (m_tutorialC.currentStep == 7);
    }

    /// <summary>
    /// True only when both the main step is 7 and the small step matches; for example
    /// IsCGSmallStep(5) is false during step 8, small step 5.
    /// </summary>
    public bool IsCGSmallStep(int smallStep)
    {
        return (IsCombineGuider() && (m_tutorialC.smallStep == smallStep));
    }

    /// <summary>
    /// 这里是强制使用的引导情况
    /// </summary>
    public void SetCGSmallStepNext()
    {
        // Clears the current highlight before incrementing so the next small step never inherits
        // the previous target.
        m_guiderLesson.ClearGuider();
        ++m_tutorialC.smallStep;
    }

    public void ClearGuider()
    {
        m_guiderLesson.ClearGuider();
    }
}

/// <summary>
/// Boss (demon) screen controller: single page 22, plus HTTP calls for the demon list, a demon's
/// challenger record, battle start, rewards and friend requests.
/// </summary>
public class DemonController : SUIController
{
    /// <summary>
    /// Camera child named Anchor, cached in Enter; StartDemonFight hides it when a battle starts
    /// and OnExitBattle shows it again.
    /// </summary>
    private Transform anchorTransform;
    /// <summary>
    /// Set by StartDemonFight and invoked from OnExitBattle, so only the latest caller's callback
    /// receives a battle result.
    /// </summary>
    private SBattleReturn battleCallback;
    /// <summary>
    /// Replaced as a whole by UpdateDemonData on every successful response.
    /// </summary>
    public List<DemonData> demonList;
    /// <summary>
    /// Overwritten from left_help_count inside UpdateDemonData's loop, so it only changes when the
    /// returned list has at least one demon.
    /// </summary>
    public int leftHelpCount = 0;

    public DemonController(int id, int pageid) : base(id, pageid)
    {
    }
    public override void InitPageControllers()
    {
        DemonPageController page = new DemonPageController(22);
        RegistPageController(page);
    }
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter:" + this.GetType().ToString());
        // Must run before StartDemonFight or OnExitBattle, which dereference anchorTransform;
        // FindChild looks at the main camera's children by this name.
        anchorTransform = Camera.main.transform.FindChild("Anchor");
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }
        ChangeToPage(targetPageId);
    }
    
    /// <summary>
    /// Shows no loading view. The callback always runs: it receives the server's integer status, or
    /// 0 when the request failed or carried no detail data.
    /// </summary>
    public void CheckDemon(ReturnGet callback)
    {
        HttpClient.GetInstance().Request(ConfigStrings.DEMON_CHECK, null, 
            delegate(Response response)
            {
                int status = 0;
                if (response.wwwError == null)
                {
                    LitJson.JsonData detailData = response.DetailData;
                    if (detailData != null)
                    {
                        status = int.Parse(detailData["status"].ToString());
                    }
                }
                callback(status);       
            },false);
    }
    
    /// <summary>
    /// Exit handler handed to the battle controller. It restores the anchor hidden at battle start,
    /// switches back to the main music, forwards the result to battleCallback, and when the result
    /// is an SBattleData with tipCode 3 shows a tip that the rewards were sent to the mailbox.
    /// </summary>
    private void OnExitBattle(object obj)
    {
        GameObject go = anchorTransform.gameObject;
        go.SetActive(true);

        SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);

        battleCallback(obj);
        SBattleData battleData = obj as SBattleData;
        if (battleData.tipCode == 3)
        {
            UTTools.CreatTips("奖励已发至邮箱,请查收");
        }
    }
    
    //获得boss前更新Boss信息
    public void UpdateDemonData(CallBack callback)
    {
        // The loading view is closed after the response in every case, but callback runs only when
        // there is no transport error and detail data is present.
        GetPageLoading().StartUILoading();

        HttpClient.GetInstance().Request(ConfigStrings.GET_USER_DEMONS, null,
            delegate(Response response)
            {
                if (response.wwwError == null)
                {
                    LitJson.JsonData detailData = response.DetailData;
                    Debug.Log(response.resString);
                
                    if (detailData != null)
                    {
                        LitJson.JsonData ddListJson = detailData["demon_list"];
                        // curr_time is read once and passed to each DemonData through SetLeftTime
                        // before that entry parses its own JSON.
                        int currTime = int.Parse(detailData["curr_time"].ToString());
                        int helpCount = int.Parse(detailData["left_help_count"].ToString());
                        List<DemonData> ddList = new List<DemonData>();
                        int tempCount = ddListJson.Count;
                        for (int i = 0; i < tempCount; i++)
                        {
                            LitJson.JsonData itemData = ddListJson[i];
                            DemonData newDD = new DemonData();
                            newDD.SetLeftTime(currTime);
                            leftHelpCount = helpCount;
                            newDD.InitFromJson(itemData);
                            ddList.Add(newDD);
                        }
                        demonList = ddList;
                        // An empty list hides the demon entry on the main page controller (state
                        // 1), if that controller is a MainPageController.
                        if (tempCount == 0)
                        {
                            MainPageController mainCtrl = ControllerManager.GetInstance().GetStateUIController(1) as MainPageController;
                            if (mainCtrl != null)
                            {
                                mainCtrl.showMoShen(false);
                            }
                        }
                        callback();
                    }
                }
                GetPageLoading().EndUILoding();
            },false);
    }
    
    //挑战前，选擂台界面
    public void GetDemonRecord(int demonID, DemonData demon, ReturnGet callback)
    {
        //参数
        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("autodemonid", demonID);

        GetPageLoading().StartUILoading();

        //发送请求
        HttpClient.GetInstance().Request(ConfigStrings.GET_DEMON_RECORD, postArgsDic,
            delegate(Response response)
            {
                if (response.wwwError == null)
                {
                    Debug.Log(response.resString);
                
                    LitJson.JsonData detailData = response.DetailData;
                    // Reset before parsing, so a failed parse condition or a missing or non-object
                    // playerlist leaves the demon with an empty player list rather than players
                    // from a previous request.
                    demon.demonPlayers = new List<DemonPlayerData>();
                    if (detailData != null && detailData.Keys.Contains("playerlist") && detailData["playerlist"].IsObject)
                    {
                        //拿一下好友列表
                        List<int> friendIds = new List<int>();
                        // Every DemonPlayerData gets the same friendIds list instance, which stays
                        // empty when friend_uids is absent or not an array.
                        if (detailData.Keys.Contains("friend_uids") && detailData["friend_uids"].IsArray)
                        {
                            LitJson.JsonData idListData = detailData["friend_uids"];
                            int count2 = idListData.Count;
                            for (int i = 0; i < count2; i++)
                            {
                                friendIds.Add((int)idListData[i]);
                            }
                        }
                        
                        //遍历服务器传来的玩家
                        LitJson.JsonData playerListData = detailData["playerlist"];
                        // playerlist is a JSON object keyed by string, so players are added in the
                        // order of its keys.
                        foreach (string aKey in playerListData.Keys)
                        {
                            LitJson.JsonData itemData = playerListData[aKey];
                            DemonPlayerData ddPlayer = new DemonPlayerData();
                            ddPlayer.friendList = friendIds;
                            ddPlayer.InitFromJson(itemData);
                            demon.demonPlayers.Add(ddPlayer);
                        }
                    }
                    if (callback != null)
                    {
                        // The same demon instance that was passed in is returned, now holding the
                        // new player list; callback is skipped on a transport error.
                        callback(demon);
                    }
                }
                GetPageLoading().EndUILoding();
            },false);
    }
    
    //开始战斗
    public void StartDemonFight(int demonID, int npcID, SBattleReturn callback)
    {
        // Stored before the request so that OnExitBattle can reach it once the battle ends.
        this.battleCallback = callback;

        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("autodemonid", demonID);
        postArgsDic.AddField("npcid", npcID);
        postArgsDic.AddField("module", "demon");

        GetPageLoading().StartUILoading();

        HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, postArgsDic,
            delegate(Response response)
            {
                if (response.wwwError == null)
                {
                    LitJson.JsonData detailData = response.DetailData;
                    if (detailData != null)
                    {
                        //******异常的隐藏锚点
                        GameObject go = anchorTransform.gameObject;
                        // The camera anchor is hidden only once valid battle data has arrived; on
                        // failure the UI stays as it was and no battle starts.
                        go.SetActive(false);
                        // 开始战斗
                        Singleton<SNormalBattleController>.GetInstance().StartBattle(detailData,OnExitBattle,"demon", "1", true);
                        SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
                    }
                }
                GetPageLoading().EndUILoding();
            },false);
    }
    
    //拿Boss结算奖励
    public void GetDemonReward(int demonID, int npcID, CallBackWithObj callback)
    {
        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("autodemonid", demonID);
        postArgsDic.AddField("npcid", npcID);

        GetPageLoading().StartUILoading();

        HttpClient.GetInstance().Request(ConfigStrings.GET_DEMON_REWARD, postArgsDic,
            delegate(Response response)
            {
                if (response.wwwError == null)
                {
                    LitJson.JsonData detailData = response.DetailData;
                    
                    if (detailData != null)
                    {
                        SSectionRewardData rewardData = new SSectionRewardData();
                        // The whole detail payload is parsed as section reward data; callback runs
                        // only on success.
                        rewardData.InitFromJson(detailData);
                        if (callback != null)
                        {
                            callback(rewardData);
                        }
                    }                    
                }
                GetPageLoading().EndUILoding();
            },false);
    }

    //这个并不在这个界面作用
    public void GetPlayerCardPack(int playerID, ReturnGet callback)
    {
        WWWForm postArgsDic = new WWWForm();
        // Shows no loading view, unlike the other requests here.
        postArgsDic.AddField("uid", playerID);

        HttpClient.GetInstance().Request(ConfigStrings.GET_OTHER_USER_CARDPACK, postArgsDic,
            delegate(Response response)
            {
                if (response.wwwError == null)
                {
                    LitJson.JsonData detailData = response.DetailData;
                    if (detailData != null)
                    {
                        SCardPackData cardpackData = new SCardPackData();
                        LitJson.JsonData cpListData = detailData["cardpacks"];
                        // Requires cardpacks to hold at least one entry.
                        cardpackData.InitFromJson(cpListData[0]); //目前只取主队
                        if (callback != null)
                        {
                            callback(cardpackData);
                        }
                    }
                }
            },false);          
    }
    
    //好友相关
    public void ApplyFriend(int userID, CallBack callback)
    {
        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("fuid", userID);

        GetPageLoading().StartUILoading();

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_APPLYFRIEND, postArgsDic,
            delegate(Response response)
            {
                // Only the transport result is checked; the server's status code is not read
                // before calling back.
                if (response.wwwError == null)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                GetPageLoading().EndUILoding();
            },false);

    }
}
/// <summary>
/// Registers no pages of its own; Enter still picks the target from a pending command or the
/// default page ID.
/// </summary>
public class DungeonStoreController : SUIController
{
    public DungeonStoreController(int id, int pageid) : base(id, pageid)
    {

    }
    public override void InitPageControllers()
    {
    }
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter" + this.GetType().ToString());
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }
        Debug.Log(targetPageId + "z鏈\u0080寮\u0080濮嬬殑storeController");
        ChangeToPage(targetPageId);
    }
}
public class FirstLoadingController : SUIController
{
    public FirstLoadingController(int id, int pageid)
        : base(id, pageid)
    {
    }
    public override void InitPageControllers()
    {
        // Registers its only page under ID 0.
        FirstLoading_page page_0 = new FirstLoading_page(0);
        RegistPageController(page_0);
    }
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter" + this.GetType().ToString());
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }
        ChangeToPage(targetPageId);
    }
    public override void Exit(ControllerManager type)
    {
        base.Exit(type);
    }

}
public class KnapsackController : SUIController
{
    /// <summary>
    /// These list fields are caches filled by OnNetUpdate from network payloads of the matching
    /// list type.
    /// </summary>
    public List<SCardPackData> packlist;
    public delegate void CallBackForCardDetail(SUserCardData card, List<SUserCardEquipData> allEquip, List<SUserGameItemData> allItems);
    public List<SUserCardData> allCards;
    public List<SUserCardEquipData> allEquip;
    public List<SUserNPCSkillData> allNpcSkills;
    public List<SUserGameItemData> allItems;  
    public KnapsackController(int id, int pageid) : base(id,pageid)
    {
    }
    public override void InitPageControllers()
    {
        Knapsack_Page0 page = new Knapsack_Page0(46);
        RegistPageController(page);
    }
    public override void Enter(ControllerManager cm)
    {
        Debug.Log("Enter:" + this.GetType().ToString());
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null)
        {
            targetPageId = cmd.GetTargetPageID();
        }
        ChangeToPage(targetPageId);
    }
    public override void Exit(ControllerManager cm)
    {
        base.Exit(cm);
    }
    /// <summary>
    /// Ignores payloads unless this is the current UI controller; data must not be null because
    /// GetType is called on it. Matching uses the exact runtime type, so a
    /// List&lt;SUserCardData&gt; replaces allCards, and so on for each list field. An ItemTipMsg
    /// makes page 46 reload cards, equips and items straight from the player object instead of from
    /// these fields.
    /// </summary>
    public override void OnNetUpdate(object data)
    {
        if (ControllerManager.GetInstance().GetCurrentUIController() != this)
        {
            return;
        }
        if (data.GetType() == typeof(List<SCardPackData>))
        {
            packlist = data as List<SCardPackData>;
        }
        if (data.GetType() == typeof(List<SUserCardData>))
        {
            allCards = data as List<SUserCardData>;
        }

        if (data.GetType() == typeof(List<SUserCardEquipData>))
        {
            allEquip = data as List<SUserCardEquipData>;
        }

        if (data.GetType() == typeof(List<SUserNPCSkillData>))
        {
            allNpcSkills = data as List<SUserNPCSkillData>;
        }

        if (data.GetType() == typeof(List<SUserGameItemData>))
        {
            allItems = data as List<SUserGameItemData>;
        }

        if (data.GetType() == typeof(ItemTipMsg))
        {
            Knapsack_Page0 p0 = GetPageController(46) as Knapsack_Page0;
            if (p0 != null)
            {
                p0.refreshAllData1(PlayerController.GetInstance().GetSplayer().GetPlayerUserCards(), PlayerController.GetInstance().GetSplayer().GetPlayerEquips(), PlayerController.GetInstance().GetSplayer().GetPlayerGameItems());
            }
        }
    }   
    /// <summary>
    /// These helpers cast the controller registered as state 4 to CombineController and hand it the
    /// ID; they require that controller to exist and be of that type.
    /// </summary>
    public void GoToCardStrength(int userCardID)
    {
        (ControllerManager.GetInstance().GetStateUIController(4)
                as CombineController).ChangeToCardEnhance(userCardID);
    }
    public void GoToSummonStrength(int summonID)
    {
        (ControllerManager.GetInstance().GetStateUIController(4)
                as CombineController).ChangeToSummonEnhance(summonID);
    }
    public void GoToEquipmentStrength(int equipmentID)
    {
        (ControllerManager.GetInstance().GetStateUIController(4)
                as CombineController).ChangeToEquipEnhance(equipmentID);
    }

    public void GoToSkillStrength(int skillID)
    {
        (ControllerManager.GetInstance().GetStateUIController(4)
                as CombineController).ChangeToSummonSkillEnhance(skillID);
    }

    public void SetSummonSkill(int usersummonID,int summonskillID,int position,CallBack callback)
    {
		if(callback!=null)
			callback();
		Debug.LogWarning ("add fixed by jorun!!");
    }

    /// <summary>
    /// Callback runs only when there is no transport error and Status is 0. Before it, the player's
    /// card pack and card list are requested again with null callbacks, so the cached player data
    /// is refreshed from the server after equipping.
    /// </summary>
    public void SetCardEquip(int usercardID, int userequipID, int position, CallBack callback)
    {
        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("usercardid", usercardID);
        postArgsDic.AddField("userequipmentid", userequipID);
        postArgsDic.AddField("position", position);

        HttpClient.GetInstance().Request(ConfigStrings.SET_CARD_EQUIP, postArgsDic,
            delegate(Response response)
            {
                if (response.wwwError == null && response.Status == 0)
                {
                    Debug.Log("SetCardEquip  response.wwwError == null");
                    PlayerController.GetInstance().GetPlayerCardPack(null, false);
                    PlayerController.GetInstance().GetAllPlayerCards(null, false);
                    if (callback != null)
                        callback();
                }
            }, false);
    }

    /// <summary>
    /// Builds a new list of the player's equipment whose default definition matches both slot and
    /// race. For example, position 2 and race 1 keeps only items whose SCardEquipDefaultData has
    /// Position 2 and Race 1. Returns an empty list when nothing matches.
    /// </summary>
    public static List<SUserCardEquipData> GetUserEquipData(int position, int race)
    {
        List<SUserCardEquipData> equipList = PlayerController.GetInstance().GetSplayer().GetPlayerEquips();
        List<SUserCardEquipData> currEquips = new List<SUserCardEquipData>();
        foreach (SUserCardEquipData ceData in equipList)
        {
            SCardEquipDefaultData dedEquip = DefaultDataManager.Instance.GetDefaultCardEquip(ceData.EquipmentID);
            if (dedEquip.Position == position && dedEquip.Race == race)
            {
                currEquips.Add(ceData);
            }
        }
        return currEquips;
    }
}

public class LadderController : SUIController {
    public LadderController(int id, int pageid) : base(id, pageid) {}

    /// <summary>
    /// Registers the single LadderPage under page ID 55.
    /// </summary>
    public override void InitPageControllers() {
        LadderPage ladderPage = new LadderPage(55);
        RegistPageController(ladderPage);
    }

    public override void Enter(ControllerManager cm) {
        Debug.Log("Enter LadderController");
        int targetPageId = GetDefaultPageID();
        SUICommand cmd = cm.PeekUICommand();
        if (cmd != null) {
            targetPageId = cmd.GetTargetPageID();
        }
        ChangeToPage(targetPageId);
    }

    public override void Exit(ControllerManager cm) {
        base.Exit(cm);
    }
}
