/*
 * Drives the dungeon page. DoLoading stores the DungeonController and fetches the dungeon state;
 * Enter then instantiates the page prefab and shows either the area map or the current dungeon.
 * Floor details, achievements and the shop each go through the controller's network calls, and
 * their replies are shown in popups placed under uiView.windowAnchor. Shop purchases and refreshes
 * change the shop view's shared shopData and then redraw the current tab.
 */
using UnityEngine;
using LitJson;
using System;

public class DungeonPageController : SPageController {
	private DungeonController controller;
	private GameObject dungeonPage;
	private DungeonPageUIView uiView;
	private DungeonPageMapView mapView;
	private DungeonStorePageView shopView;
	private DungeonAchivementViewLogic achieveView;
	
	public DungeonPageController(int id):base(id){
	}

	/// <summary>
	/// Chooses the area view (true) or the dungeon view (false); it is set by GotoTopPage and
	/// GotoArea and keeps its value across Enter calls.
	/// </summary>
	public bool isTopPage = true;
	
	public override void Enter(SUIController type) {
		base.Enter(type);
		GameObject boardParent = GameObject.Find ("Instance_Board");
		dungeonPage = ResourceSystem.AddLoadLocalToParent("Instance/Dungeon/DungeonPage",typeof(GameObject),boardParent.transform);
		uiView = dungeonPage.GetComponentInChildren<DungeonPageUIView>();
		mapView = dungeonPage.GetComponentInChildren<DungeonPageMapView>();
		uiView.Init(this);
		mapView.Init(this);

		if(this.isTopPage) {
			// Reads currentDungeon, which DoLoading's fetch must already have filled.
			uiView.ShowArea(controller.currentDungeon);
			mapView.ShowArea(controller.currentDungeon);
		}else {
			uiView.ShowDungeon(controller.currentDungeon);
			mapView.ShowDungeon(controller.currentDungeon);
		}
	}
	
	/// <summary>
	/// Stores the controller that Enter and the button handlers use. The loading callback fires
	/// only if the dungeon info request succeeds.
	/// </summary>
	public override bool DoLoading(SUIController type, CallBack callback) {
		controller = type as DungeonController;
		controller.GetDungeonInfo(callback);
		return true;
	}

	public override void Exit (SUIController type){	
		if(dungeonPage != null) {
			GameObject.Destroy(dungeonPage);
		}
		if(uiView != null) {
			uiView.Exit();
		}
	}
	
	public void ShowFloorInfo(int floor) {
		// Covers calls that arrive before DoLoading has stored the controller.
		if(controller == null) {
			controller = ControllerManager.GetInstance().GetStateUIController((int)TabName.PLAY_LINE) as DungeonController;
		}
		controller.GetFloorInfo(floor,new CallBackWithObj(OnShowFloorInfo));
	}

	public void OnShowFloorInfo(System.Object obj)
	{
		SDungeonOneFloorDetailVO floorDetail = obj as SDungeonOneFloorDetailVO;
		GameObject floorD = DungeonFloorDetailViewLogic.CreateDungeonFloorD();
		ResourceSystem.MoveGameObjToParent(floorD, this.uiView.windowAnchor);
		DungeonFloorDetailViewLogic floorDetailViewLogic = floorD.GetComponent<DungeonFloorDetailViewLogic>();
		
		SDungeonDefaultData defaultData = DefaultDataManager.Instance.GetDefaultDungeonData();
		// The NPC and background come from the default tables keyed by the current area and floor;
		// a key missing from either table makes the dictionary indexer throw a
		// KeyNotFoundException.
		SDungeonAreaData areaData = defaultData.areaDic[controller.currentDungeon.area];
		SDungeonGrid gridData = areaData.gridDic[controller.currentDungeon.floor];
		floorDetailViewLogic.installData(floorDetail, (int useCardGroupId, int usedItemId) => {
			// Only the chosen item ID is forwarded, and the card group ID is ignored. When the
			// battle ends the map is redrawn from the refreshed currentDungeon.
			controller.StartDungeonBattle(floorDetail.FloorId, gridData.npcID, gridData.fightBG, usedItemId, (retObj) => {
				this.mapView.UpdateDungeon(controller.currentDungeon);
			});
		});
	}
	
	private void RefreshDungeonData() {
		
	}
	
	public void AchieveButtonClicked() {
        controller.GetDungeonAchievement(new CallBackWithObj(OnGetAchieveData));
	}

