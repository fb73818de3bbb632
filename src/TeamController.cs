/*
 * Drives the team and card-pack screen, which has the single page 14. Enter opens the page named
 * by a pending UI command, or the default page when there is none. The public card, skill, pack
 * and equipment lists are caches filled by OnNetUpdate according to the exact runtime type of each
 * payload. The HTTP methods send pack, skill and equipment changes, then patch the caches and the
 * player's data, and recompute the bottom Team red tip through IsRedPointShow. Several requests
 * start the loading overlay and end it in their response handlers. UpdateSingleCard expects
 * cardPackList, cardPack and allCards to be filled already.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class TeamController : SUIController {

	Transform anchorTransform;
	/// <summary>
	/// The pack currently being edited. It is set from the player's current pack in OnNetUpdate and
	/// from the chosen pack in SetDefaultCardPack.
	/// </summary>
	public SCardPackData cardPack;
	public List<SCardPackData> cardPackList;
	public List<SUserCardData> allCards;
	public List<SUserNPCSkillData> allSkills;
	public List<SUserCardEquipData> allEquips;
	public TeamPageController0 page;
	/// <summary>
	/// A one-shot hook. OnNetUpdate ends the loading overlay and invokes it, then clears it.
	/// </summary>
	private CallBack onUpdateFinish;

	public TeamController (int id, int pageid) : base(id, pageid)
	{
	}
	
	public override void InitPageControllers()
	{
		// Keeps a typed reference to the page as well as registering it.
		TeamPageController0 p0 = new TeamPageController0 (14);
		this.page = p0;
		RegistPageController (p0);
	}
	
	public override void Enter(ControllerManager cm)
	{
		Debug.Log ("Enter TeamController");
		anchorTransform = Camera.main.transform.FindChild ("Anchor");
		
		// The target page comes from the pending UI command when one exists, and from the default
		// page otherwise.
		int pageID = GetDefaultPageID ();
		SUICommand command = cm.PeekUICommand ();
		if (command != null) {
			pageID = command.GetTargetPageID();
		}
		this.ChangeToPage (pageID);
	}
	
	public override void Exit(ControllerManager cm)
	{
		base.Exit(cm);
	}
	
	/// <summary>
	/// Matches payloads with GetType() ==, so only the exact list types listed here are recognised
	/// and subclasses fall through. A null payload throws at GetType. A card-pack list also
	/// re-reads the current pack from the player.
	/// </summary>
	public override void OnNetUpdate (object data)
	{
		if (data.GetType () == typeof(List<SCardPackData>)) {
			this.cardPackList = data as List<SCardPackData>;
			this.cardPack = PlayerController.GetInstance ().GetSplayer ().GetCurrentCardPack ();
		}
		
		if (data.GetType () == typeof(List<SUserCardData>)) {
			this.allCards = data as List<SUserCardData>;
		}
		
		if (data.GetType () == typeof(List<SUserNPCSkillData>)) {
			this.allSkills = data as List<SUserNPCSkillData>;
		}
		
		if (data.GetType () == typeof(List<SUserCardEquipData>)) {
			this.allEquips = data as List<SUserCardEquipData>;
		}
		
		if (data.GetType () == typeof(ItemTipMsg)) {
			ItemTipMsg msg = (ItemTipMsg)data;
			// Card and equipment tips, and refresh tips, recompute the Team red tip on the bottom
			// menu.
			switch (msg.tipType) {
			case MsgTipType.ITT_UserCard:
			case MsgTipType.ITT_Equip:
				ControllerManager.GetInstance ().GetCoreMenuController ().UpdateBottomRedTip (EnumMainButton.EMB_Team, IsRedPointShow ());
				if (this == ControllerManager.GetInstance ().GetCurrentUIController ()) {
						
				}
				break;
			case MsgTipType.ITT_Refresh:
				ControllerManager.GetInstance ().GetCoreMenuController ().UpdateBottomRedTip (EnumMainButton.EMB_Team, IsRedPointShow ());
				break;
			}
		}

		// Runs after any payload type, matched or not. The hook is cleared afterwards, so it fires
		// once.
		if (onUpdateFinish != null) {
			GetPageLoading().EndUILoding();
			onUpdateFinish();
		}

		onUpdateFinish = null;
	}

	/// <summary>
	/// Acts as a toggle on the current pack. A card already in the pack is left out of the id list,
	/// and any other card is appended. For a pack of 11,12,13, switching 12 sends "11_13" and
	/// switching 14 sends "11_12_13_14". The current NPC skill id is resent unchanged.
	/// </summary>
	public void SwitchCard (SUserCardData cardData, CallBack callback)
	{
		int switchCardID = cardData.UserCardID;
		bool found = false;
		List<string> cardIDs = new List<string>();
		List<SUserCardData> cardList = cardPack.UserCardDataList;
		foreach (SUserCardData card in cardList) {
			int id = card.UserCardID;
			if(id == switchCardID)
				found = true;
			else
				cardIDs.Add (id.ToString ());
		}

		if (!found) cardIDs.Add (switchCardID.ToString ());
		string cards = string.Join ("_", cardIDs.ToArray ());
		WWWForm form = new WWWForm ();
		form.AddField ("packid", cardPack.PackID);
		form.AddField ("cards", cards);
		form.AddField ("npcskillid", cardPack.userSkillData.userNPCSkillid);
		GetPageLoading().StartUILoading ();
		HttpClient.GetInstance ().Request (ConfigStrings.SET_CARDPACK, form, delegate(Response res) {
			if(res.wwwError == null)
			{
				JsonData rec = res.DetailData;
				if(rec != null)
				{
					// packID is parsed from the reply, which throws if "packid" is missing or not
					// numeric.
					int packID = int.Parse(rec["packid"].ToString());
					// The local dictionary is then brought in line with what was sent: removing
					// the card when it was present, adding it otherwise. Dictionary.Add throws if
					// that id is already a key.
					if(found)
					{
						foreach (SUserCardData card in cardList) {
							if(cardData.UserCardID == card.UserCardID)
							{
								cardPack.userCardDataDic.Remove(cardData.UserCardID);
								break;
							}
						}
					}
					else
					{
						cardPack.userCardDataDic.Add(
						                             cardData.UserCardID, 
						                             cardData);
					}
					ControllerManager.GetInstance().GetCoreMenuController().UpdateBottomRedTip(EnumMainButton.EMB_Team,IsRedPointShow());
					if(callback != null)
						callback();
				}
			}
			// The overlay ends on every response, including errors and a null detail.
			GetPageLoading().EndUILoding ();
		},false);
	}

	/// <summary>
	/// Resends the current card ids unchanged, together with the new skill id. The local skill is
	/// replaced only when the reply has detail, but the callback runs on any error-free response.
	/// </summary>
	public void SwitchNPCSkill (SUserNPCSkillData skill, CallBack callback) 
	{
		int switchSkillID = skill.userNPCSkillid;

		List<string> cids = new List<string>();
		List<SUserCardData> cardList = cardPack.UserCardDataList;
		foreach (SUserCardData card in cardList) {
			cids.Add (card.UserCardID.ToString());
		}
		
		string cards = string.Join ("_", cids.ToArray ());
		WWWForm form = new WWWForm ();
		form.AddField ("packid", cardPack.PackID);
		form.AddField ("cards", cards);
		form.AddField ("npcskillid", switchSkillID);
		HttpClient.GetInstance ().Request (ConfigStrings.SET_CARDPACK, form, delegate(Response res) {
			if(res.wwwError == null)
			{
				JsonData rec = res.DetailData;
				if(rec != null)
				{
					this.cardPack.userSkillData = skill;
				}
				if(callback != null)
					callback();
			}
			GetPageLoading().EndUILoding ();
		},false);
	}
	
	//Set 当前卡组
	public void SetDefaultCardPack (int packID, CallBack callback)
	{
		// On success with detail, updates the player's default pack id, then re-reads cardPack
		// from the player for that id.
		WWWForm form = new WWWForm ();
		form.AddField ("packid", packID);

		HttpClient.GetInstance ().Request (ConfigStrings.SET_DEFAULT_CARDPACK, form, delegate(Response res) {
			if(res.wwwError == null)
			{
				JsonData rec = res.DetailData;
				if(rec != null)
				{
					PlayerController.GetInstance().GetSplayer().UpdateDefaultPackID(packID);
					this.cardPack = PlayerController.GetInstance().GetSplayer().GetCardPack(packID);
				}

				if(callback != null)
					callback();
			}
			GetPageLoading().EndUILoding ();
		},false);
	}
	
	//装备极品
	public void SetCardEquip(int usercardID, int userequipID, int position, CallBack callback)
	{
		//update card data
		WWWForm form = new WWWForm ();
		// position selects the card's equipment slot that this equipment goes into.
		form.AddField ("usercardid", usercardID);
		form.AddField ("userequipmentid", userequipID);
		form.AddField ("position", position);
		
		HttpClient.GetInstance().Request(ConfigStrings.SET_CARD_EQUIP, form, delegate(Response response) {
			if (response.wwwError == null) {
				// On Status 0, the pack and all cards are fetched again through PlayerController
				// rather than patched locally. A non-zero status ends the loading overlay.
				if (response.Status == 0) {
					PlayerController.GetInstance ().GetPlayerCardPack (null, false);
					PlayerController.GetInstance ().GetAllPlayerCards (null, false);
					
					if (callback != null)			
						callback();
				}
				else {
					GetPageLoading().EndUILoding();
				}
			}
		},false);
	}

	//技能升级
	public void CardSkillUpgrade(int usercardID, int skillIndex, CallBack callback, CallBackWithObj cardCallback)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("usercardid", usercardID);
		// seq carries the index of the skill being upgraded.
		form.AddField ("seq", skillIndex);

		GetPageLoading ().StartUILoading ();
		
		HttpClient.GetInstance ().Request (ConfigStrings.CARD_SKILL_LEVELUP, form, delegate(Response response) {
			// Success needs both no transport error and Status 0.
			if (response.wwwError == null && response.Status == 0) {
				UTTools.CreatTips (ConfigStrings.SKILL_UPGRADE_SUCCESS);
				JsonData rec = response.DetailData;
                SUserCardData cardInfo = new SUserCardData();
				if (rec != null) {
                    // The upgraded card comes from "cardinfo" and the player's items are reset
                    // from the "userprops" array. A non-array "userprops" resets the items to an
                    // empty list.
                    cardInfo.InitFromJson(rec["cardinfo"]);
                    PlayerController.GetInstance().GetSplayer().UpdateUserCard(cardInfo);

					JsonData usgdJson = rec["userprops"];
					List<SUserGameItemData> update = new List<SUserGameItemData> ();
					if (usgdJson.IsArray) {
						int count = usgdJson.Count;
						for (int i = 0; i < count; i++) {
							JsonData itemJson = usgdJson [i];
							SUserGameItemData userGameItem = new SUserGameItemData ();
								userGameItem.InitFromJson (itemJson);
							update.Add (userGameItem);
						}
					}
					PlayerController.GetInstance ().GetSplayer ().ResetPlayerGameItems (update);
                    UpdateSingleCard(cardInfo);
				}

				if(callback != null)
				    callback();
                // When detail is null, cardCallback still runs, but with a freshly constructed,
                // uninitialised SUserCardData.
                if (cardCallback != null)
                    cardCallback(cardInfo);
			}
			GetPageLoading().EndUILoding ();
		},false);
	}
	
	//卡牌升级
	public void CardUpgrade(int usercardID, CallBack callback, CallBackWithObj cardCallback)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("usercardid", usercardID);

		GetPageLoading ().StartUILoading ();

		// Follows the same pattern as CardSkillUpgrade, without the tip or the item refresh.
		HttpClient.GetInstance ().Request (ConfigStrings.CARD_UPGRADE, form, delegate(Response response) {
			if (response.wwwError == null && response.Status == 0) {
				JsonData rec = response.DetailData;
                SUserCardData data = new SUserCardData();
				if (rec != null) {
                    data.InitFromJson(rec["cardinfo"]);
                    PlayerController.GetInstance().GetSplayer().UpdateUserCard(data);
                    UpdateSingleCard(data);
				}

				if(callback != null)
				    callback();
                if (cardCallback != null)
                    cardCallback(data);
			}
			GetPageLoading().EndUILoding ();
		},false);
	}

	/// <summary>
	/// Hands off to the controller registered as state 4. If that is not a CombineController, con
	/// is null and the call throws.
	/// </summary>
	public void GoToCardStrength(int userCardID)
	{
		CombineController con = ControllerManager.GetInstance().GetStateUIController(4) as CombineController;
		con.ChangeToCardEnhance(userCardID);
	}

	/// <summary>
	/// obj is expected to be JsonData holding "usercardinfo" and "userequipments". allEquips is
	/// replaced only when "userequipments" is an array. Otherwise the returned "equip" list is
	/// empty and the cache is kept. The card and the page are refreshed only while this controller
	/// is current, but the red tip is recomputed either way.
	/// </summary>
	public Dictionary<string, object> UpdateCardAndEquip(object obj)
	{
		JsonData rec = obj as JsonData;
		
		SUserCardData userCard = new SUserCardData ();
		userCard.InitFromJson (rec ["usercardinfo"]);	
		PlayerController.GetInstance ().GetSplayer ().UpdateUserCard (userCard);

		List<SUserCardEquipData> get = new List<SUserCardEquipData> ();
		JsonData ueJson = rec ["userequipments"];
		if (ueJson.IsArray) {
			int count = ueJson.Count;
			for(int i = 0; i < count; i++)
			{
				JsonData equip = ueJson[i];
				SUserCardEquipData userEquip = new SUserCardEquipData();
				userEquip.InitFromJson(equip);
				get.Add(userEquip);
			}
			allEquips = get;
		}
		
		if (ControllerManager.GetInstance().GetCurrentUIController() == this) {
			UpdateSingleCard(userCard);
			TeamPageController0 team = GetPageController(14) as TeamPageController0;
			if(team != null)
				team.UpdateData();
		}
		ControllerManager.GetInstance().GetCoreMenuController().UpdateBottomRedTip(EnumMainButton.EMB_Team, IsRedPointShow());

		Dictionary<string, object> returnMessage = new Dictionary<string, object>();
		returnMessage.Add ("card", userCard);
		returnMessage.Add ("equip", get);
		return returnMessage;
	}

	/// <summary>
	/// Replaces the equipment cache. Page 14 is refreshed only while this controller is on screen.
	/// </summary>
	public void UpdateAllEquip(List<SUserCardEquipData> equipList)
	{
		this.allEquips = equipList;
		if (ControllerManager.GetInstance().GetCurrentUIController() == this) {
			TeamPageController0 team = GetPageController(14) as TeamPageController0;
			if(team != null)
				team.UpdateData();
		}
	}

	/// <summary>
	/// Does nothing unless this controller is current. It replaces the first entry with the same
	/// UserCardID in each pack of cardPackList, in cardPack and in allCards, so every view of the
	/// card holds the new object.
	/// </summary>
	private void UpdateSingleCard(SUserCardData card)
	{
		if (ControllerManager.GetInstance().GetCurrentUIController() != this)
			return;
		
		PlayerController.GetInstance().GetSplayer().UpdateUserCard(card);
		foreach (SCardPackData pack in this.cardPackList) {
			List<SUserCardData> cardList = pack.UserCardDataList;
			int count = cardList.Count;
			for(int j = 0; j < count; j++){
				SUserCardData data = cardList[j];
				if(data.UserCardID == card.UserCardID){
					cardList[j] = card;
					break;
				}
			}
		}
		
		List<SUserCardData> currentCardList = cardPack.UserCardDataList;
		int curCount = currentCardList.Count;
		for(int j = 0; j < curCount; j++){
			SUserCardData data = currentCardList[j];
			if(data.UserCardID == card.UserCardID){
				currentCardList[j] = card;
				break;
			}
		}
		
		int allCardCount = allCards.Count;
		for(int j = 0; j < allCardCount; j++){
			SUserCardData data = allCards[j];
			if(data.UserCardID == card.UserCardID){
				allCards[j] = card;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns true as soon as any card in the player's current pack has an empty slot (id 0) for
	/// which EquipStatusCheck reports a positive value against its goal equipment. Slots compare
	/// index by index with the goal list for the card's quality. For example, equipment1 = 0,
	/// goal[0] = 501 and a check result of 1 give true. A missing pack or equipment list gives
	/// false.
	/// </summary>
	public bool IsRedPointShow()
	{
		SCardPackData packData = PlayerController.GetInstance().GetSplayer().GetCurrentCardPack(); 
		if(packData == null) return false;
		List<SUserCardData> cardPackList = packData.UserCardDataList;
		List<SUserCardEquipData> equipList = PlayerController.GetInstance ().GetSplayer ().GetPlayerEquips();
		if(equipList == null) return false;
		foreach (SUserCardData card in cardPackList) {
			// The three slots are listed in order, so index i lines up with goalEquip[i], and the
			// goal list needs at least three entries.
			List<int> passEquip = new List<int>(){card.equipment1, card.equipment2, card.equipment3};
			SNewCardDefaultData defaultCardData = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);
			List<int> goalEquip = defaultCardData.GetCurrentLvEquipmentID(card.quality);
			for (int i = 0; i < 3; i ++){
				if ( passEquip[i] == 0 && UTTools.EquipStatusCheck(goalEquip[i], equipList) > 0) {
					return true;     
				}
			}
		}
		return false;
	}
}
