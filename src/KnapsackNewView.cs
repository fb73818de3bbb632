/*
 * Builds a backpack screen with three tabbed grids for cards, equipment and items. KnapsackView
 * looks up its child widgets in InitAlllittle. Each Init*data call then wraps the user's records
 * in *WithMoreInfo objects and pads the list with empty entries to fill whole rows. It passes that
 * list to a knapsackImageTpletNewListLogic, which it spawns under the tab's scroll parent on first
 * use. That list logic fills a UIList whose cells are CardRender components, and it sets the
 * per-kind selection handler that opens a detail popup. Card sorting uses the static CardUpOrdown
 * flag, which the four static comparators read, and the chosen mode and direction are saved in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnapsackView : MonoBehaviour
{

	/// <summary>
	/// Grid shape used for padding: a list shorter than rows * columns (25) is filled to 25 cells,
	/// otherwise to the next multiple of columns.
	/// </summary>
	public const int rows = 5;
	public const int columns = 5;

	/// <summary>
	/// PlayerPrefs key holding two characters: the sort mode digit (0 to 3), then '1' or '0' for
	/// the CardUpOrdown direction.
	/// </summary>
	const string CARD_SORT_RULE = "knapsac_card_sort_rule";

	/* ------- controllers -------- */

	GameObject cardSelecter;
	GameObject equipmentSelecter;
	GameObject itemSelecter;
	UIToggle cardToggle;
	UIToggle equipmentToggle;
	UIToggle itemToggle;

	Transform cardScrollParent;
	Transform equitmentScrollParent;
	Transform itemScrollParent;


	/// <summary>
	/// Indexed by sort mode, so entry N is the "Mode_N" child and pairs with CardCompairN.
	/// </summary>
	Transform[] cardSortModeTogBtn = new Transform[4];
	Transform[] equiptmentSortModeTogBtn = new Transform[4];

	Transform cardSortToggle;
	Transform equipmentSortToggle;

	/// <summary>
	/// Kept from the last InitESdata call and passed on to the equipment list's installData.
	/// </summary>
	CallBackWithObj onStrengthEquipment;



	/// <summary>
	/// Must run before any Init*data call, because those methods use the widget fields filled here.
	/// </summary>
	public void InitAlllittle() {

		InitSelects();
		InitToggles();
		InitScrollParents();
		InitToggleBtns();
		InitKindToggles();

		UIButton ButtonReturn = UTTools.DeepChildSearch(transform, "ButtonReturn").GetComponent<UIButton>();
		if (ButtonReturn != null)
		{
			// Clearing first keeps repeated calls from stacking a second goBack handler on the
			// button.
			ButtonReturn.onClick.Clear();
			ButtonReturn.onClick.Add(new EventDelegate(delegate () {
				goBack();
			}));
		}
	}

	/// <summary>
	/// Escape gives the same result as the return button.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			goBack();
		}
	}

	void goBack()
	{
		// Pending UI commands are cleared before the switch to the LOGIN tab's controller.
		ControllerManager.GetInstance().ClearUICommand();
		//返回主界面，主界面另一业务逻辑驱动器
		ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
	}

	void InitSelects()
	{
		cardSelecter = UTTools.DeepChildSearch(transform, "Card").gameObject;
		equipmentSelecter = UTTools.DeepChildSearch(transform, "Equipment").gameObject;
		itemSelecter = UTTools.DeepChildSearch(transform, "Item").gameObject;
	}

	void InitToggles()
	{
		cardToggle = UTTools.DeepChildSearch(transform, "CardToggle").GetComponent<UIToggle>();
		equipmentToggle = UTTools.DeepChildSearch(transform, "EquipmentToggle").GetComponent<UIToggle>();
		itemToggle = UTTools.DeepChildSearch(transform, "ItemToggle").GetComponent<UIToggle>();
	}

	void InitScrollParents()
	{
		cardScrollParent = UTTools.DeepChildSearch(transform, "ScrollParentCd");
		equitmentScrollParent = UTTools.DeepChildSearch(transform, "ScrollParentEp");
		itemScrollParent = UTTools.DeepChildSearch(transform, "ScrollParentItem");
	}

	void InitToggleBtns()
	{
		Transform cdParent = UTTools.DeepChildSearch(transform, "CdButtons");
		cardSortModeTogBtn[0] = cdParent.FindChild("Mode_0");
		cardSortModeTogBtn[1] = cdParent.FindChild("Mode_1");
		cardSortModeTogBtn[2] = cdParent.FindChild("Mode_2");
		cardSortModeTogBtn[3] = cdParent.FindChild("Mode_3");

		Transform epParent = UTTools.DeepChildSearch(transform, "EpButtons");

		equiptmentSortModeTogBtn[0] = epParent.FindChild("Mode_0");
		equiptmentSortModeTogBtn[1] = epParent.FindChild("Mode_1");
		equiptmentSortModeTogBtn[2] = epParent.FindChild("Mode_2");
		equiptmentSortModeTogBtn[3] = epParent.FindChild("Mode_3");
	}

	void InitKindToggles()
	{
		cardSortToggle = UTTools.DeepChildSearch(transform, "SorttpCd");
		equipmentSortToggle = UTTools.DeepChildSearch(transform, "SorttpEp");
	}

	/// <summary>
	/// Static, so it is shared by every KnapsackView and read by the static comparators while the
	/// grid sorts; true gives ud = -1 in them, which puts higher values first.
	/// </summary>
	static bool CardUpOrdown = true;
	/// <summary>
	/// card data
	/// </summary>
	/// <param name="cardList">Card list.</param>
	public void InitCSdata(List<SCardPackData> scpg, List<SUserCardData> cardList, KnapsackController.CallBackForCardDetail cbfcd)
	{
		// Either list being null leaves the card tab untouched.
		if (scpg == null || cardList == null)
			return;

		bool justCreate = false;

		// The list prefab is spawned once and reused; justCreate marks the first fill, when the
		// saved sort rule is applied.
		if (cardListL == null)
		{
			GameObject copy = ResourceSystem.AddLoadLocalToParent("Templates/KnapsackImageTplteNewList", typeof(GameObject), cardScrollParent);
			cardListL = copy.GetComponent<knapsackImageTpletNewListLogic>();
			justCreate = true;
		}

		// Collects the IDs of cards held in any card pack so each card can carry an isInCardGroup
		// flag; a card listed in several packs is added more than once, which Contains tolerates.
		List<int> inCardGroupCardID = new List<int>();
		foreach (SCardPackData cpd in scpg)
		{
			foreach (SUserCardData i in cpd.UserCardDataList)
			{
				inCardGroupCardID.Add(i.UserCardID);
			}
		}

		List<CardDataWithMoreInfo> cardL = new List<CardDataWithMoreInfo>();

		Debug.Log("Card count is " + cardList.Count);

		foreach (SUserCardData i in cardList)
		{
			CardDataWithMoreInfo cBM = new CardDataWithMoreInfo();
			cBM.cardD = i;
			cBM.isInCardGroup = inCardGroupCardID.Contains(i.UserCardID);
			cardL.Add(cBM);
		}

		// Number of blank placeholder entries: 3 cards gives 25 - 3 = 22, 27 cards gives 5 - 27 %
		// 5 = 3, and 30 cards gives 0.
		int herist = cardL.Count < KnapsackView.rows * KnapsackView.columns ? KnapsackView.rows * KnapsackView.columns - cardL.Count : cardL.Count % KnapsackView.columns != 0 ? KnapsackView.columns - cardL.Count % KnapsackView.columns : 0;

		for (int cou = 0; cou < herist; cou++)
		{
			// A wrapper with a null cardD is shown as an empty cell by CardRender and is sorted
			// last by the comparators.
			CardDataWithMoreInfo cBM = new CardDataWithMoreInfo();
			cardL.Add(cBM);
		}


		cardListL.installData(cardL, cbfcd);

		if (justCreate)
		{
			// With nothing stored, "01" selects mode 0 with CardUpOrdown true.
			string rule = PlayerPrefs.GetString(CARD_SORT_RULE, "01");
			Debug.Log("--------------------------- card sort rule " + rule);
			// CardUpOrdown is set before setSortMs, because the comparator reads it while the grid
			// sorts.
			CardUpOrdown = rule[1] == '0' ? false : true;
			switch (rule[0])
			{
				case '0':
					cardListL.setSortMs(CardCompair0);
					break;
				case '1':
					cardListL.setSortMs(CardCompair1);
					break;
				case '2':
					cardListL.setSortMs(CardCompair2);
					break;
				case '3':
					cardListL.setSortMs(CardCompair3);
					break;
				default:
					break;
			}
			// The mode digit also picks the toggle to switch on, so "21" turns on Mode_2.
			Transform pa = cardSortModeTogBtn[int.Parse(rule[0].ToString())];

			pa.GetComponent<UIToggle>().value = true;
			Debug.Log("--------------- pa is " + pa.gameObject.name);
			Transform effect1 = pa.FindChild("Label1");
			Transform effect2 = pa.FindChild("Label2");
			// The two labels show the direction: Label1 is visible when CardUpOrdown is false, and
			// Label2 when it is true. The click handler reads Label1 to flip the direction.
			effect1.gameObject.SetActive(!CardUpOrdown);
			effect2.gameObject.SetActive(CardUpOrdown);
		}

		if (!justCreate)
		{
			Debug.Log(cardListL.grid.sm);
			// On later refreshes the comparison already stored on the grid is applied again, so
			// the new data keeps the current order.
			cardListL.setSortMs(cardListL.grid.sm);
		}

		// Runs on every card refresh; it assigns onChange and clears onClick first, so handlers do
		// not build up.
		InitCardSortButtons();

		List<EventDelegate> eds = new List<EventDelegate>();
		eds.Add(new EventDelegate(delegate () {
			cardSelecter.SetActive(cardToggle.value);
		}));
		// Assigned rather than added, so this replaces any earlier change handler on the card tab
		// toggle.
		cardToggle.onChange = eds;
	}

	/// <summary>
	/// Inits the E sdata.
	/// </summary>
	/// <param name="equipList">Equip list.</param>
	public void InitESdata(List<SUserCardEquipData> equipList, CallBackWithObj onStrengthEquipment = null)
	{
		if (equipList == null)
			return;

		// Stored even when null, which overwrites the callback from an earlier call.
		this.onStrengthEquipment = onStrengthEquipment;

		if (equipListL == null)
		{
			GameObject copy = ResourceSystem.AddLoadLocalToParent("Templates/KnapsackImageTplteNewList", typeof(GameObject), equitmentScrollParent);
			equipListL = copy.GetComponent<knapsackImageTpletNewListLogic>();
		}

		List<EquipDataWithMoreInfo> equipL = new List<EquipDataWithMoreInfo>();
		Debug.Log("equip count is " + equipList.Count);

		foreach (SUserCardEquipData i in equipList)
		{
			EquipDataWithMoreInfo cBM = new EquipDataWithMoreInfo();
			cBM.equipD = i;
			equipL.Add(cBM);
		}

		// Same padding rule as the card list: fewer than 25 entries are filled to 25, more are
		// filled to a multiple of 5.
		int herist = equipL.Count < KnapsackView.rows * KnapsackView.columns ? KnapsackView.rows * KnapsackView.columns - equipL.Count : equipL.Count % KnapsackView.columns != 0 ? KnapsackView.columns - equipL.Count % KnapsackView.columns : 0;
		for (int cou = 0; cou < herist; cou++)
		{
			EquipDataWithMoreInfo cBM = new EquipDataWithMoreInfo();
			equipL.Add(cBM);
		}

		equipListL.installData(equipL, onStrengthEquipment);

		List<EventDelegate> eds = new List<EventDelegate>();
		eds.Add(new EventDelegate(delegate () {
			equipmentSelecter.SetActive(equipmentToggle.value);
		}));
		equipmentToggle.onChange = eds;
	}

	/// <summary>
	/// Inits the I sdata.
	/// </summary>
	/// <param name="itemList">Item list.</param>
	public void InitISdata(List<SUserGameItemData> itemList)
	{
		if (itemList == null)
			return;


		if (itemListL == null)
		{

			GameObject copy = ResourceSystem.AddLoadLocalToParent("Templates/KnapsackImageTplteNewList", typeof(GameObject), itemScrollParent);
			itemListL = copy.GetComponent<knapsackImageTpletNewListLogic>();
		}

		List<ItemDataWithMoreInfo> itemL = new List<ItemDataWithMoreInfo>();

		foreach (SUserGameItemData i in itemList)
		{
			ItemDataWithMoreInfo cBM = new ItemDataWithMoreInfo();
			cBM.itemD = i;
			itemL.Add(cBM);
		}

		// Same padding rule as the card and equipment lists.
		int herist = itemL.Count < KnapsackView.rows * KnapsackView.columns ? KnapsackView.rows * KnapsackView.columns - itemL.Count : itemL.Count % KnapsackView.columns != 0 ? KnapsackView.columns - itemL.Count % KnapsackView.columns : 0;
		for (int cou = 0; cou < herist; cou++)
		{
			ItemDataWithMoreInfo cBM = new ItemDataWithMoreInfo();
			itemL.Add(cBM);
		}

		itemListL.installData(itemL);

		List<EventDelegate> eds = new List<EventDelegate>();
		eds.Add(new EventDelegate(delegate () {
			itemSelecter.SetActive(itemToggle.value);
		}));
		itemToggle.onChange = eds;
	}

	knapsackImageTpletNewListLogic cardListL, equipListL, itemListL;

	/// <summary>
	/// Wires the four card sort mode buttons: each toggle turns off the card sort toggle when it is
	/// selected, and each click flips the direction, applies the matching comparator and saves the
	/// rule.
	/// </summary>
	void InitCardSortButtons()
	{
		int length = cardSortModeTogBtn.Length;
		for (int i = 0; i < length; i++)
		{
			List<EventDelegate> eds = new List<EventDelegate>();
			UIToggle cur = cardSortModeTogBtn[i].GetComponent<UIToggle>();
			eds.Add(new EventDelegate(delegate () {
				// When a mode is selected, the card sort toggle (SorttpCd) is switched off.
				if (cur.value)
				{
					cardSortToggle.GetComponent<UIToggle>().value = false;
				}
			}));
			cur.onChange = eds;
		}

		int leng = cardSortModeTogBtn.Length;
		for (int i = 0; i < leng; i++)
		{
			// Copied into a per-iteration local so each closure keeps its own button.
			Transform PA = cardSortModeTogBtn[i];
			UIButton button = PA.GetComponent<UIButton>();
			button.onClick.Clear();
			EventDelegate.Add(button.onClick, delegate () {
				Transform effect1 = PA.FindChild("Label1");
				Transform effect2 = PA.FindChild("Label2");
				// The new direction is taken from the label that was showing: if Label1 was
				// visible (descending off), the click turns it on, and the labels then swap.
				CardUpOrdown = effect1.gameObject.activeSelf;
				if (CardUpOrdown)
				{
					effect1.gameObject.SetActive(false);
					effect2.gameObject.SetActive(true);
				}
				else
				{
					effect1.gameObject.SetActive(true);
					effect2.gameObject.SetActive(false);
				}

				string name = button.gameObject.name;
				// The mode index is read from the button name, so "Mode_3" gives 3; the name must
				// keep this underscore form.
				int index = int.Parse(name.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);
				switch (index)
				{
					case 0:
						cardListL.setSortMs(CardCompair0);
						break;
					case 1:
						cardListL.setSortMs(CardCompair1);
						break;
					case 2:
						cardListL.setSortMs(CardCompair2);
						break;
					case 3:
						cardListL.setSortMs(CardCompair3);
						break;
					default:
						break;
				}

				// Saves the mode and the new direction, for example mode 2 with CardUpOrdown true
				// gives "21", which InitCSdata reads back the next time the list is created.
				string nvalue = index + (CardUpOrdown ? "1" : "0");
				PlayerPrefs.SetString(CARD_SORT_RULE, nvalue);
				PlayerPrefs.Save();
			});

		}

	}

	/// <summary>
	/// Cards the compair0.
	/// </summary>
	/// <returns>The compair0.</returns>
	/// <param name="a">The first card.</param>
	/// <param name="b">The second card.</param>
	public static int CardCompair0(object a, object b)
	{
		// A blank entry (null cardD) compares as later than any other, which puts the padding at
		// the end of the grid.
		CardDataWithMoreInfo ca = a as CardDataWithMoreInfo;
		CardDataWithMoreInfo cb = b as CardDataWithMoreInfo;
		//calculate
		if (ca.cardD == null)
			return 1;
		else if (cb.cardD == null)
			return -1;

		// Star and race come from the static card definition looked up by CardID; level and
		// UserCardID come from the user's card.
		SNewCardDefaultData cda = DefaultDataManager.Instance.GetNewDefaultCard(ca.cardD.CardID);
		SNewCardDefaultData cdb = DefaultDataManager.Instance.GetNewDefaultCard(cb.cardD.CardID);

		int result = 0;

		// ud sets the direction: with CardUpOrdown true, a star of 5 against 3 gives (5 - 3) * -1
		// = -2, so the 5-star card comes first.
		int ud = CardUpOrdown ? -1 : 1;
		result = (cda.star - cdb.star) * ud;
		if (result == 0)
		{
			result = (ca.cardD.Level - cb.cardD.Level) * ud;
		}
		if (result == 0)
		{
			result = (cda.race - cdb.race) * ud;
		}
		if (result == 0)
		{
			// The final tiebreak is always ascending UserCardID and ignores ud, so equal cards
			// keep a fixed order.
			result = ca.cardD.UserCardID - cb.cardD.UserCardID;
		}
		return result;
	}

	/// <summary>
	/// Cards the compair1.
	/// </summary>
	/// <returns>The compair1.</returns>
	/// <param name="a">The first card.</param>
	/// <param name="b">The second card.</param>
	public static int CardCompair1(object a, object b)
	{
		CardDataWithMoreInfo ca = a as CardDataWithMoreInfo;
		CardDataWithMoreInfo cb = b as CardDataWithMoreInfo;
		//calculate
		if (ca.cardD == null)
			return 1;
		else if (cb.cardD == null)
			return -1;
		SNewCardDefaultData cda = DefaultDataManager.Instance.GetNewDefaultCard(ca.cardD.CardID);
		SNewCardDefaultData cdb = DefaultDataManager.Instance.GetNewDefaultCard(cb.cardD.CardID);

		int result = 0;

		 int ud = CardUpOrdown ? -1 : 1;

		// Mode 1 sorts by level first, then star, then race, all in the chosen direction.
		result = (ca.cardD.Level - cb.cardD.Level) * ud;
		if (result == 0)
		{
			result = (cda.star - cdb.star) * ud;
		}
		if (result == 0)
		{
			result = (cda.race - cdb.race) * ud;
		}
		if (result == 0)
		{
			result = ca.cardD.UserCardID - cb.cardD.UserCardID;
		}
		return result;
	}

	/// <summary>
	/// Cards the compair2.
	/// </summary>
	/// <returns>The compair2.</returns>
	/// <param name="a">The first card.</param>
	/// <param name="b">The second card.</param>
	public static int CardCompair2(object a, object b)
	{
		CardDataWithMoreInfo ca = a as CardDataWithMoreInfo;
		CardDataWithMoreInfo cb = b as CardDataWithMoreInfo;
		//calculate
		if (ca.cardD == null)
			return 1;
		else if (cb.cardD == null)
			return -1;

		SNewCardDefaultData cda = DefaultDataManager.Instance.GetNewDefaultCard(ca.cardD.CardID);
		SNewCardDefaultData cdb = DefaultDataManager.Instance.GetNewDefaultCard(cb.cardD.CardID);

		int result = 0;

		int ud = CardUpOrdown ? -1 : 1;

		// Mode 2 sorts by UserCardID in the chosen direction; the tiebreaks after it always put
		// higher star, level and race first.
		result = (ca.cardD.UserCardID - cb.cardD.UserCardID) * ud;
		if (result == 0)
		{
			result = (cda.star - cdb.star) * -1;
		}
		if (result == 0)
		{
			result = (ca.cardD.Level - cb.cardD.Level) * -1;
		}
		if (result == 0)
		{
			result = (cda.race - cdb.race) * -1;
		}
		return result;
	}

	/// <summary>
	/// Cards the compair3.
	/// </summary>
	/// <returns>The compair3.</returns>
	/// <param name="a">The first card.</param>
	/// <param name="b">The second card.</param>
	public static int CardCompair3(object a, object b)
	{
		CardDataWithMoreInfo ca = a as CardDataWithMoreInfo;
		CardDataWithMoreInfo cb = b as CardDataWithMoreInfo;
		//calculate
		if (ca.cardD == null)
			return 1;
		else if (cb.cardD == null)
			return -1;
		SNewCardDefaultData cda = DefaultDataManager.Instance.GetNewDefaultCard(ca.cardD.CardID);
		SNewCardDefaultData cdb = DefaultDataManager.Instance.GetNewDefaultCard(cb.cardD.CardID);

		int result = 0;

		int ud = CardUpOrdown ? -1 : 1;

		// Mode 3 sorts by race in the chosen direction, then always higher star and higher level
		// first, then ascending UserCardID.
		result = (cda.race - cdb.race) * ud;
		if (result == 0)
		{
			result = (cda.star - cdb.star) * -1;
		}
		if (result == 0)
		{
			result = (ca.cardD.Level - cb.cardD.Level) * -1;
		}
		if (result == 0)
		{
			result = ca.cardD.UserCardID - cb.cardD.UserCardID;
		}
		return result;
	}

	/// <summary>
	/// Releases the card and equipment lists before destroying this view's GameObject; after that,
	/// the Init*data calls would create new lists.
	/// </summary>
	public void Exit()
	{
		if(cardListL != null)
		{
			cardListL.destory();
			cardListL = null;
		}

		if(equipListL != null)
		{
			equipListL.destory();
			equipListL = null;
		}

		Destroy(gameObject);
	}
}


