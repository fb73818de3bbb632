/*
 * Builds and runs the main page screen. On the first Enter, and on every Enter after an Exit,
 * Enter loads the page prefab under the board object and moves its drag layer by the position
 * saved at the last Exit. It then initialises the view and its lock info, and runs the tutorial
 * steps tied to this page. Exit saves the drag position into a static field and destroys the view.
 * OnBtnClick turns a button name into a switch to another controller or page, gated for most
 * buttons by the user's unlock level. The remaining public methods pass calls to the view while
 * one exists.
 */
using UnityEngine;

public class MainPage_Page0 : SPageController
{
	private	MainPageView0 view = null;
	private bool showDemon;
    private Transform boardTf;

	public MainPage_Page0(int id):base(id){}

	/// <summary>
	/// Static, so the saved drag position outlives both the destroyed view and this controller
	/// instance. It starts at the origin, so the first Enter passes a zero vector to MoveRelative.
	/// </summary>
	static Vector3 _lastPosition = new Vector3(0f,0f,0f);

    /// <summary>
    /// Finds the board object by name on first use and caches its transform. A failed lookup logs,
    /// returns null and caches nothing, so the next call searches again.
    /// </summary>
    public Transform GetBoardTf()
    {
        if (boardTf == null)
        {
            GameObject board = GameObject.Find("MainPage_Board");
            if (board == null)
            {
                Debug.LogError("can not find Main_Board");
                return null;
            }
            boardTf = board.transform;
        }
        return boardTf;
    }

