/*
 * Builds the card-pack team page from two prefabs loaded under this object, an upper pack view and
 * a lower card view, and passes refresh, lookup and teardown calls on to them. Init must run
 * before the other methods, since it assigns upView and downView from the loaded prefabs. Exit
 * shuts both views down and then destroys this page.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamPageView0 : MonoBehaviour
{
	private TeamPageController0 controller;

	private SCardPackData cardPackData;

	public CardPackUpView upView;
	public CardPackDownView downView;
	
	private bool _tutorialMode = false;
	public bool tutorialMode {
		get{
			return this._tutorialMode;
		}
		// Setting true locks both panels; setting false only clears the flag and does not unlock
		// them.
		set{
			if(value){
				this.upView.LockPanel();
				this.downView.LockPanel();
			}
			this._tutorialMode = value;
		}
	}

	public void Init (
		TeamPageController0 ctrl,
		List<SCardPackData> cardPackList,
		SCardPackData cardPack,
		List<SUserCardData> cardList,
		List<SUserNPCSkillData> skillList
	)
	{
		this.controller = ctrl;
		
		this.cardPackData = cardPack;

		GameObject upViewObj = ResourceSystem.AddLoadLocalToParent ("Team/CardPackUptp", typeof(GameObject),this.transform);
		this.upView = upViewObj.GetComponent<CardPackUpView> ();

		// When the pack label changes in the upper view, the view calls the controller's
		// CardPackLabelChange.
		upView.Init (cardPackList, cardPack, new CallBackWithObj(controller.CardPackLabelChange));

		GameObject downViewObj = ResourceSystem.AddLoadLocalToParent ("Team/CardPackDowntp", typeof(GameObject),this.transform);
		this.downView = downViewObj.GetComponent<CardPackDownView> ();

		downView.UpdateData(cardPack, cardList);

		ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
	}

	public void Enter ()
	{
		upView.ActivateButtons ();
	}

	public Transform GetFirstCardUp ()
	{
		return upView.GetFirstCardTransform ();
	}

	public Transform GetHighStarCardBelow ()
	{
		return downView.GetMaxStarCardTransform ();
	}

	public void RefreshUp (SCardPackData cardPack)
	{
		upView.Refresh (cardPack);
	}

	public void RefreshDown (SCardPackData cardPack, List<SUserCardData> cardList)
	{
		downView.UpdateData (cardPack, cardList);
	}

	public void Exit ()
	{

		upView.Exit ();
		downView.Exit ();

		GameObject.Destroy (base.gameObject);
	}
	
	public void DisableAllButtons(){
		// GetComponentsInChildren is called here without includeInactive, so inactive children are
		// skipped and their buttons and toggles keep their handlers.
		UIButton[] tran = this.gameObject.GetComponentsInChildren<UIButton>();
		for(int i = 0 ; i < tran.Length ; i++){
			tran[i].onClick=null;	
		}
		UIToggle[] toggle = this.gameObject.GetComponentsInChildren<UIToggle>();
		for(int i = 0 ; i < toggle.Length ; i++){
			toggle[i].onChange=null;	
		}
		
	}
}
