/*
 * Hosts the two social pages. On entry, it opens the page named by a pending UI command, or the
 * default page when no command is waiting; the command is peeked, not removed.
 */
using UnityEngine;
using LitJson;

public class SocialController : SUIController {

    public SocialController(int id, int pageid)
		: base(id, pageid)
	{
		
	}
	
	public override void InitPageControllers()
	{
        Social_Page0 page  = new Social_Page0((int)GameItemKeys.UIPageKeys.PC_SocialPage_0);
		RegistPageController(page);
        Social_Page1 page1 = new Social_Page1((int)GameItemKeys.UIPageKeys.PC_SocialPage_1);
        RegistPageController(page1);
	}
    
	public override void Enter(ControllerManager cm)
	{
        Debug.Log("Enter:" + this.GetType().ToString());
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


}
