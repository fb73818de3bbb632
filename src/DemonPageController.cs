/*
 * Page controller for the demon list. It loads the DemonPage view, slides it in and out, and
 * forwards battle, reward, record, friend and card pack requests to the current UI controller when
 * that controller is a DemonController. Every request checks the current controller again and
 * silently does nothing, callback included, when it is some other type. Data flows from
 * DemonController.demonList into the view. After a battle or a reward claim the data is fetched
 * again, and UpdateDemons rebuilds the view from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonPageController : SPageController
{
	public DemonPageView view;
	private List<DemonData> demonList;

	public DemonPageController(int id) : base(id)
	{
	}

	/// <summary>
	/// Refreshes demon data before the page opens. Without a DemonController the callback fires at
	/// once, so loading never stalls.
	/// </summary>
	public override bool DoLoading(SUIController type, CallBack callback)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.UpdateDemonData(callback);
		}
		else
		{
			callback();
		}
		return true;
	}
	
	public override void Enter(SUIController type)
	{
		base.Enter(type);
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			// When the controller is not a DemonController, demonList keeps its earlier value (or
			// starts empty), and the help count is left unset.
			demonList = ctrl.demonList;
		}
		else if (demonList == null)
		{
			demonList = new List<DemonData>();
		}
		GameObject go = GameObject.Find("Instance_Board");
		// Enter requires an "Instance_Board" object in the scene; the page prefab is loaded under
		// it.
		GameObject demonPageGO = ResourceSystem.AddLoadLocalToParent("Demon/DemonPage", typeof(GameObject), go.transform) as GameObject;
		view = demonPageGO.GetComponent<DemonPageView>();
		// Init must run before CreateView, because CreateView relies on the grid and template row
		// that Init looks up.
		view.Init(this);
		view.CreateView(demonList);
		if (ctrl != null)
		{
			view.SetLeftHelpCount(ctrl.leftHelpCount);
		}
	}
	
	public override void DoEnterAnimation(SUIController type, CallBack callback)
	{
		// Starts the view 1000 units below its place and tweens it to the origin over 0.5 seconds;
		// the callback runs when the tween finishes.
		view.transform.localPosition = new Vector3(0, -1000, 0);
		TweenPosition tween = TweenPosition.Begin(view.gameObject, 0.5f, Vector3.zero);
		List<EventDelegate> showEvent = new List<EventDelegate>();
		showEvent.Add(new EventDelegate(() =>
		{
			if (callback != null)
			{
				callback();
			}
		}));
		tween.onFinished = showEvent;
	}
	
	public override void DoExitAnimation(SUIController type, CallBack callback)
	{
		// Mirrors the enter animation, sliding the view back to y -1000 before calling back.
		TweenPosition tween = TweenPosition.Begin(view.gameObject, 0.5f, new Vector3(0, -1000, 0));
		List<EventDelegate> hideEvent = new List<EventDelegate>();
		hideEvent.Add(new EventDelegate(() =>
		{
			if (callback != null)
			{
				callback();
			}
		}));
		tween.onFinished = hideEvent;
	}

	public void StartDemonBattle(int demonID, int npcID)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			// After the fight, OnDemonBattleEnd fetches fresh data and rebuilds the list.
			ctrl.StartDemonFight(demonID, npcID, OnDemonBattleEnd);
		}
	}

	private void OnDemonBattleEnd(System.Object obj)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.UpdateDemonData(UpdateDemons);
		}
	}

	public void GetDemonReward(int demonID, int npcID)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.GetDemonReward(demonID, npcID, OnGetDemonReward);
			// Reads leftHelpCount right after issuing the request, not inside OnGetDemonReward.
			view.SetLeftHelpCount(ctrl.leftHelpCount);
		}
	}

	private void OnGetDemonReward(System.Object obj)
	{
		// The drop is shown in a RewardBox message box whose "Button" child closes it; the demon
		// list is then fetched again and redrawn.
		SSectionRewardData drop = obj as SSectionRewardData;
		GameObject rewardBoxGameObj = UnityEngine.Object.Instantiate(Resources.Load("Instance/Section/RewardBox")) as GameObject;
		MessageBox msgBox = MessageBox.CreateMessageBox(rewardBoxGameObj, false);
		RewardView rewardBoxView = rewardBoxGameObj.GetComponentInChildren<RewardView>();
		rewardBoxView.titleLabel.text = ConfigStrings.DEMON_REWARD;
		rewardBoxView.Init(drop);
		UIButton conradButton = rewardBoxGameObj.transform.FindChild("Button").GetComponent<UIButton>();
		List<EventDelegate> event1 = new List<EventDelegate>();
		event1.Add(new EventDelegate(() =>
		                             {
			msgBox.Finish();
		}));
		conradButton.onClick = event1;
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.UpdateDemonData(UpdateDemons);
		}
	}

	private void UpdateDemons()
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			demonList = ctrl.demonList;
		}
		// Without a DemonController the previous list is redrawn unchanged.
		view.Refresh(demonList);
	}

	public void GetDemonRecord(DemonData demon, ReturnGet callback)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.GetDemonRecord(demon.userdemonid, demon, callback);
		}
	}

	public void ApplyFriend(int userID, CallBack callback)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.ApplyFriend(userID, callback);
		}
	}

	public void GetPlayerCardPack(int playerID, ReturnGet callback)
	{
		DemonController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as DemonController;
		if (ctrl != null)
		{
			ctrl.GetPlayerCardPack(playerID, callback);
		}
	}

	public override void OnBtnClick(System.Object obj)
	{
		GameObject goButton = obj as GameObject;
		string sButton = goButton.name;
		// Button names carry a numeric suffix: "Button200" becomes 200. A name without a numeric
		// suffix after "Button" throws FormatException.
		int iButton = int.Parse(sButton.Substring("Button".Length));
		switch (iButton)
		{
			case 200:
			{
				// Return: switch to the page of the popped UI command. If no command comes back,
				// the page stays.
				SUICommand command = ControllerManager.GetInstance().PopUICommand();
				if (command != null)
				{
					ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
				}
			}
			break;
		}
	}

	public override void Exit(SUIController type)
	{
		// Destroys the view's game object before the base cleanup runs.
		view.Exit();
		base.Exit(type);
	}
}
