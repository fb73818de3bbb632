/*
 * Builds and manages a scrolling grid of item icons for one icon category (cards, summons,
 * equipment or skills). Init must run first: it stores the category, which picks the template in
 * iconTp, and hands iconParent to the scroll view. CreateButtons then makes the icons and keeps
 * them in iconsDic under running serial IDs. The SetContentToIcon overloads and SetIconClickEvent
 * use those IDs to fill and wire single icons. fillToOnePage pads the grid with inert
 * placeholders, and Reposition lays the grid out again using the order set by SetSortMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnapsackImage_template : MonoBehaviour
{
	public enum IconType{
		CardIcon,
		SummonIcon,
		EquipmentIcon,
		SkillIcon,
	}

	Transform outline;
	public GameObject[] iconTp ;
	public Transform iconParent;
	public Transform ScrollView;
	private IconType currentType;
	/// <summary>
	/// Never reset, so IDs keep counting across CreateButtons calls: a first call with 3 gives keys
	/// 0, 1, 2 and a second call with 2 gives 3, 4.
	/// </summary>
	int serialNumber = 0;
	/// <summary>
	/// Holds only the batch from the latest CreateButtons call, so IDs from earlier batches are no
	/// longer found here.
	/// </summary>
	SortedDictionary<int,Transform> iconsDic;

	public Transform GetOutline()
	{
		outline=UTTools.DeepChildSearch(this.transform,"CardOutline");
		return outline;
	}

	public void Init(IconType type)
	{
		currentType = type;
		ScrollView=UTTools.DeepChildSearch(this.transform,"Scroll View");
		ScrollView.GetComponent<UIScrollView>().optimizeParent = iconParent;
	}

	public SortedDictionary<int,Transform> CreateButtons(int count)
	{
		SortedDictionary<int,Transform> ret = new SortedDictionary<int, Transform> ();
		for(int j=0;j<count;j++)
		{
			int iconLevel;
			GameObject tmpObj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104,1,out iconLevel,iconParent);
			// Each icon gets its own copy of the category template's "Used" child, renamed so the
			// SetContentToIcon overloads can find it and toggle it.
			GameObject tmpSe = ResourceSystem.CopyGameObjToParent(iconTp[(int)currentType].transform.Find("Used").gameObject,tmpObj.transform);
			tmpSe.name="Used";
			ret.Add(serialNumber++, tmpObj.transform);
			// Lets a drag that starts on an icon scroll the list.
			UIDragScrollView sc = tmpObj.AddComponent<UIDragScrollView>();
			sc.scrollView = ScrollView.GetComponent<UIScrollView> ();
		}
		iconsDic = ret;
		return ret;
	}

	/// <summary>
	/// Pads with placeholders so the grid shows at least one full page and never ends on a partial
	/// row. With 3 rows of 4 columns, 5 items give 12 - 5 = 7 fillers, 14 items give 4 - 14 % 4 =
	/// 2, and 16 items give none. columnCount must be nonzero. Placeholders are not put in
	/// iconsDic.
	/// </summary>
	public void fillToOnePage(int currentCount,int rowCount,int columnCount)
	{
		int fillCount = 0;//要填充的个数
		if(currentCount < rowCount*columnCount)
		{//列表个数小于一页的个数
			fillCount = rowCount*columnCount - currentCount;
		}
		else
		{
			if(currentCount % columnCount != 0)
			{
				fillCount = columnCount - currentCount%columnCount;
			}
		}
		for(int i=0;i<fillCount;i++)
		{
			// A clone of the category template with all its children hidden and its button
			// disabled, so it takes a grid cell but shows nothing and does nothing.
			GameObject iconTmp = ResourceSystem.CopyGameObjToParent(iconTp[(int)currentType],iconParent);
			iconTmp.SetActive(true);

			//后面的孩子不显示
			for(int j=0;j<iconTmp.transform.childCount;j++)
			{
				iconTmp.transform.GetChild(j).gameObject.SetActive(false);
			}

			//不可交互
			UIButton uiButton = iconTmp.GetComponent<UIButton>();
			if(uiButton)
			{
				uiButton.enabled = false;
			}
		}
	}

	public void SetContentToIcon(int id,SUserCardData card,bool inPack)
	{
	      // Unknown IDs are ignored silently, here and in the other two overloads.
	      if(iconsDic.ContainsKey(id))
			{
		       Transform iconT = iconsDic[id];
		        GameObject iconG = iconT.gameObject;
		        ItemIconViewLogic tmpLogic = iconG.GetComponent<ItemIconViewLogic>();
		        tmpLogic.installUserCard(card);
			   // Shows the "Used" marker added in CreateButtons when the card is in the pack.
			   iconT.FindChild("Used").gameObject.SetActive(inPack);
		}
	}

	public void SetContentToIcon(int id,SUserCardEquipData equip,bool isEquiped)
	{
		if(iconsDic.ContainsKey(id))
		{
			Transform iconT = iconsDic[id];
			GameObject iconG = iconT.gameObject;
			ItemIconViewLogic tmpLogic = iconG.GetComponent<ItemIconViewLogic>();
			tmpLogic.installUserEquipment(equip);
			iconT.FindChild("Used").gameObject.SetActive(isEquiped);
		}
	}

	public void SetContentToIcon(int id,SUserNPCSkillData skill,bool isEquiped)
	{
		if(iconsDic.ContainsKey(id))
		{
			Transform iconT = iconsDic[id];
			GameObject iconG = iconT.gameObject;
			ItemIconViewLogic tmpLogic = iconG.GetComponent<ItemIconViewLogic>();
			tmpLogic.installNpcSkill(skill);
			iconT.FindChild("Used").gameObject.SetActive(isEquiped);
		}
	}

	public void SetIconClickEvent(int id,CallBack callback)
	{
		if(iconsDic.ContainsKey(id))
		{
			Transform iconT = iconsDic[id];
			UIButton uiButton = iconT.GetComponent<UIButton>();
			if(uiButton==null)
				uiButton=iconT.gameObject.AddComponent<UIButton>();
			if(uiButton!=null)
			{
				// Replaces any earlier click handlers. The single outline object is looked up on
				// each click and moved under the clicked icon, so only the last clicked icon is
				// highlighted; the callback runs after that.
				uiButton.onClick = new List<EventDelegate>()
				{
					new EventDelegate(() =>
				 {
						Transform outlineT = GetOutline();
						outlineT.parent=iconT;
						outlineT.localPosition=new Vector3(0,0,0);
						if(!outlineT.gameObject.activeInHierarchy)
						{
							outlineT.gameObject.SetActive(true);
						}
						if(callback!=null)callback();
				}) 
				};
			}
		}
	}

	public void SetSortMode(SCompare sortMode)
	{
		OwnUIGrid ownUiGrid = iconParent.GetComponent<OwnUIGrid>();
		ownUiGrid.compareMode = sortMode;
	}

	/// <summary>
	/// Call after sorting, creating or padding icons so the grid layout and the scroll view's
	/// bounds match the current children.
	/// </summary>
	public void Reposition()
	{
		OwnUIGrid ownUiGrid = iconParent.GetComponent<OwnUIGrid>();
		ownUiGrid.Reposition ();
		ScrollView.GetComponent<UIScrollView> ().UpdatePosition ();
	}
}
