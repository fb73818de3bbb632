/*
 * Runs the tower mode, with a tower-select page (20) and a tower page (21). Enter opens the page
 * named by a pending UI command, or the default one, and clears the tower red point on the main
 * page. The HTTP methods load tower progress, open a tower map, reset a tower and start a floor
 * fight. StartTowerFight stores the caller's battle callback and hides the anchor hierarchy before
 * the battle starts. OnExitBattle shows the anchor again, restores the music and either routes to
 * a tip page or hands the result to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class TowerController : SUIController
{
	private Transform anchorTransform;
	public List<TowerProgressData> towerProgressList;
	public TowerMapData currentTowerMap;
	/// <summary>
	/// Set by StartTowerFight and read by OnExitBattle, so a fight has to have been started first.
	/// </summary>
	private SBattleReturn battleCallback;

	public TowerController (int id, int pageid) : base(id, pageid)
	{
	}
	
	public override void InitPageControllers ()
	{
		TowerSelecterPageController towerSelecter = new TowerSelecterPageController (20);
		RegistPageController (towerSelecter);
		
		TowerPageController towerPage = new TowerPageController (21);
		RegistPageController (towerPage);
	}
	
	public override void Enter (ControllerManager cm)
	{
		Debug.Log ("Enter:" + this.GetType ().ToString ());
		anchorTransform = Camera.main.transform.FindChild ("Anchor");

		int defaultPageID = base.GetDefaultPageID ();
		SUICommand command = cm.PeekUICommand ();
		if (command != null) {
			defaultPageID = command.GetTargetPageID ();
		}
		this.ChangeToPage (defaultPageID);

		//update红点
		MainPageController controller = ControllerManager.GetInstance ().GetStateUIController (1) as MainPageController;
		controller.changeRedPointForButton (GameItemKeys.UIButtonKey.BTN_MainPage_Tower, false);
	}

	/// <summary>
	/// The anchor is reactivated first because StartTowerFight hid it. tipCode 1 routes to page 31
	/// and tipCode 2 to page 38. Any other code passes the battle data on to the stored callback.
	/// </summary>
	private void OnExitBattle (object obj)
	{
		GameObject page = anchorTransform.gameObject;
		page.SetActive (true);
		SoundManager.Instance.playMusic ("Audio/new Music/Main 05-06", 0.6f);

		SBattleData battleData = obj as SBattleData;
		if (battleData.tipCode == 1) {
			ControllerManager.GetInstance ().AddUICommand (31);
			ControllerManager.GetInstance ().ChangeToPageController (31);
		} else if (battleData.tipCode == 2) {
			ControllerManager.GetInstance().AddUICommand(38);
			ControllerManager.GetInstance().ChangeToPageController(38);
		} else {
			battleCallback (obj);
		}
	}

	public void UpdateUserTowerData (CallBack callback)
	{
		GetPageLoading ().StartUILoading ();
		HttpClient.GetInstance ().Request (ConfigStrings.GET_TOWER, (WWWForm)null, delegate(Response response) {
			if (response.wwwError == null) {
				JsonData rec = response.DetailData;
				// A local list is filled so that the field is replaced only once every record has
				// parsed. A non-array or null detail yields an empty list.
				List<TowerProgressData> towerProgressList = new List<TowerProgressData>();
				if (rec != null && rec.IsArray) {
					JsonData record = rec;
					int recordCount = record.Count;
					for (int i = 0; i < recordCount; i++) {
						JsonData towerData = record [i];
						TowerProgressData towerProgress = new TowerProgressData ();
						// One record that fails to parse ends the loading overlay and aborts the
						// handler, so the old list stays.
						if (towerProgress.InitFromJson (towerData)) {
							towerProgressList.Add (towerProgress);
						} else {
							GetPageLoading ().EndUILoding ();
							return;
						}
					}
				}

				this.towerProgressList = towerProgressList;
				callback ();
			}
			GetPageLoading ().EndUILoding ();
		},false);
	}

	public void EnterTower (int towerID, ReturnGet callback)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("towerid", towerID);

		GetPageLoading ().StartUILoading ();		
		HttpClient.GetInstance ().Request (ConfigStrings.SELECT_TOWER, form, delegate(Response response) {
			if (response.wwwError == null) {
				Debug.Log (response.resString);
				JsonData rec = response.DetailData;
				if (rec != null) {
					TowerMapData towerMap = new TowerMapData ();
					if (towerMap.InitFromJson (rec)) {
						// The map is stored before the callback runs, so the callback can read
						// currentTowerMap. The maze music starts after.
						this.currentTowerMap = towerMap;
						callback (towerMap);
						SoundManager.Instance.playMusic ("Audio/new Music/Maze 04-30", 0.6f);
					} else {
						// A map that fails to parse ends the loading overlay and returns early.
						GetPageLoading ().EndUILoding ();
						return;
					}
				}							
			}
			GetPageLoading ().EndUILoding ();
		},false);
	}
		
	public void StartTowerFight (TowerMapData tower, int floor, int npcID, int pos,SBattleReturn callback)
	{
		int currentID = tower.towerID;
		this.battleCallback = callback;
		WWWForm form = new WWWForm ();
		form.AddField ("towerid", currentID);
		form.AddField ("floor", floor);
		form.AddField ("npcid", npcID);
		form.AddField ("pos", pos);
		// The module field tells the shared battle endpoint this is a tower fight. The same tag
		// goes to StartBattle.
		form.AddField ("module", "tower");
		GetPageLoading ().StartUILoading ();
		HttpClient.GetInstance ().Request (ConfigStrings.BATTLE_REQUEST, form, delegate(Response response) {
			if (response.wwwError == null) {
				Debug.Log (response.resString);
				JsonData rec = response.DetailData;
				if (rec != null) {
					GameObject page = anchorTransform.gameObject;
					page.SetActive (false);
					// OnExitBattle is passed as the exit handler, which later routes on the
					// result's tipCode.
					Singleton<SNormalBattleController>.GetInstance().StartBattle (rec, OnExitBattle, "tower", tower.fightBG, true);
					SoundManager.Instance.playMusic ("Audio/new Music/Battle 05-06", 0.6f);
				} else {
					Debug.Log ("need to Check!!!");
				}
			}
		},false);
		GetPageLoading ().EndUILoding ();
	}

	/// <summary>
	/// The reset tip and callback need a detail in the reply. The overlay ends in every case.
	/// </summary>
	public void ResetTower (int towerID, CallBack callback)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("towerid", towerID);
		
		this.GetPageLoading ().StartUILoading ();
		HttpClient.GetInstance ().Request (ConfigStrings.RESET_TOWER, form, delegate(Response response) {
			if (response.wwwError == null) {
				JsonData rec = response.DetailData;
				if (rec != null) {
					//调出提示窗口
					UTTools.CreatTips (ConfigStrings.TOWER_RESET_COMPLETE);
					if (callback != null)
						callback ();
				}
			}
			GetPageLoading().EndUILoding ();
		},false);
	}
	
	/// <summary>
	/// The UI command for 14 is pushed before switching, so an Enter that peeks commands, as
	/// TeamController.Enter does, can read its target page. The command is popped once the switch
	/// call returns.
	/// </summary>
	public void GoToCardPack ()
	{
		ControllerManager.GetInstance ().AddUICommand (14);
		ControllerManager.GetInstance ().ChangeToPageController (14);
		ControllerManager.GetInstance ().PopUICommand ();
	}
}
