/*
 * Runs the card collection view. Init plays a 0.2 s scale-in on "ImageTF" and caches the card grid
 * and the outline marker. InitImage returns the template cell that callers clone, and
 * InitImageContent turns one clone into a clickable card icon. Clicking a card moves the shared
 * outline onto it and opens a role info panel under "Anchor_Message" showing the card at level 1;
 * that panel's callback destroys it. repositionCard lays out the grid and resets its scroll view
 * once cells have been added.
 */
using UnityEngine;
using System.Collections.Generic;

public class Option_View1 : SUIView {

    public Transform CardOutline { get; set; }
    public Transform GridCard { get; set; }

	public override void Init()
	{
		// The scale is set to 0.01 first so the tween grows the image from almost nothing to full
		// size over 0.2 s.
		base.transform.Find("ImageTF").localScale = new Vector3 (0.01f , 0.01f , 0.01f) ;
		TweenScale.Begin (base.transform.Find("ImageTF").gameObject , 0.2f , Vector3.one) ;

		InitButton ();
		InitGrid ();
        InitSprite();
	}

    public void InitSprite() {
        CardOutline = UTTools.DeepChildSearch(this.transform, "CardOutline");
    }

	public void InitGrid()
	{
		GridCard = UTTools.DeepChildSearch (this.transform, "GridCard");
	}

	public void InitButton()
	{
		Transform btn = UTTools.DeepChildSearch (this.transform, "Button" + 707);
		if (btn != null) {
			GameObject btnObj = btn.gameObject;
			UIButton button = btnObj.GetComponent<UIButton>();
			if( button!=null ){
				EventDelegate.Add( button.onClick , ()=>{ControllerManager.GetInstance().GetCoreMenuController().ButtonDispose(btnObj); });}
		}
	}

	public GameObject InitImage()
	{
		GameObject TemplateImage = UTTools.DeepChildSearch(this.transform, "IteamImage").gameObject;
		return TemplateImage;
	}

	/// <summary>
	/// The template's own sprites are hidden so only the created icon shows. The icon reuses the
	/// template's scroll view for dragging and turns grey when nowCardID is not in cardids.
	/// </summary>
	public void InitImageContent(int nowCardID, GameObject temp , int ownCardCount , List<int> cardids)
	{
        UISprite Race = UTTools.DeepChildSearch(temp.transform, "SpriteRace").GetComponent<UISprite>();
        UISprite Back = UTTools.DeepChildSearch(temp.transform, "SpriteBack").GetComponent<UISprite>();
        SNewCardDefaultData card = DefaultDataManager.Instance.GetNewDefaultCard(nowCardID);
        Back.enabled = Race.enabled = temp.GetComponent<UISprite>().enabled = false;

        GameObject cardObj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, temp.GetComponent<UISprite>().depth, temp.transform);
        UIDragScrollView uidsw = cardObj.AddComponent<UIDragScrollView>();
        uidsw.scrollView = temp.GetComponent<UIDragScrollView>().scrollView;
        cardObj.GetComponent<ItemIconViewLogic>().installCardDefaultData(nowCardID);
        cardObj.GetComponent<ItemIconViewLogic>().setPicGray(cardids.IndexOf(nowCardID) == -1);

        UIButton btn = cardObj.AddComponent<UIButton>();
        EventDelegate.Add(btn.onClick , ()=>{
            if(!CardOutline.gameObject.activeInHierarchy){
                CardOutline.gameObject.SetActive(true);
            }
            // The single outline object is moved and reparented to the clicked cell's parent, so
            // it marks whichever card was clicked last.
            CardOutline.position = temp.transform.position;
            CardOutline.parent = temp.transform.parent;
            // The panel shows the card's base attack, HP and skills at level 1, with exp 0 and
            // quality 1, built fresh on each click.
            SUserCardData roleInfoData = new SUserCardData();
            roleInfoData.CardID = card.CardID;
            roleInfoData.Level = 1;
            roleInfoData.Exp = 0;
            roleInfoData.Atk = card.baseatk;
            roleInfoData.Hp = card.basehp;
            roleInfoData.quality = 1;
            roleInfoData.skillArray = card.skillArray;
            Transform anchor_Message = GameObject.Find("Anchor_Message").transform;
            GameObject info = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleRoleInfos", typeof(GameObject), anchor_Message);
            NGUITools.SetLayer(info, LayerMask.NameToLayer("NGUI"));
            SRoleInfoView bttleRoleInfoView = info.GetComponent<SRoleInfoView>();
            bttleRoleInfoView.Init();
            bttleRoleInfoView.SetCallBack( new CallBack(() => {
                Destroy(info);
            }));
            bttleRoleInfoView.UpdateRoleInfo(roleInfoData);
        });

        // The cell is renamed "02_" plus the card id padded to four digits, e.g. id 37 gives
        // "02_0037", so alphabetical name order follows card id order.
        temp.name = string.Format("{0:D2}_{1:D4}", 2, nowCardID);
	}

    public void repositionCard() {
        // ResetPosition runs after Reposition so the scroll view measures the new layout.
        GridCard.GetComponent<UIGrid>().Reposition();
        GridCard.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
