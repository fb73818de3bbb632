/*
 * Page 24, listing the challenge types. DoLoading has the ChallengeController refresh
 * challengeData and passes the loading callback through, or calls it at once when the current
 * controller is not a ChallengeController. Enter clears the board, creates a timer object on the
 * controller and builds the top view from server and default data. A type click either opens page
 * 25 for an open type or shows an info box for a closed one. Back returns through a popped UI
 * command or, failing that, to view controller 1.
 */
using System;
using UnityEngine;
using LitJson;

public class ChallengePageController : SPageController
{
	private SChallengeData challengeData;
	private GameObject challengePage;
	private Transform anchorTransform;
	private ChallengeTopPageView topView;
	
	public ChallengePageController(int id) :base(id){
		
	}
	
	public override bool  DoLoading (SUIController type, CallBack callback){
		ChallengeController chalController = ControllerManager.GetInstance().GetCurrentUIController() as ChallengeController;
		if(chalController!=null){
			// The callback runs only if the refresh succeeds, so loading finishes only with fresh
			// data.
			chalController.UpdateChallengeData(callback);
		}
		else
		callback();
		return true;
	}
	
	public override void Enter (SUIController type)
	{
		base.Enter (type);
		ChallengeController chalController = ControllerManager.GetInstance().GetCurrentUIController () as ChallengeController;
	
		if (chalController != null)
		{
			GameObject board = GameObject.Find("Instance_Board");
			anchorTransform = board.transform;
			// Removes everything already under the board, including the timer object from an
			// earlier visit, before new children are added.
			UTTools.CleanChildren(anchorTransform);
			
			challengeData = chalController.challengeData;
			// A new timer object is made on each entry and parented to the board so the next
			// clean-up removes it.
			chalController.challengeTimerGO = new GameObject("ChallengeTimer");
			chalController.challengeTimerGO.transform.parent = anchorTransform;
			SChallengeDefaultData defaultData = DefaultDataManager.Instance.GetDefaultChallengeData();
			challengePage = ResourceSystem.AddLoadLocalToParent("Challenge/ChallengeTop", typeof(GameObject), anchorTransform);
			topView = challengePage.GetComponent<ChallengeTopPageView>();
			topView.Init(this);
			topView.RefreshWithData(challengeData,defaultData,chalController.challengeTimerGO);
		}
	}
	public void OnTypeButtonClicked(GameObject go){
		// The id is the second "_"-separated part of the button name, e.g. "Type_2" gives 2.
		int typeid = int.Parse(go.name.Split(new string[]{"_"},StringSplitOptions.RemoveEmptyEntries)[1]);
		Debug.Log(typeid);
		SChallengeTypeData typemodel = challengeData.typeDic[typeid];
		// Only a value of 1 counts as open.
		if(typemodel.isOpen==1)
		{Debug.Log("开放");
			ChallengeController chalCtrl = ControllerManager.GetInstance().GetCurrentUIController() as ChallengeController;
			if(chalCtrl!=null){
				chalCtrl.currentTypeID = typeid;
				// Queued so the detail page's back button can pop it and return here.
				ControllerManager.GetInstance().AddUICommand(25,null);
				ChangeToPageController(25);
			}
		}
		else {
			Debug.Log("未开放");
			SChallengeDefaultData defaultData = DefaultDataManager.Instance.GetDefaultChallengeData();
			GameObject messageGO =  ResourceSystem.AddLoadLocalToParent("Challenge/ChallengeBox", typeof(GameObject), anchorTransform);
			ChallengeBoxView boxView = messageGO.GetComponent<ChallengeBoxView>();
			// The box gets the default data for this type, and no server data.
			boxView.Init(defaultData.typeDic[typeid]);
		}
	}
	
	public void BackButtonClicked(){
		SUICommand cmd = ControllerManager.GetInstance().PopUICommand();
		if(cmd!=null)
		{
			ControllerManager.GetInstance().ChangeToPageController(cmd.GetCommandPageID());
		}
		else
		ControllerManager.GetInstance().ChangeToViewController(1);
	}
	
	public override void Exit (SUIController type)
	{
		if(challengePage!=null)
		GameObject.Destroy(challengePage);
	}
}
