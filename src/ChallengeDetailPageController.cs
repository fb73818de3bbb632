/*
 * Page 25, showing one challenge type. Enter takes currentTypeID from the ChallengeController and
 * loads that type's data from both the server data and the default data. It builds the detail view
 * and hands it a click handler. A click parses the challenge id and NPC id from the button name.
 * While the type's remaining time is above zero it shows a cooldown message; otherwise it starts
 * the battle through the controller and returns to the previous page on a win.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ChallengeDetailPageController : SPageController
{
	private Transform anchorTransform;
	private SChallengeTypeData typeData;
	private GameObject challengeTypePage;
	public ChallengeDetailPageController(int id) :base(id){
		
	}

	public override void Enter (SUIController type)
	{
		base.Enter (type);
	
		ChallengeController chalCtrl = ControllerManager.GetInstance().GetCurrentUIController() as ChallengeController;
		if(chalCtrl!=null){
			int typeid = chalCtrl.currentTypeID;
			GameObject board = GameObject.Find("Instance_Board");
			anchorTransform = board.transform;
			// The type id must be a key in both the server and default dictionaries, or the
			// lookups throw.
			typeData = chalCtrl.challengeData.typeDic[typeid];
			SChallengeTypeDefaultData typeDefaultData = DefaultDataManager.Instance.GetDefaultChallengeData().typeDic[typeid];
			challengeTypePage =  ResourceSystem.AddLoadLocalToParent("Challenge/ChallengeType", typeof(GameObject), anchorTransform);
			ChallengeDetailPageView  view= challengeTypePage.GetComponent<ChallengeDetailPageView>();
			view.Init(this);
			view.RefreshWithData(typeData,typeDefaultData,chalCtrl.challengeData.count,new CallBackWithObj(ChallengeButtonClicked));
		}
	}
	private void ChallengeButtonClicked(object obj){
		GameObject go = obj as GameObject;
		if(go!=null){
			ChallengeController chalCtrl = ControllerManager.GetInstance().GetCurrentUIController() as ChallengeController;
			if(chalCtrl!=null){
				Debug.Log(go.name);
				// E.g. "Btn_3_12" gives challenge id 3 and NPC id 12. Empty entries are dropped,
				// so "Btn__3_12" parses the same way.
				string[] nameStr = go.name.Split(new string[]{"_"},StringSplitOptions.RemoveEmptyEntries);
				int chalid = int.Parse(nameStr[1]);
				int npcid = int.Parse(nameStr[2]);
				//得到时间SChallengeTypeData
				SChallengeTypeData typemodel = chalCtrl.challengeData.typeDic[chalCtrl.currentTypeID];
				int remainTime = typemodel.remainTime;
				// Any time above zero blocks the battle and shows the cooldown message.
				if(remainTime>0)
				{
					Debug.Log("客官您再等等");
					//弹出一个窗口
					GameObject messageGO =  ResourceSystem.AddLoadLocalToParent("Challenge/ChallengeCDMessage", typeof(GameObject), anchorTransform);
					UIButton backGround = messageGO.transform.FindChild("Panel/BackGround").GetComponent<UIButton>();
					List<EventDelegate> cbList = new List<EventDelegate>();
					// The message is destroyed when its background is clicked; this list replaces
					// any handlers the button already had.
					cbList.Add(new EventDelegate(delegate() {
						GameObject.Destroy(messageGO);
					}));
					backGround.onClick = cbList;
				}
				else{
					chalCtrl.StartChallengeBattle(chalid,npcid,new CallBackWithObj(GetBattleResult));
				}
			}
		}
	}
	
	private void GetBattleResult(object obj){
		SBattleData bData = obj as SBattleData;
		if(bData!=null)
		{
			// Only 1 counts as a win and leaves the page; any other value keeps the player here.
			if(bData.BattleResult == 1)
			{
				Debug.Log("打赢了");
				BackButtonClicked();
			}
			else{
				Debug.Log("打输了");
			}
		}
	}
	
	public void BackButtonClicked(){
		// Pops the command ChallengePageController queued when it opened page 25, then switches to
		// that command's page.
		SUICommand cmd = ControllerManager.GetInstance().PopUICommand();
		Debug.Log(cmd);
		if(cmd!=null)
		{
			Debug.Log(cmd.GetTargetPageID());
			Debug.Log(cmd.GetCommandPageID());
			ControllerManager.GetInstance().ChangeToPageController(cmd.GetCommandPageID());
		}
	}
	
	public override void Exit (SUIController type)
	{
		if(challengeTypePage!=null)
		{
			GameObject.Destroy(challengeTypePage);
			
		}
	}
}
