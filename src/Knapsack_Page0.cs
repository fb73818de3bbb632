/*
 * Drives the backpack page: loads the player's card pack, cards, equipment and game items, builds
 * the view and keeps the controller's lists in step with the view. DoLoading must run first,
 * because it stores the controller that Enter, the refresh methods and the strength handlers all
 * read. Enter then creates the view object under the scene's board and feeds it the loaded lists.
 * The refresh methods replace the controller's lists and re-initialise the view from them. Exit
 * tears the view down after the exit slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Knapsack_Page0 : SPageController {

	private KnapsackController controller;
	private KnapsackView view;
	private GameObject KnapsackGO;

	public Knapsack_Page0(int id) : base(id)
	{
		
	}
	
	public override bool DoLoading (SUIController type, CallBack callback)
	{
		// The as cast yields null when the passed controller is not a KnapsackController. Every
		// later use of controller would then throw.
		controller = type as KnapsackController;
		
		SLoadCounter counter = new GameObject("count").AddComponent<SLoadCounter>();
		// The count must match the four LoadEnd callbacks passed below. The callback runs only
		// once all four fetches have reported, so adding a fetch means raising this number.
		counter.SetCounter(4, callback);
		
		PlayerController.GetInstance().GetPlayerCardPack(counter.LoadEnd);
		PlayerController.GetInstance().GetAllPlayerCards(counter.LoadEnd);
		PlayerController.GetInstance().GetAllPlayerEquips(counter.LoadEnd);
		PlayerController.GetInstance().GetAllPlayerGameItems(counter.LoadEnd);
		
		return true;
	}
	
	public override void Enter (SUIController type)
	{
		GameObject board = GameObject.Find("Knapsack_Board");
		// A GameObject named Knapsack_Board must be in the scene. If it is missing, Find returns
		// null and board.transform throws.
		KnapsackGO = ResourceSystem.AddLoadLocalToParent("KnapsackPage/KnapsackViewtp", typeof(GameObject), board.transform) as GameObject;
		view = KnapsackGO.GetComponent<KnapsackView>();
		view.InitAlllittle();
		
		// The card view receives refreshAllData so it can hand back an edited card. The equipment
		// view receives EquipmentStrength, wrapped as a CallBackWithObj.
		view.InitCSdata(controller.packlist, controller.allCards, refreshAllData);
		view.InitESdata(controller.allEquip, new CallBackWithObj(EquipmentStrength));
		view.InitISdata(controller.allItems);

	}
	
	/// <summary>
	/// Swaps the edited card into allCards at its old position, matched by UserCardID. For example,
	/// a match at index 2 is removed and the new object is inserted back at 2, so the list order
	/// holds. If no card matches, allCards is left as it was. The equipment and item lists are
	/// replaced whole in every case.
	/// </summary>
	public void refreshAllData(SUserCardData card, List<SUserCardEquipData> allEquip, List<SUserGameItemData> allItems)
	{
		// 更新知道当前操作的卡片
		int index = 0;
		foreach (SUserCardData dd in controller.allCards)
		{
			if (dd.UserCardID == card.UserCardID)
			{
				controller.allCards.Remove(dd);
				controller.allCards.Insert(index, card);
				// The break must follow the change, because a List altered during foreach makes
				// the enumerator throw on its next step.
				break;
			}
			index++;
		}
		
		
		
		controller.allEquip = allEquip; // 重新传递过去了
		controller.allItems = allItems;
	
		view.InitCSdata(controller.packlist, controller.allCards, refreshAllData);
		view.InitESdata(controller.allEquip);
		view.InitISdata(controller.allItems);
	}
	public void refreshAllData1(List<SUserCardData> allcards, List<SUserCardEquipData> allEquip, List<SUserGameItemData> allItems)
	{
		// Returns without effect if called before DoLoading has set controller or before Enter has
		// built the view.
		if(controller == null || view == null)
			return;
		
		controller.allCards = allcards;
		controller.allEquip = allEquip; // 重新传递过去了
		controller.allItems = allItems;
	
		view.InitCSdata(controller.packlist, controller.allCards, refreshAllData);
		view.InitESdata(controller.allEquip);
		view.InitISdata(controller.allItems);
	}

	
	IEnumerator doselfEnterAnimation()
	{
		if(view != null)
		{
			view.transform.localPosition = new Vector3(0f, -1000f, 0f);
			yield return null;
			yield return null;
			TweenPosition tp = TweenPosition.Begin(view.gameObject, 0.3f, Vector3.zero);
		}
	}
	
	public override void DoEnterAnimation (SUIController type, CallBack callback)
	{
		// The callback fires before the tween starts, so the page transition goes on without
		// waiting for the 0.3 s slide.
		callback.Invoke();
		if(view != null)
		{
			// The view starts 1000 units below its place and slides up to the origin over 0.3 s.
			view.transform.localPosition = new Vector3(0f, -1000f, 0f);
			TweenPosition tp = TweenPosition.Begin(view.gameObject, 0.3f, Vector3.zero);
			tp.baseFrameRate = 30;
		}
	}
	
	public override void DoExitAnimation (SUIController type, CallBack callback)
	{
		Debug.Log(GetType().ToString() + "DoExitAnimation");
		if(view != null)
		{
			// The view slides back down, and callback runs only from onFinished once the tween
			// ends. Without a view, callback runs at once instead.
			TweenPosition tp = TweenPosition.Begin(view.gameObject, 0.3f, new Vector3(0f, -1000f, 0f));
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add (new EventDelegate(() => {
				if(callback != null)
					callback.Invoke();
			} )); 
			tp.onFinished = list;
		}
		else
		{
			callback.Invoke();
		}
	}
	
	public override void Exit (SUIController type)
	{
		Debug.Log("Exit:" + GetType().ToString());
		
		view = null;
		Object.Destroy(view);
		
		// Unity destroys objects at the end of the frame. Unparenting first takes the view out of
		// the board's hierarchy straight away.
		KnapsackGO.transform.parent = null;
		Object.Destroy(KnapsackGO);
		KnapsackGO = null;
	}
	// ------------------------------------------------------
	// 卡牌强化
	// ------------------------------------------------------
	public void CardStrength(object obj)
	{
		SUserCardData card = obj as SUserCardData;
		Debug.Log ("卡牌强化 " + card.CardID);
		controller.GoToCardStrength(card.UserCardID);
	}
	public void SummonStrength(object obj)
	{
		SUserSummonData card = obj as SUserSummonData;
		controller.GoToSummonStrength(card.UserSummonID);
		Debug.Log("召唤兽强化");
	}
	
	public void EquipmentStrength(object obj)
	{
		SUserCardEquipData card = obj as SUserCardEquipData;
		controller.GoToEquipmentStrength(card.UserEquipmentID);
		Debug.Log("装备强化");
	}
	
	
	
	public void SkillStrength(object obj)
	{
		SUserSummonSkillData card = obj as SUserSummonSkillData;
		controller.GoToSkillStrength(card.UserSummonSkillID);
		Debug.Log("技能强化");
	}
}
