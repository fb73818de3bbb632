/*
 * Top-level UI controller for challenge instances. It registers page 24, the type list, and page
 * 25, the type detail. It owns challengeData and currentTypeID, which both pages read through the
 * current UI controller. UpdateChallengeData refreshes the data from the server.
 * StartChallengeBattle hides the main UI and starts a battle, and OnChallengeBattleEnd restores
 * the UI and then routes the result to a page or to the stored callback. OnNetUpdate shows a
 * main-page red point on a refresh tip at most once per calendar date per player.
 */
using System;
using LitJson;
using UnityEngine;

public class ChallengeController  : SUIController
{
	private Transform anchorTransform;

	public SChallengeData challengeData;//挑战副本的数据.
	public int currentTypeID;//副本的类型.

	/// <summary>
	/// Created by ChallengePageController on each Enter and handed to the top view.
	/// </summary>
	public GameObject challengeTimerGO;

	/// <summary>
	/// Set by StartChallengeBattle and called from OnChallengeBattleEnd, so only the latest
	/// caller's callback receives the result.
	/// </summary>
	private CallBackWithObj battleCallback;

	public ChallengeController(int id,int pageid) :base(id,pageid){
		
	}



	public override void  OnNetUpdate(object data){
		Type type = data.GetType();
		if(type==typeof(ItemTipMsg))
		{
			var urm = (ItemTipMsg)data;
			ItemTipMsg value = urm;
			MsgTipType tips = value.tipType;
			if (tips == MsgTipType.ITT_Refresh)
			{
				int playerid = PlayerController.GetInstance().GetSplayer().GetUserID();;
				MainPageController main =ControllerManager.GetInstance().GetStateUIController(1) as MainPageController;
				// The key includes the player id, so each account on the device keeps its own
				// date.
				string date = PlayerPrefs.GetString("challenge_date_"+playerid,string.Empty);//上一次的更新点挑战按钮显示日期
				string currentDate = DateTime.Now.ToShortDateString();//当前点击日期
				int chaLevel = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.specialsection);//挑战副本等级
				// E.g. a date stored as yesterday and a level at or above the unlock level turns
				// the red point on and stores today's date, so a second refresh on the same day
				// does nothing.
				if (PlayerController.GetInstance().GetSplayer().GetUserLevel() >= chaLevel && currentDate != date)
				{
					//显示红点	
					main.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_SpecialChapter,true);
					PlayerPrefs.SetString("challenge_date_"+playerid,currentDate);//如果没有显示也不保存时间
				}
			}

		}
	}
	public override void InitPageControllers(){
		// These ids are the ones the pages use with AddUICommand and ChangeToPageController.
		ChallengePageController page1 = new ChallengePageController(24);
		RegistPageController(page1);
		ChallengeDetailPageController page2 = new ChallengeDetailPageController(25);
		RegistPageController(page2);
	}

	public override void Enter(ControllerManager cm)
	{
		Debug.Log("Enter:" + this.GetType().ToString());

		// Cached here and used by the battle methods to hide and show the main UI, so Enter must
		// run before StartChallengeBattle.
		anchorTransform = Camera.main.transform.FindChild("Anchor");

		int defaultPageId = GetDefaultPageID();

		// Peeked, not popped, so the command stays queued for the page's back button.
		SUICommand cmd = cm.PeekUICommand();
		if(cmd!= null)
			defaultPageId = cmd.GetTargetPageID();

		ChangeToPage(defaultPageId);

//首次进入挑战副本标示消失
		MainPageController main =ControllerManager.GetInstance().GetStateUIController(1) as MainPageController;
		main.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_SpecialChapter,false);
	}



	public void UpdateChallengeData(CallBack callback){
		HttpClient.GetInstance().Request(ConfigStrings.GET_CHALLENGE_DATA, null,(Response response)=>{
			// The callback runs only when there is no network error and the detail data is
			// present; otherwise challengeData keeps its previous value.
			if (response.wwwError == null) {
				Debug.Log(response.resString);
				if (response.DetailData != null) {
					challengeData = new SChallengeData();
					challengeData.InitFromJson(response.DetailData);
					if (callback != null)
						callback();
				}
			}
		},false);
	}
	public void StartChallengeBattle(int challengeID,int npcID,CallBackWithObj callback){
		WWWForm form = new WWWForm();
		form.AddField("module","special");
		form.AddField("specialid",challengeID);

		// The loading indicator is ended after the response on every path, including errors.
		GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, form,(Response response)=>{
					if(response.wwwError == null)
					{
						SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06",0.6f);
						JsonData battleJson = response.DetailData;
						if(battleJson != null)
						{
							GameObject mainUI = anchorTransform.gameObject;
							// Hidden for the battle and shown again in OnChallengeBattleEnd.
							mainUI.SetActive(false);
							
							// Stored before the battle starts so the end handler can reach it.
							battleCallback = callback;
							MessageBox.CloseAllMessageBox();

				//挑战通用的那个地方来创建战斗Manager
								Singleton<SNormalBattleController>.GetInstance().StartBattle(battleJson,new SBattleReturn(OnChallengeBattleEnd),"special","1", true);


						}
						else{
							Debug.Log("error!");
						}

					}
					GetPageLoading().EndUILoding();
				},false);
	}
	
	private void OnChallengeBattleEnd(object obj){
		GameObject mainUI = anchorTransform.gameObject;
		mainUI.SetActive(true);
		SoundManager.Instance.playMusic("Audio/new Music/Main 05-06",0.6f);

		SBattleData bData = obj as SBattleData;
		// Codes 1 and 2 send the player to pages 31 and 38 with a command queued, and the stored
		// callback is then not called; any other code passes the result to it.
		if(bData.tipCode == 1)
		{
			ControllerManager.GetInstance().AddUICommand(31,null);
			ControllerManager.GetInstance().ChangeToPageController(31);
		}
		else if(bData.tipCode == 2)
		{
			ControllerManager.GetInstance().AddUICommand(38,null);
			ControllerManager.GetInstance().ChangeToPageController(38);
		}
		else
		{
			if(battleCallback != null)
				battleCallback(obj);
		}
		
	}
	
	
}