/// <summary>
/// Adapts a list of wrapper objects to a UIList grid that uses one shared cell template. It keeps a
/// single OutLine highlight and moves it onto whichever cell is selected.
/// </summary>
public class knapsackImageTpletNewListLogic : MonoBehaviour
{

	public UIList list;
	public UIListGrid grid;
	public Transform cardTemp;
	public Transform OutLine;

	/// <summary>
	/// Builds the grid's template cell only once, when grid.render is still unset: an icon with a
	/// CardRender, a copy of the "Used" marker, an emptied copy of cardTemp named "Empty", and a
	/// drag component tied to the list.
	/// </summary>
	void initGrid()
	{
		if (grid.render == null)
		{
			GameObject render = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, grid.transform);
			render.SetActive(false);


			UIListRender listRender = render.AddComponent<CardRender>();

			GameObject usedC = ResourceSystem.CopyGameObjToParent(cardTemp.Find("Used").gameObject, render.transform);

			usedC.name = "Used";

			GameObject frame = ResourceSystem.CopyGameObjToParent(cardTemp.gameObject, render.transform);

			while (frame.transform.childCount > 0)
			{
				Transform child = frame.transform.GetChild(0);
				// Destroy takes effect later, so the child is detached first; this lowers
				// childCount at once and lets the loop end.
				child.parent = null;
				GameObject.Destroy(child.gameObject);
			}

			frame.name = "Empty";
			
			UIDragScrollView uDSV = render.AddComponent<UIDragScrollView>();

			uDSV.scrollView = list;


			grid.render = listRender;
		}
	}

	//userCards
	//EquipDataWithMoreInfo
	//ItemDataWithMoreInfo
	public void installData(List<EquipDataWithMoreInfo> userEquips, CallBackWithObj onStrengthEquip)
	{

		initGrid();

		List<object> equipL = new List<object>();
		foreach (EquipDataWithMoreInfo i in userEquips)
		{
			equipL.Add(i);
		}

		// The wrappers are copied into a List<object> because the UIList holds untyped data.
		list.data = equipL;

		list.refresh();

		// Clearing first means each install replaces the selection handler instead of adding
		// another.
		list.onRenderSelected.Clear();

		list.onRenderSelected.Add(delegate (object target) {

			CardRender cr = target as CardRender;
			// The one OutLine object is reparented to the chosen cell and centred on it.
			OutLine.parent = cr.transform;
			OutLine.gameObject.SetActive(true);
			OutLine.transform.localPosition = Vector3.zero;

			Transform anchor_Message = GameObject.Find("Anchor_Message").transform;

			// The EquipCompoundControl is added to this object on first use and reused after that.
			EquipCompoundControl ecc = gameObject.GetComponent<EquipCompoundControl>();
			if (ecc == null)
			{
				ecc = gameObject.AddComponent<EquipCompoundControl>();
			}

			Dictionary<int, SUserCardEquipData> eqs = new Dictionary<int, SUserCardEquipData>();

			// The popup receives a dictionary holding only the selected equipment, keyed by its
			// EquipmentID.
			eqs.Add((cr.data as EquipDataWithMoreInfo).equipD.EquipmentID, (cr.data as EquipDataWithMoreInfo).equipD);

			ecc.EquipCompoundEnter((cr.data as EquipDataWithMoreInfo).equipD.EquipmentID, CompoundEnum.Equiped, eqs, -1, -1, anchor_Message, 30);

		});

		// When a cell is unloaded while it holds the outline, the outline is hidden so it does not
		// show on a reused cell.
		grid.onUninstallOneRender = delegate (object target) {
			CardRender cr = target as CardRender;

			if (cr != null && OutLine.parent == cr.transform)
			{
				OutLine.gameObject.SetActive(false);
			}
		};

	}

	public void installData(List<CardDataWithMoreInfo> userCards, KnapsackController.CallBackForCardDetail cbfcd)
	{
		initGrid();

		List<object> cardL = new List<object>();
		foreach (CardDataWithMoreInfo i in userCards)
		{
			cardL.Add(i);
		}

		list.data = cardL;

		list.refresh();

		list.onRenderSelected.Clear();

		list.onRenderSelected.Add(delegate (object target) {

			CardRender cr = target as CardRender;
			OutLine.parent = cr.transform;
			OutLine.gameObject.SetActive(true);
			OutLine.transform.localPosition = Vector3.zero;

			// Gets the KNAPSACK tab's controller, whose allEquip list is passed to the card info
			// popup together with the detail callback.
			KnapsackController kontroller = ControllerManager.GetInstance().GetStateUIController((int)TabName.KNAPSACK) as KnapsackController;

			CardInfoView.ShowCardInfoInBag((cr.data as CardDataWithMoreInfo).cardD, kontroller.allEquip, GameObject.Find("Knapsack_Board").transform, 30, cbfcd);
		});

		grid.onUninstallOneRender = delegate (object target) {
			CardRender cr = target as CardRender;

			if (cr != null && OutLine.parent == cr.transform)
			{
				OutLine.gameObject.SetActive(false);
			}
		};

	}

	public void installData(List<ItemDataWithMoreInfo> userItems)
	{
		initGrid();

		List<object> itemL = new List<object>();
		foreach (ItemDataWithMoreInfo i in userItems)
		{
			itemL.Add(i);
		}

		list.data = itemL;

		list.refresh();

		list.onRenderSelected.Clear();

		list.onRenderSelected.Add(delegate (object target) {

			CardRender cr = target as CardRender;
			OutLine.parent = cr.transform;
			OutLine.gameObject.SetActive(true);
			OutLine.transform.localPosition = Vector3.zero;

			Transform message_Anchor = GameObject.Find("Anchor_Message").transform;
			// Each selection loads a new item popup under Anchor_Message and wraps it in a
			// MessageBox without a shadow.
			GameObject detail = ResourceSystem.AddLoadLocalToParent("KnapsackPage/Backpack_bounced/Backpackbounced", typeof(GameObject), message_Anchor);
			BackPackbounced1 bo = detail.GetComponent<BackPackbounced1>();
			MessageBox mbox = MessageBox.CreateMessageBox(detail, false);
			mbox.NoShadow();

			// The close callback finishes the message box and destroys the popup it belongs to.
			bo.Init((cr.data as ItemDataWithMoreInfo).itemD, delegate () {
				mbox.Finish();
				Destroy(detail);
			});

		});

		grid.onUninstallOneRender = delegate (object target) {
			CardRender cr = target as CardRender;

			if (cr != null && OutLine.parent == cr.transform)
			{
				OutLine.gameObject.SetActive(false);
			}
		};

	}

	/// <summary>
	/// Stores the comparison on the grid, then sorts and repositions at once; InitCSdata later
	/// reads grid.sm back to re-sort refreshed data.
	/// </summary>
	public void setSortMs(System.Comparison<object> compair)
	{
		grid.sm = compair;
		grid.ForceSort();
		grid.Reposition();
	}

	/// <summary>
	/// Tears down the UIList and drops all references, so installData or setSortMs cannot be used
	/// afterwards.
	/// </summary>
	public void destory()
	{
		if(list != null)
		{
			list.destory();
		}

		list = null;
		grid = null;
		cardTemp = null;
		OutLine = null;
	}

}

