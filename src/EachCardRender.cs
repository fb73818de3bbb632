/*
 * Draws one slot of the enhancement card list. A null card gives an empty slot. Otherwise it shows
 * the user card icon plus the in-deck, main-selected, material-selected and cover flags.
 */
#region

using UnityEngine;

#endregion

public class EachCardRender : UIListRender {
    /// <summary>
    /// The base always receives false. onlyRefreshData only decides whether the click callback is
    /// set below.
    /// </summary>
    public override void installData(object data, UIListGrid mastG, bool onlyRefreshData = false) {
        base.installData(data, mastG, false);

        // These children are looked up by name on every install, so the prefab must contain all of
        // them.
        var m_inPack = transform.FindChild("ISINPACK").gameObject;
        var m_mainSelSign = transform.FindChild("CheckMarkMain").gameObject;
        var m_eatSelSign = transform.FindChild("CheckMarkEat").gameObject;
        var iconTrans = transform.FindChild("HeadIcon");
        var m_baffle = transform.FindChild("Baffle").gameObject;
        // data must be an EachCardLogicData. Anything else makes the as-cast yield null, and the
        // field access throws.
        if ((data as EachCardLogicData).m_uCardData == null)
        {
            name = "CardIconNull";
            transform.FindChild("Empty").gameObject.SetActive(true);
            m_inPack.SetActive(false);
            m_mainSelSign.SetActive(false);
            m_eatSelSign.SetActive(false);
            iconTrans.gameObject.SetActive(false);
            m_baffle.SetActive(false);
        }
        else {
            // Combine_View1.GetEatCardTF finds renders by this "CardIcon" + UserCardID name.
            name = "CardIcon" + (data as EachCardLogicData).m_uCardData.UserCardID;
            transform.FindChild("Empty").gameObject.SetActive(false);
            iconTrans.gameObject.SetActive(true);
            var iconView = iconTrans.GetComponent<ItemIconViewLogic>();
            iconView.init();
            iconView.installUserCard((data as EachCardLogicData).m_uCardData.GetUserCardData());

            m_inPack.SetActive((data as EachCardLogicData).m_bInCardGroup);
            m_mainSelSign.SetActive((data as EachCardLogicData).m_bMainCardSel);
            m_eatSelSign.SetActive((data as EachCardLogicData).m_bEatCardSel);
            m_baffle.SetActive((data as EachCardLogicData).m_bVisBaffle);


            // A data-only refresh keeps the existing callback, and a full install sets it up
            // again.
            if (onlyRefreshData == false) {
                //为每个Icon添加点击事件

                initSelectCallBack();
            }
        }
    }

    public override void unInstallData() {
    }

    public override void destory() {
    }
}
