/*
 * Acts as one state of the ControllerManager's state machine while owning an inner StateMachine
 * whose states are SPageController pages registered by id. Subclasses register their pages in
 * InitPageControllers, which the constructor calls once the dictionary and inner machine exist.
 * Page switches go through ChangeToPage, and ticks, exit animations and exit are forwarded to the
 * current page. Re-entering returns to the default page, and exiting exits the current page and
 * clears the inner machine.
 */
using System.Collections.Generic;

public class SUIController : State<ControllerManager>
{
    protected Dictionary<int, SPageController> pageCtrlDic;
    int ctrlstateID;

    PageControllerLoading pageLoadingState;

    StateMachine<SUIController> uiCtrlStateMachine;

    int defaultPageid;

    /// <summary>
    /// InitPageControllers is virtual and called here, so a subclass override runs before the
    /// subclass constructor body has set any of its own fields.
    /// </summary>
    public SUIController(int ctrlid,int pageid) 
    {
        ctrlstateID = ctrlid;
        defaultPageid = pageid;
        pageCtrlDic = new Dictionary<int, SPageController>();
        pageLoadingState = new PageControllerLoading();
        uiCtrlStateMachine = new StateMachine<SUIController>(this);
        InitPageControllers();
    }

    public int GetID()
    {
        return ctrlstateID;
    }

    public int GetDefaultPageID()
    {
        return defaultPageid;
    }

    public PageControllerLoading GetPageLoading()
    {
        return pageLoadingState;
    }

    public StateMachine<SUIController> GetStateMachine()
    {
        return uiCtrlStateMachine;
    }

    public virtual void InitPageControllers()
    {
    }

    /// <summary>
    /// A duplicate id is rejected with an error and the first registration is kept.
    /// </summary>
    public void RegistPageController(SPageController controller)
    {
        if (!pageCtrlDic.ContainsKey(controller.GetID())) {
            pageCtrlDic.Add(controller.GetID(), controller);
        }
        else
        {
            UnityEngine.Debug.LogError("Add Duplicate UIPageController:" + controller.GetID() + "Regist Failed!!");
        }
    }

    //get controller
    public SPageController GetPageController(int id)
    {
        if (pageCtrlDic.ContainsKey(id)) { 
            return pageCtrlDic[id];
        }
        return null;
    }

    public bool IsPageControllerExsit(int id)
    {
        if (pageCtrlDic.ContainsKey(id)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Null when there is no current state or it is not an SPageController.
    /// </summary>
    public SPageController GetCurrentPageController()
    {
        return (uiCtrlStateMachine.GetCurrentState() as SPageController);
    }
    /// <summary>
    /// Requires a current page.
    /// </summary>
    public int GetCurrentPageID()
    {
        return GetCurrentPageController().GetID();
    }

    /// <summary>
    /// An unregistered id returns false without touching the state machine; otherwise the result of
    /// ChangeState is returned.
    /// </summary>
    public bool ChangeToPage(int pageid)
    {
        SPageController pagectrl = GetPageController(pageid);
        if (pagectrl == null)
        {
            UnityEngine.Debug.LogWarning("can not direct change pagectrl without exsit!!");
            return false;
        }
        UnityEngine.Debug.Log(this.GetType() + "change to page:" +pagectrl.GetType().ToString());
        return uiCtrlStateMachine.ChangeState(pagectrl, true);
    }

    public void ClearPages()
    {
        uiCtrlStateMachine.ClearState();
    }

    /// <summary>
    /// Without a current page, the callback runs at once so the caller is not left waiting.
    /// </summary>
    public override void DoExitAnimation(ControllerManager cm, CallBack callback)
    {

        SPageController pctrl = GetCurrentPageController();
        if (pctrl != null)
        {
            pctrl.DoExitAnimation(this, callback);
        }
        else
        {
            UnityEngine.Debug.LogWarning("not find currentPageController!!");
            callback.Invoke();
        }

    }

    //when other New UIController enter,and did't remove current Controller
    public override void ReEnter(ControllerManager type)
    {
        SPageController pctrl = GetCurrentPageController();
        if (pctrl != null && defaultPageid != pctrl.GetID() )
        {
            //GoToPageController Default Page
            this.ChangeToPage(defaultPageid);
        }
    }

    public override void Execute(ControllerManager type)
    {
        uiCtrlStateMachine.Update();
    }

    //when other New UIController enter,and remove current Controller
    public override void Exit(ControllerManager type)
    {

        SPageController pagectrl = uiCtrlStateMachine.GetCurrentState() as SPageController;
        if ( pagectrl != null ) {
            pagectrl.Exit(this);
        }
        else
        {
            UnityEngine.Debug.LogWarning("CurrentUI Controller:" + this.GetType()+ "try to Exit an Empty PageController");
            return;
        }
        ClearPages();

    }

    //below need subClass overLoad
    #region controller


    //hander button click
    public virtual void OnBtnClick(UnityEngine.GameObject obj) {
    }
    public virtual void OnNetUpdate(object data) { 
    }
    #endregion


}