	public override void Enter(SUIController type)
	{
		Debug.Log ("ENTER   Main PAGE");
		ControllerManager.GetInstance().GetCoreMenuController().SetCoreMenuActive(true);

		// The view is null on the first Enter and again after each Exit, because Exit destroys it
		// and clears the field. The else branch covers a view that still exists and only needs
		// reactivating.
		if(view==null)
		{
            Transform t = GetBoardTf();

            if (t != null)
            {
                GameObject mainPage0 = ResourceSystem.AddLoadLocalToParent("MainPage/MainPage", typeof(GameObject), t);
                DragLayerMove _drag = (DragLayerMove)mainPage0.GetComponentInChildren<DragLayerMove>();
                // Moves the freshly loaded drag layer by the position Exit saved, so the player
                // returns to where they left the board.
                _drag.MoveRelative(_lastPosition);

                view = (MainPageView0)mainPage0.GetComponent<MainPageView0>();
                
                view.Init();
                // Passes null user data, so the view sets its module locks without a user record
                // here. Callers with data call refreshLockInfo again later.
                refreshLockInfo(null);
            }
		}
		else
		{
			(view.gameObject).SetActive(true);
		}
		ControllerManager.GetInstance().GetCoreMenuController().showTutorial();
		
		// For each handled tutorial step, smallStep is set to 1 before showTutorialById reads it
		// and is advanced to 2 after. Dragging is stopped before the tutorial shows. Steps 6 and
		// 10 show id 802 and step 8 shows id 803. Step 10 also finishes the tutorial for the
		// current step. Any other step leaves the page untouched.
		switch(TutorialController.getInstance().currentStep){
		case 6: 
			TutorialController.getInstance().smallStep = 1;
			view.stopDrag();
			view.showTutorialById(802, TutorialController.getInstance().currentStep, TutorialController.getInstance().smallStep);
			TutorialController.getInstance().smallStep = 2;
			break;
		case 8: 
			TutorialController.getInstance().smallStep = 1;
			view.stopDrag();
			view.showTutorialById(803, TutorialController.getInstance().currentStep, TutorialController.getInstance().smallStep);
			TutorialController.getInstance().smallStep = 2;
			break;
		case 10: 
			TutorialController.getInstance().smallStep = 1;
			view.stopDrag();
			view.showTutorialById(802, TutorialController.getInstance().currentStep, TutorialController.getInstance().smallStep);
			TutorialController.getInstance().smallStep = 2;
			TutorialController.getInstance().finishTutorial(TutorialController.getInstance().currentStep, null);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Does nothing while view is null, for example before Enter has built the page or after Exit
	/// has destroyed it.
	/// </summary>
	public void refreshLockInfo(SUserData data){
		if(view!=null){
			view.initModuleLockByUserData(data);
		}
	}

	/// <summary>
	/// The drag position must be read before Destroy, since the DragLayerMove lives under the
	/// view's object. Clearing view makes the next Enter rebuild the page rather than reactivate a
	/// destroyed object.
	/// </summary>
	public override void Exit(SUIController type)
	{
		Debug.Log ("Exit   Main PAGE");
		if(view!=null)
		{
			DragLayerMove _drag = ((MonoBehaviour)view).gameObject.GetComponentInChildren<DragLayerMove>();
			if(_drag!=null){
				// This value is handed to MoveRelative on the next Enter. If no DragLayerMove is
				// found, the previous saved value is kept.
				_lastPosition = _drag.getM5Position();
			}
			(view.gameObject).SetActive(false);
			GameObject.Destroy(view.gameObject);
			view = null;
		}
	}

	/// <summary>
	/// The page has nothing to load: the callback, when given, runs straight away and the method
	/// reports true.
	/// </summary>
	public override bool DoLoading(SUIController type , CallBack callback)
	{

		if(callback!=null)
		{
			callback();
		}
		return true;
	}

	/// <summary>
	/// data must be a string of "Button" followed by an integer. For example "Button12" gives
	/// Substring(6) = "12", so btnIndex = 12, which is cast to UIButtonKey. Non-string data gives a
	/// null key and Substring throws. A non-numeric suffix makes int.Parse throw.
	/// </summary>
	public override void OnBtnClick(object data)
	{
		string key = data as string;
		int btnIndex = int.Parse(key.Substring("Button".Length));
		int levelRequired = -1;

		// Keys with no matching case do nothing.
		switch((GameItemKeys.UIButtonKey)btnIndex)
		{
		// The Activity, PVP and DNF branches switch view controllers directly, with no UI command
		// pushed first.
		case GameItemKeys.UIButtonKey.BTN_MainPage_Activity://活动
			Debug.LogWarning("MainPage_Activity.活动");
			ControllerManager.GetInstance().ChangeToViewController(18);
			break;
		// Section and Elite open the same page 18 and differ only in the elite flag, which must be
		// set before the switch. The UI command is pushed first so the target controller can find
		// its page.
		case GameItemKeys.UIButtonKey.BTN_MainPage_Section:
				SectionController.SetEliteMode(false);
				ControllerManager.GetInstance().AddUICommand(18);
				ControllerManager.GetInstance().ChangeToPageController(18);
				break;
		case GameItemKeys.UIButtonKey.BTN_MainPage_Elite:
				SectionController.SetEliteMode(true);
				ControllerManager.GetInstance().AddUICommand(18);
				ControllerManager.GetInstance().ChangeToPageController(18);
				break;
		case GameItemKeys.UIButtonKey.BTN_MainPage_SpecialChapter://特殊关卡
				// The gate is user level >= unlock level. With 20 required, a level-19 user gets a
				// tip made from "20" plus the suffix text, while a level-20 user opens page 24.
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.specialsection);
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					Debug.LogWarning("MainPage_SpecialChapter.特殊关卡");
					ControllerManager.GetInstance().AddUICommand(24);
					ControllerManager.GetInstance().ChangeToPageController(24);
				} else {
					UTTools.CreatTips(levelRequired.ToString() + "级开放");	
				}
				break;
		case GameItemKeys.UIButtonKey.BTN_MainPage_Task:
				Debug.LogWarning("BTN_MainPage_Task.任务");
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.task);
				levelRequired = -1;
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					ControllerManager.GetInstance().AddUICommand(56);
					ControllerManager.GetInstance().ChangeToPageController(56);
				} else {
					UTTools.CreatTips("暂未开放");
				}
				break;
		// PVP uses the same level gate but opens view controller 11.
		case GameItemKeys.UIButtonKey.BTN_MainPage_PVP:
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.tournament);
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					ControllerManager.GetInstance().ChangeToViewController(11);
				} else {
					UTTools.CreatTips(levelRequired.ToString() + "级开放");	
				}
				break;
		case GameItemKeys.UIButtonKey.BTN_MainPage_DNF://地下城
				Debug.LogWarning("MainPage_DNF.地下城");
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.dungeon);
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					ControllerManager.GetInstance().ChangeToViewController(15);
				} else {
					UTTools.CreatTips(levelRequired.ToString() + "级开放");	
				}
				break;
		// The Demon and Tower branches gate on their own module's unlock level, then push a
		// command and switch to pages 22 and 20.
		case GameItemKeys.UIButtonKey.BTN_MainPage_Demon://魔神
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.demon);
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					ControllerManager.GetInstance().AddUICommand(22);
					ControllerManager.GetInstance().ChangeToPageController(22);
				} else {
					UTTools.CreatTips(levelRequired.ToString() + "级开放");	
				}
				break;
		case GameItemKeys.UIButtonKey.BTN_MainPage_Tower:// 爬塔
				levelRequired = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.tower);
				if ( PlayerController.GetInstance().GetSplayer().GetUserLevel() >= levelRequired) {
					ControllerManager.GetInstance().AddUICommand(20);
					ControllerManager.GetInstance().ChangeToPageController(20);
				} else {
					UTTools.CreatTips(levelRequired.ToString() + "级开放");	
				}
				break;
		}
	}

	/// <summary>
	/// Passes the flag to the view. The call is dropped when no view exists.
	/// </summary>
	public void showMoShen(bool show)
	{
		if(this.view != null){
			view.showMoShen(show);
		}
	}
	
	/// <summary>
	/// Shows the red point on a button by default. Calls made before Enter or after Exit are
	/// dropped, so the view does not keep them.
	/// </summary>
	public void changeRedPointForButton(GameItemKeys.UIButtonKey key, bool showOrHide = true)
	{
		if(view != null)
			view.changeRedPointForButton(key, showOrHide);
	} 
}
