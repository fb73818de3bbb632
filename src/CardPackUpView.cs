/*
 * Shows one card pack as a row of pack-selection toggles, a fixed grid of ten card slots and a
 * skill slot. Init clears the old toggles and slots, then builds new ones and the skill slot from
 * the chosen pack. ActivateButtons must follow Init to attach toggle handlers that report the
 * chosen pack ID through onSwitchLabel. Refresh reuses the slots Init built, keyed by index in
 * cardGODic, to redraw a changed pack in place. Each slot is a filled card that opens an info
 * panel, an empty open slot, or a locked slot showing its unlock level, and the static
 * lastGridCount records which open slots have played their unlock animation.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CardPackUpView : MonoBehaviour
{
	public GameObject cardTemplate;
	public Transform cardParent;
	public GameObject skillObject;
	public GameObject[] toggleObjects;
	/// <summary>
	/// Receives the pack ID of the toggle the player switches to. Init stores it, and it is read
	/// only when a toggle changes.
	/// </summary>
	private CallBackWithObj onSwitchLabel;

	private SCardPackData cardPack;
	/// <summary>
	/// Maps toggle index to pack ID, in the order of the list passed to Init. It is null until Init
	/// runs, which ActivateButtons checks.
	/// </summary>
	private Dictionary<int, int> packIDDic;
	/// <summary>
	/// The fixed number of slots that are built and refreshed, whatever the player's limit.
	/// </summary>
	private int cardCountTotal = 10;
	/// <summary>
	/// The player's slot limit, read in Init; slots at or past it are drawn locked. Refresh reuses
	/// this value without reading it again.
	/// </summary>
	private int cardCountLimit;
	/// <summary>
	/// Slot objects keyed by slot index 0 to 9; Refresh and GetFirstCardTransform read from it.
	/// </summary>
	private Dictionary<int, GameObject> cardGODic;
	
	public void Init(List<SCardPackData> cardPackList, SCardPackData cardPack, CallBackWithObj onSwitchLabel)
	{
		// A null pack leaves everything unchanged, including old slots and toggles.
		if(cardPack == null) return;

		this.cardPack = cardPack;
		this.onSwitchLabel = onSwitchLabel;

		// Clear must run before the arrange steps, or it would destroy the new slots. It also
		// strips the toggle handlers before any toggle value is set.
		Clear();

		cardCountLimit = PlayerController.GetInstance().GetSplayer().GetPackLimitNum();
		// Lowers the shared animation mark when the limit shrinks. For example, limit 6 sets
		// lastGridCount to 6; if a later Init reads limit 7, slot 6 animates and the mark becomes
		// 7.
		if(cardCountLimit < lastGridCount)
		{
			lastGridCount = cardCountLimit;
		}
		
		List<int> packIDs = new List<int>();
		foreach(SCardPackData data in cardPackList)
		{
			packIDs.Add(data.PackID);
		}

		ArrangeLabels(packIDs, cardPack.PackID);
		ArrangeCards(cardPack);
		ArrangeSkill(cardPack);
	}

	/// <summary>
	/// Handlers are attached only here, after Init has set every toggle value, so those settings do
	/// not call onSwitchLabel. Toggles with no mapped pack get no handler.
	/// </summary>
	public void ActivateButtons()
	{
		if(packIDDic == null) return;

		int count = toggleObjects.Length;
		TeamPageController0 pageController = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
		for(int i = 0; i < count; i++)
		{
			if(packIDDic.ContainsKey(i))
			{
				GameObject obj = toggleObjects[i];
				
				UIToggle toggle = obj.GetComponent<UIToggle>();
				int id = packIDDic[i];
				// Each delegate gets its own string copy of the pack ID, made inside the loop.
				string idStr = id.ToString();
				List<EventDelegate> onChangeDelegate = new List<EventDelegate>();
				onChangeDelegate.Add(new EventDelegate(delegate() {
					// onChange also fires when a toggle turns off; only a toggle turning on
					// reports its pack.
					if(toggle.value && onSwitchLabel != null)
					{
						int packID = int.Parse(idStr);
						onSwitchLabel(packID);
					}
				}));
				toggle.onChange = onChangeDelegate;
			}
		}
	}

	private void Clear()
	{
		int count = toggleObjects.Length;
		for(int i = 0; i < count; i++)
		{
			GameObject toggleObj = toggleObjects[i];
			toggleObj.SetActive(false);
			
			UIToggle toggle = toggleObj.GetComponent<UIToggle>();
			toggle.onChange = null;
		}
		// Acts as a default; ArrangeLabels then turns on the toggle whose pack matches the chosen
		// one, if any.
		if(count > 0) // Set first toggle as a value as default
		{
			toggleObjects[0].GetComponent<UIToggle>().value = true;
		}

		int childCount = cardParent.childCount;
		// The children are collected first because detaching them during the loop would shift
		// cardParent's child indexes.
		List<GameObject> childrenObjectList = new List<GameObject>();
		for(int i = 0; i < childCount; i++)
		{
			Transform childT = cardParent.GetChild(i);
			childrenObjectList.Add(childT.gameObject);
		}
		for ( int i = childrenObjectList.Count - 1 ;i >= 0; i--)
		{
			childrenObjectList[i].SetActive(false);
			// Destroy takes effect only at the end of the frame, so each child is hidden and
			// detached now. This leaves the new slots as the grid's only children.
			childrenObjectList[i].transform.parent = null;
			GameObject.Destroy(childrenObjectList[i]);
			childrenObjectList[i] = null;
		}
	}

	/// <summary>
	/// There must be no more pack IDs than toggleObjects, and toggle i stands for packIDs[i].
	/// </summary>
	private void ArrangeLabels(List<int> packIDs, int defaultID)
	{
		packIDDic = new Dictionary<int, int>();
		
		int count = packIDs.Count;
		for(int i = 0; i < count; i++)
		{
			GameObject toggleObj = toggleObjects[i];
			packIDDic.Add(i, packIDs[i]);
			toggleObj.SetActive(true);

			if(defaultID == packIDs[i])
			{
				toggleObj.GetComponent<UIToggle>().value = true;
			}
		}
	}

	private void ArrangeCards(SCardPackData pack)
	{
		// The dictionary is recreated each time. A pack with no cards returns before any slot is
		// built, which leaves it empty.
		cardGODic = new Dictionary<int, GameObject>();
		
		if(pack.UserCardDataList == null || pack.UserCardDataList.Count == 0)
		{
			return;
		}
		
		List<SUserCardData> cardList = pack.UserCardDataList;
		int cardCounts = cardList.Count;

		TeamController controller = ControllerManager.GetInstance().GetCurrentUIController() as TeamController;
		TeamPageController0 pageController = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
		// The player's full card list. Click handlers look cards up here by UserCardID, so the
		// info panel gets the player's entry for that card.
		List<SUserCardData> newCardList = PlayerController.GetInstance().GetSplayer().GetPlayerUserCards();
		for(int i = 0; i < cardCountTotal; i++)
		{
			var obj = UnityEngine.Object.Instantiate(cardTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			obj.SetActive(true);
			obj.name = i + "_card";
			
			Transform t = obj.transform;
			// Setting the parent keeps world scale, so localScale is reset to one under the grid.
			t.parent = cardParent;
			t.localScale = Vector3.one;
			
			cardGODic.Add(i, obj);

			// Unlock condition - card lv
			int needUserLv = 10;
			// The green threshold is the user's level but never below 10. At user level 25, a
			// level-25 card is green and a level-24 card is white; at user level 7 the threshold
			// stays 10.
			int userLv = PlayerController.GetInstance().GetSplayer().GetUserLevel();
			if(userLv > needUserLv)
			{
				needUserLv = userLv;
			}

			// The slot kind depends on the index: below the pack's card count it is a filled card,
			// below the player's limit an empty open slot, and otherwise locked.
			if(i < cardCounts)
			{
				SUserCardData card = cardList[i];
				SNewCardDefaultData defCard = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);

				GameObject cardIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 17, t);
				cardIcon.name = "IconDataObject";
				// The icon's collider is off so touches reach the slot's own UIButton, which holds
				// the click handler.
				cardIcon.collider.enabled = false;
				ItemIconViewLogic iconLogic = cardIcon.GetComponent<ItemIconViewLogic>();
				iconLogic.installUserCard(card);

				UILabel levelLabel = cardIcon.transform.FindChild("Level").GetComponent<UILabel>();
				
				if(card.Level >= needUserLv)
				{
					levelLabel.color = Color.green;
				}
				else
				{
					levelLabel.color = Color.white;
				}

				UIButton button = obj.GetComponent<UIButton>();
				List<EventDelegate> evList = new List<EventDelegate>();
				evList.Add(new EventDelegate(delegate() {
					// The search runs at click time, and if no card matches the UserCardID,
					// nothing opens.
					int cardID = card.UserCardID;
					foreach(SUserCardData c in newCardList)
					{
						if(c.UserCardID == card.UserCardID)
						{
							CardInfoView cardView = CardInfoView.ShowCardInfoInTeamPage(c, controller.allEquips, true, this.transform.parent, 30);
							pageController.currentCardView = cardView;

							cardView.SetEvents(delegate() { // Upgrade
								pageController.UpgradeCard(c, null);
							}, delegate() { // Switch
								pageController.CardSwitch(c, null);
							}, delegate() { // Strength
								pageController.CardStrength(c);
							}, delegate(object obj2) { // Skill Upgrade
								pageController.UpgradeSkill(c, obj2, null);
							});
							break;
						}
					}
				}));
				button.onClick = evList;
				obj.GetComponent<UIButtonScale>().enabled = true;

				t.FindChild("Add").gameObject.SetActive(false);
				t.Find("RedPoint").gameObject.SetActive(UTTools.CardHasNotice(card, controller.allEquips));
			}
			else if(i < cardCountLimit)
			{
				t.FindChild("HeadIcon").gameObject.SetActive(false);
				t.FindChild("Race").gameObject.SetActive(false);
				t.FindChild("Add").gameObject.SetActive(true);
				t.Find("RedPoint").gameObject.SetActive(false);

				UISprite sprite = obj.GetComponent<UISprite>();
				sprite.spriteName = "back0";

				// An open slot at or past the shared mark plays the unlock animation once, then
				// the mark moves past it. It does not replay on later Inits unless the limit
				// drops.
				if(i >= lastGridCount)
				{
					GameObject lockAnimationObj = t.FindChild("LockAnimation").gameObject;
					
					lockAnimationObj.SetActive(true);
					lockAnimationObj.animation.Play();
					lastGridCount = i + 1;
				}
				
				obj.GetComponent<UIButtonScale>().enabled = false;
			}
			else
			{
				t.FindChild("HeadIcon").gameObject.SetActive(false);
				t.FindChild("Race").gameObject.SetActive(false);
				t.FindChild("Add").gameObject.SetActive(false);
				t.Find("RedPoint").gameObject.SetActive(false);
				t.FindChild("Lock").gameObject.SetActive(true);
				Transform lockLabelTransform = t.FindChild("UnlockLabel");
				lockLabelTransform.gameObject.SetActive(true);

				// Slot numbers passed to CardPackLimit are 1-based, so slot index 7 asks for slot
				// 8's level.
				int unlockLevel = CardPackLimit.GetUnlockLevel(i + 1);
				lockLabelTransform.GetComponent<UILabel>().text = string.Format(ConfigStrings.LEVEL_UNLOCK, unlockLevel);

				UISprite sprite = obj.GetComponent<UISprite>();
				sprite.spriteName = "back0";
				
				obj.GetComponent<UIButtonScale>().enabled = false;
			}
		}
		
		// Lays out the ten new children under the grid.
		cardParent.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Static, so every instance shares the mark and it outlives this view. It starts at 10, equal
	/// to cardCountTotal, so no slot animates until an Init has lowered it.
	/// </summary>
	private static int lastGridCount = 10;

	public void ArrangeSkill(SCardPackData pack)
	{
		SUserNPCSkillData skillData = pack.userSkillData;
		// A null skill draws an empty slot, but the button is still wired below and opens the
		// window with null data.
		if(skillData != null)
		{
			GameObject sHeadIcon = skillObject.transform.FindChild("HeadIcon").gameObject;
			sHeadIcon.SetActive(true);
			
			// Set icon
			SDefaultNPCSkillData defSkill = DefaultDataManager.Instance.GetDefaultNPCSkill(skillData.npcSkillid);
			UISprite icon = sHeadIcon.GetComponent<UISprite>();
			
			UIAtlas atlas = DefaultDataManager.Instance.GetSummonLongIconAtlas(defSkill.summonID);
			// Without an atlas for the summon, the icon keeps its previous sprite.
			if(atlas != null)
			{
				icon.atlas = atlas;
				icon.spriteName = defSkill.summonID.ToString();
			}
			
			UISprite sSprite = skillObject.GetComponent<UISprite>();
			sSprite.spriteName = "back1";
			
			UILabel label = skillObject.transform.FindChild("LevelLabel").GetComponent<UILabel>();
			label.gameObject.SetActive(true);
			label.text = "Lv." + skillData.level;
		}
		else
		{
			skillObject.transform.FindChild("HeadIcon").gameObject.SetActive(false);
			skillObject.transform.FindChild("LevelLabel").gameObject.SetActive(false);
			
			UISprite sSprite = skillObject.GetComponent<UISprite>();
			sSprite.spriteName = "back0";
		}

		// Add button delegate
		UIButton sButton = skillObject.GetComponent<UIButton>();
		List<EventDelegate> sEvList = new List<EventDelegate>();
		sEvList.Add(new EventDelegate(delegate() {
			// The controllers are looked up when the button is clicked, not when it is wired.
			TeamController controller = ControllerManager.GetInstance().GetCurrentUIController() as TeamController;
			TeamPageController0 pageController = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
			
			GameObject objWindow = ResourceSystem.AddLoadLocalToParent("Team/SkillWindow",
			                             typeof(GameObject), transform) as GameObject;
			
			TeamSkillWindowView window = objWindow.GetComponent<TeamSkillWindowView>();
			window.RefreshWithData(skillData, controller.allSkills, pageController.NPCSkillSwitch);
		}));
		sButton.onClick = sEvList;
	}

	/// <summary>
	/// Redraws the existing slots in place, so Init must have built all ten in cardGODic. It reuses
	/// the limit from the last Init, and no unlock animation plays here.
	/// </summary>
	public void Refresh(SCardPackData cardPack)
	{
		// ArrangeCards
		List<SUserCardData> cardList = cardPack.UserCardDataList;
		int cardCounts = cardList.Count;
		
		TeamController controller = ControllerManager.GetInstance().GetCurrentUIController() as TeamController;
		TeamPageController0 pageController = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
		List<SUserCardData> newCardList = PlayerController.GetInstance().GetSplayer().GetPlayerUserCards();
		for(int i = 0; i < cardCountTotal; i++)
		{
			GameObject cardObj = cardGODic[i];
			Transform t = cardObj.transform;
			
			// Unlock condition - card lv
			int needUserLv = 10;
			int userLv = PlayerController.GetInstance().GetSplayer().GetUserLevel();
			if(userLv > needUserLv)
			{
				needUserLv = userLv;
			}
			
			if(i < cardCounts)
			{
				SUserCardData card = cardList[i];
				SNewCardDefaultData defCard = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);
				
				// The old icon is found before the new one is made, because the new icon takes the
				// same name. The old one is destroyed afterwards.
				Transform iconDataObjectOld = t.FindChild("IconDataObject");
				GameObject cardIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 17, t);
				cardIcon.name = "IconDataObject";
				cardIcon.collider.enabled = false;
				ItemIconViewLogic iconLogic = cardIcon.GetComponent<ItemIconViewLogic>();
				iconLogic.installUserCard(card);
				UILabel levelLabel = cardIcon.transform.FindChild("Level").GetComponent<UILabel>();
				
				if(card.Level >= needUserLv)
				{
					levelLabel.color = Color.green;
				}
				else
				{
					levelLabel.color = Color.white;
				}

				if(iconDataObjectOld != null)
				{
					GameObject.Destroy(iconDataObjectOld.gameObject);
				}
				
				UIButton button = cardObj.GetComponent<UIButton>();
				List<EventDelegate> evList = new List<EventDelegate>();
				evList.Add(new EventDelegate(delegate() {
					int cardID = card.UserCardID;
					foreach(SUserCardData c in newCardList)
					{
						if(c.UserCardID == card.UserCardID)
						{
							CardInfoView cardView = CardInfoView.ShowCardInfoInTeamPage(c, controller.allEquips, true, this.transform.parent, 30);
							pageController.currentCardView = cardView;
							
							cardView.SetEvents(delegate() { // Upgrade
								pageController.UpgradeCard(c, null);
							}, delegate() { // Switch
								pageController.CardSwitch(c, null);
							}, delegate() { // Strength
								pageController.CardStrength(c);
							}, delegate(object obj2) { // Skill Upgrade
								pageController.UpgradeSkill(c, obj2, null);
							});
							break;
						}
					}
				}));
				button.onClick = evList;
				cardObj.GetComponent<UIButtonScale>().enabled = true;
				// A slot that was empty or locked had its HeadIcon, Race and background changed,
				// so they are restored from the template's settings.
				t.FindChild("HeadIcon").gameObject.SetActive(cardTemplate.transform.FindChild("HeadIcon").gameObject.activeSelf);
				t.FindChild("Race").gameObject.SetActive(cardTemplate.transform.FindChild("Race").gameObject.activeSelf);
				cardObj.GetComponent<UISprite>().spriteName = cardTemplate.GetComponent<UISprite>().spriteName;
				
				t.FindChild("Add").gameObject.SetActive(false);
				t.Find("RedPoint").gameObject.SetActive(UTTools.CardHasNotice(card, controller.allEquips));
			}
			else if(i < cardCountLimit)
			{
				t.FindChild("HeadIcon").gameObject.SetActive(false);
				t.FindChild("Race").gameObject.SetActive(false);
				t.FindChild("Add").gameObject.SetActive(true);
				t.Find("RedPoint").gameObject.SetActive(false);
				
				Transform iconDataObjectOld = t.FindChild("IconDataObject");
				if(iconDataObjectOld != null)
				{
					GameObject.Destroy(iconDataObjectOld.gameObject);
				}

				UIButton button = cardObj.GetComponent<UIButton>();
				// Removes the previous card's handler so the empty slot no longer opens that card.
				button.onClick = null;
				UISprite sprite = cardObj.GetComponent<UISprite>();
				sprite.spriteName = "back0";
				
				cardObj.GetComponent<UIButtonScale>().enabled = false;
			}
			else
			{
				t.FindChild("HeadIcon").gameObject.SetActive(false);
				t.FindChild("Race").gameObject.SetActive(false);
				t.FindChild("Add").gameObject.SetActive(false);
				t.Find("RedPoint").gameObject.SetActive(false);
				t.FindChild("Lock").gameObject.SetActive(true);
				Transform lockLabelTransform = t.FindChild("UnlockLabel");
				lockLabelTransform.gameObject.SetActive(true);
				
				int unlockLevel = CardPackLimit.GetUnlockLevel(i + 1);
				lockLabelTransform.GetComponent<UILabel>().text = string.Format(ConfigStrings.LEVEL_UNLOCK, unlockLevel);
				
				UISprite sprite = cardObj.GetComponent<UISprite>();
				sprite.spriteName = "back0";
				
				cardObj.GetComponent<UIButtonScale>().enabled = false;
			}
		}

		// Refresh skillStuff
		ArrangeSkill(cardPack);
	}

	public void ChangeCardPack(int packID)
	{
	}

	/// <summary>
	/// Picks a slot whenever it lies further left or higher than the current pick, so the result
	/// depends on the dictionary's order. An empty dictionary gives null.
	/// </summary>
	public Transform GetFirstCardTransform()
	{
		Transform firstCard = null;

		foreach(GameObject cardObj in cardGODic.Values)
		{
			if(firstCard == null 
			   || cardObj.transform.localPosition.x < firstCard.localPosition.x
			   || cardObj.transform.localPosition.y > firstCard.localPosition.y)
			{
				firstCard = cardObj.transform;
			}
		}

		return firstCard;
	}

	public void LockPanel()
	{
		// Disables only the first scroll view found.
		GetComponentInChildren<UIScrollView>().enabled = false;
	}

	public void Exit()
	{
		GameObject.Destroy(gameObject);
	}
}
