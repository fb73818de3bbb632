/*
 * Builds and fills a scrollable grid of equipment icons. Init resolves the hidden EquipmentIcon
 * template, the ImGrid parent and the return button, and raises the scroll panel's depth.
 * CreateButtons then makes icons keyed by a running serial number, and SetContentToIcon and
 * SetIconClickEvent address the icons by that key. fillToOnePage pads the grid with blank cells,
 * and reposition lays it out again. Init has to run first, and CreateButtons must run before the
 * two Set methods, since they read iconsDic.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnapsackDetail1 : MonoBehaviour
{
	/// <summary>
	/// Running key for created icons; it is not reset between CreateButtons calls.
	/// </summary>
	private int serialNumber;

	private SortedDictionary<int, Transform> iconsDic;

	private Transform IconPerfab;

	private Transform ImGrid;

	private Transform ButtonReturn;

	public UIPanel scrollview;

	public Transform GetIconPerfab()
	{
		return this.IconPerfab;
	}

	public Transform GetImGrid()
	{
		return this.ImGrid;
	}

	public Transform GetButtonReturn()
	{
		return this.ButtonReturn;
	}

	public void Init()
	{
		this.InitIconPerfab();
		this.InitImGrid();
		this.InitButtonSimpleReturn();
		// The scroll panel is set one depth above the panel found from this object upward, so its
		// content draws over that panel.
		this.scrollview.depth = NGUITools.FindInParents<UIPanel>(base.gameObject).depth + 1;
	}

	/// <summary>
	/// Each icon gets a copy of the template's Used marker and a UIDragScrollView, so dragging on
	/// it scrolls the list. Keys continue from earlier calls: CreateButtons(3) then
	/// CreateButtons(2) gives keys 0–2, then 3–4. iconsDic holds only the latest batch, so the Set
	/// methods then ignore ids from the first batch.
	/// </summary>
	public SortedDictionary<int, Transform> CreateButtons(int count)
	{
		SortedDictionary<int, Transform> sortedDictionary = new SortedDictionary<int, Transform>();
		for (int i = 0; i < count; i++)
		{
			int num = 0;
			GameObject gameObject = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, out num, this.ImGrid);
			GameObject usedMark = ResourceSystem.CopyGameObjToParent(this.IconPerfab.transform.Find("Used").gameObject, gameObject.transform);
			usedMark.name = "Used";
			sortedDictionary.Add(this.serialNumber++, gameObject.transform);
			UIDragScrollView uIDragScrollView = gameObject.AddComponent<UIDragScrollView>();
			uIDragScrollView.scrollView = this.scrollview.GetComponent<UIScrollView>();
		}
		this.iconsDic = sortedDictionary;
		return sortedDictionary;
	}

	/// <summary>
	/// Pads with blank cells: below one page it fills up to a full page, otherwise it completes the
	/// last row. With 4 rows of 5: 7 items add 13, 23 items add 2 (23 % 5 = 3), and 25 items add
	/// none.
	/// </summary>
	public void fillToOnePage(int currentCount, int rowCount, int columnCount)
	{
		int num = 0;
		if (currentCount < rowCount * columnCount)
		{
			num = rowCount * columnCount - currentCount;
		}
		else if (currentCount % columnCount != 0)
		{
			num = columnCount - currentCount % columnCount;
		}
		for (int i = 0; i < num; i++)
		{
			GameObject gameObject = ResourceSystem.CopyGameObjToParent(this.IconPerfab.gameObject, this.ImGrid);
			gameObject.name = "ZEquipment";
			gameObject.SetActive(true);
			// The children of each blank copy are hidden and its button is disabled, leaving an
			// empty cell that cannot be clicked.
			for (int j = 0; j < gameObject.transform.childCount; j++)
			{
				gameObject.transform.GetChild(j).gameObject.SetActive(false);
			}
			UIButton component = gameObject.GetComponent<UIButton>();
			if (component)
			{
				component.enabled = false;
			}
		}
	}

	/// <summary>
	/// Call after adding or padding icons: the grid lays out its children, then the scroll view
	/// returns to its start position.
	/// </summary>
	public void reposition()
	{
		this.ImGrid.GetComponent<UIGrid>().Reposition();
		this.scrollview.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Unknown ids are ignored. isEquiped toggles the Used marker that CreateButtons added.
	/// </summary>
	public void SetContentToIcon(int id, SUserCardEquipData equip, bool isEquiped)
	{
		if (this.iconsDic.ContainsKey(id))
		{
			Transform transform = this.iconsDic[id];
			GameObject gameObject = transform.gameObject;
			ItemIconViewLogic component = gameObject.GetComponent<ItemIconViewLogic>();
			component.installUserEquipment(equip);
			transform.FindChild("Used").gameObject.SetActive(isEquiped);
		}
	}

	/// <summary>
	/// Replaces the whole onClick list, so any earlier handler on that icon is dropped and repeated
	/// calls do not stack. A UIButton is added if the icon lacks one.
	/// </summary>
	public void SetIconClickEvent(int id, CallBack callback)
	{
		if (this.iconsDic.ContainsKey(id))
		{
			Transform transform = this.iconsDic[id];
			UIButton uIButton = transform.GetComponent<UIButton>();
			if (uIButton == null)
			{
				uIButton = transform.gameObject.AddComponent<UIButton>();
			}
			if (uIButton != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(delegate
				{
					if (callback != null)
					{
						callback();
					}
				}));
				uIButton.onClick = list;
			}
		}
	}

	private void InitIconPerfab()
	{
		this.IconPerfab = UTTools.DeepChildSearch(base.transform, "EquipmentIcon");
		// The template is hidden so that only its copies appear in the grid.
		this.IconPerfab.gameObject.SetActive(false);
	}

	private void InitImGrid()
	{
		this.ImGrid = UTTools.DeepChildSearch(base.transform, "ImGrid");
	}

	private void InitButtonSimpleReturn()
	{
		this.ButtonReturn = UTTools.DeepChildSearch(base.transform, "ButtonReturn");
	}
}