    void OnGetAchieveData(System.Object obj)
    {
        SDungeonAchievementDataVO achieveData = obj as SDungeonAchievementDataVO;
		GameObject go = DungeonAchivementViewLogic.CreateGameObject();
        ResourceSystem.MoveGameObjToParent(go, this.uiView.windowAnchor);
        this.achieveView = go.GetComponent<DungeonAchivementViewLogic>();
        this.achieveView.init();
        // Both the reset and the task award reply through OnGetResetAchievement, which reinstalls
        // the data on this same popup.
        this.achieveView.installData(achieveData, this.ResetAchievement, this.getDungeonTaskAward);
    }
    public void ResetAchievement()
    {
        controller.RefreshDungeonAchievement(new CallBackWithObj(this.OnGetResetAchievement));
    }
    void OnGetResetAchievement(System.Object obj)
    {
        if (this.achieveView != null)
        {
            SDungeonAchievementDataVO achieveData = obj as SDungeonAchievementDataVO;
            this.achieveView.installData(achieveData, this.ResetAchievement, this.getDungeonTaskAward);
        }
    }
    public void getDungeonTaskAward()
    {
        controller.getDungeonTaskAward(new CallBackWithObj(this.OnGetResetAchievement));
    }
	public void OpenShop() {
		GameObject prefabShop = ResourceSystem.AddLoadLocalToParent ("DungeonStore/DungeonStorePrefab", typeof(GameObject), this.uiView.windowAnchor);
		shopView = prefabShop.GetComponent<DungeonStorePageView> ();
		shopView.Init ();
		shopView.onRefresh = new EventDelegate (() => {
			// The shop view's current tag is used as the page number for the refresh request.
			controller.RefreshDungeonShopList (shopView.currentTag, shopView.shopData, new CallBackWithObj (OnRefreshShopList));
		});
		shopView.OnItemClicked = new CallBackWithObj(itemClickedObj =>{
            SDungeonShopItem itemClicked = itemClickedObj as SDungeonShopItem;
            controller.BuyDungeonShop(itemClicked.dungeonShopID, itemClicked.page, itemClicked.price, (obj) =>{
			
                int code = (int)obj;
			    if (code == 0) {
				    // A status of 0 marks the bought entry as status 0 in the local data; with any
				    // status the current tab is redrawn.
				    shopView.shopData.shopList [itemClicked.page - 1] [itemClicked.idInPage].status = 0;
			    }
			
			    if (shopView != null) {
				    shopView.RefreshWithItemList (shopView.shopData, shopView.currentTag);
				    shopView.RefreshViewByTag (shopView.currentTag);
			    }
            });
			});
		controller.GetDungeonShopList (new CallBackWithObj (OnGetShopList));
	}

	private void OnGetShopList(System.Object obj) {//shop
		SDungeonShopData shopData = obj as SDungeonShopData;
		if (shopView != null) {
			// The first tab is focused when there is at least one page, and tag 0 otherwise.
			int FocusItem = (shopData.shopList.Count > 0) ? 1 : 0;
			shopView.RefreshWithItemList (shopData, FocusItem);
			shopView.RefreshViewByTag (shopView.currentTag);
		}
	}

	private void OnRefreshShopList(System.Object obj) {
		SDungeonShopData shopData = obj as SDungeonShopData;
		if (shopView != null) {
			shopView.buyPage.gameObject.SetActive(false);
			shopView.RefreshWithItemList (shopData, shopView.currentTag);
			shopView.RefreshViewByTag (shopView.currentTag);
		}
	}

	private void OnBuyItem(System.Object obj) {
		SDungeonShopData shopData = obj as SDungeonShopData;
	}
	
	public void ReturnButtonClicked() {
		if(isTopPage) {
			// On the top page, Return goes back to the page that queued the last UI command; with
			// no command left it clears the queue and goes to the LOGIN view. Below the top page
			// it only returns to the area map.
			SUICommand cmd = ControllerManager.GetInstance().PopUICommand();
			if(cmd != null) {
				ControllerManager.GetInstance().ChangeToPageController(cmd.GetCommandPageID());
			}else {
				ControllerManager.GetInstance().ClearUICommand();
				ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
			}
		}else {
			GotoTopPage();
		}
	}
	
	public void ResetDungeon() {
		controller.ResetDungeon();
	}

	public void GotoTopPage() {
		this.isTopPage = true;
		// Only the map is cleared and redrawn; uiView is left showing what it had.
		this.mapView.Clean();
		this.mapView.ShowArea(controller.currentDungeon);
	}

	public void GotoArea() {
		this.isTopPage = false;
		this.mapView.Clean();
		this.mapView.ShowDungeon(controller.currentDungeon);
	}
}
