/*
 * Feeds a UIList with the user's cards, marking each as already in the stored card pack or not and
 * as at its level cap or not. It then pads the list with empty entries and sets scrolling by card
 * count. UpdateCards stores the pack before calling SetNewOrder, because SetNewOrder reads
 * storedPack to build the set of cards already in the pack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamCardList : MonoBehaviour
{
	public UIList list;
	public UIListGrid grid;
	public GameObject firstIcon;	// 要指引的第一个icon
	private SCardPackData storedPack;

	private void InitGrid ()
	{
	}

	public void UpdateCards (
		SCardPackData cardPack,
		List<SUserCardData> cardList,
		CallBackWithObj onCardIconClicked)
	{
		InitGrid ();
		storedPack = cardPack;

		// 获取现有的cardPack，以便判断哪些卡是已经在编队中的
		SetNewOrder (cardList);

		List<CallBackWithObj> cbs = new List<CallBackWithObj> ();
		cbs.Add (onCardIconClicked);
		// The click callback becomes the list's only render-selected handler, replacing any
		// earlier list.
		list.onRenderSelected = cbs;
	}

	public void SetNewOrder (List<SUserCardData> cardList)
	{
		// 获取现有的cardPack，以便判断哪些卡是已经在编队中的
		List<int> oldCards = new List<int> ();	// 已经在卡组里的卡的userCardID
		List<SUserCardData> cardIDs = storedPack.UserCardDataList;
		foreach (SUserCardData cardID in cardIDs) {
			oldCards.Add (cardID.UserCardID);
		}

		List<System.Object> data = new List<System.Object> ();
		foreach (var card in cardList) {
		
			var cardWithInfo = new CardDataWithMoreInfo ();
			cardWithInfo.cardD = card;
			cardWithInfo.isInCardGroup = oldCards.Contains (card.UserCardID);
			// isMaxLevel决定 强化按键是否可用
			int tmpMax = 10;
			int userLevel = PlayerController.GetInstance ().GetSplayer ().GetUserLevel ();
			if (userLevel > tmpMax) {
				tmpMax = userLevel;
			}

			if (card.Level >= tmpMax) {
				cardWithInfo.isMaxLevel = true;
			} else {
				cardWithInfo.isMaxLevel = false;
			}

			data.Add (cardWithInfo);
		}

		//卡牌太少的话，上下滑动关闭
		int knum = cardList.Count;
		// Ten or fewer cards disable vertical scrolling and hide the scroll bar.
		if (knum < 11) {
			list.movement = UIScrollView.Movement.Custom;
			list.customMovement = Vector2.zero;
			list.verticalScrollBar.enabled = false;
			list.verticalScrollBar.gameObject.SetActive(false);
		} else {
			list.movement = UIScrollView.Movement.Vertical;
			list.verticalScrollBar.enabled = true;
			list.verticalScrollBar.gameObject.SetActive(true);
		}
		//补齐位置，至少15个，且为5的倍数
		int needNum = 0;
		if (knum < 15) {
			needNum = 15 - knum;
		} else {
			// For example, 7 cards get 8 blanks to make 15, 17 cards get 3 to make 20, and 20
			// cards get none.
			needNum = (5 - knum % 5) % 5;
		}

		for (int i = 0; i < needNum; i++) {
			var empty = new CardDataWithMoreInfo ();
			empty.isInCardGroup = false;
			data.Add (empty);
		}
		list.data = data;
		list.refresh ();
	}
}
