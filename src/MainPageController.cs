/*
 * Hosts the single main page and passes its UI changes on to it. showMoShen and
 * changeRedPointForButton push a state to the page controller and also record it in fields. Enter
 * replays the recorded states after switching pages, so changes made while the page is not
 * reachable are applied on the next entry. Other controllers call changeRedPointForButton to
 * toggle button markers.
 */
using System.Collections.Generic;
using static GameItemKeys;
using LitJson;
using UnityEngine;

public class MainPageController : SUIController
{
    bool _moshenIsShow = false;
    
    /// <summary>
    /// Last requested visibility for each button; a later call for the same key overwrites the
    /// earlier value.
    /// </summary>
    Dictionary<GameItemKeys.UIButtonKey,bool> _redPointDic = new Dictionary<UIButtonKey, bool>();
	
    public MainPageController(int id, int pageid) : base(id, pageid)
	{
		
	}

	public override void InitPageControllers()
	{
		MainPage_Page0 page_page0  =new MainPage_Page0((int)UIPageKeys.PC_MainPage_0);
		RegistPageController(page_page0);
	}
	
	public override void Enter(ControllerManager cm)
	{
		int targetPageID = GetDefaultPageID();
		// The pending command is only peeked, not removed; when one is present, its page wins over
		// the default page.
		SUICommand comm = cm.PeekUICommand();
		if (comm != null)
		{
			targetPageID = comm.GetTargetPageID();
		}
		
       
        ChangeToPage(targetPageID);
        showMoShen(this._moshenIsShow);
        
        foreach (var item in _redPointDic)
        {
            MainPage_Page0 controller = this.GetPageController((int) UIPageKeys.PC_MainPage_0) as MainPage_Page0;
            if (controller != null)
                controller.changeRedPointForButton(item.Key, item.Value);
        }
	}

	public override void OnNetUpdate(object data)
	{
		if(data is SUserUpdateData)
		{
            MainPage_Page0 controller = this.GetPageController((int)UIPageKeys.PC_MainPage_0) as MainPage_Page0;
            if (controller != null)
		        controller.refreshLockInfo(null);
        }
	}

    public void showMoShen(bool show)
    {
        this._moshenIsShow = show;
        MainPage_Page0 controller = this.GetPageController((int) UIPageKeys.PC_MainPage_0) as MainPage_Page0;
        if (controller != null)
        {
            controller.showMoShen(show);
        }
    }

    public void changeRedPointForButton(UIButtonKey key , bool showOrHide = true)
    {
        MainPage_Page0 controller = this.GetPageController((int) UIPageKeys.PC_MainPage_0) as MainPage_Page0;
        if (controller != null)
        {
            controller.changeRedPointForButton(key , showOrHide);
        }

        // Recorded after the forward, and even when the page controller is missing, so that Enter
        // can reapply it later.
        this._redPointDic[key] = showOrHide;
    }
}
