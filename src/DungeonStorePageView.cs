/*
 * Builds the dungeon store: four tabs, each with a grid of up to six goods, a coin count and a
 * refresh-confirm page. Init caches the widgets and pulls the tab, item and goods-grid templates
 * out of the hierarchy, hidden, so clearing the containers never destroys them.
 * RefreshWithItemList stores the shop data and rebuilds the view: InitButtonView clones tabs and
 * grids, InitButtonFunc wires the tab, buy and refresh buttons, and SetTagLv hides the tabs not
 * listed. Tabs are numbered from 1, and currentTag 0 means none is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonStorePageView : SUIView {

	private Transform dungeonStoreTagGrid;
	private Transform dungeonGoodsGrid;
	private Transform dungeonStoreRefresh;
	private Transform returnBtn;

	private Transform dungeonStoreGoodsGridGrid;
	private Transform coinLeftNum;
	
	/// <summary>
	/// The refresh-confirm page, opened by the refresh button and hidden by its own return button.
	/// </summary>
	public Transform buyPage;
	private Transform buyPageBuy;
	private Transform buyPageClose;
	private Transform buyPageToday;
	private Transform buyPageID;
	private Transform buyPageCost;

	private Transform tagPrefab;
	private Transform itemPrefab;

	/// <summary>
	/// 1-based number of the selected tab; 0 selects none and leaves the refresh button unwired.
	/// </summary>
	public int currentTag;
	public SDungeonShopData shopData;

	/// <summary>
	/// Attached to the confirm page's buy button, so it must be set before RefreshWithItemList
	/// runs.
	/// </summary>
	public EventDelegate onRefresh;
	/// <summary>
	/// Receives the SDungeonShopItem whose buy button was clicked; while null, buy clicks do
	/// nothing.
	/// </summary>
	public CallBackWithObj OnItemClicked;

	public void GetGoods()
	{

	}
	// Use this for initialization
	public override void Init () {
		base.Init();

		dungeonStoreTagGrid = UTTools.DeepChildSearch(transform, "DungeonStoreTagGrid");
		dungeonGoodsGrid = UTTools.DeepChildSearch(transform, "DungeonStoreGoodsGrid");
		dungeonStoreRefresh = UTTools.DeepChildSearch(transform, "DungeonStoreRefresh");
		returnBtn = UTTools.DeepChildSearch(transform,"ReturnBtn");
		dungeonStoreGoodsGridGrid = UTTools.DeepChildSearch(transform,"DungeonStoreGoodsGridGrid");
		coinLeftNum = UTTools.DeepChildSearch(transform,"CoinLeftNum");

		buyPage = UTTools.DeepChildSearch(transform,"BuyPage");
		buyPageBuy = UTTools.DeepChildSearch(buyPage,"BuyBtn");
		buyPageClose = UTTools.DeepChildSearch(buyPage,"ReturnBtn");
		buyPageToday = UTTools.DeepChildSearch(buyPage,"Num");
		buyPageID = UTTools.DeepChildSearch(buyPage,"PageID");
		buyPageCost = UTTools.DeepChildSearch(buyPage,"CostNum");

		// Once parented to null the templates are no longer under this object, so
		// Destroy(gameObject) does not remove them and Exit destroys them separately.
		tagPrefab = UTTools.DeepChildSearch(dungeonStoreTagGrid, "DungeonStoreTag");
		itemPrefab = UTTools.DeepChildSearch(dungeonGoodsGrid, "DungeonStoreItem");
		tagPrefab.parent = null;
		tagPrefab.gameObject.SetActive(false);
		itemPrefab.parent = null;
		itemPrefab.gameObject.SetActive(false);
		// The goods-grid template is detached too, leaving dungeonStoreGoodsGridGrid to hold only
		// clones.
		dungeonGoodsGrid.parent = null;
		dungeonGoodsGrid.gameObject.SetActive(false);

		currentTag = 0;

		//init buttons
		returnBtn.GetComponent<UIButton>().onClick.Clear();
		returnBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
			Destroy(gameObject);
		}));
	}

	public void Exit()
	{
		Destroy(tagPrefab.gameObject);
		Destroy(itemPrefab.gameObject);
		Destroy(gameObject);
	}

	public void RefreshWithItemList(SDungeonShopData shopData, int currentTag)
	{
		this.shopData = shopData;
		this.currentTag = currentTag;

		InitButtonView();
		InitButtonFunc();
		// Must follow InitButtonView, which creates the tabs that this toggles.
		SetTagLv(shopData.tagOnShow);
		// The coin label shows the player's dungeon points.
		coinLeftNum.GetComponent<UILabel>().text = PlayerController.GetInstance().GetSplayer().GetUserData().DungeonPoint.ToString();
	}

	private void SetTagLv(List<int> tagOnShow)
	{
		for (int i = 0; i < dungeonStoreTagGrid.childCount; i++) {
			dungeonStoreTagGrid.GetChild(i).gameObject.SetActive(false);
		}
		for (int i = 0; i < tagOnShow.Count; i++) {
			// Entries are 1-based tab numbers: [1, 3] shows the first and third tabs and leaves
			// the rest hidden.
			dungeonStoreTagGrid.GetChild(tagOnShow[i] - 1).gameObject.SetActive(true);
		}
	}

	public void InitButtonView()
	{
		if (shopData.shopList == null) {
			Debug.LogError("itemList is null!!");
		}

		// Both containers are emptied so that the rebuilt tab i and grid i become child i of their
		// parents.
		ClearChildren(dungeonStoreTagGrid);
		ClearChildren(dungeonStoreGoodsGridGrid);

		// Four tabs and four grids are always built, so ConfigStrings.DUNGEON_STORE needs at least
		// four entries; a tab with no list in shopList gets an empty grid.
		for (int i = 0; i < 4; i++) {
			GameObject temp = (GameObject)Instantiate(tagPrefab.gameObject);
			temp.gameObject.SetActive(true);
			temp.transform.parent = dungeonStoreTagGrid;
			temp.transform.position = Vector3.zero;
			temp.transform.localScale = Vector3.one;
			temp.transform.Find("DungeonStoreTagLabel").GetComponent<UILabel>().text = ConfigStrings.DUNGEON_STORE[i];

			//add grid;
			GameObject grid = (GameObject)Instantiate(dungeonGoodsGrid.gameObject);
			grid.gameObject.SetActive(true);
			grid.transform.parent = dungeonStoreGoodsGridGrid;
			grid.transform.localPosition = new Vector3(-181, 126.5f, 0);
			grid.transform.localScale = Vector3.one;
			// The grid clone may carry children copied from the template; they are cleared so only
			// item cells remain.
			ClearChildren(grid.transform);
			if (i < shopData.shopList.Count) {
				// Each tab shows at most six items, so a list of eight shows only its first six.
				for (int j = 0; j < 6 && j < shopData.shopList[i].Count; j++) {
					GameObject cel = (GameObject)Instantiate(itemPrefab.gameObject);
					cel.gameObject.SetActive(true);
					cel.transform.parent = grid.transform;
					cel.transform.position = Vector3.zero;
					cel.transform.localScale = Vector3.one;

					cel.transform.FindChild("LabelCountNum").GetComponent<UILabel>().text = "×" + shopData.shopList[i][j].num.ToString();
					cel.transform.FindChild("BuyBtn").FindChild("LabelPrizeNum").GetComponent<UILabel>().text = shopData.shopList[i][j].price.ToString();

					SDungeonShopItem item = shopData.shopList[i][j];
					// A size-104 icon at depth 8 goes under the cell's CardIcon; in this method
					// only equipment entries fill it.
					GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104,8,cel.transform.Find("CardIcon"));
					switch (item.type) {
						case SItemType.CHIP:
							Debug.LogError(shopData.shopList[i][j].typeID);
							SChipDefaultData data = DefaultDataManager.Instance.GetDefaultChip(item.typeID);
							switch (data.Chiptype) {
								case 2:
									break;
							}
							break;
						case SItemType.EQUIPMENT:
							// Wraps the shop entry's type id and count as a user equipment record
							// so the icon can render it.
							SUserCardEquipData equip = new SUserCardEquipData();
							equip.EquipmentID = item.typeID;
							equip.Num = item.num;
							icon.GetComponent<ItemIconViewLogic>().installUserEquipment(equip);
							break;
					}
					//remain
					if (shopData.shopList[i][j].status == 0) {
						cel.transform.Find("SeldOut").gameObject.SetActive(true);
					} else {
						cel.transform.Find("SeldOut").gameObject.SetActive(false);
					}

					cel.transform.Find("Name").GetComponent<UILabel>().text = shopData.shopList[i][j].name;
				}
				grid.GetComponent<UIGrid>().Reposition();
			}
			// The first tab gets the left-edge sprites and taller backgrounds, 58 and 49 against
			// 49 and 36 for the others.
			if (i == 0) {
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagHightlight").GetComponent<UISprite>().height = 58;
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagHightlight").GetComponent<UISprite>().spriteName = "tag_back_left";
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagNormal").GetComponent<UISprite>().height = 49;
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagNormal").GetComponent<UISprite>().spriteName = "tag_back_gray_left";
			} else {
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagHightlight").GetComponent<UISprite>().height = 49;
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagHightlight").GetComponent<UISprite>().spriteName = "tag_back";
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagNormal").GetComponent<UISprite>().height = 36;
				dungeonStoreTagGrid.GetChild(i).FindChild("DungeonStoreTagNormal").GetComponent<UISprite>().spriteName = "tag_back_gray";
			}
		}
		dungeonStoreTagGrid.GetComponent<UIGrid>().Reposition();

	}

	private void ClearChildren(Transform trans) {
		// The count is read once because each pass detaches a child, and index 0 is always taken
		// because detaching shifts the rest down; detaching matters since Destroy is deferred to
		// the end of the frame, so without it GetChild(0) would return the same child on every
		// pass.
		int count = trans.childCount;

		for (int i = 0; i < count; i++) {

			Transform child = trans.GetChild(0);
			child.parent = null;
			Destroy(child.gameObject);
		}
	}

	public void RefreshViewByTag(int currentTag)
	{
		// Tag 3 shows goods grid 2 and marks tab 2's toggle as starting active; the goods grids
		// are indexed by the tab count, so both containers must hold the same number of children.
		for (int i = 0; i < dungeonStoreTagGrid.childCount; i++) {
			if (i == currentTag - 1) {
				dungeonStoreGoodsGridGrid.GetChild(i).gameObject.SetActive(true);
				dungeonStoreTagGrid.GetChild(i).GetComponent<UIToggle>().startsActive = true;
			} else {
				dungeonStoreGoodsGridGrid.GetChild(i).gameObject.SetActive(false);
				dungeonStoreTagGrid.GetChild(i).GetComponent<UIToggle>().startsActive = false;

			}
		}
	}

	public void InitButtonFunc()
	{
		for (int i = 0; i < dungeonStoreTagGrid.childCount; i++) {
			// Copied per iteration so each tab's click handler keeps its own index.
			int finalI = i;
			dungeonStoreTagGrid.GetChild(i).GetComponent<UIButton>().onClick.Clear();
			dungeonStoreTagGrid.GetChild(i).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
				// Converted to the 1-based tab number that RefreshViewByTag expects.
				currentTag = finalI + 1;
				RefreshViewByTag(currentTag);
			}));
		}

		for (int i = 0 ;i < shopData.shopList.Count; i++) {
			// Cell m of grid i was built from entry [i][m], so its buy button passes that entry.
			for (int m = 0; m < dungeonStoreGoodsGridGrid.GetChild(i).childCount; m++) {
				int finalI = i;
				int finalM = m;
				dungeonStoreGoodsGridGrid.GetChild(finalI).GetChild(finalM).Find("BuyBtn").GetComponent<UIButton>().onClick.Clear();
				dungeonStoreGoodsGridGrid.GetChild(finalI).GetChild(finalM).Find("BuyBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
					if(OnItemClicked != null){
						OnItemClicked(shopData.shopList[finalI][finalM]);
					}
				}));
			}
		}
		dungeonStoreRefresh.GetComponent<UIButton>().onClick.Clear();

		// Whether to wire is decided now, but the handler reads currentTag when clicked, so a
		// later tab switch changes which refresh count and fee it shows; both arrays are indexed
		// by the 1-based tag.
		if (currentTag != 0) {
			dungeonStoreRefresh.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
				buyPage.gameObject.SetActive(true);
				buyPageID.GetComponent<UILabel>().text = currentTag.ToString();
				buyPageToday.GetComponent<UILabel>().text = shopData.refreshTimeToday[currentTag].ToString();
				buyPageCost.GetComponent<UILabel>().text = shopData.refreshFee[currentTag].ToString();
			}));
		}

		buyPageClose.GetComponent<UIButton>().onClick.Clear();
		buyPageClose.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
			buyPage.gameObject.SetActive(false);
		}));

		buyPageBuy.GetComponent<UIButton>().onClick.Clear();
		// Cleared first so repeated refreshes do not stack handlers on the confirm button.
		buyPageBuy.GetComponent<UIButton>().onClick.Add(onRefresh);
	}
}
