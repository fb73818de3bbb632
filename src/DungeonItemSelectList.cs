/*
 * Pops up a scrollable list of dungeon items and reports the one the player picks. create loads
 * the prefab and returns its component; installData caches the widgets, clones a row template for
 * each item with its description and icon taken from default data, and wires each row's button to
 * report that item id and then close. The close and background buttons dismiss the list without
 * reporting anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DungeonItemSelectList:MonoBehaviour
{
	UIButton Sprite_close;
	UIButton Sprite_blackBack;
	UIGrid Grid_items;
	GameObject Sprite_itemRender;
	UIScrollView ItemsScrollView;
	static public DungeonItemSelectList create()
	{
		GameObject gb=ResourceSystem.InitFromLoadLocal("Dungeon/DungeonFloorItemSelect",typeof(GameObject))as GameObject;

		DungeonItemSelectList ret=gb.GetComponent<DungeonItemSelectList>();
		return ret;
	}

	public void installData(List<SDungeonItemVO> items,CallBackWithObj selectCallBack)
	{
		init();
		foreach (SDungeonItemVO  itemData in items)
		{
			//根据道具id 索引道具描述
			GameObject newItemNode=UnityEngine.Object.Instantiate(Sprite_itemRender) as GameObject;
			// Clones are activated here, so the template itself can stay hidden in the prefab.
			newItemNode.SetActive(true);
			ResourceSystem.MoveGameObjToParent(newItemNode,Grid_items.transform);
			UILabel itemDesc=newItemNode.transform.Find("Label_desc").GetComponent<UILabel>();
			UIButton selectItem=newItemNode.transform.Find("Sprite_select").GetComponent<UIButton>();
			UISprite iconSprite=newItemNode.transform.Find("Sprite_iconback/Sprite_iconItem").GetComponent<UISprite>();

			SDungeonItemDefaultData itemDefault=DefaultDataManager.Instance.getDungeonItemDefault(itemData.itemId);
			itemDesc.text=itemDefault.itemDesc;
			iconSprite.spriteName=itemDefault.itemId.ToString();
			//设置响应

			int SelectItemId=itemData.itemId;
			selectItem.onClick.Clear();
			selectItem.onClick.Add(new EventDelegate(()=>{
				// With a null callback, a row click neither reports nor closes the list.
				if(selectCallBack!=null)
				{
					selectCallBack(SelectItemId);
					closeThis();
				}
			}));

		}
		Grid_items.Reposition();
		// Reset after the grid is laid out so the view starts at the first row.
		ItemsScrollView.ResetPosition();
		initButtons();
	}

	void initButtons()
	{
		Sprite_close.onClick.Clear();
		Sprite_close.onClick.Add(new EventDelegate(this,"closeThis"));
		Sprite_blackBack.onClick.Clear();
		Sprite_blackBack.onClick.Add(new EventDelegate(this,"closeThis"));

	}

	void closeThis()
	{
		// Detached first so the parent panel stops listing it as a child while Destroy waits for
		// the end of the frame.
		this.transform.parent=null;
		UnityEngine.Object.Destroy(this.gameObject);
	}

	void init()
	{
		Sprite_close=UTTools.DeepChildSearch(this.transform,"Sprite_close").GetComponent<UIButton>();
		Sprite_blackBack=UTTools.DeepChildSearch(this.transform,"Sprite_blackBack").GetComponent<UIButton>();
		Grid_items=UTTools.DeepChildSearch(this.transform,"Grid_items").GetComponent<UIGrid>();
		Sprite_itemRender=UTTools.DeepChildSearch(this.transform,"Sprite_itemRender").gameObject;
		ItemsScrollView=UTTools.DeepChildSearch(this.transform,"ItemsScrollView").GetComponent<UIScrollView>();
	}
}
