/*
 * Drives the main menu screen: it finds the menu and background views in the scene, switches their
 * parts on and off, and turns option-panel button presses, notices, nickname and avatar changes
 * and sign-in rewards into HTTP requests whose callbacks update player data and views. InitViews
 * must run first, because nearly every other method uses coreMenuView (and SetBGActive uses
 * backGroundView) without a null check. Requests turn on the shared page-loading view before
 * sending. Option subviews loaded by ButtonDispose are kept in fields (obj, ImageView, NoticeView)
 * so later callbacks and the ReturnOption button can reach them.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using AnimationOrTween;

public class CoreMenu_Controller : SUIController {
	/// <summary>
	/// Menu view found by name in InitViews; almost every public method forwards to it.
	/// </summary>
	private CoreMenuView coreMenuView;
	private BackGroundView backGroundView;
	/// <summary>
	/// Object created with a ShowVersion component while the center options are open, and destroyed
	/// when they close.
	/// </summary>
	private GameObject version;
	/// <summary>
	/// Center animation transform, refreshed on each ButtonDispose call and used as the parent for
	/// the nickname and notice panels.
	/// </summary>
	private Transform pa;

	/// <summary>
	/// Only passes the controller and page ids to the base class; views are bound later by
	/// InitViews.
	/// </summary>
	public CoreMenu_Controller (int ctrlid, int pageid):
		base(ctrlid, pageid)
	{
	}

	/// <summary>
	/// Binds the views by scene object name. If CoreMenuView is missing it returns before the
	/// background is looked up. After Init, the menu is hidden, and the top bar with it, so that it
	/// starts invisible.
	/// </summary>
	public void InitViews ()
	{
		GameObject coremenuGO = GameObject.Find ("CoreMenuView");

		if (coremenuGO == null) {
			Debug.LogError ("can not find CoreMenuView OBJ");
			return;
		}

		coreMenuView = coremenuGO.GetComponent<CoreMenuView> ();

		if (coreMenuView != null) {
			coreMenuView.Init ();
		}

		SetCoreMenuActive (false);

		GameObject bgView = GameObject.Find ("BackGroundView");

		if (bgView == null) {
			Debug.LogError ("can not find BackGroundView OBJ");
			return;
		}

		backGroundView = bgView.GetComponent<BackGroundView> ();

		if (backGroundView != null) {
			backGroundView.Init ();
			backGroundView.SetActive (true);
		}
	}

	/// <summary>
	/// Maps the tutorial's currentStep to an action. Steps 0, 1 and 4 hide the main camera's Anchor
	/// child, start the tutorial battle with that same step number and play battle music. Step 2
	/// picks menu tutorial index 4, and steps 3, 5, 7 and 9 pick index 8. Steps 6, 8 and any others
	/// do nothing. Example: step 3 calls coreMenuView.showTutorial(8, 3, 1), after which smallStep
	/// is 2.
	/// </summary>
	public void showTutorial() {
		if (coreMenuView != null) {
			int tIndex = -1;
			int tPageIndex = TutorialController.getInstance().currentStep;
			switch(TutorialController.getInstance().currentStep) {
				case 0:
					Transform anchorTransform = Camera.main.transform.FindChild("Anchor");
					if(anchorTransform != null) {
						anchorTransform.gameObject.SetActive(false);
						SNormalBattleController.GetInstance().StartTutorialBattle(0);
						SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
					}
					break;

				case 1:
					Transform anchorTransform_1 = Camera.main.transform.FindChild("Anchor");
					if(anchorTransform_1 != null) {
						anchorTransform_1.gameObject.SetActive(false);
						SNormalBattleController.GetInstance().StartTutorialBattle(1);
						SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
					}
					break;

				case 2:
					tIndex = 4;
					break;

				case 3:
					tIndex = 8;
					break;

				case 4:
					Transform anchorTransform2 = Camera.main.transform.FindChild("Anchor");
					if(anchorTransform2 != null) {
						anchorTransform2.gameObject.SetActive(false);
						SNormalBattleController.GetInstance().StartTutorialBattle(4);
						SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
					}
					break;
					
				case 5:
					tIndex = 8;
					break;

				case 6:
					break;
					
				case 7:
					tIndex = 8;
					break;

				case 8:
					break;

				case 9:
					tIndex = 8;
					break;
			}
			// smallStep is 1 while the view builds the tutorial, then moves to 2 so the next
			// sub-step follows.
			if(tIndex != -1) {
                TutorialController.getInstance().smallStep = 1;
				coreMenuView.showTutorial(tIndex, tPageIndex, TutorialController.getInstance().smallStep);
                TutorialController.getInstance().smallStep = 2;
			}
		}
	}

	/// <summary>
	/// Every update goes to the view only while its top bar is active. The type test is exact, so
	/// only objects whose runtime type is ItemTipMsg reach DoWithMsgOrder.
	/// </summary>
	public override void OnNetUpdate (object data)
	{
		if (coreMenuView != null && coreMenuView.IsTopActive ()) {
			coreMenuView.OnUserDataUpdate (data);
		}

		if (data.GetType () == typeof(ItemTipMsg)) {
			ItemTipMsg msg = data as ItemTipMsg;
			DoWithMsgOrder (msg);
		}
	}

	/// <summary>
	/// Only new-mail tips are handled. An IOC_ADD opcode shows the head red dot, any other opcode
	/// hides it, and every other tip type is ignored.
	/// </summary>
	private void DoWithMsgOrder (ItemTipMsg msg)
	{
		MsgTipType itemType = msg.tipType;

		switch (itemType) 
		{
			case MsgTipType.ITT_NewMail: // new Mail
                if (coreMenuView != null && coreMenuView.IsTopActive ())
                    coreMenuView.UpdateHeadRedTip (msg.opcode == MsgOpCode.IOC_ADD ? true : false);
				break;
		}
	}

	/// <summary>
	/// Does nothing if InitViews did not find the menu view.
	/// </summary>
	public void UpdateBottomRedTip (EnumMainButton mainbtn, bool bshow)
	{
		if (coreMenuView != null) {
			coreMenuView.UpdateBottomRedTip (mainbtn, bshow);
		}
	}

	public void SetBGActive (bool bactive)
	{
		backGroundView.SetActive (bactive);
	}

	/// <summary>
	/// Showing or hiding the whole menu also shows or hides the top bar, which refreshes player
	/// data when shown.
	/// </summary>
	public void SetCoreMenuActive (bool active)
	{
		coreMenuView.SetActive (active);
		SetCoreTopActive (active);
	}

	/// <summary>
	/// The refresh runs only when activation was asked for and the view then reports the top as
	/// active. It pulls the current user data and the player's tpinfo for the currency display.
	/// </summary>
	public void SetCoreTopActive (bool bactive)
	{
		coreMenuView.SetTopActive (bactive);
		if(bactive && coreMenuView.IsTopActive()){
			SPlayer player = PlayerController.GetInstance ().GetSplayer ();
			coreMenuView.UpdateViewByUserData (player.GetUserData ());
            coreMenuView.UpdateCashByTencent(player.tpinfo);
		}
	}

	public void AddEnergy(){
		coreMenuView.On_AddEnergy();
	}

	/// <summary>
	/// Opening shows the center options, refreshes the option main page from the player if one
	/// exists, and creates a version object on the menu's layer. Closing hides the options and
	/// destroys that object.
	/// </summary>
	public void SetCoreCenterActive (bool active)
	{
        if (active) {
            coreMenuView.showCenterOption ();
            SPlayer player = PlayerController.GetInstance ().GetSplayer ();
            if (player != null) {
                coreMenuView.GetOpMainPageView ().UpdateOptionMain (player.GetUserData ());
                coreMenuView.GetOpMainPageView().UpdateOptionMainByTencent(player.tpinfo);
            }

			version = new GameObject("versionGO");
			version.AddComponent<ShowVersion>();
			version.layer = coreMenuView.gameObject.layer;
        } else {
            coreMenuView.hideCenterOption ();
            if(version != null) {
                MonoBehaviour.Destroy(version); version = null;
            }
        }
	}

	public void SetCoreBottomActive (bool active)
	{
		coreMenuView.SetBottomActive (active);
	}

	public void ShowHideTop (bool isShow)
	{
		coreMenuView.UpdateTopPos (isShow);
	}

	public void SetUIVisiable (bool visiable)
	{
		coreMenuView.SetUIVisiable (visiable);
	}

	/// <summary>
	/// Ignored while no UI controller is current. Otherwise it opens the center options with their
	/// enter animation and a click sound.
	/// </summary>
	public void On_HeadClick ()
	{
		SUIController uiCtroller = ControllerManager.GetInstance ().GetCurrentUIController ();

		if (uiCtroller == null)
			return;
		SetCoreCenterActive (true);
        OPEnterAnimation();
        SoundManager.Instance.playEffect ("Audio/Effect27");
	}

	/// <summary>
	/// Searches the whole hierarchy under the main camera for DebugPanel, and does nothing when it
	/// is absent.
	/// </summary>
	public void SetDebugBtn (bool bactive)
	{
		Transform debugTF = UTTools.DeepChildSearch (Camera.main.transform, "DebugPanel");

		if (debugTF != null) {
			debugTF.gameObject.SetActive (bactive);
		}
	}

	public void OPEnterAnimation ()
	{
		coreMenuView.OptionEnterAnimation ();
	}

	/// <summary>
	/// Values start at 700 and rise by one each: ChangeNickname 700, ChangeHead 701, Image 702,
	/// Notice 703, ReturnCoreM 704, BGMusic 705, BGMEffect 706, ReturnOption 707, NoticeEdit 708.
	/// Option buttons carry these numbers in their names.
	/// </summary>
	public enum OpMainBtnType
	{
		ChangeNickname = 700,
		ChangeHead,
		Image,
		Notice,
		ReturnCoreM,
		BGMusic,
		BGMEffect,
		ReturnOption,
		NoticeEdit,
	}

	/// <summary>
	/// Takes the digits after the "Button" prefix of the clicked object's name, so "Button702"
	/// gives 702, which is Image. A shorter name makes Substring throw, and non-digit text makes
	/// Int32.Parse throw. ChangeHead and NoticeEdit have no case and only get the click sound
	/// played after the switch.
	/// </summary>
	public void ButtonDispose (GameObject btnobj)
	{
        pa = coreMenuView.GetCenterAni();

		int idNumber = Int32.Parse (btnobj.name.Substring ("Button".Length));

		switch ((CoreMenu_Controller.OpMainBtnType)idNumber) {
		case CoreMenu_Controller.OpMainBtnType.ChangeNickname:
			Debug.Log ("It's The Time to Change your nickname!!");
            // The panel starts at zero scale and tweens to full size over 0.2 seconds, giving a
            // pop-in.
            GameObject NickName = ResourceSystem.AddLoadLocalToParent("OptionPage/ChangeNickNameView", typeof(GameObject), pa);
            NickName.transform.localScale = new Vector3(0, 0, 0);
            TweenScale.Begin(NickName, 0.2f, Vector3.one);
			OpChangeNickname view = NickName.GetComponent<OpChangeNickname>();
			// Wrapping the panel in a message box gives it a background button. Clicking it closes
			// the box, and the assignment replaces that button's whole onClick list.
			MessageBox box = MessageBox.CreateMessageBox(NickName, false);
			view.Init();
			List<EventDelegate> backCB = new List<EventDelegate>();
			backCB.Add(new EventDelegate(() =>
			{
				box.Finish();
				SoundManager.Instance.playEffect ("Audio/Effect27");
			}));
			box.BackgroundButton.onClick = backCB;
			UIButton butcanc = view.GetButtonCancel().GetComponent<UIButton>();
            if (butcanc != null)
            {
                EventDelegate.Add(butcanc.onClick, () =>
                {
                    box.Finish();
                    SoundManager.Instance.playEffect ("Audio/Effect27");
                });
            }
            UIButton butsure = view.GetButtonSure().GetComponent<UIButton>();
            if (butsure != null)
            {
                EventDelegate.Add(butsure.onClick, () =>
                {
					// The name is read when the confirm button is clicked, not when the panel
					// opens. The box closes at once, before the server replies.
					string changedNickname = view.GetInputvalue();
					ChangeNickName (changedNickname);
					box.Finish();
                    SoundManager.Instance.playEffect ("Audio/Effect27");
                });
            }
			break;

		case CoreMenu_Controller.OpMainBtnType.Image:
			// The image view is parented to the center transform, not pa. ImageView must be
			// assigned before GetImageData, because its callback fills this view.
			obj = ResourceSystem.AddLoadLocalToParent("OptionPage/Option_View1", typeof(GameObject), coreMenuView.GetCenterTF());
			ImageView = obj.GetComponent<Option_View1>();
			ImageView.Init();

            GetImageData();
			break;

		case CoreMenu_Controller.OpMainBtnType.Notice :
			// GetNotify fills this view with the server's notices. The head red dot is cleared
			// because the player is now viewing them.
			obj = ResourceSystem.AddLoadLocalToParent("OptionPage/Option_View5", typeof(GameObject), pa);
			NoticeView = obj.GetComponent<Option_View5>();
			NoticeView.Init();

			GetNotify();

			if (coreMenuView != null && coreMenuView.IsTopActive ()) {
				coreMenuView.UpdateHeadRedTip (false);
			}
			break;

		case CoreMenu_Controller.OpMainBtnType.ReturnCoreM :
			closeOptions();
			break;

		// Each press flips music between stopped and restored; effects below work the same way.
		case CoreMenu_Controller.OpMainBtnType.BGMusic :
			if (SoundManager.Instance.isMusicOn())
				SoundManager.Instance.stopMusic();
			else
				SoundManager.Instance.revertMusic();
			break;

		case CoreMenu_Controller.OpMainBtnType.BGMEffect :
			if (SoundManager.Instance.isEffectOn())
				SoundManager.Instance.stopEffect();
			else
				SoundManager.Instance.revertEffect();
			break;

		case CoreMenu_Controller.OpMainBtnType.ReturnOption :
			// Destroys whichever subview was loaded last into obj (the image or notice panel) and
			// shows the center board again.
			UnityEngine.Object.Destroy(obj);
			coreMenuView.SetC_BoardActive (true);
			break;
		}
        SoundManager.Instance.playEffect ("Audio/Effect27");
	}

	/// <summary>
	/// The detail panel is created once and reused; closeNoticeDetail only hides it. A notice whose
	/// mStatus is 0 triggers a server update.
	/// </summary>
	public void showNoticeDetail (Notice notice)
	{
		if (noticeDetail == null) {
			var detail = ResourceSystem.AddLoadLocalToParent ("OptionPage/NoticeDetailInfoPanel", typeof(GameObject), coreMenuView.GetCenterAni ());
			noticeDetail = detail.GetComponent<OptionNoticeDetailView> ();
			noticeDetail.init ();
		}
		noticeDetail.gameObject.SetActive (true);
		noticeDetail.installData (notice);

		if (notice.mStatus == 0)
			updateOneNotice (notice);
	}

	/// <summary>
	/// Posts the notice id. Only a Status of 0 sets mStatus to 1, so later openings skip the
	/// request. The loading view is cleared whatever the outcome.
	/// </summary>
	public void updateOneNotice (Notice notice)
	{
		WWWForm wwWForm = new WWWForm ();
		wwWForm.AddField ("autonoticeid", notice.noticeId);
		var pldv = ControllerManager.GetInstance ().GetCommonPageLoadingView ();
		pldv.SetLoading (true);
				
		HttpClient.GetInstance().Request("notice.php?do=UpdateNotice", wwWForm, delegate(Response res){
			
			if(res.Status == 0) {
				notice.mStatus = 1;
			}
			pldv.SetLoading (false);
		}, false);
	}

	public void closeNoticeDetail ()
	{
		if (noticeDetail != null)
			noticeDetail.gameObject.SetActive (false);
	}

	public delegate void AvatarListCallBack(List<int> avtars);

	/// <summary>
	/// On Status 0, parses DetailData["res"] into rewards, adds them to user data, removes the
	/// notice from NoticeView and then runs the callback. NoticeView must already be loaded via the
	/// Notice button. Loading is cleared in both cases.
	/// </summary>
	public void getAward (int noticeId,CallBack callBack)
	{
		WWWForm wwWForm = new WWWForm ();
		wwWForm.AddField ("autonoticeid", noticeId);
		var pldv = ControllerManager.GetInstance ().GetCommonPageLoadingView ();
		pldv.SetLoading (true);

		HttpClient.GetInstance().Request("notice.php?do=ButtonEvent", wwWForm, delegate(Response res){
			if (res.Status == 0)
			{
				var awardRewardList = new List<System.Object> ();
				RewardUtils.parseReWard(res.DetailData["res"], awardRewardList);
				RewardUtils.AddRewardToUserData(awardRewardList);
				NoticeView.RemoveNotice(noticeId);
				
				if(callBack != null) {
					callBack();
				}
			}
			
			pldv.SetLoading (false);
		}, false);
	}

    /// <summary>
    /// Returns null until the tutorial is finished, so callers must handle null. The close callback
    /// is handed to the panel's logic.
    /// </summary>
    public GameObject showLevelUp(int newLevel, CallBack closeCallBack = null) {
		if (!TutorialController.getInstance().tutorialFinished()){
			return null;
		}
        GameObject levelUp = ResourceSystem.AddLoadLocalToParent("LevelUp/LevelPanel", typeof(GameObject), coreMenuView.getCenterLevelUpTF());
        LevelUpViewLogic tLevelUpViewLogic = levelUp.GetComponent<LevelUpViewLogic>();
        tLevelUpViewLogic.installData(newLevel, closeCallBack);
        return levelUp;
    }

	/// <summary>
	/// Goes through ControllerManager's core menu controller rather than this instance. It is
	/// ignored while no UI controller is current.
	/// </summary>
	public void closeOptions ()
	{
		SUIController uiCtroller = ControllerManager.GetInstance().GetCurrentUIController ();
		
		if (uiCtroller == null)
			return;
		
		ControllerManager.GetInstance().GetCoreMenuController ().SetCoreCenterActive (false);
	}

	/// <summary>
	/// Fetches all card ids and the owned ones, and fills ImageView's grid with one copy of the
	/// view's template per card. Each copy is told which ids are owned.
	/// </summary>
	public void GetImageData ()
	{
		var pldv = ControllerManager.GetInstance().GetCommonPageLoadingView ();
		pldv.SetLoading (true);

		HttpClient.GetInstance().Request(ConfigStrings.OPTION_GETCARDIDENTIFY, null, delegate(Response res) 
			{
				if (res != null)
				{
					var data = res.DetailData;
					SOptionimageData opj = new SOptionimageData ();
					opj.InitFromJson (data);
					int allcounts = opj.allcardids.Count;
					int owncounts = opj.cardids.Count;
					
					// Orders by race, then by star, both ascending, using each card's default
					// data. Example: race 1 star 5 comes before race 2 star 1, which comes before
					// race 2 star 3.
					opj.allcardids.Sort((a, b) =>
					{
						SNewCardDefaultData adata = DefaultDataManager.Instance.GetNewDefaultCard(a);
						SNewCardDefaultData bdata = DefaultDataManager.Instance.GetNewDefaultCard(b);  
						if(adata.race != bdata.race) {
							return adata.race - bdata.race;
						} else {
							return adata.star - bdata.star;
						}
					});
					
					UnityEngine.Debug.Log("allCards: " + allcounts);
					UnityEngine.Debug.Log("ownCards: " + owncounts);
					GameObject obj;
					obj =  ImageView.InitImage ();
					for( int i = 0; i < allcounts; i++)
					{
						GameObject go;
						
						go = ResourceSystem.CopyGameObjToParent(obj, ImageView.GridCard);
						go.SetActive (true);
						ImageView.InitImageContent (opj.allcardids[i], go, owncounts,opj.cardids);
					}
					// Lays out the grid only after all copies are added.
					ImageView.repositionCard ();
					pldv.SetLoading (false);
				}

			});
	}

	public void UpdateViewByUserData (SUserData userData)
	{
		coreMenuView.UpdateViewByUserData (userData);
	}

	/// <summary>
	/// Stores the server's notice dictionary in notDic and builds the notice list in NoticeView.
	/// The loading view is cleared right after the request is issued, not inside the callback.
	/// </summary>
	private void GetNotify ()
	{
		PageLoadingView pldv = ControllerManager.GetInstance ().GetCommonPageLoadingView ();
		pldv.SetLoading (true);

		HttpClient.GetInstance().Request(ConfigStrings.OPTION_GETNOTIFY, null, delegate(Response res) 
			{
				if (res != null)
				{
					var data = res.resData;
					SOptiongetnotices op = new SOptiongetnotices ();
					op.InitFromJson (data);
					Debug.Log("gzip res:" + res.resString);
					Debug.Log("the UID is: " + PlayerController.GetInstance().GetSplayer().GetUserID());
					notDic = op.NoticeDic;
					NoticeView.CreatNotices(notDic);
				}
			});
		pldv.SetLoading (false);
	}

	/// <summary>
	/// Posts the new nickname. On Status 0, with detail data present, it updates the local user
	/// data and the option page label. Otherwise it shows a single OK box with the response's
	/// "message" field, or res.message when that key is absent.
	/// </summary>
	private void ChangeNickName (string newname)
	{
		WWWForm wwWForm = new WWWForm ();
		wwWForm.AddField ("nickname", newname);
		PageLoadingView pldv = ControllerManager.GetInstance ().GetCommonPageLoadingView ();
		pldv.SetLoading (true);

		HttpClient.GetInstance().Request("user.php?do=ChangeNickName", wwWForm, delegate(Response res) 
			{
				if (res != null)
				{
					var data = res.DetailData;
					SOptionChangeNickName op = new SOptionChangeNickName ();
					op.InitFromJson (data);
					UnityEngine.Debug.Log (res.Status.ToString ());

					if (res.DetailData != null && res.Status == 0) {
						PlayerController.GetInstance ().GetSplayer().GetUserData().NickName = newname;
						this.coreMenuView.GetOpMainPageView().SetNickName (newname);
					} else if(res.DetailData != null) {
						LitJson.JsonData resData = res.resData;
						string message = res.message;
						if(resData.Keys.Contains("message")) {
							message = (string) resData["message"];
						}

						Debug.Log(message);

						MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, message, new string[]{"OK"}, new MessageBox.ButtonOnclicked[]{
														(MessageBox box) => {
															box.Finish();
														}
													});
					}
					// Reached only when a response object exists.
					pldv.SetLoading (false);
				}
			});
	}

	/// <summary>
	/// Converts each entry of the "avatar" array to int through its string form, then passes the
	/// list to the callback. Nothing is called back when DetailData is null.
	/// </summary>
	public void getAvatarList(AvatarListCallBack callback) {
		var pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
		pldv.SetLoading(true);

		HttpClient.GetInstance().Request("user.php?do=GetAvatarList", null, delegate(Response res) 
			{
				if (res != null)
				{
					if(res.DetailData != null) {
						List<int> avatarIdList = new List<int>();
						for(int i = 0;i < res.DetailData["avatar"].Count; ++i) {
							avatarIdList.Add(int.Parse(res.DetailData["avatar"][i].ToString()));
						}

						if(callback != null) {
							callback(avatarIdList);
						}
					}
					pldv.SetLoading (false);
				}

			});
	}

	/// <summary>
	/// Posts the chosen card id. The callback runs only on Status 0.
	/// </summary>
	public void ChangeAvatar(int avatarId, CallBack callback) {
		var pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
		pldv.SetLoading(true);

        WWWForm wwform = new WWWForm();
        wwform.AddField("cardid", avatarId);
		HttpClient.GetInstance().Request(ConfigStrings.USERCHAGE_AVATA, wwform, delegate(Response res) 
			{
				if (res != null)
				{
					if(res.Status == 0 && callback != null) {
						callback();
					}
					pldv.SetLoading (false);
				}
			});
	}

	/// <summary>
	/// Last option subview loaded by ButtonDispose; ReturnOption destroys it.
	/// </summary>
	private GameObject obj;
    private Option_View1 ImageView;
    private Option_View5 NoticeView;
    /// <summary>
    /// Notices by id, replaced on each GetNotify response.
    /// </summary>
    private Dictionary<int, Notice> notDic = new Dictionary<int, Notice>();
    /// <summary>
    /// Login-time callbacks run last-in, first-out by DoLoginStack.
    /// </summary>
    private Stack<CallBack> loginCallbackStack = new Stack<CallBack>();

    /// <summary>
    /// Pushes the daily sign-in step and runs it at once. It fetches the daily reward when no panel
    /// exists yet, or refreshes an existing panel whose reward was received.
    /// </summary>
    public void ShowLoginReward() {
        CallBack tFirstSynCallback = new CallBack(() => {
            if (siReward == null) {
                GetSignInAward();
            } else if (siReward.receiveded) {
                siReward.UpdateReceived();
            }
        });
        // Same logic for the seven-day reward: it fetches when there is no panel, otherwise
        // refreshes a received one.
        CallBack tSecondSecondCallback = new CallBack(() => {
            if (seDyReward == null) {
                GetSevenDayAward();
            } else if (seDyReward.receiveded) {
                seDyReward.UpdateReceived();
            }
        });

        loginCallbackStack.Push(tFirstSynCallback);
        DoLoginStack();
    }

    /// <summary>
    /// Pops and runs the most recently pushed callback. An empty stack does nothing.
    /// </summary>
    public void DoLoginStack() {
        if (loginCallbackStack.Count > 0) {
            CallBack tCB = loginCallbackStack.Pop();
            tCB();
        } else {
        }
	}

	/// <summary>
	/// Reward panels created by InitSignInReward/InitSevenDayReward or the show methods.
	/// </summary>
	private SignInReward siReward;
	private SevenDaySignIn seDyReward;

    /// <summary>
    /// Calls SignIn, adds the granted rewards to user data, caches the data in everyDayData, and
    /// shows the panel unless it is already received.
    /// </summary>
    public void GetSignInAward() {
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);
        SignInRewardData sirdata = new SignInRewardData();
        HttpClient.GetInstance().Request("user.php?do=SignIn", null, delegate(Response res) {
            if (res != null) {
                Debug.Log(res.resString);
                var data = res.DetailData;
                if (data != null) {
                    sirdata.InitFromJson(data);
                    RewardUtils.AddRewardToUserData(sirdata.rewardList);
                    this.everyDayData = sirdata;
                    InitSignInReward(sirdata);
                }
            }
            pldv.SetActive(false);
        });
    }

    /// <summary>
    /// Calls FirstSignIn, with an extra true flag on the request. It grants and caches the rewards
    /// in sevenDayData, then shows the seven-day panel.
    /// </summary>
    public void GetSevenDayAward() {
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);
        HttpClient.GetInstance().Request("user.php?do=FirstSignIn", null, delegate(Response res) {
            SignInRewardData sirdata = new SignInRewardData();
            if (res != null) {
				Debug.Log("7day:" + res.resString);
                var data = res.DetailData;
                if (data != null) {
                    sirdata.InitFromJson(data);
                    RewardUtils.AddRewardToUserData(sirdata.rewardList);
                    this.sevenDayData = sirdata;
                    InitSevenDayReward(sirdata);
                }
            }
            pldv.SetLoading(false);
        }, true);
    }

	/// <summary>
	/// An already received reward shows no panel. The panel is parented to the scene object named
	/// Anchor_Message.
	/// </summary>
	public void InitSevenDayReward(SignInRewardData sirdata) {
    	if (sirdata.GetReceived())
    		return;

		var parent = GameObject.Find("Anchor_Message").transform;
		var messageBox = ResourceSystem.AddLoadLocalToParent("Sign in for Rewards/SevenDaySignIn",typeof(GameObject),parent);
		seDyReward = messageBox.GetComponent<SevenDaySignIn>();
		seDyReward.Init();
		seDyReward.UpdateRewardInfor(sirdata, SevenDaySignIn.RewardStatus.unreceived);
    }

	public void InitSignInReward(SignInRewardData sirdata) {
		if (sirdata.GetReceived())
			return;

		var parent = GameObject.Find("Anchor_Message").transform;
		var messageBox = ResourceSystem.AddLoadLocalToParent("Sign in for Rewards/Sign in",typeof(GameObject),parent);
		siReward = messageBox.GetComponent<SignInReward>();
		siReward.Init();
		siReward.UpdateRewardInfor(sirdata);
	}

	/// <summary>
	/// With cached data, it empties rewardList and opens the panel with IsStackCallBack off.
	/// Without cached data, it fetches, caches and calls itself once, which then takes the cached
	/// branch. This path never adds rewards to user data.
	/// </summary>
	public void showSevenDayR() {
		if (sevenDayData != null) {
			sevenDayData.rewardList = new List<object>();
			var parent = GameObject.Find("Anchor_Message").transform;
			var messageBox = ResourceSystem.AddLoadLocalToParent("Sign in for Rewards/SevenDaySignIn",typeof(GameObject),parent);
			seDyReward = messageBox.GetComponent<SevenDaySignIn>();
			seDyReward.Init();
			seDyReward.UpdateRewardInfor(sevenDayData, SevenDaySignIn.RewardStatus.unreceived);
			seDyReward.IsStackCallBack = false;
		} else {
			PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
			pldv.SetLoading(true);
			HttpClient.GetInstance().Request("user.php?do=FirstSignIn", null, delegate(Response res) {
				SignInRewardData sirdata = new SignInRewardData();
				if (res != null) {
					Debug.Log("7day:" + res.resString);
					var data = res.DetailData;
					if (data != null) {
						sirdata.InitFromJson(data);
						sevenDayData = sirdata;
						showSevenDayR();
					}
				}
				pldv.SetLoading(false);
			}, true);
		}
	}

	private SignInRewardData everyDayData;
	private SignInRewardData sevenDayData;

	/// <summary>
	/// Same flow as showSevenDayR for the daily reward: cached data is shown with an emptied reward
	/// list, otherwise it is fetched and cached, then shown by the recursive call.
	/// </summary>
	public void showEveryDarR() {
		if (everyDayData != null) {
			everyDayData.rewardList = new List<object>();
			var parent = GameObject.Find("Anchor_Message").transform;
			var messageBox = ResourceSystem.AddLoadLocalToParent("Sign in for Rewards/Sign in",typeof(GameObject),parent);
			siReward = messageBox.GetComponent<SignInReward>();
			siReward.Init();
			siReward.UpdateRewardInfor(everyDayData);
			siReward.IsStackCallBack = false;
		} else {
			PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
			pldv.SetLoading(true);
			SignInRewardData sirdata = new SignInRewardData();
			HttpClient.GetInstance().Request("user.php?do=SignIn", null, delegate(Response res) {
				if (res != null) {
					Debug.Log(res.resString);
					var data = res.DetailData;
					if (data != null) {
						sirdata.InitFromJson(data);
						this.everyDayData = sirdata;
						showEveryDarR();
					}
				}
				pldv.SetActive(false);
			});
		}
	}

	private OptionNoticeDetailView noticeDetail;
}
