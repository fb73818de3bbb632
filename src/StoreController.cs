/*
 * Hosts three store pages: a main page, a common store page and a recharge page. Enter opens the
 * page named by a pending UI command, or the default page. Network updates are passed on only when
 * the current page is the common store page.
 */
using UnityEngine;
using LitJson;

public class StoreController : SUIController {

	public StoreController(int id, int pageid) : base(id, pageid)
	{
		
	}
	
	public override void InitPageControllers()
	{
        StorePage_page0 storepage  = new StorePage_page0((int)GameItemKeys.UIPageKeys.PC_StorePage_0);
		RegistPageController(storepage);
        StorePage_Common commonStorePage = new StorePage_Common((int)GameItemKeys.UIPageKeys.PC_StorePage_Common);
        RegistPageController(commonStorePage);

        StorePage_Recharge rechargePage = new StorePage_Recharge((int)GameItemKeys.UIPageKeys.PC_StorePage_Recharge);
        RegistPageController(rechargePage);
    }
	
	public override void Enter(ControllerManager cm)
	{
        Debug.Log("Enter" + this.GetType().ToString());
		int targetPageID = GetDefaultPageID();
		SUICommand comm = cm.PeekUICommand();
		if (comm != null)
		{
			targetPageID = comm.GetTargetPageID();
		}
        Debug.Log(targetPageID + "z最开始的storeController");
		ChangeToPage(targetPageID);
	}
	
	public override void Exit(ControllerManager cm)
	{
		base.Exit(cm);
	}

    public override void OnNetUpdate(object data)
    {
        // Uses the globally current page controller, not one looked up by id, so that page's id
        // decides where the data goes. PC_StorePage_0 to PC_StorePage_3 and any other page ignore
        // the update.
        SPageController pageController = ControllerManager.GetInstance().GetCurrentPageController();
        switch ((GameItemKeys.UIPageKeys)pageController.GetID())
        {
            case GameItemKeys.UIPageKeys.PC_StorePage_0:
                break;
            case GameItemKeys.UIPageKeys.PC_StorePage_1:
                break;
            case GameItemKeys.UIPageKeys.PC_StorePage_2:
                break;
            case GameItemKeys.UIPageKeys.PC_StorePage_3:
                break;
            case GameItemKeys.UIPageKeys.PC_StorePage_Common:
                pageController.OnNetUpdate(data);
                break;
            default:
                break;
        }
    }
}
