/*
 * Builds the missions window. Init caches the list, template item, close button and tab buttons,
 * fetches the current MissionsPage, then sets the tab red spots and click handlers that forward to
 * that page. InstallData fills the UIList through a MissionItemRender attached to the template.
 * Enter and Exit play the window's TweenPosition forward or back, then run a callback.
 */
using UnityEngine;

public class MissionsView : SUIView {
	
	Transform list;
	Transform listGrid;
	Transform missionItem;
	public Transform icon;
	
	Transform rewardItem1;
	Transform rewardItem2;
	Transform rewardIcon1;
	Transform rewardIcon2;
	Transform rewardLabel1;
	Transform rewardLabel2;
	
	Transform closeBtn;
	Transform tagGrid;

	TweenPosition tweenPosition;

	public MissionsPage missionPage;

	public void Init () {
		
		list = UTTools.DeepChildSearch(transform, "List");
		listGrid = UTTools.DeepChildSearch(list, "ListGrid");
		missionItem = UTTools.DeepChildSearch(listGrid, "MissionItem");

		icon = UTTools.DeepChildSearch(missionItem, "Icon");

		rewardItem1 = UTTools.DeepChildSearch(missionItem, "RewardsGrid").GetChild(0);
		rewardItem2 = UTTools.DeepChildSearch(missionItem, "RewardsGrid").GetChild(1);

		rewardIcon1 = rewardItem1.FindChild("RewardIcon");
		rewardIcon2 = rewardItem2.FindChild("RewardIcon");

		rewardLabel1 = rewardItem1.FindChild("Label");
		rewardLabel2 = rewardItem2.FindChild("Label");

		closeBtn = UTTools.DeepChildSearch(transform, "CloseBtn");

		tagGrid = UTTools.DeepChildSearch(transform, "TagGrid");
		tweenPosition = transform.GetComponent<TweenPosition>();
		// Fetched before RefreshRedSpot and InitBtn, which both read missionPage.
		missionPage=ControllerManager.GetInstance().GetCurrentPageController() as MissionsPage;

		// The template is detached, moved far off-screen and hidden; since it is no longer a
		// child, Exit must destroy it separately.
		missionItem.transform.parent = null;
		missionItem.transform.localPosition = new Vector3(10000, 0, 0);
		missionItem.gameObject.SetActive(false);

		RefreshRedSpot();
		InitBtn();
	}

	public void InitBtn()
	{
		// The close button and tabs 0 and 1 send return, dailyMission and mainMission to the page.
		closeBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate()
		{	
			missionPage.InitBtn("return", 0, null);
		}));

		tagGrid.GetChild(0).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate()
		{	
			missionPage.InitBtn("dailyMission", 0, null);
		}));

		tagGrid.GetChild(1).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate()
		{	
			missionPage.InitBtn("mainMission", 0, null);
		}));

	}

	public void RefreshRedSpot()
	{
		tagGrid.GetChild(0).Find("Redspot").gameObject.SetActive(missionPage.dailyMissionHighlight?true:false);
		tagGrid.GetChild(1).Find("Redspot").gameObject.SetActive (missionPage.mainMissionHighlight?true:false);
	}

	public void Enter(CallBack callback)
	{
		// Clearing first leaves only this callback, so handlers from earlier Enter or Exit calls
		// do not fire again.
		tweenPosition.onFinished.Clear ();
		tweenPosition.onFinished.Add (new EventDelegate (delegate() {
			callback ();
		}));
		tweenPosition.PlayForward();
	}
	
	public void Exit(CallBack callback)
	{
		tweenPosition.onFinished.Clear ();
		tweenPosition.onFinished.Add (new EventDelegate (delegate() {
			Destroy (missionItem.gameObject);
			Destroy (gameObject);
			callback ();
		}));
		tweenPosition.PlayReverse (false);
	}

	void InitGrid()
	{
		// The render is created once and reused by later calls.
		if (listGrid.GetComponent<UIListGrid> ().render == null) {
			UIListRender render = missionItem.gameObject.AddComponent<MissionItemRender>();
			listGrid.GetComponent<UIListGrid> ().render = render;
		}
	}

	public void InstallData(System.Collections.Generic.List<MissionsPage.CurrentMissionData> dataList)
	{
		InitGrid ();
		System.Collections.Generic.List<object> datas = new System.Collections.Generic.List<object> ();

		foreach (MissionsPage.CurrentMissionData data in dataList) {
			datas.Add(data);
		}

		list.GetComponent<UIList> ().data = datas;
		list.GetComponent<UIList> ().refresh ();
		list.GetComponent<UIList> ().ResetPosition ();

	}
}
