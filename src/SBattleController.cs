using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SBattleController : MonoBehaviour {

	//回调请求战斗的主函数
	private SBattleReturn requestBattleCallback = null;

	//当前战斗类型
	private string currentBattleModule;

	//当前战斗状态
	private SBattleState currentState = SBattleState.SBS_INVALID;

	//当前战斗数据
	private SBattleData currentBattleData = null;

	//当前战斗角色管理
	private SBattleActorManager actorManager = null;
	
	//当前战斗播放器
	private SRoundPerformer roundPerformer = null;

	//当前战斗Loading
	private SBattleLoadingCtrl loadingCtrl = null;

	//当前战斗的上半部分Anchor
	private SBattleSideCtrl topSideCtrl = null;

	//当前战斗的Loading下半部分Anchor
	private SBattleSideCtrl bottomSideCtrl = null;

	//当前战斗的背板
	private SBattleBGView bgView = null;

	//当前战斗的按钮板
	private SBottomBtnView btnView = null;

	//当前战斗的背景板，用于点击
	private SBattleMeshView bgMeshView = null;

	//当前战斗的角色信息面板
	private SRoleInfoView roleInfoView = null;

	//当前战斗的自动战斗能力
	private bool CanAutoBattle = false;

	/// <summary>
	/// Banner shown by ActorLoadEnd once actors are loaded, and hidden again by ReadyForBattle 1.1
	/// seconds later.
	/// </summary>
	private GameObject StartObj = null;

	/// <summary>
	/// Root of the center prefab, which holds the background, mesh and layout controller; Clear
	/// destroys it as a whole.
	/// </summary>
	private Transform centerTF = null;
	private Transform attachcenterTF = null;
	private Transform playerAttachTF = null;
	/// <summary>
	/// Parent for every HP view made by CreateNewHPView; it stays null until InitBehindAttachUI has
	/// run.
	/// </summary>
	private Transform HpContainer = null;

	//战斗后方伤害数字容器
	private HUDNumber backNumContainer = null;

	//战斗前方伤害数字容器
	private HUDNumber frontNumContainer = null;

	//战斗后方技能数字文字容器
	private HUDNumber skillshowNumContainer = null;

	//战斗背后的帧特效容器
	private Transform behindFrameEffectContainer = null;

	//战斗结果视图
	private SBattleResultView resultView = null;

	//战斗的布局控制器
	private SBattleLayOutController laytouController = null;

	/// <summary>
	/// Cached results of GameObject.Find; each getter searches the scene again only while its cache
	/// is still null.
	/// </summary>
	private GameObject frontUIContainer = null;
	private GameObject behindUIContainer = null;

	//战斗特效容器
	private SBattleEffectContainer effectContainer = null;

	private string debugStartBattleString;
	private List<string>  debugContinueBattleStringList = new List<string>();

	/// <summary>
	/// Sub-step inside the current tutorial step, starting at 1; only ToEndCurrentStep advances it,
	/// and DoTutorial switches on it.
	/// </summary>
	private int currentSmallTutorialStep = 1;
	/// <summary>
	/// Grid index that the current tutorial sub-step requires a drag to end on; -1 means no drag
	/// target, and OnPrepareSelectRole resets it to -1 once the drag succeeds.
	/// </summary>
	private int bwaitingTutorialDragTo = -1;
	private int tutorialDragIndex = -1;
	/// <summary>
	/// True while a tutorial sub-step waits for player input such as a grid click, a drag or the
	/// set-cards button; ToEndCurrentStep clears it.
	/// </summary>
	private bool bwaitingTutorial = false;
	/// <summary>
	/// Built on first use by GetTutorialDialog and destroyed and set back to null after the last
	/// dialog of tutorial step 0.
	/// </summary>
	private STutorailDialog tDialog = null;

	public Camera behindCam = null;

	/// <summary>
	/// Time scale chosen for playback; ContinueBattle and On_RoleInfoViewClose apply it again,
	/// while OnPerformEnd and EndBattle set the global scale to 1 without changing this value.
	/// </summary>
	private float currentTimeSpeed = 1;
	public float CurTimeSpeed {
		get { 
			return currentTimeSpeed; 
		}
		set {
			currentTimeSpeed = value;
		}
	}

	/// <summary>
	/// 初始化筹备角色的DIC
	/// </summary>
	private Dictionary<string,SBattleActor> prepareRoleDic = new Dictionary<string, SBattleActor>();

	/// <summary>
	/// 记录着屏蔽在屏幕外面的spine角色的列表
	/// </summary>
	private List<SBattleActor> actorListForDelSpine = new List<SBattleActor>();

	/// <summary>
	/// ID of the card being dragged, or empty when no drag is active; On_SetCard uses it to finish
	/// an open drag before sending.
	/// </summary>
	private string currentDargID = string.Empty;


	
	/// <summary>
	/// Returns the front UI root that InitTopSideUI, InitBottomSideUI, InitBtnsUI,
	/// InitFrontAttachUI and InitBattleStar parent their prefabs under; when the object is not in
	/// the scene it logs a warning and returns null.
	/// </summary>
	public GameObject GetFrontUIContanier (){
		if(frontUIContainer == null){
			frontUIContainer = GameObject.Find("FrontUIInBattle");
		}
		
		if(frontUIContainer == null){
			Debug.LogWarning("can not find FrontUIInBattle");
		}
		
		return frontUIContainer;
	}

	/// <summary>
	/// Same lookup as the front container, for the UI root behind the battlefield that the center
	/// and attach prefabs go under.
	/// </summary>
	public GameObject GetBehindUIContanier (){
		if(behindUIContainer == null){
			behindUIContainer = GameObject.Find("BackUIInBattle");
		}
		
		if(behindUIContainer == null){
			Debug.LogWarning("can not find BackUIInBattle");
		}
		
		return behindUIContainer;
	}

	public SBattleBGView GetBGView(){
		return bgView;
	}

	public SBattleState GetCurrentState(){
		return currentState;
	}

	public void SetState(SBattleState state){
		currentState = state;
	}	

	/// <summary>
	/// Creates the effect pool object and calls Init on the first call only; every later call
	/// returns the same container, so effects added by the init steps stay available for the whole
	/// battle.
	/// </summary>
	public SBattleEffectContainer GetEffectPoolContainer(){
		if(effectContainer == null){
			GameObject go = new GameObject("EffectPool");
			effectContainer = go.AddComponent<SBattleEffectContainer>();
			effectContainer.Init();
		}
		return effectContainer;
	}

	public SRoundPerformer GetRoundPerFormer(){
		if(roundPerformer == null){
			GameObject go = new GameObject("round");
			roundPerformer = go.AddComponent<SRoundPerformer>();
		}
		
		return roundPerformer;
	}

	public Transform GetBehindFrameContainer(){
		return behindFrameEffectContainer;
	}

	public SBattleMeshView GetMeshView(){
		return bgMeshView;
	}
	#region initUI相关

	/// <summary>
	/// 初始化相机响应
	/// </summary>
	public void InitCamera (){
		// Keeps the last camera whose name contains "Behind"; if no camera matches, behindCam
		// keeps its previous value.
		Camera[] cams = Camera.allCameras;
		for(int i = 0 ; i < cams.Length;i ++){
			if(cams[i].name.Contains("Behind"))
				behindCam = cams[i];
		}
	}

	/// <summary>
	/// Inits the loading U.
	/// </summary>
	public void InitLoadingUI (){
		// The role-loading part stays visible until ActorLoadEnd hides it once actors are built.
		loadingCtrl = new GameObject("Loading").AddComponent<SBattleLoadingCtrl>();
		loadingCtrl.Init(2139);
		loadingCtrl.SetRoleLoadingActive(true);
	}

	/// <summary>
	/// Inits the top side UI.
	/// </summary>
	/// <param name="defendplayer">Defendplayer.</param>
	public void InitTopSideUI (SBattlePlayerData defendplayer){
		GameObject FrontUIContainer = GetFrontUIContanier();
		// The defender is drawn on the right side in the top anchor; GetSideUI sends IDs
		// containing "def" and any side other than B_Left to this controller.
		GameObject gotopUI = ResourceSystem.AddLoadLocalToParent("BattleItems/AnchorTop", typeof(GameObject), FrontUIContainer.transform);

		// Moves the new prefab onto the container's layer so the container's camera renders it.
		NGUITools.SetLayer(gotopUI, FrontUIContainer.layer);

		topSideCtrl = gotopUI.GetComponentInChildren<SBattleSideCtrl>();
		topSideCtrl.Init();

		topSideCtrl.UpdateViewByPlayer(enumBSide.B_Right, defendplayer);
	}

	/// <summary>
	/// Inits the bottom side UI.
	/// </summary>
	/// <param name="attackplayer">Attackplayer.</param>
	public void InitBottomSideUI (SBattlePlayerData attackplayer){
		GameObject FrontUIContainer = GetFrontUIContanier();
		// The attacker is drawn on the left side in the bottom anchor; GetSideUI sends IDs
		// containing "atk" and B_Left to this controller.
		GameObject gobottomUI = ResourceSystem.AddLoadLocalToParent("BattleItems/AnchorBottom", typeof(GameObject), FrontUIContainer.transform);

		NGUITools.SetLayer(gobottomUI, FrontUIContainer.layer);

		bottomSideCtrl = gobottomUI.GetComponentInChildren<SBattleSideCtrl>();
		bottomSideCtrl.Init();

		bottomSideCtrl.UpdateViewByPlayer(enumBSide.B_Left, attackplayer);
	}

	/// <summary>
	/// Inits the center UI.
	/// </summary>
	/// <param name="mapstr">Mapstr.</param>
	public void InitCenterUI (string mapstr){
		GameObject BehindUIContainer = GetBehindUIContanier();
		GameObject gocenter = ResourceSystem.AddLoadLocalToParent("BattleItems/AnchorCenterNew", typeof(GameObject), BehindUIContainer.transform);
		centerTF = gocenter.transform;
		bgView = centerTF.GetComponentInChildren<SBattleBGView>();
		// The background view gets an empty string here; the real map texture reaches the
		// background through the layout controller below.
		bgView.Init(string.Empty);

		bgMeshView = centerTF.GetComponentInChildren<SBattleMeshView>();
		bgMeshView.Init();

		laytouController = centerTF.GetComponentInChildren<SBattleLayOutController>();
		laytouController.InitLayOut();
		laytouController.UpdateBGTexutre(mapstr);
	}

	public void InitBehindAttachUI (){
		GameObject BehindUIContainer = GetBehindUIContanier();
		GameObject goattachcenterUI = ResourceSystem.AddLoadLocalToParent("BattleItems/AnchorAttachCenterNew", typeof(GameObject), BehindUIContainer.transform);
		attachcenterTF = goattachcenterUI.transform;

		HpContainer = attachcenterTF.FindChild("HPPanel");		
		// Child objects are found by name, so renaming DamagePanel, SkillShowPanel, HPPanel or
		// FrameEffectPanel in the prefab changes what these fields hold.
		backNumContainer = attachcenterTF.FindChild("DamagePanel").GetComponent<HUDNumber>();

		skillshowNumContainer = attachcenterTF.FindChild("SkillShowPanel").GetComponent<HUDNumber>();

		behindFrameEffectContainer = attachcenterTF.FindChild("FrameEffectPanel");
	}

	public void InitFrontAttachUI (){
		GameObject FrontUIContainer = GetFrontUIContanier();
		// Attached under the Attach_Board child of the front container and set to a fixed layer
		// rather than the container's layer.
		GameObject goplayerAttachTF = ResourceSystem.AddLoadLocalToParent("BattleItems/PlayerAttachBoardNew", typeof(GameObject), FrontUIContainer.transform.FindChild("Attach_Board"));
		playerAttachTF = goplayerAttachTF.transform;
		NGUITools.SetLayer(playerAttachTF.gameObject,11);

		frontNumContainer = playerAttachTF.FindChild("DamagePanel").GetComponent<HUDNumber>();
	}

	public void InitResultUI (){
		GameObject goParent = GameObject.Find("Info_Board");
		// When Info_Board is missing, resultView stays null and the result step of OnPerformEnd
		// has no view to show.
		if(goParent == null){
			Debug.LogWarning("can not find InfoBoarad!!!");
			return;
		}

		GameObject goresultUI = ResourceSystem.AddLoadLocalToParent("BattleItems/NewWinorLose", typeof(GameObject), goParent.transform);
		NGUITools.SetLayer(goresultUI,11);
		resultView = goresultUI.GetComponent<SBattleResultView>();
		resultView.InitView();
	}

	public void InitBtnsUI (){
		GameObject FrontUIContainer = GetFrontUIContanier();
		GameObject gobtns = ResourceSystem.AddLoadLocalToParent("BattleItems/BottomBtns", typeof(GameObject), FrontUIContainer.transform);

		NGUITools.SetLayer(gobtns, FrontUIContainer.layer);

		btnView = gobtns.GetComponent<SBottomBtnView>();
		btnView.Init();

		//未达到自动战斗条件
		if(!CanAutoBattle){
			// Auto battle was not allowed by StartBattle's canAuto, so the auto button gets lock
			// info 1.
			btnView.UpdateBtnLockInfo(enumBattleBtn.BB_Auto,1);
		}

		// Speed-shift options come from the player's VIP level; when user data or the VIP entry is
		// missing, the buttons keep their default speeds.
		SUserData userdata = PlayerController.GetInstance().GetSplayer().GetUserData();
		if(userdata != null){
			SVIPInfo vip = DefaultDataManager.Instance.GetVIPInfo(userdata.viplevel);
			if(vip != null){
				btnView.UpdateSpeedShift(vip.speedtime);
			}
		}

	}

	public void InitRoleInfoUI (){
		// The check uses a scene-wide Find, but the prefab is parented under the Info_Board child
		// of frontUIContainer; that field is already filled by the earlier side-UI steps in
		// AsyInitLoad.
		GameObject goParent = GameObject.Find("Info_Board");
		if(goParent == null){
			Debug.LogWarning("can not find InfoBoarad!!!");
			return;
		}

		//CardInfoPanel
		GameObject goRoleInfoView = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleRoleInfos", typeof(GameObject), frontUIContainer.transform.FindChild("Info_Board"));
		NGUITools.SetLayer(goRoleInfoView,11);
		if(goRoleInfoView != null){			
			roleInfoView = goRoleInfoView.GetComponent<SRoleInfoView>();
			roleInfoView.Init();
			// Closing the panel goes through the singleton's battle controller, which in the end
			// runs On_RoleInfoViewClose to resume time.
			roleInfoView.SetCallBack(Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_RoleInfoViewClose);
			// Starts hidden; UpdateRoleInfoView fills it and pauses time when a card or grid is
			// clicked.
			goRoleInfoView.SetActive(false);
		}
	}

	public void InitCommonEffectToContainer (){
		SBattleEffectContainer curcontainer = GetEffectPoolContainer();
		// Effects every battle can use, loaded before any round data is read.
		curcontainer.AddEffectToPool("Effects/", "Effect_DownBattle", true);
		curcontainer.AddEffectToPool("Effects/", "EffectDieBall", true);
		curcontainer.AddEffectToPool("Effects/", "Effect_SummonDown", true);
		curcontainer.AddFrameToPool("Effects/", "Effect_Hit");
		// The loop runs for i from 1 to 4, so it adds Archer1 to Archer4 and magicattack1 to
		// magicattack4.
		for(int i =1;i<5;i++)
		{
			curcontainer.AddEffectToPool("Effects/Common/", ("Archer"+i.ToString()), true);
			curcontainer.AddEffectToPool("Effects/Common/",("magicattack"+i.ToString()), true);
		}
	}

	/// <summary>
	/// Loads the effects named by the skills in this battle's orders; ContinueBattle calls it again
	/// for each new response.
	/// </summary>
	public void InitEffectFromDataToContainer (SBattleData data){
		Dictionary<string,string>  elist = SelectEffectFromData(data);

		SBattleEffectContainer curcontainer = GetEffectPoolContainer();

		foreach(string effec in elist.Keys){
			// Names starting with "Buff" load from BuffItems/; every other name loads from
			// EffectItems/.
			if(effec.StartsWith("Buff")){
				curcontainer.AddEffectToPool("BuffItems/", effec, false);
			}else{
				curcontainer.AddEffectToPool("EffectItems/", effec, false);
			}
		}
	}

	public void InitBattleStar (){
		GameObject goParent = GetFrontUIContanier();
		StartObj = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleStart", typeof(GameObject), goParent.transform);
		NGUITools.SetLayer(StartObj, goParent.layer);
		StartObj.SetActive(false);
	}

	#endregion


	#region 角色相关

	public void InitActors (SBattleData data){
		SBattleActorManager curactormanager = GetCurrentActorManager();
		curactormanager.InitBattleActors(data);
	}
	
	/// <summary>
	/// 获取当前战斗角色管理器
	/// </summary>
	/// <returns>The current actor manager.</returns>
	public SBattleActorManager GetCurrentActorManager(){
		// Created on first request; OnOrderGroupPerform and On_LogicAction use the field directly,
		// so they rely on InitActors having created it.
		if(actorManager == null){
			GameObject go = new GameObject("actorManager");
			actorManager = go.AddComponent<SBattleActorManager>();
		}
		return actorManager;
	}

	/// <summary>
	/// 通过角色ID获取当前角色的sideUI页面
	/// </summary>
	/// <returns>The side U.</returns>
	/// <param name="roleid">Roleid.</param>
	public SBattleSideCtrl GetSideUI (string roleid){
		
		// Plain substring tests, with "atk" checked first, so an ID containing both strings
		// resolves to the bottom side; an ID with neither logs a warning and returns null.
		if(roleid.Contains("atk")){
			return bottomSideCtrl;
		}else if(roleid.Contains("def")){
			return topSideCtrl;
		}else{
			Debug.LogWarning("some thing wrong with GetSideUI:"+roleid.ToString());
		}
		
		return null;
	}

	/// <summary>
	/// 通过战斗阵营来获取界面
	/// </summary>
	/// <returns>The side U.</returns>
	/// <param name="side">Side.</param>
	public SBattleSideCtrl GetSideUI(enumBSide side){
		// Any side other than B_Left maps to the top controller.
		return side == enumBSide.B_Left?bottomSideCtrl:topSideCtrl;
	}

	/// <summary>
	/// 获取布局控制器
	/// </summary>
	/// <returns>The lay out ctrl.</returns>
	public SBattleLayOutController GetLayOutCtrl(){
		return laytouController;
	}

	public SRoleInfoView GetRoleInfoView(){
		return roleInfoView;
	}
	
	/// <summary>
	/// create新的角色HP面板
	/// </summary>
	/// <returns>The new HPV.</returns>
	/// <param name="actor">Actor</param>
	public SRoleHPView CreateNewHPView(SBattleActor actor){
		// Returns null when the HP container is not built yet or the prefab fails to load;
		// otherwise the view is named after the actor ID plus "_hp" and starts hidden.
		if(HpContainer == null){
			Debug.LogWarning("can not find HpContainer!!!");
			return null;
		}

		SRoleHPView roleHpView = null;

		GameObject cardHpView = ResourceSystem.AddLoadLocalToParent("CardItems/CardHpView", typeof(GameObject), HpContainer);
		if(cardHpView != null){
			cardHpView.name = actor.battleActorID+"_hp";

			roleHpView = cardHpView.GetComponent<SRoleHPView>();
			roleHpView.Init();
			roleHpView.SetActive(false);
		}
		return roleHpView;
	}

	#endregion

	#region 战斗流程相关

	/// <summary>
	/// 开始一场战斗
	/// </summary>
	/// <param name="moudle">Moudle.</param>
	/// <param name="data">Data.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="mapStr">Map string.</param>
	/// <param name="canAuto">If set to <c>true</c> can auto.</param>
	public void StartBattle (string moudle,JsonData data,SBattleReturn callback,string mapStr,bool canAuto){
		// Only the camera, loading screen and center UI are built at once; the rest runs in
		// AsyInitLoad.
		currentBattleModule = moudle;
		requestBattleCallback = callback;
		currentBattleData = new SBattleData();
		currentBattleData.InitFromJson(data);

		// Must be set before the coroutine runs, because InitBtnsUI reads it to lock the auto
		// button.
		CanAutoBattle = canAuto;

		InitCamera();
		InitLoadingUI();
		InitCenterUI(mapStr);

		StartCoroutine(AsyInitLoad());
	}

	/// <summary>
	/// 分帧初始化战斗界面与角色
	/// </summary>
	private IEnumerator AsyInitLoad(){
		// Spreads the setup over four end-of-frame waits so no single frame builds everything. The
		// order matters: the side UIs fill frontUIContainer before InitRoleInfoUI parents under
		// it, and the HUD and HP containers exist before InitActors runs.
		yield return new WaitForEndOfFrame();
		InitTopSideUI(currentBattleData.defendPlayer);
		InitBottomSideUI(currentBattleData.attackPlayer);
		InitBtnsUI();
		InitBehindAttachUI();
		InitFrontAttachUI();

		yield return new WaitForEndOfFrame();
		InitCommonEffectToContainer();
		InitEffectFromDataToContainer(currentBattleData);

		yield return new WaitForEndOfFrame();
		InitResultUI();
		InitRoleInfoUI();

		yield return new WaitForEndOfFrame();
		InitBattleStar();
		InitActors(currentBattleData);

		// A short pause after actors are created, before the role loading is hidden and the start
		// banner appears.
		yield return new WaitForSeconds(0.1f);
		ActorLoadEnd();
	}

	public void ContinueBattle(JsonData data){
		// The loading overlay is hidden even when data is null; in that case nothing else changes
		// and the previous battle data stays current.
		loadingCtrl.SetLoadingActive(false);
		if(data == null){
			return;
		}

		// Set-cards and auto stay off while the round plays; OnPerformEnd turns all buttons back
		// on with SetAllBtns.
		btnView.SetBtnActive(enumBattleBtn.BB_SetCards,false);
		btnView.SetBtnActive(enumBattleBtn.BB_Auto,false);

		// This runs before currentBattleData is replaced, so it checks the wait orders of the
		// previous response.
		if(CheckNPCSkillIsOK()){
			GetSideUI(enumBSide.B_Left).ChangeToPlayerFace();
		}

		// Each placed actor's spine fades between alpha 0.4 and 0 in a 0.5 second ping-pong, and
		// the selection is emptied so the next choice starts with no prepared cards.
		if(prepareRoleDic.Count > 0){
			foreach(SBattleActor actor in prepareRoleDic.Values){
				SActorSpineRole curspine = actor.GetSpineRole();
				if(curspine != null){
					curspine.OnColorTo(new Color(1f,1f,1f,0.4f),new Color(1f,1f,1f,0f),0.5f,iTween.LoopType.pingPong);
				}
			}
			prepareRoleDic.Clear();
		}

		currentBattleData = null;
		currentBattleData = new SBattleData();
		currentBattleData.InitFromJson(data);
		
		InitEffectFromDataToContainer(currentBattleData);

		// Acceleration is offered in every module except the tutorial.
		if(currentBattleModule != "tutorial"){
			btnView.SetBtnActive(enumBattleBtn.BB_Accelerate,true);
		}else{
			btnView.SetBtnActive(enumBattleBtn.BB_Accelerate,false);
		}

		// The left player's waiting cards stay locked during playback; OnPerformEnd unlocks them
		// when the player may choose again.
		SPlayerActor rightactor = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
		rightactor.OnLockAllWaitingCards(true);

		// Playback resumes at the speed the player chose, because OnPerformEnd set the time scale
		// to 1.
		UTTools.SetTimeScale(CurTimeSpeed);
		StartPerform();
	}

	/// <summary>
	/// Reopens the choice controls and hides loading without playing anything, so the player can
	/// choose again.
	/// </summary>
	public void InfoTipForBattle (JsonData data){
		btnView.SetBtnActive(enumBattleBtn.BB_SetCards,true);
		btnView.SetBtnActive(enumBattleBtn.BB_Auto,true);

		loadingCtrl.SetLoadingActive(false);
	}

	/// <summary>
	/// Hides the loading overlay and ends the battle at once through EndBattle.
	/// </summary>
	public void WrongContinueBattle (){
		loadingCtrl.SetLoadingActive(false);
		EndBattle();
	}
	
	/// <summary>
	/// True when any wait-order entry contains "npcskill"; false when there is no battle data or
	/// the list is empty.
	/// </summary>
	public bool CheckNPCSkillIsOK (){
		if(currentBattleData == null){
			return false;
		}
		
		int tcount = currentBattleData.waitOrderList.Count;
		if(tcount > 0){
			for(int i = 0;i<tcount;i++){
				if(currentBattleData.waitOrderList[i].Contains("npcskill")){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Actors the state of the load.
	/// </summary>
	public void ActorLoadEnd(){
		if(loadingCtrl != null){
			loadingCtrl.SetRoleLoadingActive(false);
		}

		if(StartObj != null){
			StartObj.SetActive(true);
		}

		// SDelayList runs ReadyForBattle after 1.1 seconds, so the start banner shown above stays
		// visible for that long.
		SDelayList sd = new GameObject("delay").AddComponent<SDelayList>();
		sd.AddDelayAction(1.1f,ReadyForBattle);
		sd.DoAll();
	}

	/// <summary>
	/// Invokes the tutorial.
	/// </summary>
	/// <param name="gl">Gl.</param>
	private STutorailDialog GetTutorialDialog(GuiderLesson gl){
		// Built once under the GuiderLesson tutorial view and hidden on creation; the steps below
		// show and hide it as needed.
		if(tDialog == null){
			GameObject gotdia = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialDialogPanel", typeof(GameObject),gl.GetTutorialView().transform);
			tDialog = gotdia.GetComponent<STutorailDialog>();
			tDialog.Init();
			gotdia.SetActive(false);
		}
		
		return tDialog;
	}


	/// <summary>
	/// Scripted tutorial driven by TutorialController.currentStep and currentSmallTutorialStep.
	/// Each sub-step either shows a dialog or guider whose callback calls ToEndCurrentStep and
	/// re-enters this method, or sets bwaitingTutorial and waits for a click, drag or button press
	/// to advance it. Steps and sub-steps not listed do nothing, and the return value is true only
	/// for tutorial step 1.
	/// </summary>
	public bool DoTutorial(){
		bool hastask = false;

		GuiderLesson gl = GuiderLesson.GetInstance();
		TutorialController tc = TutorialController.getInstance();
		int curStep = tc.currentStep;
		if(curStep == 0){
			STutorailDialog tdialog = GetTutorialDialog(gl);

			switch(currentSmallTutorialStep){
			case 1:
				// The first sub-step advances at once and starts playback; later sub-steps run
				// when OnPerformEnd calls this method again.
				ToEndCurrentStep();
				StartPerform();
				break;
			case 2:
				GetTutorialDialog(gl).gameObject.SetActive(true);
				tdialog.SetSpeakerIcon("4");
				btnView.gameObject.SetActive(false);
				// Callbacks hide the dialog, advance the sub-step and re-enter, so the dialogs
				// chain one after another without waiting for playback.
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate(){
					GetTutorialDialog(gl).gameObject.SetActive(false);
					ToEndCurrentStep();
					DoTutorial();
				});
				break;
			case 3:
				
				tdialog.gameObject.SetActive(true);
				// Instead of re-entering, this callback asks the singleton to continue the
				// tutorial battle, which leads to the next playback.
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate{
					GetTutorialDialog(gl).gameObject.SetActive(false);
					ToEndCurrentStep();
					Singleton<SNormalBattleController>.GetInstance().ContinueBattleTutorial();
				});
				break;
			case 4:
				tdialog.gameObject.SetActive(true);
				tdialog.SetSpeakerIcon(string.Empty);
				tdialog.UpdateSpeakerName(PlayerController.GetInstance().GetSplayer().GetUserData().NickName);
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate{
					GetTutorialDialog(gl).gameObject.SetActive(false);
					ToEndCurrentStep();
					DoTutorial();
				});
				break;
			case 5:
				Transform fportrait = GetSideUI(enumBSide.B_Left).GetPlayerUI().GetPlayerHeadTransform();

				// Points at the left player's portrait, disables every button and waits with
				// bwaitingTutorial set.
				gl.SetGuiderTargetInfo(fportrait,false, PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				bwaitingTutorial = true;
				btnView.SetAllBtns(false);
				break;
			case 6:
				tdialog.gameObject.SetActive(true);
				tdialog.SetSpeakerIcon("4");
				tdialog.UpdateSpeakerName(GetCurrentActorManager().GetPlayerActor(enumBSide.B_Right).GetNickName());
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate{
					GetTutorialDialog(gl).gameObject.SetActive(false);
					ToEndCurrentStep();
					DoTutorial();
				});
				break;
			case 7:
				tdialog.gameObject.SetActive(true);
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate{
					GetTutorialDialog(gl).gameObject.SetActive(false);
					ToEndCurrentStep();
					Singleton<SNormalBattleController>.GetInstance().ContinueBattleTutorial();
				});
				break;
			case 8:
				tdialog.gameObject.SetActive(true);
				tdialog.SetSpeakerIcon(string.Empty);
				tdialog.UpdateSpeakerName(PlayerController.GetInstance().GetSplayer().GetUserData().NickName);
				tdialog.UpdateSay(tc.getStepDescription(curStep,currentSmallTutorialStep),delegate{
					// The final dialog darkens the screen, waits 1.2 seconds, destroys the dialog,
					// clears the cached field and ends the battle.
					tdialog.SetBlack();
					SDelayList sd = new GameObject("delay").AddComponent<SDelayList>();
					sd.AddDelayAction(1.2f,delegate{
						if(tdialog != null){
							GameObject.Destroy(tdialog.gameObject);
						}
						tdialog = null;
						EndBattle();
					});
					sd.DoAll();
				});
				break;
			default:break;
			}
		
		}else if(curStep == 1){

			switch(currentSmallTutorialStep){
			case 1:
				// The guider's callback clears the overlay and starts the first playback of
				// tutorial step 1.
				gl.SetGuiderTargetInfo(delegate{
					gl.ClearGuider();
					ToEndCurrentStep();
					StartPerform();
				});
				
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				break;
			case 2:

				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					DoTutorial();
				});
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");


				// Circles the slot-1 card anchor, then locks card 1 and unlocks card 0, so only
				// card 0 can be picked in this sub-step.
				Vector3 fgridpos2 = GetSideUI(enumBSide.B_Left).GetContainer().GetAnchorTF(1).position;
				Transform attachTF2 = gl.GetAttachTranform();
				GameObject gogrid2 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), attachTF2);
				gogrid2.transform.position = fgridpos2;

				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(1).SetLock(true,true);
				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(0).SetLock(false,true);

				break;
			case 3:

				Vector3 warriorgridpos2 = GetLayOutCtrl().GetWorldPosCenterByIndex(enumBSide.B_Left,1);
				GameObject gogrid3w = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid3w.transform.position = warriorgridpos2;

				Vector3 warriorcardpos = GetSideUI(enumBSide.B_Left).GetContainer().GetCardTF(0).position;
				GameObject gocomcard = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gocomcard.transform.position = warriorcardpos;

				GameObject postcard = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialHand", typeof(GameObject), gl.GetAttachTranform());
				postcard.transform.position = warriorcardpos;


				// A hand sprite moves from the card to the target grid in 2 seconds and loops,
				// showing the drag the player must make.
				iTween.MoveTo(postcard,iTween.Hash("position",warriorgridpos2,"time",2f,"easetype",iTween.EaseType.linear,"islocal",false,"looptype",iTween.LoopType.loop));

				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				btnView.SetAllBtns(false);

				bwaitingTutorial = true;
				// On_DragRelease rejects a drop on any grid but 1; a drop on grid 1 selects the
				// card, and OnPrepareSelectRole then advances the tutorial.
				bwaitingTutorialDragTo = 1;
				break;
			case 4:
				SPlayerActor father = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
				List<SCardActor> prepareCardList = father.GetCardActorListByLocation(enumPackPos.PP_InPrepare);
				// Points at the first prepared card's spine; if no card is prepared, it logs an
				// error and the sub-step does not wait.
				if(prepareCardList.Count > 0){
					Vector3 warriorpos = prepareCardList[0].GetSpineRole().GetRoleWorldPos();

					gl.SetGuiderTargetInfo(warriorpos, 100f,100f,PosGuiderTip.Up);
					gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
					bwaitingTutorial = true;
				}else{
					Debug.LogError("someting wrong !!!!");
				}
				break;
			case 5:
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					// The callback closes the role info panel before moving on, so the next
					// sub-step starts with a clear screen.
					GetRoleInfoView().OnBGClick();
					DoTutorial();
				});
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");

				Vector3 atkinfopos = GetRoleInfoView().GetAttackInfoPos();
				GameObject goatkinfo = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				goatkinfo.transform.position = atkinfopos;
				break;
			case 6:

				// Buttons come back on and the guider points at set-cards; On_SetCard ends this
				// sub-step when pressed.
				btnView.SetAllBtns(true);

				Transform warriorsetAnchor = btnView.GetBtnTransform(enumBattleBtn.BB_SetCards);

				gl.SetGuiderTargetInfo(warriorsetAnchor,PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-120,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				bwaitingTutorial = true;
				break;
			case 7:
				// Game time is paused until the player dismisses the guider, which ends the
				// sub-step and unpauses.
				UTTools.TimePause(true);
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					UTTools.TimePause(false);
				});
				gl.CreateGuiderDestribe(new Vector3(0,-220,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				break;
			case 8:
				UTTools.TimePause(true);
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					UTTools.TimePause(false);
				});
				gl.CreateGuiderDestribe(new Vector3(0,-220,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				break;
			default:break;
			}
			// Only tutorial step 1 reports that it has a task; the other steps return false even
			// when they show something.
			hastask = true;

		}else if(curStep == 4){
			switch(currentSmallTutorialStep){
			case 1:
				

				Transform warriorstartselect = btnView.GetBtnTransform(enumBattleBtn.BB_SetCards);
				gl.SetGuiderTargetInfo(warriorstartselect,PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				bwaitingTutorial = true;
				break;
			case 2:

				Vector3 archergridpos = GetLayOutCtrl().GetWorldPosCenterByIndex(enumBSide.B_Left,0);
				GameObject gogrid3a = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid3a.transform.position = archergridpos;
				
				Vector3 archercardpos = GetSideUI(enumBSide.B_Left).GetContainer().GetCardTF(1).position;
				GameObject goarchcard = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				goarchcard.transform.position = archercardpos;
				
				GameObject parchercard = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialHand", typeof(GameObject), gl.GetAttachTranform());
				parchercard.transform.position = archercardpos;
				
				
				iTween.MoveTo(parchercard,iTween.Hash("position",archergridpos,"time",2f,"easetype",iTween.EaseType.linear,"islocal",false,"looptype",iTween.LoopType.loop));
				
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				btnView.SetAllBtns(false);

				bwaitingTutorial = true;
				bwaitingTutorialDragTo = 0;

				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(0).SetLock(true,true);
				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(1).SetLock(false,true);
				break;
			case 3:
				SPlayerActor father = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
				List<SCardActor> prepareCardList = father.GetCardActorListByLocation(enumPackPos.PP_InPrepare);

				Vector3 warrior = Vector3.zero;
				foreach(SCardActor pc in prepareCardList){
					// Prefers the first prepared card whose race is 1 and falls back to the first
					// prepared card; with an empty list the target stays at Vector3.zero.
					if(pc.GetRace() == 1){
						warrior = pc.GetSpineRole().GetRoleWorldPos();
						break;
					}
				}
				if(warrior == Vector3.zero && prepareCardList.Count > 0){
					warrior = prepareCardList[0].GetSpineRole().GetRoleWorldPos();
				}
				// The highlight size scales with screen height against a base of 960; a
				// 1920-pixel-high screen gives 200 by 200, and a 960-pixel-high screen gives 100
				// by 100.
				gl.SetGuiderTargetInfo(warrior, 100f * Screen.height / 960f,100 * Screen.height / 960f,PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");
				bwaitingTutorial = true;
				break;
			case 4:
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					GetRoleInfoView().OnBGClick();
					DoTutorial();
				});
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.4f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");


				// Circles the first skill entry in the role info panel and opens that skill's
				// detail for the tutorial.
				GameObject gogrid7 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid7.transform.position = GetRoleInfoView().GetSkill1Pos();
				GetRoleInfoView().TutorialShowSkill(0);
				break;
			case 5:
				Vector3 warriorgridpos7 = GetLayOutCtrl().GetWorldPosCenterByIndex(enumBSide.B_Left,1);
				GameObject gogrid7w = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid7w.transform.position = warriorgridpos7;
				
				Vector3 warriorcardpos2 = GetSideUI(enumBSide.B_Left).GetContainer().GetCardTF(0).position;
				GameObject gocomcard2 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gocomcard2.transform.position = warriorcardpos2;
				
				GameObject postcard2 = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialHand", typeof(GameObject), gl.GetAttachTranform());
				postcard2.transform.position = warriorcardpos2;
				
				
				iTween.MoveTo(postcard2,iTween.Hash("position",warriorgridpos7,"time",2f,"easetype",iTween.EaseType.linear,"islocal",false,"looptype",iTween.LoopType.loop));
				btnView.SetAllBtns(false);

				bwaitingTutorial = true;
				bwaitingTutorialDragTo = 1;
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep),"name");

				// Card 0 is unlocked again for the required drag to grid 1.
				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(0).SetLock(false,true);
				break;
			case 6:
				btnView.SetAllBtns(true);
				Transform archerstartselect = btnView.GetBtnTransform(enumBattleBtn.BB_SetCards);
				gl.SetGuiderTargetInfo(archerstartselect,false,PosGuiderTip.Up);
				bwaitingTutorial = true;
				break;
			default:break;
			}

		}else if(curStep == 6){

			switch(currentSmallTutorialStep){
			case 1:
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					DoTutorial();
				});
				// Step 6 reads descriptions offset by 4, so sub-step 1 shows description 5 and
				// sub-step 6 shows description 10.
				gl.CreateGuiderDestribe(new Vector3(0,0,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");
				break;
			case 2:
				Vector3 warriorgridpos8 = GetLayOutCtrl().GetWorldPosCenterByIndex(enumBSide.B_Left,0);
				GameObject gogrid8 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid8.transform.position = warriorgridpos8;
				
				Vector3 warriorcardpos8 = GetSideUI(enumBSide.B_Left).GetContainer().GetCardTF(0).position;
				GameObject gocomcard8 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gocomcard8.transform.position = warriorcardpos8;
				
				GameObject postcard8 = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialHand", typeof(GameObject), gl.GetAttachTranform());
				postcard8.transform.position = warriorcardpos8;
				
				
				iTween.MoveTo(postcard8,iTween.Hash("position",warriorgridpos8,"time",2f,"easetype",iTween.EaseType.linear,"islocal",false,"looptype",iTween.LoopType.loop));
				
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");
				btnView.SetAllBtns(false);
				
				bwaitingTutorial = true;
				bwaitingTutorialDragTo = 0;

				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(0).SetLock(false,true);
				break;
			case 3:
				btnView.SetAllBtns(true);
				Transform archerstartselect2 = btnView.GetBtnTransform(enumBattleBtn.BB_SetCards);
				gl.SetGuiderTargetInfo(archerstartselect2,false,PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");
				bwaitingTutorial = true;
				break;
			case 4:
				gl.SetGuiderTargetInfo(delegate{
					ToEndCurrentStep();
					DoTutorial();
				});
				gl.CreateGuiderDestribe(new Vector3(0,0,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");

				break;
			case 5:
				Vector3 warriorgridpos10 = GetLayOutCtrl().GetWorldPosCenterByIndex(enumBSide.B_Left,2);
				GameObject gogrid10 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gogrid10.transform.position = warriorgridpos10;
				
				Vector3 warriorcardpos10 = GetSideUI(enumBSide.B_Left).GetContainer().GetCardTF(0).position;
				GameObject gocomcard10 = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
				gocomcard10.transform.position = warriorcardpos10;
				
				
				GameObject postcard10 = ResourceSystem.AddLoadLocalToParent("Tutorial/TutorialHand", typeof(GameObject), gl.GetAttachTranform());
				postcard10.transform.position = warriorcardpos10;
				
				
				iTween.MoveTo(postcard10,iTween.Hash("position",warriorgridpos10,"time",2f,"easetype",iTween.EaseType.linear,"islocal",false,"looptype",iTween.LoopType.loop));

				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");
				btnView.SetAllBtns(false);
				
				bwaitingTutorial = true;
				// This drag must end on grid 2, using card 0 again.
				bwaitingTutorialDragTo = 2;
				GetSideUI(enumBSide.B_Left).GetContainer().GetCardView(0).SetLock(false,true);
				break;
			case 6:
				btnView.SetAllBtns(true);
				Transform archerstartselect3 = btnView.GetBtnTransform(enumBattleBtn.BB_SetCards);
				gl.SetGuiderTargetInfo(archerstartselect3,false,PosGuiderTip.Up);
				gl.CreateGuiderDestribe(new Vector3(0,-Screen.height*0.2f,0),tc.getStepDescription(curStep,currentSmallTutorialStep+4),"name");
				bwaitingTutorial = true;
				break;
			default:break;
			}
		}
		return hastask;
	}

	/// <summary>
	/// Clears the guider overlay, moves to the next sub-step and stops waiting; it leaves
	/// bwaitingTutorialDragTo as it is, and OnPrepareSelectRole resets that value.
	/// </summary>
	public void ToEndCurrentStep(){
		GuiderLesson.GetInstance().ClearGuider();
		currentSmallTutorialStep ++;
		bwaitingTutorial = false;
	}

	public bool IsWaitingTutorail(){
		return bwaitingTutorial;
	}

	/// <summary>
	/// Readies for battle.
	/// </summary>
	private void ReadyForBattle(){

		if(StartObj != null){
			StartObj.SetActive(false);
		}

		GetCurrentActorManager().On_PlayerShow();

		// Tutorial steps 0 and 1 start through DoTutorial, whose first sub-step calls
		// StartPerform; every other step starts playback directly.
		if(TutorialController.getInstance().currentStep == 0){

			DoTutorial();
		}else if(TutorialController.getInstance().currentStep == 1){
			DoTutorial();
		}else{
			StartPerform();
		}
	}

	/// <summary>
	/// Applies reward changes to local player data, splits the orders into rounds and groups,
	/// passes them to the performer and marks the battle as playing.
	/// </summary>
	public void StartPerform(){
		UpdateLocalData(currentBattleData);
		
		List<SBattleRound> roundlist = DataToRoundGroup(currentBattleData);
		
		GetRoundPerFormer().StartPerform(roundlist);
		SetState(SBattleState.SBS_Normal);
	}

	/// <summary>
	/// Updates the local data.用于修改战斗副本掉落的道具等因素造成的本地数据改变
	/// </summary>
	/// <param name="data">Data.</param>
	private void UpdateLocalData(SBattleData data){
		JsonData extradata = data.ExtraData;
		// With no ExtraData object there is nothing to apply.
		if(extradata == null || !extradata.IsObject){
			return;
		}
		
		SSectionRewardData srdata = new SSectionRewardData();
		srdata.InitFromJson(extradata);
		
		List<object> datalist = srdata.rewardList;
		List<SItemType> typelist = srdata.typeList;
		// typeList and rewardList are read at the same index, so entry i of each describes one
		// reward. Cash, arena cash and experience are skipped here. Cards, equipment, chips and
		// skill books are applied to the player object, while NPC skills and any other type are
		// ignored.
		for(int i=0;i<typelist.Count;i++){
			if(typelist[i] == SItemType.CASH || typelist[i] == SItemType.ARENACASH || typelist[i] == SItemType.EXP){

			}else{
				SPlayer player = PlayerController.GetInstance().GetSplayer() ;
				switch(typelist[i]){
				case SItemType.CARD:
					SUserCardData incard = (datalist[i]) as SUserCardData;
					player.AddUserCard(incard);
					break;
				case SItemType.EQUIPMENT:
					SUserCardEquipData inequip = (datalist[i]) as SUserCardEquipData;
					player.UpdateUserEquip(inequip);
					break;
				case SItemType.CHIP:
					SUserChipData inchip = (datalist[i]) as SUserChipData;
					player.ModifyUserChip(inchip);
					break;
				case SItemType.NPC_SKILL:
					break;	
				case SItemType.SKILL_BOOK:
					SUserGameItemData ingameitem = (datalist[i]) as SUserGameItemData;
					player.ModifyGameItem(ingameitem);

					break;
				default:
					break;
				}
			}
		}	
	}

	public void OnPerformEnd(){
		// A result of 0 means the battle goes on, 1 means the left player won, and any other value
		// means the left player lost.
		int res = currentBattleData.BattleResult;

		// Playback speed goes back to 1 so the win and lose animations and the timed delays run at
		// normal speed.
		UTTools.SetTimeScale(1);

		//战斗继续时
		if(res == 0){
			btnView.SetAllBtns(true);

			//不可加速
			btnView.SetBtnActive(enumBattleBtn.BB_Accelerate,false);

			// From here on, player input is handled through On_SetCard, On_Auto or On_SkillSelect.
			SetState(SBattleState.SBS_WaitPlayerChoose);

			if(CheckNPCSkillIsOK()){
				GetSideUI(enumBSide.B_Left).ChangeToSkillSelect();
			}

			SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
			pa.OnLockAllWaitingCards(false);

			// Outside the tutorial steps it handles, DoTutorial does nothing, so normal battles
			// just wait for input.
			DoTutorial();
		}else{
			
			btnView.SetAllBtns(false);

			float delaytime = 0;
			SPlayerActor isWin = null;
			SPlayerActor isLose = null;
			string winorloseSound = string.Empty;
			if(res == 1){
				isWin = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
				isLose = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Right);
				winorloseSound = Singleton<SNormalBattleController>.GetInstance().GetSpecialSoundName("PlayerWin");

				if(currentBattleModule == "demon"){
					// In the demon module a win sets tipCode to 3 on the battle data handed to the
					// result view and the callback.
					currentBattleData.tipCode = 3;
				}
			}else{
				isWin = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Right);
				isLose = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
				winorloseSound = Singleton<SNormalBattleController>.GetInstance().GetSpecialSoundName("PlayerLose");
			}

			SoundManager.Instance.playEffect("Audio/BattleEffect/"+winorloseSound,1f);

			// Waits for the longer of the win and lose animations plus one second; for example,
			// animations of 1.5 and 2.0 seconds show the result 3.0 seconds later.
			delaytime = Mathf.Max(isWin.GetSpineRole().DoWinAction(),isLose.GetSpineRole().DoLoseAction());
			
			SDelayList sdl = new GameObject("delay").AddComponent<SDelayList>();
			sdl.AddDelayAction(delaytime+1f,delegate(){
				// Arena shows the result without reward data. Other modules need an ExtraData
				// object; without one the battle ends at once and no result panel is shown.
				if(currentBattleModule == "arena"){
					resultView.ShowBattleResult(res,null,currentBattleData, true);
				}else{
					JsonData extradata = currentBattleData.ExtraData;
					if(extradata == null || !extradata.IsObject){
						
						EndBattle();
						Debug.Log("No Reward!!!");

						return;
					}

					SSectionRewardData srdata = new SSectionRewardData();
					srdata.InitFromJson(extradata);
					
					
					resultView.ShowBattleResult(res,srdata,currentBattleData,false);
				}
			});
			sdl.DoAll();	
		}
	}

	/// <summary>
	/// Tos the do next.
	/// </summary>
	/// <param name="delayTime">Delay time.</param>
	public void ToDoNext(float delayTime){
		// Asks the performer to move to the next group after delayTime seconds; without a
		// performer it only logs a warning.
		if(roundPerformer != null){
			roundPerformer.DoNext(delayTime);
		}else{
			Debug.LogWarning("someting wrong with roundPerformer!!");
		}
	}

	/// <summary>
	/// 获取下一组演出
	/// </summary>
	/// <returns>The next.</returns>
	public SBattleRoleOrderGroup GetNext(){
		// Returns null when no performer exists yet.
		if(roundPerformer == null){
			return null;
		}
		return roundPerformer.GetNextOrderGroup();
	}

	/// <summary>
	/// Raises the order group perform event.
	/// </summary>
	/// <param name="ordergroup">Ordergroup.</param>
	public void OnOrderGroupPerform(SBattleRoleOrderGroup ordergroup){
		
		// Card attacks, summon skills, card move-backs and buff cue or over events are played by
		// the actor manager as role actions. Any other group is treated as a single logic order,
		// and only its first order is used.
		if(ordergroup.orderCode == (int)enumOPCode.Op_CardAttack || ordergroup.orderCode == (int)enumOPCode.Op_SummSkill || ordergroup.orderCode == (int)enumOPCode.Op_CardMoveBack || ordergroup.orderCode == (int)enumOPCode.Op_BuffOver || ordergroup.orderCode == (int)enumOPCode.Op_BuffCue){
			actorManager.AssignOrderGroup(ordergroup);
			actorManager.StartRoleAction();
		}else{
			
			SBattleOrderData group = ordergroup.orderdatalist[0];
			On_LogicAction(group);
		}
	}

	/// <summary>
	/// Ons the clear all dies.
	/// </summary>
	public float OnClearAllDies(){
		// Both sides clear their death effects at the same time, so the returned wait is the
		// longer of the two durations.
		float cleartime = Mathf.Max(GetLayOutCtrl().ClearDieBall(enumBSide.B_Left),GetLayOutCtrl().ClearDieBall(enumBSide.B_Right));
		return cleartime;
	}

	/// <summary>
	/// 战斗中走逻辑的一些演出
	/// </summary>
	/// <param name="data">Data.</param>
	public void On_LogicAction(SBattleOrderData data){
		switch(data.OppCode){
			case (int)enumOPCode.Op_CardReduceWait:
				actorManager.On_ReduceWait();
				// Wait reduction finishes at once, so the next group is requested with no delay.
				ToDoNext(0f);
				break;

		case (int)enumOPCode.Op_TidyCard:

			SDelayList sdl = new GameObject("delay").AddComponent<SDelayList>();
			// Role positions are reset only after the death effects on both sides have finished.
			float result1 = Mathf.Max(GetLayOutCtrl().ClearDieBall(enumBSide.B_Left),GetLayOutCtrl().ClearDieBall(enumBSide.B_Right));			
			sdl.AddDelayAction(result1,delegate{
				// Avalue picks which sides are reset: 1 resets only the left side, 2 resets only
				// the right side, and any other value such as 0 resets both.
				if(data.Avalue == 1 || data.Avalue != 2){
					GetLayOutCtrl().ResetRolePositionInBattle(actorManager.GetPlayerActor(enumBSide.B_Left));
				}
				if(data.Avalue == 2 || data.Avalue != 1){
					GetLayOutCtrl().ResetRolePositionInBattle(actorManager.GetPlayerActor(enumBSide.B_Right));
				}

				ToDoNext(0.1f);
			});
		sdl.DoAll();
				break;

			default:
				Debug.LogWarning("enumOPCode is:"+((enumOPCode)data.OppCode).ToString());
				break;
		}
	}

	#endregion

	#region 发送返回相关

	/// <summary>
	/// 返回当前准备筹备的角色列表，用于设置返回
	/// </summary>
	/// <returns>The select card res.</returns>
	private string GetSelectCardRes(){
		// Builds the selection string as "actorID|prepareIndex" entries joined by commas, in
		// dictionary order; for example, two cards at slots 3 and 5 give "a|3,b|5". It returns an
		// empty string when nothing is prepared, and a negative index is logged but still sent.
		string actorstr = string.Empty;
		if(prepareRoleDic.Count > 0){

			string[] actorstrlist = new string[prepareRoleDic.Count];
			int index = 0;
			foreach(SBattleActor actor in prepareRoleDic.Values){
				int preIndex = actor.GetPrepareIndex();
				if(preIndex < 0){
					Debug.LogError("something wrong with prepare!!!");
				}
				string curactor = actor.battleActorID +"|"+preIndex.ToString();
				actorstrlist[index] = curactor;
				index ++;
			}
			actorstr = string.Join(",", actorstrlist);
		}
		return actorstr;
	}

	/// <summary>
	/// Confirms the current selection: shows loading, ends any open drag and sends the choice.
	/// </summary>
	public void On_SetCard(){
		string actorstr = GetSelectCardRes();

		Debug.Log("res is:"+actorstr);
		Debug.Log("last battle is:"+currentBattleData.BattleID+"battletype:"+currentBattleModule);

		loadingCtrl.SetLoadingActive(true);

		if(GetCurrentDragID() != string.Empty){
			SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);

			SCardActor ca = pa.GetCardActor(GetCurrentDragID());
			if(ca != null){
				// Finishes the card's open drag so its view does not stay in the dragging state
				// while the request is in flight.
				ca.GetCardView().OnDragEnd();
			}
		}

		// The tutorial does not send the selection; it ends a waiting sub-step and continues the
		// scripted battle.
		if(currentBattleModule == "tutorial"){
			if(bwaitingTutorial){
				ToEndCurrentStep();
			}
			Singleton<SNormalBattleController>.GetInstance().ContinueBattleTutorial();
		}else{
			// The real send passes the battle ID and selection with arguments 0 and 1; On_Auto
			// passes 0 and 0, and On_SkillSelect passes 1 and 1 with an empty selection.
			Singleton<SNormalBattleController>.GetInstance().ManualBattle(currentBattleData.BattleID,actorstr,0,1);
		}
	}

	/// <summary>
	/// 自动战斗
	/// </summary>
	public void On_Auto(){
		string actorstr = GetSelectCardRes();

		Singleton<SNormalBattleController>.GetInstance().ManualBattle(currentBattleData.BattleID,actorstr,0,0);

		// Auto and set-cards are turned off after sending so the choice cannot be sent twice
		// before the response arrives.
		btnView.SetBtnActive(enumBattleBtn.BB_Auto,false);
		btnView.SetBtnActive(enumBattleBtn.BB_SetCards,false);
	}

	#endregion


	#region UI响应

	public void OnClickCardActorView(string actorID){
		// Actors that are not card actors fail the cast and are reported the same way as missing
		// ones.
		SCardActor actor = GetCurrentActorManager().GetBattleActor(actorID) as SCardActor;
		if(actor == null){
			Debug.LogWarning("can not find Role:"+actorID);
			return;
		}

		UpdateRoleInfoView(actor);
	}
	
	/// <summary>
	/// Empty slots are ignored. A click on an occupied slot first advances a waiting tutorial
	/// sub-step and then opens the role info for that card.
	/// </summary>
	void On_GridClick(enumBSide side,int index){
		SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(side);
		SCardActor ca = pa.GetActorByIndexPos(index);
		
		if(ca != null){
			Debug.Log("on_grid Click index:"+index.ToString()+ca.battleActorID);

			if(bwaitingTutorial){
				ToEndCurrentStep();
				DoTutorial();
			}

			UpdateRoleInfoView(ca);
		}
	}
	
	/// <summary>
	/// 某格子被点击了
	/// </summary>
	/// <param name="clickpoint">Clickpoint.</param>
	public void On_GridClick(Vector3 clickpoint){
		// Grid clicks are ignored during tutorial step 0.
		if(Singleton<SNormalBattleController>.GetInstance().GetCurrentTutorialStep() == 0){
			return;
		}

		Vector2 clickpoint2f = new Vector2(clickpoint.x,clickpoint.y);
		// The layout returns -1 for no grid, 0 to 99 for left grids and 100 or more for right
		// grids; for example, 103 becomes right slot 3.
		int index = GetLayOutCtrl().GetIndexByPoint(clickpoint2f);
		if(index > -1){
			if(index < 100){
				On_GridClick(enumBSide.B_Left,index);
			}else{
				On_GridClick(enumBSide.B_Right,index - 100);
			}		
		}
	}

	
	/// <summary>
	/// 某角色被拖动了正在卡牌上面
	/// </summary>
	/// <param name="actorID">Actor I.</param>
	public void On_PrepareDrag(Vector3 dragpoint,string actorID){

		// Called while a card is being dragged, to preview its placement. Hovering the slot it
		// already holds changes nothing. A left slot that CheckPrepareIndex allows moves the
		// preview there, and any other position cancels the preview.
		Vector2 dragpoint2f = new Vector2(dragpoint.x,dragpoint.y);

		SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
		SCardActor ca = pa.GetCardActor(actorID);
		if(ca == null){
			Debug.LogWarning("can not find CardActor:"+actorID);
			return;
		}

		int posindex = GetLayOutCtrl().GetIndexByPoint(dragpoint2f);
		int preindex = ca.GetPrepareIndex();
		
		if(posindex == preindex){
			return;
		}
		
		if(posindex > -1 && posindex < 100){//只能拖到左边的格子里,且要有限制查看是否在允许的区域内
			if(GetLayOutCtrl().CheckPrepareIndex(posindex)){
				ca.On_CardDragToPrepare(posindex);
			}else{
				ca.On_CardToBattlePrepareCancel();
			}

		}else{
			ca.On_CardToBattlePrepareCancel();
		}
	}

	/// <summary>
	/// 获取被拖动的角色
	/// </summary>
	/// <returns>The drag actor in B.</returns>
	/// <param name="dragpoint">Dragpoint.</param>
	public SBattleActor On_GetDragActorInBG(Vector3 dragpoint){
		// Finds which prepared actor sits under the point on the left side. A summon covers its
		// prepare index and the next one; for example, a summon at 2 matches 2 or 3. Type checks
		// are exact, so subclasses of these types match neither branch.
		Vector2 dragpoint2f = new Vector2(dragpoint.x,dragpoint.y);
		int posindex = GetLayOutCtrl().GetIndexByPoint(dragpoint2f);
		if(posindex > -1 && posindex < 100){
			foreach(SBattleActor actor in prepareRoleDic.Values){
				int preindex = actor.GetPrepareIndex();
				if(actor.GetType() == typeof(SSummonActor)){
					if(posindex == preindex || posindex == (preindex + 1)){
						return actor;
					}
				}else if(actor.GetType() == typeof(SCardActor)){
					if(posindex == preindex){
						return actor;
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 卡牌拖动后放手，现在的战斗只能在暂停状态响应
	/// </summary>
	/// <param name="dragpoint">Dragpoint.</param>
	/// <param name="actorID">Actor I.</param>
	public bool On_DragRelease(Vector3 dragpoint,string actorID){
		// Handles the drop and returns true when the actor ends up selected in a prepare slot. Any
		// drop that is not accepted deselects the actor.
		Vector2 dragpoint2f = new Vector2(dragpoint.x,dragpoint.y);

		SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
		SBattleActor ca = pa.GetActor(actorID);
		if(ca == null){
			Debug.LogWarning("can not find actor"+actorID);
			return false;
		}

		int posindex = GetLayOutCtrl().GetIndexByPoint(dragpoint2f);
		
		if(posindex > -1 && posindex < 100){
			// While a drag target is set, a drop on any other left grid cancels the card and
			// returns false; a drop on the target locks the card view so it cannot be dragged
			// again.
			if(bwaitingTutorial && bwaitingTutorialDragTo > -1){
				if(posindex != bwaitingTutorialDragTo){
					Debug.LogWarning("tuturail drag failed!");
					((SCardActor)ca).On_CardToBattlePrepareCancel();
					return false;
				}else{
					((SCardActor)ca).GetCardView().SetLock(true,true);
				}
			}
		
			// Dropping on the slot the actor already holds just keeps it selected.
			if(ca.GetPrepareIndex() == posindex){
				OnPrepareSelectRole(true,actorID);
				return true;
			}else{		
				if(GetLayOutCtrl().CheckPrepareIndex(posindex)){				
					// Only exact SCardActor instances can move to a new allowed slot; other actor
					// types fall through to deselection.
					if(ca.GetType() == typeof(SCardActor)){
						((SCardActor)ca).On_CardDragToPrepare(posindex);
						
						OnPrepareSelectRole(true,actorID);
						return true;
					}
				}
			}
		}
		
		OnPrepareSelectRole(false,actorID);
		return false;
	}

	/// <summary>
	/// 某角色被点选，管理角色是否被选中
	/// </summary>
	/// <param name="bselect">If set to <c>true</c> bselect.</param>
	/// <param name="actorID">Actor I.</param>
	public void OnPrepareSelectRole(bool bselect,string actorID){
		// Adds or removes the actor from the selection, then refreshes the set-cards button. A
		// selection during a drag-constrained tutorial sub-step advances the tutorial and clears
		// the drag target first. Adding an actor that is already selected does nothing, and only
		// the first selection of a card plays its voice line.
		SPlayerActor pa = GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left);
		SBattleActor ca = pa.GetActor(actorID);
		
		if(ca == null){
			return;
		}
		
		if(bselect){
			if(bwaitingTutorial && bwaitingTutorialDragTo > -1){
				ToEndCurrentStep();
				bwaitingTutorialDragTo = -1;
				DoTutorial();
			}
			if(!prepareRoleDic.ContainsKey(actorID)){
				if(ca.GetType() == typeof(SCardActor)){
					RoleDubController.GetInstance().PlayDubSoundByID(((SCardActor)ca).GetCardID(),null);
				}
				prepareRoleDic.Add(actorID,ca);
			}		
		}else{
			if(prepareRoleDic.ContainsKey(actorID)){
				prepareRoleDic.Remove(actorID);
			}
		}
		
		CheckIsRoleInPrepareForBtnShow();
	}

	/// <summary>
	/// 按照prepareList的情况确认是否控制开战按钮的状态
	/// </summary>
	public void CheckIsRoleInPrepareForBtnShow(){
		// The set-cards button shows only while at least one actor is prepared.
		if(prepareRoleDic.Count > 0){
			btnView.UpdateSetCardShow(true);
		}else{
			btnView.UpdateSetCardShow(false);
		}		
	}

	/// <summary>
	/// 刷新角色信息界面
	/// </summary>
	/// <param name="actor">Actor.</param>
	public void UpdateRoleInfoView(SCardActor actor){
		// Ignored when time is already paused, so a second click while the panel is open has no
		// effect. Otherwise it pauses time, and On_RoleInfoViewClose unpauses and reapplies
		// currentTimeSpeed.
		if(UTTools.IsPause()){
			return;
		}
		UTTools.TimePause(true);
		GetRoleInfoView().UpdateRoleInfo(actor.GetUserBattleCardData());
		GetRoleInfoView().UpdateRoleBuff(actor);
	}


	public void On_RoleInfoViewClose(){
		UTTools.TimePause(false);
		UTTools.SetTimeScale(currentTimeSpeed);
	}

	/// <summary>
	/// 被重置返回的技能选择的返回函数
	/// </summary>
	public void On_SkillSelect(){
		// In tutorial step 0 the skill choice continues the scripted battle instead of sending a
		// request.
		if(Singleton<SNormalBattleController>.GetInstance().GetCurrentTutorialStep() == 0){
			Singleton<SNormalBattleController>.GetInstance().ContinueBattleTutorial();
			ToEndCurrentStep();
			return;
		}
		Singleton<SNormalBattleController>.GetInstance().ManualBattle(currentBattleData.BattleID,string.Empty,1,1);

		//对于那些工作但是却没有转回来的角色做强制回归拉
		currentDargID = string.Empty;
		// Every prepared card is returned from its slot and its drag index is reset; the
		// dictionary itself is emptied later, when ContinueBattle handles the response.
		foreach(SBattleActor ac in prepareRoleDic.Values){
			SCardActor sc = ac as SCardActor;
			sc.On_CardToBattlePrepareCancel();
			sc.GetCardView().UpdateDragIndex(-1);
			sc.GetCardView().FromBattleRetun();
		}
	}

	public void On_CardDragBegin(string id){
		// Records the dragged card and highlights every empty left grid as a possible drop target.
		currentDargID = id;
		List<int> emptygrid = GetLayOutCtrl().GetLeftEmptyGrids();
		foreach(int grid in emptygrid){
			GetLayOutCtrl().ShowGrid(grid,true);
		}
	}

	public void On_CardDragEnd(string id){
		if(currentDargID != id){
			Debug.LogWarning("something wrong!!!");
		}
		currentDargID = string.Empty;
		// Hides grids 0 to 7 whatever was shown. A mismatched ID is only logged, and the drag is
		// still cleared.
		for(int i =0;i<8;i++){
			GetLayOutCtrl().ShowGrid(i,false);
		}
	}

	public string GetCurrentDragID(){
		return currentDargID;
	}

	#endregion


		
	/// <summary>
	/// Plaies the area skill effect.
	/// </summary>
	/// <returns>返回动画的播放时间</returns>
	/// <param name="count">Count.</param>
	/// <param name="effectname">Effectname.</param>
	/// <param name="side">Side e.</param>
	public float PlayAreaSkillEffect(int count,string effectname,enumBSide side){
		
		// Each effect is centered on a four-grid block starting at i times 4, so a count of 2 uses
		// blocks starting at 0 and 4, and left-side effects are turned 180 degrees about Y. The
		// method returns 0.5 when at least one effect played, 0 when count is 0, and 0 as soon as
		// a pool lookup fails, even if earlier effects already played.
		int startpos = 0;
		float redcuetime = 0;
		for(int i=0;i<count;i++){
			startpos = i * 4;					
			Vector3 worldpos = GetLayOutCtrl().GetFourGridWorldCenterByIndex(side,startpos);
			
			GameObject go = GetEffectPoolContainer().CreateEffectFromPool(effectname);
			if(go == null){
				Debug.LogWarning("can not find Area skill Effect:"+effectname);
				return 0f;
			}
			
			go.transform.localEulerAngles = side == enumBSide.B_Left?new Vector3(0,180,0):new Vector3(0,0,0);
			NGUITools.SetLayer(go, LayerMask.NameToLayer("Effect"));
			go.SetActive(true);
			SEffect curseffect = go.GetComponent<SEffect>();
			curseffect.Init(effectname,false,worldpos,null);
			curseffect.StartEffect();
			redcuetime = 0.5f;
		}

		return redcuetime;
	}
	
	/// <summary>
	/// 结束战斗
	/// </summary>
	public void EndBattle(){
		// Buttons are turned off before Clear destroys their view. The callback then receives the
		// current battle data, and the singleton drops its reference to this controller last.
		UTTools.SetTimeScale(1);
		btnView.SetAllBtns(false);
		Clear();
		if(requestBattleCallback != null){
			requestBattleCallback.Invoke(currentBattleData);
		}
		Singleton<SNormalBattleController>.GetInstance().ClearCurrentController();
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear(){
		// Destroys the UI roots built during init; the side controllers are found in their
		// prefabs' children, so the parent object is destroyed. The effect container and result
		// view are cleared but their objects are kept.
		if(actorManager != null){
			actorManager.Clear();
		}
		if(topSideCtrl != null){
			Destroy(topSideCtrl.transform.parent.gameObject);
		}
		if(bottomSideCtrl != null){
			bottomSideCtrl.Clear();
			Destroy(bottomSideCtrl.transform.parent.gameObject);
		}

		if(centerTF != null){
			Destroy(centerTF.gameObject);
		}

		if(attachcenterTF!=null){
			Destroy(attachcenterTF.gameObject);
		}

		if(playerAttachTF!=null){
			Destroy(playerAttachTF.gameObject);
		}

		if(loadingCtrl!=null){
			Destroy(loadingCtrl.gameObject);
		}

		if(roleInfoView!=null){
			Destroy(roleInfoView.gameObject);
		}

		if(roundPerformer!=null){
			Destroy(roundPerformer.gameObject);
		}

		if(btnView != null)
			Destroy(btnView.gameObject);
		if(StartObj != null)
			Destroy(StartObj);

		debugContinueBattleStringList.Clear();
		if(resultView != null){
			resultView.Clear();
		}

		if(laytouController != null){
			laytouController.Clear();
			Destroy(laytouController.gameObject);
		}

		if(effectContainer!=null){
			effectContainer.Clear();
		}
	}

	#region 分析数据相关

	/// <summary>
	/// 转换SBattleData的数据为多波浪数据
	/// </summary>
	/// <returns>The data to round group.</returns>
	/// <param name="data">Data.</param>
	public List<SBattleRound> DataToRoundGroup(SBattleData data){
		// Groups each round's orders for the performer. A summon skill order starts a group that
		// takes every following order until the end-summon order, which is not added, while no
		// attack group is open. A card attack order opens a group without being added itself, and
		// the group collects orders up to and including the end-attack order. Every other order
		// forms a group of its own. For example, SummSkill, X, ENDSummSkill, CardAttack, Y,
		// CardEndAttack, Z gives three groups: {SummSkill, X}, {Y, CardEndAttack} with the attack
		// code, and {Z}.
		List<SBattleRound> roundlist = new List<SBattleRound>();
		
		SBattleRoundData round =null;
		SBattleRoleOrderGroup roundGroup = null;
		for(int i=0;i<data.roundDataList.Count;i++){	
			round = data.roundDataList[i];
			SBattleRound newround = new SBattleRound();
			newround.roundIndex = round.RoundIndex;

			bool isStartGroup = false;
			bool isStartShow = false;
			for(int j=0;j<round.OrderDataList.Count;j++){
				SBattleOrderData order = round.OrderDataList[j];

				// Summon orders are only recognized outside an open attack group; inside one they
				// are added to the attack group like any other order.
				if(!isStartGroup){
					if(order.OppCode == (int)enumOPCode.Op_SummSkill){
						isStartShow = true;
						roundGroup = new SBattleRoleOrderGroup();
						roundGroup.sender = order.SenderStrID;
						roundGroup.orderCode = order.OppCode;
						roundGroup.orderdatalist.Add(order);
						continue;
						//结束检測
					}else if(order.OppCode == (int)enumOPCode.Op_ENDSummSkill){
						isStartShow = false;
						newround.ordergroupList.Add(roundGroup);
						continue;
					}else{
						if(isStartShow){
							roundGroup.orderdatalist.Add(order);
							continue;
						}
					}		
				}

				if(order.OppCode == (int)enumOPCode.Op_CardAttack){
					isStartGroup = true;
					roundGroup = new SBattleRoleOrderGroup();
					roundGroup.sender = order.SenderStrID;
					roundGroup.orderCode = order.OppCode;
				}else if(order.OppCode == (int)enumOPCode.Op_CardEndAttack){
					roundGroup.orderdatalist.Add(order);
					isStartGroup = false;
					newround.ordergroupList.Add(roundGroup);
					Debug.Log("ROLE ACTION group count:"+roundGroup.orderdatalist.Count);
				}else if(isStartGroup){					
					roundGroup.orderdatalist.Add(order);	
				}else{				
					SBattleRoleOrderGroup tgroup = new SBattleRoleOrderGroup();
					tgroup.sender = order.SenderStrID;
					tgroup.orderCode = order.OppCode;
					tgroup.orderdatalist.Add(order);
					newround.ordergroupList.Add(tgroup);
				}
			}
			roundlist.Add(newround);
		}	
		
		
		return roundlist;
	}

	/// <summary>
	/// 从SBattleData中提取所有的特效
	/// </summary>
	/// <returns>The effect from data.</returns>
	/// <param name="data">Data.</param>
	public Dictionary<string,string> SelectEffectFromData(SBattleData data){
		Dictionary<int,string> cardeflist = new Dictionary<int,string>();
		Dictionary<int,string> summeflist = new Dictionary<int,string>();
		foreach(SBattleRoundData round in data.roundDataList){
			foreach(SBattleOrderData order in round.OrderDataList){
				// Operation codes above 10000 are looked up as skill buff IDs. A sender of exactly
				// "atk" or "def" uses the NPC skill table, and any other sender, including null,
				// uses the card skill table. The dictionaries only collect distinct IDs and effect
				// names.
				if(order.OppCode > 10000){
					if(order.SenderStrID != null){
						if(order.SenderStrID.Equals("atk") || order.SenderStrID.Equals("def")){
							if(!summeflist.ContainsKey(order.OppCode))
								summeflist.Add(order.OppCode,"npc");
							continue;
						}
					}
					if(!cardeflist.ContainsKey(order.OppCode))
						cardeflist.Add(order.OppCode,"Card");
				}
			}
		}

		Dictionary<string,string> elist = new Dictionary<string,string>();
		//从技能编号中获取特效
		foreach(int sumtypeid in summeflist.Keys){
			SSkillBuffData sd = DefaultDataManager.Instance.GetNPCSkillBuffDataByID(sumtypeid);
			if(sd == null){
				// A missing skill only logs an error, and its effects are not preloaded.
				Debug.LogError("can not find sumSKill:"+sumtypeid);
			}else{
				List<string> curlist = sd.GetValidEffectName();
				foreach(string effectname in curlist){
					if(!elist.ContainsKey(effectname))
						elist.Add(effectname,"effect");
				}
			}
		}

		foreach(int cardtypeid in cardeflist.Keys){
			SSkillBuffData sd = DefaultDataManager.Instance.GetCardSkillBuffDataByID(cardtypeid);
			if(sd == null){
				Debug.LogError("can not find cardSkill:"+cardtypeid);
			}else{
				List<string> curlist = sd.GetValidEffectName();
				foreach(string effectname in curlist){
					if(!elist.ContainsKey(effectname))
						elist.Add(effectname,"effect");
				}
			}
		}
		
		return elist;
	}

	/// <summary>
	/// Debug helper that logs each round index and the code and order count of each of its groups.
	/// </summary>
	public void ShowRound (List<SBattleRound> roundlist){
		
		foreach(SBattleRound round in roundlist){
			Debug.Log("RoundIndex:"+round.roundIndex);
			foreach(SBattleRoleOrderGroup order in round.ordergroupList){
				Debug.Log("GroupCode:"+order.orderCode+" Count:"+order.orderdatalist.Count);
			}
		}
	}

	#endregion

	#region HUDnumber
	/// <summary>
	/// 战局伤害数字层显示
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="otherstr">Otherstr.</param>
	/// <param name="col">Col.</param>
	/// <param name="localpos">Localpos.</param>
	/// <param name="size">Size.</param>
	/// <param name="bApplyGradient">If set to <c>true</c> b apply gradient.</param>
	public void On_BehindValueShow(int value,string otherstr,Color col,Vector3 localpos,int size = 24,bool bApplyGradient = false){
		// Non-negative values get a "+" prefix, so 0 shows "+0" and -25 shows "-25". The text is
		// raised by 10% of the screen width above the given local position.
		string result = value < 0?Mathf.RoundToInt(value).ToString():"+"+Mathf.RoundToInt(value).ToString();
		
		if(otherstr != string.Empty)
			backNumContainer.Add(result+otherstr,col,0f,localpos+new Vector3(0f,Screen.width*0.1f,0f),size,bApplyGradient);
		else
			backNumContainer.Add(result,col,0f,localpos+new Vector3(0f,Screen.width*0.1f,0f),size,bApplyGradient);
	}

	public void On_AtkChangeValueShow(int value,Color col,Vector3 localpos,int size = 24,bool bApplyGradient = false){
		// Negative changes get a down arrow and others an up arrow before the signed value, for
		// example "▼-5", followed by the fixed suffix.
		string result = value < 0?"▼"+Mathf.RoundToInt(value).ToString():"▲"+Mathf.RoundToInt(value).ToString();
		
		backNumContainer.Add(result+"攻击",col,0f,localpos+new Vector3(0f,Screen.width*0.1f,0f),size,bApplyGradient);
		
	}

	/// <summary>
	/// pve npc头像层伤害数字层显示
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="col">Col.</param>
	/// <param name="worldpos">Worldpos.</param>
	/// <param name="fontsize">Fontsize.</param>
	public void On_PlayerValueShow(int value,Color col,Vector3 worldpos,int fontsize){
		string result = value < 0?Mathf.RoundToInt(value).ToString():"+"+Mathf.RoundToInt(value).ToString();
		// A temporary object converts the world position into the container's local space and is
		// destroyed after the number is added.
		GameObject tempgo = new GameObject();
		tempgo.transform.position = worldpos;
		tempgo.transform.parent = frontNumContainer.transform;

		frontNumContainer.Add(result,col,0f,tempgo.transform.localPosition,fontsize,false);

		Destroy(tempgo);
	}

	/// <summary>
	/// 战局技能显示在数字容器层
	/// </summary>
	/// <param name="otherstr">Otherstr.</param>
	/// <param name="col">Col.</param>
	/// <param name="localpos">Localpos.</param>
	public void On_BehindSkillShow(string otherstr, Color col,Vector3 localpos){
		// Skill text is raised by only 3% of the screen width and always uses size 24 with no
		// gradient.
		skillshowNumContainer.Add(otherstr,col,0f,localpos+new Vector3(0f,Screen.width*0.03f,0f),24,false);
	}
	#endregion

	/// <summary>
	/// Adds to deleter list.
	/// </summary>
	/// <param name="actor">Actor.</param>
	public void AddActorToDelList(SBattleActor actor){
		// Queues an actor whose spine is destroyed by the next ClearSpineDelList call.
		actorListForDelSpine.Add(actor);
	}

	/// <summary>
	/// Clears the list.
	/// </summary>
	public void ClearSpineDelList(){
		if(actorListForDelSpine.Count > 0){
			// Walks the list backwards, destroys each actor's spine role with true, then empties
			// the list so the next call starts fresh.
			for(int i = actorListForDelSpine.Count - 1;i >= 0 ;i --){
				actorListForDelSpine[i].DestorySpineRole(true);
			}				
			actorListForDelSpine.Clear();
		}
	}
}
