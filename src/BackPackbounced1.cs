/*
 * Fills an item detail popup from a user item. It first finds its child widgets by name, then
 * creates a size104 icon under the CardIcon node. It writes the item's name, description and count
 * using the default data looked up by itemID. Both Button2 and the background forward their clicks
 * to the optional close callback.
 */
using UnityEngine;

public class BackPackbounced1 : MonoBehaviour
{
	private SUserGameItemData gameItem;

	private Transform button2;

	private Transform equipbackground;

	private Transform blackBack;

	private UILabel equipname;

	private UILabel equipdesc;

	private UILabel number;

	/// <summary>
	/// The three Init helpers must run first, because they fill the fields that are read below.
	/// Both click handlers capture closeCallBack and test it for null at click time, so passing
	/// none leaves the buttons doing nothing.
	/// </summary>
	public void Init(SUserGameItemData item, CallBack closeCallBack = null)
	{
		this.InitButton();
		this.InitLabel();
		this.InitSprite();
		this.gameItem = item;
		// The icon is parented to equipbackground, which InitSprite sets.
		// installGameItemDefaultData then fills the icon from itemID alone.
		ItemIconViewLogic component = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 2, this.equipbackground).GetComponent<ItemIconViewLogic>();
		component.installGameItemDefaultData(this.gameItem.itemID);
		SGameItemDefaultData gameItemDefaultData = DefaultDataManager.Instance.GetGameItemDefaultData(this.gameItem.itemID);
		this.equipname.text = gameItemDefaultData.itemName;
		this.equipdesc.text = gameItemDefaultData.itemDes;
		this.number.text = this.gameItem.itemNum.ToString();
		UIButton component2 = this.button2.GetComponent<UIButton>();
		if (this.button2 != null)
		{
			EventDelegate.Add(component2.onClick, delegate
			{
				if (closeCallBack != null)
				{
					closeCallBack();
				}
			});
		}
		UIButton component3 = this.blackBack.GetComponent<UIButton>();
		if (component3 != null)
		{
			EventDelegate.Add(component3.onClick, delegate
			{
				if (closeCallBack != null)
				{
					closeCallBack();
				}
			});
		}
	}

	private void InitButton()
	{
		this.button2 = UTTools.DeepChildSearch(base.transform, "Button2");
		this.blackBack = UTTools.DeepChildSearch(base.transform, "background");
	}

	private void InitLabel()
	{
		this.number = UTTools.DeepChildSearch(base.transform, "number").GetComponent<UILabel>();
		this.equipname = UTTools.DeepChildSearch(base.transform, "IconName").GetComponent<UILabel>();
		this.equipdesc = UTTools.DeepChildSearch(base.transform, "Describe").GetComponent<UILabel>();
	}

	private void InitSprite()
	{
		this.equipbackground = UTTools.DeepChildSearch(base.transform, "CardIcon").transform;
	}
}
