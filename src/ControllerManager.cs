/*
 * Keeps one shared coordinator for the game's top-level UI. Each screen controller is registered
 * by id, and a state machine holds the active one. A stack of navigation commands records where a
 * jump started, and a per-type lock table shows and hides a shared loading view. Call
 * InitViewControllers first, because it creates the updater, the registry and the core menu.
 * AddAllUIControllerToPlayerObserver and SetToDefaultUIController depend on that. Bottom-bar
 * button clicks and underscore-separated order strings both end in ChangeToViewController. Clear
 * tears the setup down so it can be built again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerManager
{
    /// <summary>
    /// Created lazily by GetInstance; the constructor is private, so that is the only way to obtain
    /// it.
    /// </summary>
    static internal ControllerManager s_Instance;

	/// <summary>
	/// Keyed by each controller's GetID(); the core menu controller is kept apart and is never
	/// stored here.
	/// </summary>
	Dictionary<int, SUIController> uistateCtrlDic = new Dictionary<int, SUIController>();

	/// <summary>
	/// The current state is the active screen controller; GetCurrentUIController casts it with
	/// "as", so a state of any other type reads as null.
	/// </summary>
	StateMachine<ControllerManager> viewCtrlStateMachine;

    /// <summary>
    /// Navigation records pushed by AddUICommand; Pop and Peek return null rather than throwing
    /// when it is empty.
    /// </summary>
    Stack<SUICommand> uiCommandStack;

    CoreMenu_Controller coreMenuUIController;

    /// <summary>
    /// Component on a GameObject named "updater", created once by InitViewControllers and destroyed
    /// by Clear.
    /// </summary>
    StateUpdater supdater;

    /// <summary>
    /// Holds one entry per lock-holding type; SetLock shows the loading view when the table goes
    /// from empty to non-empty and hides it when it empties again.
    /// </summary>
    Dictionary<System.Type, bool> lockInfoDic = new Dictionary<System.Type, bool>();

    /// <summary>
    /// Used only by the double-checked creation in GetInstance.
    /// </summary>
    static readonly object lockHelper = new object();

    PageLoadingView commonLoadingView;

    /// <summary>
    /// Real time of the previous core button click, used to drop taps that come less than 0.1 s
    /// apart.
    /// </summary>
    float onClickTime;

    /// <summary>
    /// Maps the first field of an order string to a controller id. SkipByOrder handles field 4
    /// before it reads this table, and it treats the entry 20 as PASS_LEVEL with elite mode
    /// switched on.
    /// </summary>
    private int[] defaultorderint = new int[] { -1, (int)TabName.PASS_LEVEL, (int)TabName.PLAY_LINE, 
	20, (int)TabName.STORE, (int)TabName.DEMON_COULD, 
	(int)TabName.DEMON_INVADE, (int)TabName.CRUSADA, (int)TabName.STRINTER_WAR_LADDER };


    private ControllerManager()
	{
		// The state machine gets this manager as its owner.
		viewCtrlStateMachine = new StateMachine<ControllerManager>(this);
		uiCommandStack = new Stack<SUICommand>();
	}

    public static ControllerManager GetInstance()
    {
        if (s_Instance == null)
        {
            // The null test is repeated inside the lock, so two threads that both saw null still
            // create only one instance.
            lock (lockHelper)
            {
                if (s_Instance == null) s_Instance = new ControllerManager();
            }
        }
        return s_Instance;
    }

    public void PushUICommand(SUICommand command)
    {
        uiCommandStack.Push(command);
    }

    public SUICommand PopUICommand()
    {
        if (uiCommandStack.Count > 0)
        {
            return uiCommandStack.Pop();
        }
        return null;
    }

    public SUICommand PeekUICommand()
    {
        if (uiCommandStack.Count > 0)
        {
            return uiCommandStack.Peek();
        }
        return null;
    }

    public void ClearUICommand()
    {
        uiCommandStack.Clear();
    }

	public StateMachine<ControllerManager> GetStateMachine()
	{
		return viewCtrlStateMachine;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate id, so a second call needs Clear first; the updater
	/// check alone does not stop that.
	/// </summary>
	public void InitViewControllers()
	{
        if (supdater == null)
        {
            GameObject supdaterobj = new GameObject("updater");
            supdater = supdaterobj.AddComponent<StateUpdater>();

            supdater.InitControllerManager(this);
        }

		MainPageController maincontroller = new MainPageController((int)TabName.LOGIN, (int)Page.MAIN_PAGE);
		uistateCtrlDic.Add(maincontroller.GetID(), maincontroller);

		TeamController teamcontroller = new TeamController((int)TabName.TEAM, (int)Page.TEAM_LEVELUP);
		uistateCtrlDic.Add(teamcontroller.GetID(), teamcontroller);

		AthleticsController pracontroller = new AthleticsController((int)TabName.ATHLETICS, (int)Page.ATHLETICS_PAGE);
		uistateCtrlDic.Add(pracontroller.GetID(), pracontroller);

		CombineController combcontroller = new CombineController((int)TabName.COMBINE, (int)Page.COMBINE_PAGE);
		uistateCtrlDic.Add(combcontroller.GetID(), combcontroller);

		StoreController storecontroller = new StoreController((int)TabName.STORE, (int)Page.STORE_SCREEN);
		uistateCtrlDic.Add(storecontroller.GetID(), storecontroller);

		KnapsackController knapsackController = new KnapsackController((int)TabName.KNAPSACK, (int)Page.KNAPSACK_SCREEN);
		uistateCtrlDic.Add(knapsackController.GetID(), knapsackController);

		SocialController socialcontroller = new SocialController((int)TabName.OPTION, (int)Page.SOCIAL_PAGE);
		uistateCtrlDic.Add(socialcontroller.GetID(), socialcontroller);

		SectionController sectionController = new SectionController((int)TabName.PASS_LEVEL, (int)Page.SECTION_PAGE);
		uistateCtrlDic.Add(sectionController.GetID(), sectionController);

		TowerController towerController = new TowerController((int)TabName.DEMON_COULD, (int)Page.DEMON_TOWER_PAGE);
		uistateCtrlDic.Add(towerController.GetID(), towerController);

		DemonController demonController = new DemonController((int)TabName.DEMON_INVADE, (int)Page.DEMON_INVADE_DEFEND_PAGE);
		uistateCtrlDic.Add(demonController.GetID(), demonController);

		DungeonController curController = new DungeonController((int)TabName.PLAY_LINE, (int)Page.DUNGEON_PAGE);
		uistateCtrlDic.Add(curController.GetID(), curController);

		FirstLoadingController firstloadingController = new FirstLoadingController((int)TabName.FirstLOADING, (int)Page.FIRSTLOADING_VIEW);
		uistateCtrlDic.Add(firstloadingController.GetID(), firstloadingController);

		ActivityController activityController = new ActivityController((int)TabName.ACTIVITY, (int)Page.ACTIVITY_PAGE);
		uistateCtrlDic.Add(activityController.GetID(), activityController);

		ChallengeController challengeController = new ChallengeController((int)TabName.CRUSADA, (int)Page.CHALLENGE_PAGE);
		uistateCtrlDic.Add(challengeController.GetID(), challengeController);

		// Not added to the registry, so GetStateUIController and GetUIControllerByPageID never
		// return it; AddAllUIControllerToPlayerObserver adds it to the observers by hand.
		coreMenuUIController = new CoreMenu_Controller((int)TabName.CORE_MENU, -1);

		LadderController ladderController = new LadderController((int)TabName.STRINTER_WAR_LADDER, (int)Page.LADDER_PAGE);
		uistateCtrlDic.Add(ladderController.GetID(), ladderController);

		MissionsController misController = new MissionsController((int)TabName.MISSON_CONTROL, (int)Page.MISSIONS_INFO_PAGE);
		uistateCtrlDic.Add(misController.GetID(), misController);

		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;		
	}

	/// <summary>
	/// Run after InitViewControllers, or the core menu passed on the last line is still null.
	/// </summary>
	public void AddAllUIControllerToPlayerObserver()
	{
		foreach(SUIController ctrl in uistateCtrlDic.Values)
		{
			PlayerController.GetInstance().AddObserverUI(ctrl);
		}
		PlayerController.GetInstance().AddObserverUI(coreMenuUIController);
	}

	public void SetToDefaultUIController(int uictrlID)
	{
        // Needs the core menu from InitViewControllers; without it this throws before any switch
        // happens.
        coreMenuUIController.InitViews();	
        coreMenuUIController.SetBGActive(true);

		SUIController ctrl = GetStateUIController((int)TabName.FirstLOADING);

        ChangeToViewController(uictrlID);
	}

	public void InitCommonLoadingView()
	{
		// GameObject.Find sees only active objects, so the loading view's root must be active when
		// this runs.
		GameObject loadingv = GameObject.Find("PageLoading_View");
		if (loadingv == null)
		{
			Debug.Log("can not find obj:StartUILoading");
			return;
		}
		
		commonLoadingView = loadingv.GetComponentInChildren<PageLoadingView>();
		if (commonLoadingView == null)
		{
			Debug.LogWarning("can not find LoadingView!!!");
		}
		else
		{
			commonLoadingView.Init();
			// It is initialised and then hidden here; the lazy path in GetCommonPageLoadingView
			// initialises it but leaves it visible.
			commonLoadingView.SetActive(false);
		}
	}

	public PageLoadingView GetCommonPageLoadingView()
	{
		// The lookup runs only until a view is cached; while the object is missing, every call
		// searches again and returns null.
		if (commonLoadingView == null)
		{
			GameObject loadingv = GameObject.Find("PageLoading_View");
			if (loadingv == null)
			{
				Debug.LogError("can not find obj:PageLoading_View");
				return null;
			}
			
			commonLoadingView = loadingv.GetComponentInChildren<PageLoadingView>();
			if (commonLoadingView != null)
			{
				commonLoadingView.Init();
			}
		}

		return commonLoadingView;
	}

	public void SetLoadingView(bool bactive)
	{
		PageLoadingView loadingv = GetCommonPageLoadingView();
		if (loadingv != null)
		{
			loadingv.SetLoading(bactive);
		}
	}

	//lock info
	public void SetLock(System.Type type, bool block)
	{
		//如果锁的信息记录为零个 
		//并且 锁开启
		if (lockInfoDic.Count == 0 && block)
		{
			// 开启进度层
			SetLoadingView(block);
		}

		//同一个锁多次开启 意味着信息错了
		if (lockInfoDic.ContainsKey(type))
		{
			// A type that is locked twice keeps a single entry, so the count does not grow.
			// Example: lock A shows the view (count 1), lock B makes 2, releasing A makes 1 and
			// the view stays, releasing B makes 0 and hides it.
			lockInfoDic.Remove(type);
			if(block)
			{
				Debug.LogWarning("some wrong with lock info!");
				lockInfoDic.Add(type, block);
			}
		}
		else
		{
			lockInfoDic.Add(type, block);
		}

		//  如果锁的数据有0个 且 锁关闭 则关闭加载进度
		if (!block && lockInfoDic.Count == 0)
		{
			SetLoadingView(false);
		}
	}

	public SUIController GetUIControllerByPageID(int pageid)
	{
		// Returns the first match in dictionary enumeration order, or null when no registered
		// controller owns the page.
		foreach(SUIController controller in uistateCtrlDic.Values)
		{
			if (controller.IsPageControllerExsit(pageid))
				return controller;
		}

		return null;
	}

	public SUIController GetCurrentUIController()
	{
		SUIController ctrl = viewCtrlStateMachine.GetCurrentState() as SUIController;
		return ctrl;
	}

    public CoreMenu_Controller GetCoreMenuController()
    {
        return coreMenuUIController;
    }

	public SUIController GetStateUIController(int id)
	{
		// A missing id logs a warning and gives null, which ChangeToViewController then rejects.
		if(uistateCtrlDic.ContainsKey(id))
			return uistateCtrlDic[id];

		Debug.LogWarning("can not find UIControler:" + id);

		return null;
	}

	public SPageController GetCurrentPageController()
	{
		SUIController ctrl = GetCurrentUIController();

		// Throws if there is no active controller, so call only after a first switch has happened.
		return ctrl.GetCurrentPageController();
	}

	//不指定viewController, 自己寻找
	//内部接口
	//
	public bool ChangeToPageController(int pageid)
	{
		//寻找viewController
		SUIController other = GetUIControllerByPageID(pageid);
		SUIController viewctrl = GetCurrentUIController();

		//如果是一样的 则在当前viewController内切换页面
        if (other.GetID() == viewctrl.GetID())
        {
			return viewctrl.ChangeToPage(pageid);
        }

		return ChangeToViewController(other);
	}

	public void AddUICommand(int targetpageid, int[] order = null)
	{
		// Records the active controller and its current page as the place the jump started, with
		// the target page and any extra order values.
		SUICommand cmd = new SUICommand(GetCurrentUIController(), GetCurrentPageController().GetID(), targetpageid);
		cmd.SetExtraData(order);
		PushUICommand(cmd);
	}

	//切换主页面
	public bool ChangeToViewController(SUIController ctrl)
	{
		if (ctrl == null)
		{
			Debug.LogError("change to NULL !!");
			return false;
		}

        SUIController oldctllr = GetCurrentUIController();

		bool islock = false;
		// A switch is refused while the outgoing controller's own state machine reports a change
		// lock; with no active controller there is nothing to block it.
		if(oldctllr != null)
			islock = oldctllr.GetStateMachine().IsChangeLock();
		
		if (islock)
		{
			return false;
		}

		return viewCtrlStateMachine.ChangeState(ctrl, true);
	}

	public bool ChangeToViewController(int uicontrollerID)
	{
		SUIController ctrl = GetStateUIController(uicontrollerID);
		return ChangeToViewController(ctrl);		
	}

	public void Update()
	{
		if (viewCtrlStateMachine != null)
			viewCtrlStateMachine.Update();
	}

	public void OnCoreButtonclick(GameObject btnobj)
	{
		// The timestamp is updated even when the tap is ignored. Example: taps at 1.00, 1.05 and
		// 1.20 s give gaps of 0.05 and 0.15, so only the second is dropped.
		float curclicktime = Time.realtimeSinceStartup - onClickTime;
		onClickTime = Time.realtimeSinceStartup;
		//禁止连续点击
		if (curclicktime < 0.1f)
		{
			return;
		}

		// The index is the number after the "Button" prefix, so "Button3" gives 3. A shorter name
		// or a non-numeric suffix throws.
		int btnIndex = int.Parse(btnobj.name.Substring("Button".Length));
		
		Debug.Log("btnIndex:" + (GameItemKeys.UIButtonKey)btnIndex);
		
		switch ((GameItemKeys.UIButtonKey)btnIndex)
		{
		case GameItemKeys.UIButtonKey.BTN_MainPage:
            SoundManager.Instance.playEffect("Audio/Effect27");
			// Each navigation button empties the command stack before switching, so a bottom-bar
			// jump leaves no earlier record behind.
			ClearUICommand();
			ChangeToViewController((int)TabName.LOGIN);//登录按钮
			break;
		
		case GameItemKeys.UIButtonKey.BTN_Team:
            SoundManager.Instance.playEffect("Audio/Effect27");
			ClearUICommand();
			ChangeToViewController((int)TabName.TEAM);//卡牌按钮
			break;
			
        case GameItemKeys.UIButtonKey.BTN_Instance:
            SoundManager.Instance.playEffect("Audio/Effect27");
            ClearUICommand();
			ChangeToViewController(2);//副本按钮
            break;		
		case GameItemKeys.UIButtonKey.BTN_Athletics:
            SoundManager.Instance.playEffect("Audio/Effect27");
            ClearUICommand();
			ChangeToViewController((int)TabName.KNAPSACK);//赛场按钮
			break;
		
		case GameItemKeys.UIButtonKey.BTN_Combine:
            SoundManager.Instance.playEffect("Audio/Effect27");
            ClearUICommand();
			ChangeToViewController((int)TabName.COMBINE);//合并按钮
			break;

		case GameItemKeys.UIButtonKey.BTN_Store:
            SoundManager.Instance.playEffect("Audio/Effect27");
            ClearUICommand();
			ChangeToViewController((int)TabName.STORE);//商店按钮
			break;

		case GameItemKeys.UIButtonKey.BTN_Social:
            SoundManager.Instance.playEffect("Audio/Effect27");
            ClearUICommand();
			ChangeToViewController((int)TabName.OPTION);//社交按钮
			break;
		
        // This key is accepted but does nothing.
        case GameItemKeys.UIButtonKey.BTN_Option:
			break;
		case GameItemKeys.UIButtonKey.BTN_Dungeon_t:
			ClearUICommand();
			ChangeToViewController((int)TabName.PLAY_LINE);//地下城
			break;
		case GameItemKeys.UIButtonKey.BTN_Challenge:
			ClearUICommand();
			ChangeToViewController((int)TabName.CRUSADA);//挑战
			break;
		
		default:
			Debug.Log("can not find State");
			break;
		}
	}

	public bool SkipByOrder(string orderStr)
	{
		// A null string throws here; otherwise Split gives at least one field.
		string[] orders = orderStr.Split(new char[] {'_'});
		if (orders == null || orders.Length == 0)
		{
			return false;
		}

		int ctrlID = -1;
		if (!int.TryParse(orders[0], out ctrlID))
		{
			return false;
		}

		// Field 4 only adds energy through the core menu and returns true, without touching the
		// stack or switching screens.
		if (ctrlID == 4)
		{
			//召唤师助力快速跳转，不跳转面板
            GetInstance().GetCoreMenuController().AddEnergy();
			return true;
		}
		else
		{
			// Values outside 0-8 are used directly as controller ids. Elite mode is set here,
			// before the later fields are parsed, so it stays changed even if one of them then
			// fails.
			if (ctrlID >= 0 && ctrlID < defaultorderint.Length)
			{
				if (defaultorderint[ctrlID] == 20)
                {						
                    ctrlID = (int)TabName.PASS_LEVEL;
                    SectionController.SetEliteMode(true);
				}
                else if (defaultorderint[ctrlID] == (int)TabName.PASS_LEVEL)
                {
                    SectionController.SetEliteMode(false);							
                    ctrlID = defaultorderint[ctrlID];
				}
				else
                {					
                    ctrlID = defaultorderint[ctrlID];
                }	
			}
		}

		int[] otherorders = null;
		// Only a three-field string carries extra data, and its first value is the raw first
		// field, not the mapped id. Example: "1_5_2" switches to PASS_LEVEL with elite mode off
		// and extra data {1, 5, 2}.
		if (orders.Length == 3)
		{
			otherorders = new int[3];
			if (!int.TryParse(orders[0], out otherorders[0]))
			{
				return false;
			}
			
			if (!int.TryParse(orders[1], out otherorders[1]))
			{
				return false;
			}
			
			if (!int.TryParse(orders[2], out otherorders[2]))
			{
				return false;
			}
		}

		//寻找切换的UIController
		ClearUICommand();

		// If no controller has this id, pageid stays -1, the command is still pushed and the
		// switch below returns false.
		SUIController uictrller = GetStateUIController(ctrlID);
		int pageid = -1;
		if (uictrller != null)
		{
			pageid = uictrller.GetDefaultPageID();
		}

		// The stack was just cleared, so this command is the only entry, and it records the page
		// being left.
		AddUICommand(pageid, otherorders);
		return ChangeToViewController(uictrller);
	}

	/// <summary>
	/// Loads shared data through DefaultDataManager and reads none of this manager's fields, so it
	/// does not depend on InitViewControllers.
	/// </summary>
	public void InitLocalData()
	{
		//加载卡牌数据
		DefaultDataManager.Instance.LoadCardCommonAttackInfoDataFromLoacal();
		//加载新手引导json文件
		DefaultDataManager.Instance.updataTutorialDescFromData();
		DefaultDataManager.Instance.InitDefalutBuffDesDic();
	}

	/// <summary>
	/// Empties the registry, stack and state machine and drops the core menu, so
	/// InitViewControllers can run again. The lock table and the singleton itself are kept.
	/// </summary>
	public void Clear()
	{
		uistateCtrlDic.Clear();
		ClearUICommand();
		viewCtrlStateMachine.ClearState();
		coreMenuUIController = null;

		if (supdater != null)
		{
			Object.Destroy(supdater.gameObject);
		}

		supdater = null;
		// Forces the next GetCommonPageLoadingView call to search the scene again.
		commonLoadingView = null;
	}
}