/// <summary>
/// Card data with more info.
/// </summary>
public class CardDataWithMoreInfo
{
	public SUserCardData cardD;
	/// <summary>
	/// Set by InitCSdata when the card's UserCardID appears in any card pack; CardRender shows it
	/// with the "Used" marker.
	/// </summary>
	public bool isInCardGroup;
	/// <summary>
	/// Makes CardRender draw the "Level" label green instead of white.
	/// </summary>
	public bool isMaxLevel;
}

/// <summary>
/// Equip data with more info.
/// </summary>
public class EquipDataWithMoreInfo
{
	public SUserCardEquipData equipD;
	/// <summary>
	/// Drives the "Used" marker on equipment cells.
	/// </summary>
	public bool isUsed;
}

/// <summary>
/// Item data with more info.
/// </summary>
public class ItemDataWithMoreInfo
{
	public SUserGameItemData itemD;
}




/// <summary>
/// Draws one grid cell for any of the three wrapper kinds, using the children built by initGrid.
/// </summary>
public class CardRender : UIListRender
{
	/// <summary>
	/// Chooses the branch by wrapper type. An entry with a null payload hides the icon, shows
	/// "Empty" and returns early, so blank cells never get a select callback.
	/// </summary>
	public override void installData(object data, UIListGrid masterG, bool onlyRefreshData = false)
	{
		base.installData(data, masterG, onlyRefreshData);
		if (data is CardDataWithMoreInfo)
		{
			ItemIconViewLogic iIVL = GetComponent<ItemIconViewLogic>();
			iIVL.init();
			if ((data as CardDataWithMoreInfo).cardD == null)// nudefine
			{
				iIVL.hideOrShow(false);
				transform.Find("Empty").gameObject.SetActive(true);
				GameObject usedC = transform.Find("Used").gameObject;
				usedC.SetActive(false);
				return;
			}
			else
			{
				transform.Find("Empty").gameObject.SetActive(false);
				iIVL.hideOrShow(true);
				iIVL.installUserCard((data as CardDataWithMoreInfo).cardD);
			}

			GameObject usedCa = transform.Find("Used").gameObject;
			// Card cells show the "Used" marker only for cards held in a card pack.
			usedCa.SetActive((data as CardDataWithMoreInfo).isInCardGroup);

			UILabel lelLabel = transform.Find("Level").GetComponent<UILabel>();
			if ((data as CardDataWithMoreInfo).isMaxLevel)
			{
				lelLabel.color = Color.green;
			}
			else
			{
				lelLabel.color = Color.white;
			}

			// When only the data is refreshed, the existing select callback is kept and not set up
			// again.
			if (!onlyRefreshData)
			{

				initSelectCallBack();
			}
		}
		else if (data is EquipDataWithMoreInfo)
		{
			ItemIconViewLogic iIVL = GetComponent<ItemIconViewLogic>();
			iIVL.init();
			if ((data as EquipDataWithMoreInfo).equipD == null)// nudefine
			{
				iIVL.hideOrShow(false);
				transform.Find("Empty").gameObject.SetActive(true);
				return;
			}
			else
			{
				transform.Find("Empty").gameObject.SetActive(false);

				iIVL.hideOrShow(true);
				iIVL.installUserEquipment((data as EquipDataWithMoreInfo).equipD);
			}

			// An equipment cell's marker follows its isUsed flag.
			GameObject usedC = transform.Find("Used").gameObject;
			usedC.SetActive((data as EquipDataWithMoreInfo).isUsed);


			if (!onlyRefreshData)
			{

				initSelectCallBack();
			}
		}
		else if (data is ItemDataWithMoreInfo)
		{
			ItemIconViewLogic iIVL = GetComponent<ItemIconViewLogic>();
			iIVL.init();
			if ((data as ItemDataWithMoreInfo).itemD == null)// nudefine
			{
				iIVL.hideOrShow(false);
				transform.Find("Empty").gameObject.SetActive(true);
				return;
			}
			else
			{

				transform.Find("Empty").gameObject.SetActive(false);
				iIVL.hideOrShow(true);
				iIVL.installGameItem((data as ItemDataWithMoreInfo).itemD);
			}

			GameObject usedC = transform.Find("Used").gameObject;
			// Item cells always hide the "Used" marker.
			usedC.SetActive(false);

			if (!onlyRefreshData)
			{
				initSelectCallBack();

			}
		}
	}

	public override void unInstallData()
	{
	}

	public override void destory()
	{
	}
}
