/*
 * Runs the tower selection page. DoLoading has the tower controller refresh the player's tower
 * data before the page loads, and Enter builds the selection view from that list. The enter and
 * exit animations slide the view between y = -1000 and its rest position. Entering a tower goes
 * through the tower controller, then pushes and opens the tower page.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerSelecterPageController : SPageController
{
	List<TowerProgressData> towerList;
	TowerSelecterPageView view;

	bool bAnimExit = true;

	public TowerSelecterPageController(int id) : base(id)
	{
	}

	public override bool DoLoading(SUIController type, CallBack callback)
	{
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			ctr.UpdateUserTowerData(callback);
		}
		else
		{
			// Without a TowerController the callback runs at once, so loading still completes.
			callback();
		}
		return true;
	}

	public override void Enter(SUIController type)
	{
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			towerList = ctr.towerProgressList;
		}
		GameObject board = GameObject.Find("Instance_Board");
		GameObject pageview = ResourceSystem.AddLoadLocalToParent("Instance/Tower/TowerSelecterViewtpPage", typeof(GameObject), board.transform);
		view = pageview.GetComponent<TowerSelecterPageView>();
		view.CreateView(this, towerList);
		// Re-armed on every Enter, because OnEnterTower turns it off.
		bAnimExit = true;
	}

	public override void DoEnterAnimation(SUIController type, CallBack callback)
	{
		view.transform.localPosition = new Vector3(0, -1000, 0);
		TweenPosition tp = TweenPosition.Begin(view.gameObject, 0.5f, Vector3.zero);
		tp.onFinished = new List<EventDelegate>() { new EventDelegate(() => 
			{
				if (callback != null)
				{
					callback();
				}
			}) };
	}

	public override void DoExitAnimation(SUIController type, CallBack callback)
	{
		if (bAnimExit)
		{
			// Buttons are disabled before the half-second slide so no click lands while the view
			// leaves.
			view.DisableAllButtons();
			TweenPosition tp = TweenPosition.Begin(view.gameObject, 0.5f, new Vector3(0, -1000, 0));
			tp.onFinished = new List<EventDelegate>() { new EventDelegate(() => 
				{
					if (callback != null)
					{
						callback();
					}
				}) };
		}
		else
		{
			callback();
		}
	}

	#region UI事件
	public override void OnBtnClick(object obj)
	{
		GameObject obtn = obj as GameObject;
		string btnname = obtn.name;
		// The id is the part of the button name after Button; 200 goes back to the popped page and
		// does nothing when no command is stored.
		int num = int.Parse(btnname.Substring("Button".Length));
		SUICommand subop;
		switch (num)
		{
		case 200://退出
			subop = ControllerManager.GetInstance().PopUICommand();
			if (subop != null)
			{
				ControllerManager.GetInstance().ChangeToPageController(subop.GetCommandPageID());
			}
			break;
		}
	}
	#endregion

	#region 网络请求
	public void EnterTower(int towerID)
	{
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			ctr.EnterTower(towerID, OnEnterTower);
		}
	}

	private void OnEnterTower(object obj)
	{
		// Turning bAnimExit off makes DoExitAnimation call back at once instead of sliding the
		// view out.
		bAnimExit = false;
		ControllerManager.GetInstance().AddUICommand((int)GameItemKeys.UIPageKeys.PC_Instance_Tower, null);
		ControllerManager.GetInstance().ChangeToPageController((int)GameItemKeys.UIPageKeys.PC_Instance_Tower);
	}

	public void ResetTower(int towerID, CallBack callback)
	{
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			ctr.ResetTower(towerID, callback);
		}
	}

	#endregion

	public override void Exit(SUIController type)
	{
		base.Exit(type);
		view.Exit();
	}
}
