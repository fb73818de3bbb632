/*
 * Shows the missions page, choosing it from a pending UI command when one exists, and routes
 * ItemTipMsg network updates to that page by tip type: task data, a full refresh, or the end of an
 * energy purchase.
 */
using UnityEngine;
using LitJson;

public class MissionsController : SUIController {

	private MissionsPage missionPage;
	public MissionsController(int id, int pageid) : base(id, pageid)
	{
		
	}
	
	public override void InitPageControllers()
	{
		base.InitPageControllers();
		missionPage = new MissionsPage((int)GameItemKeys.UIPageKeys.PC_MissionsMain);
		RegistPageController(missionPage);
		
	}
	
	public override void Enter(ControllerManager cm)
	{
		Debug.Log("Enter MissionsController");
		int targetPageID = GetDefaultPageID();
		SUICommand comm = cm.PeekUICommand();
		
		
		if (comm != null)
		{
			targetPageID = comm.GetTargetPageID();
		}
		
		ChangeToPage(targetPageID);
	}
	
	public override void Exit(ControllerManager cm)
	{
		base.Exit(cm);
	}


	public override void OnNetUpdate(object data)
	{
		// Exact type comparison, so subclasses of ItemTipMsg are ignored and any other data type
		// does nothing.
		if (data.GetType() == typeof(ItemTipMsg) )
		{
			ItemTipMsg tip = data as ItemTipMsg;
			if (tip.tipType == MsgTipType.ITT_Task)
			{
				if (missionPage != null)
				{
					// tipObj is cast with as, so an object that is not JsonData arrives as null.
					missionPage.OnNetUpdate(tip.tipObj as JsonData);
				}
			}
			else if (tip.tipType == MsgTipType.ITT_Refresh)
			{
				if (missionPage != null)
				{
					missionPage.OnFreshMainPage();
				}
			}
			else if (tip.tipType == MsgTipType.ITT_ADDEnergy)
			{
				if (missionPage != null)
				{
					missionPage.OnEnergyBuyFinish();
				}
			}
			
		}
	}
}
