/*
 * Fills one chip entry of a list: it shows the chip's name and icon, then either a progress bar
 * toward the next exchange or an exchange button, and wires two click handlers. Tapping the icon
 * opens a role info panel built from the target card's default data. Tapping exchange posts the
 * chip's ID, type and whole-exchange count to the server. On success it adds any returned cards to
 * the player, stores the new chip count and refreshes the combine page's chip view. The Compelete
 * value of the chip data picks which half of the layout is shown.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// 每张图
/// </summary>
public class EachChipRender : UIListRender {
	public EachChipRender() {
		
	}

    /// <summary>
    /// Expects data to be an EachChipLogicData and finds every child by name on each call, so the
    /// prefab must contain all of them. It always passes false to the base; onlyRefreshData only
    /// decides whether the select callback is attached again at the end.
    /// </summary>
    public override void installData(object data, UIListGrid mastG, bool onlyRefreshData = false)
    {
        base.installData(data, mastG, false);
        var Logic = data as EachChipLogicData;
        this.gameObject.name = "ChipIcon" + Logic.m_uChipData.GetChipID();
        UILabel chipname = UTTools.DeepChildSearch(transform, "chipName").GetComponent<UILabel>();
        Transform Head = UTTools.DeepChildSearch(transform, "HeadIcon");
        GameObject exchangeBtn = UTTools.DeepChildSearch(transform, "exchangeButton").gameObject;
        GameObject progressBar = UTTools.DeepChildSearch(transform, "ProgressBar").gameObject;
        UILabel cc = UTTools.DeepChildSearch(progressBar.transform, "currentNum").GetComponent<UILabel>();
        UILabel nc = UTTools.DeepChildSearch(progressBar.transform, "needNum").GetComponent<UILabel>();
        UILabel exchangeL = UTTools.DeepChildSearch(exchangeBtn.transform, "Label").GetComponent<UILabel>();
        GameObject redDotTip = UTTools.DeepChildSearch(transform, "RedDotTip").gameObject;
        // Shows the configured chip name without its last two characters, so the name must have at
        // least two characters or Substring throws.
        chipname.text = Logic.m_uChipData.GetDefaultData().Chipname.Substring(0, Logic.m_uChipData.GetDefaultData().Chipname.Length - 2);
        var itemIconViewLogic = Head.GetComponent<ItemIconViewLogic>();

        itemIconViewLogic.init();
        // The icon is gray while the player owns none of this chip.
        itemIconViewLogic.setPicGray(Logic.m_uChipData.GetUserChipData().chipNum > 0 ? false : true);
        // A Compelete of 1 or more means at least one exchange is available, and its whole part is
        // the count: 2.4 shows "x2" and later sends item_count 2.
        if (Logic.m_uChipData.Compelete >= 1.0f)
        {
            // exchange
            itemIconViewLogic.installCardDefaultData(Logic.m_uChipData.TargetID);
            exchangeBtn.SetActive(true);
            progressBar.SetActive(false);
            exchangeL.text = ConfigStrings.Enhance_ExChange + " x" + (int)Logic.m_uChipData.Compelete;
            redDotTip.SetActive(true);
        }
        else
        {
            // isntall chip
            itemIconViewLogic.installChip(Logic.m_uChipData);
            exchangeBtn.SetActive(false);
            progressBar.SetActive(true);
            // Below 1 the value feeds the bar directly, next to the owned and needed chip counts.
            progressBar.GetComponent<UIProgressBar>().value = Logic.m_uChipData.Compelete;
            cc.text = Logic.m_uChipData.GetUserChipData().chipNum.ToString();
            nc.text = Logic.m_uChipData.GetDefaultData().needcount.ToString();
            redDotTip.SetActive(false);
        }
        // Adds a UIButton when the icon lacks one, and each onClick list is cleared before adding,
        // so reused list items do not pile up handlers.
        if (Head.GetComponent<UIButton>() == null)
        {
            Head.gameObject.AddComponent<UIButton>();
        }
        Head.GetComponent<UIButton>().onClick.Clear();
        // Builds a level-1, zero-exp preview of the target card from its default attack, health
        // and skills, then opens the role info panel under Anchor_Message; the panel's callback
        // destroys it.
        EventDelegate.Add(Head.GetComponent<UIButton>().onClick, () =>
        {
            // add role info
            SUserCardData temp = new SUserCardData();
            var defaultData = DefaultDataManager.Instance.GetNewDefaultCard(Logic.m_uChipData.TargetID);
            temp.CardID = defaultData.CardID;
            temp.Level = 1;
            temp.Exp = 0;
            temp.Atk = defaultData.baseatk;
            temp.Hp = defaultData.basehp;
            temp.quality = 1;
            temp.skillArray = defaultData.skillArray;

            Transform pareT = GameObject.Find("Anchor_Message").transform;
            var info = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleRoleInfos", typeof(GameObject), pareT);
            NGUITools.SetLayer(info, LayerMask.NameToLayer("NGUI"));
            SRoleInfoView newView = info.GetComponent<SRoleInfoView>();
            newView.Init();
            newView.SetCallBack(new CallBack(() =>
            {
                Destroy(info);
            }));
            newView.UpdateRoleInfo(temp);
        });
        exchangeBtn.GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Add(exchangeBtn.GetComponent<UIButton>().onClick, () =>
        {
            PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
            pldv.SetLoading(true);
            // exchang
            int chipID = Logic.m_uChipData.GetChipID();
            WWWForm form = new WWWForm();
            form.AddField("type", (int)Logic.m_chipType);
            form.AddField("chipid", chipID);
            // Sends the same whole count shown on the button, so a fractional remainder stays
            // unexchanged.
            form.AddField("item_count", (int)Logic.m_uChipData.Compelete);
            HttpClient.GetInstance().Request(ConfigStrings.COMBINE_DOCHIPCOMBINE, form,
            (Response res) =>
            {
                // The loading view is hidden before any check, so the early return on missing
                // detail data still clears it.
                pldv.SetActive(false);
                if (res.DetailData == null)
                {
                    return;
                }
                if (res.Status == 0)
                {
                    // success
                    var detail = res.DetailData;
                    // type for chip or card; 1 card, 0 chip
                    if (int.Parse(detail["type"].ToString()) == 1)
                    {
                        // A type of 1 means cards were produced; each entry of useritemlist
                        // becomes a card added to the player before the chip count is updated.
                        var itemList = detail["useritemlist"];
                        if (itemList != null && itemList.IsArray)
                        {
                            for (int i = 0; i < itemList.Count; i++)
                            {
                                SUserCardData itemData = new SUserCardData();
                                itemData.InitFromJson(itemList[i]);
                                PlayerController.GetInstance().GetSplayer().AddUserCard(itemData);
                            }
                        }
                    }
                    // num is the player's new count of this chip, stored through UpdateUserChip,
                    // after which the combine page's card chip view is rebuilt from all of the
                    // player's chips.
                    int curChipNum = int.Parse(detail["num"].ToString());
                    SUserChipData tempChip = new SUserChipData();
                    tempChip.chipID = chipID;
                    tempChip.chipNum = curChipNum;
                    PlayerController.GetInstance().GetSplayer().UpdateUserChip(tempChip);
                    Combine_Page5 combine5 = (ControllerManager.GetInstance().GetStateUIController((int)(TabName.COMBINE)).GetPageController((int)(GameItemKeys.UIPageKeys.PC_Combine_5)) as Combine_Page5);
                    combine5.RefreshChipViewForCache(PlayerController.GetInstance().GetSplayer().GetPlayerAllChipItems(), enumChipItemType.CIT_Card);
                    UTTools.CreatTips(ConfigStrings.Enhance_ExChangeSucess);

                }
                else
                {
                    // failure
                    PlayerController.GetInstance().GetAllPlayerChips(
                        enumChipItemType.CIT_Card,
                        (obj) =>
                        {
                            // On failure the player's card chips are fetched again, and only then
                            // is any message from the response shown.
                            JsonData json = res.resData;
                            if (json.Keys.Contains("message"))
                            {
                                UTTools.CreatTips(json["message"].ToString());
                            }
                        },
                        true
                    );
                }
            }, false);
        });
        // Skipped on a data-only refresh so the select callback is not attached twice.
        if (!onlyRefreshData)
        {
            initSelectCallBack();
        }
    }

    public override void unInstallData()
    {

    }

    public override void destory()
    {

    }
}
