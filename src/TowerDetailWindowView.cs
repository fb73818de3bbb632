/*
 * Fills a tower detail window from progress data and wires its buttons to the caller's callbacks.
 * RefreshWithData calls Init first, which finds child widgets by name and sets the back button to
 * destroy the window. It then rebuilds the three loot icons, sets the labels and decides whether
 * the reset button is live.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerDetailWindowView : MonoBehaviour
{
	UILabel towerNameLabel;
	UIButton enterButton;
	UIButton sweepButton;
	Transform gridT;

	void Init()
	{
		towerNameLabel = UTTools.DeepChildSearch(transform, "TowerName").GetComponent<UILabel>();
		enterButton = UTTools.DeepChildSearch(transform, "BattleButton").GetComponent<UIButton>();
		sweepButton = UTTools.DeepChildSearch(transform, "SweepButton").GetComponent<UIButton>();
		gridT = UTTools.DeepChildSearch(transform, "LootGrid");
		UIButton btn = UTTools.DeepChildSearch(transform, "BackButton").GetComponent<UIButton>();

		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(new EventDelegate(() =>
			{
				if (gameObject != null)
				{
					Destroy(gameObject);
				}
			}));
		btn.onClick = list;
	}

	public void RefreshWithData(TowerProgressData tower, CallBack onEnterClick, CallBack onResetClick)
	{
		Init();
		towerNameLabel.text = tower.towerName;
		// Walks backwards so removing children does not shift the indices still to visit;
		// detaching first takes each icon out of the grid now, since Destroy only takes effect at
		// the end of the frame.
		for (int i = gridT.childCount - 1; i >= 0; i--)
		{
			Transform child = gridT.GetChild(i);
			if (child.name.StartsWith("icon_"))
			{
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
		for (int i = 1; i <= 3; i++)
		{
			GameObject instance = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size76, 10, gridT);
			instance.name = "icon_" + i;
			ItemIconViewLogic itemLogic = instance.GetComponent<ItemIconViewLogic>();
			itemLogic.installEquipmentDefaultData(i);
		}

		UIGrid grid = gridT.GetComponent<UIGrid>();
		grid.Reposition();

		List<EventDelegate> list1 = new List<EventDelegate>();
		list1.Add(new EventDelegate(() =>
			{
				if (onEnterClick != null)
				{
					onEnterClick();
				}
			}));
		enterButton.onClick = list1;

		// While isNewProgress is set, meaning no floor has a non-empty npc_pass, the button is
		// greyed and its click list is left as it was.
		if (tower.isNewProgress)
		{
			SetResetButtonGray();
		}
		else
		{
			List<EventDelegate> list2 = new List<EventDelegate>();
			list2.Add(new EventDelegate(() =>
				{
					if (onResetClick != null)
					{
						onResetClick();
					}
				}));
			sweepButton.onClick = list2;
		}

		UILabel descLabel = UTTools.DeepChildSearch(transform, "DescLabel").GetComponent<UILabel>();
		descLabel.text = tower.description;
	}

	public void SetResetButtonGray()
	{
		sweepButton.collider.enabled = false;
		sweepButton.GetComponent<UISprite>().spriteName = "graybutton";
	}
}
