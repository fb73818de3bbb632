/*
 * Builds a reward popup from a section reward. Action points, cash, coin and exp each switch on a
 * fixed slot and write their amount there. Card tickets, tickets, cards, chips, equipment and NPC
 * skills each take the next "ItemN" slot under the loot grid and get an icon in it. The loot slots
 * and the reward table become visible through delayed coroutines, so items appear one after
 * another after the grid. RefreshWithData calls Init first, and ShowDemonWarning depends on Init
 * having found the warning object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardWindowView : MonoBehaviour
{

    #region Fields

    private Transform gridT;

    private GameObject rewardLabel;

    private GameObject cashObject;
    private GameObject coinObject;
    private GameObject expObject;
    private GameObject actionObject;

    private GameObject cardTicketObject;
    private GameObject ticketObject;

    private GameObject warningObject;

    private GameObject backGridObject;

    private GameObject lootLabel;
    private Transform lootParent;

    /// <summary>
    /// Index of the next loot slot. Every loot-type entry uses one up, even when no slot with that
    /// name exists. It is never reset, so a second RefreshWithData carries on from where the first
    /// stopped.
    /// </summary>
    private int currentItemGrid = 0;

    #endregion

    #region Methods

    /// <summary>
    /// Runs on every RefreshWithData. Every lookup except DemonWarning is dereferenced at once, so
    /// those children must exist.
    /// </summary>
    private void Init()
    {
        gridT = base.transform.DeepChildSearch("1_RewardGrid");
        rewardLabel = base.transform.DeepChildSearch("0_RewardLabel").gameObject;
        cashObject = base.transform.DeepChildSearch("1_0_Cash").gameObject;
        coinObject = base.transform.DeepChildSearch("1_1_Coin").gameObject;
        expObject = base.transform.DeepChildSearch("1_2_Exp").gameObject;
        actionObject = base.transform.DeepChildSearch("1_3_Act").gameObject;
        cardTicketObject = base.transform.DeepChildSearch("1_4_CardTicket").gameObject;
        ticketObject = base.transform.DeepChildSearch("1_5_Ticket").gameObject;

        lootLabel = base.transform.DeepChildSearch("2_LootLabel").gameObject;
        rewardLabel = base.transform.DeepChildSearch("0_RewardLabel").gameObject;

        lootParent = base.transform.DeepChildSearch("3_LootGrid");
        backGridObject = base.transform.DeepChildSearch("BackGrid").gameObject;

        Transform warningTransform = base.transform.DeepChildSearch("DemonWarning");
        if (warningTransform != null)
        {
            warningObject = warningTransform.gameObject;
        }

        UIButton exitButton = base.transform.DeepChildSearch("ButtonTexture").GetComponent<UIButton>();
        var onclick = new List<EventDelegate>();
        onclick.Add(new EventDelegate(() =>
        {
            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        }));
        // This close handler is attached only two seconds after Init, so it has no effect before
        // then.
        StartCoroutine(DoSecondsLater(() =>
        {
            exitButton.onClick = onclick;
        }, 2f));

        // Clicking the warning's background hides the warning again.
        if (warningObject != null)
        {
            var background = warningObject.transform.DeepChildSearch("Background").GetComponent<UIButton>();
            var backgroundOnclick = new List<EventDelegate>();
            backgroundOnclick.Add(new EventDelegate(() =>
            {
                warningObject.SetActive(false);
            }));
            background.onClick = backgroundOnclick;
        }
    }

    public void RefreshWithData(SSectionRewardData reward)
    {
        Init();

        // typeList and rewardList are read in parallel, so rewardList must be at least as long as
        // typeList.
        for (int i = 0, length = reward.typeList.Count; i < length; i++)
        {
            var type = reward.typeList[i];
            var value = reward.rewardList[i];

            switch (type)
            {
                case SItemType.ACTION_POINT:
                    this.rewardLabel.SetActive(true);
                    this.actionObject.SetActive(true);
                    var valueA = this.actionObject.transform.FindChild("Label").GetComponent<UILabel>();
                    // Resource amounts are cast from the stored value to int for display.
                    valueA.text = ((int)value).ToString();
                    break;
                case SItemType.CASH:
                    this.rewardLabel.SetActive(true);
                    this.cashObject.SetActive(true);
                    var valueC = this.cashObject.transform.FindChild("Label").GetComponent<UILabel>();
                    valueC.text = ((int)value).ToString();
                    break;
                case SItemType.COIN:
                    this.rewardLabel.SetActive(true);
                    this.coinObject.SetActive(true);
                    var valueCoin = this.coinObject.transform.FindChild("Label").GetComponent<UILabel>();
                    valueCoin.text = ((int)value).ToString();
                    break;
                case SItemType.EXP:
                    this.rewardLabel.SetActive(true);
                    this.expObject.SetActive(true);
                    var valueExp = this.expObject.transform.FindChild("Label").GetComponent<UILabel>();
                    valueExp.text = ((int)value).ToString();
                    break;
                case SItemType.CARD_TICKET:
                    this.lootLabel.SetActive(true);
                    // The post-increment names the slot with the current index, so the first loot
                    // entry uses Item0 and the counter is already 1 afterwards.
                    var currentGridA = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGridA != null)
                    {
                        var iconO = RewardIconCreateLogic.CreateRewardIcon(new SRewardData() { num = (int)value, rewardType = type, typeID = (int)type }, ItemIconViewLogic.IconSize.size104, 10, currentGridA.FindChild("IconP"));
                        // The delay argument is worked out now, with the already-incremented
                        // counter: Item0 appears at 0.7 s, Item1 at 0.9 s, Item2 at 1.1 s.
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGridA.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }
                    break;
                case SItemType.TICKET:
                    this.lootLabel.SetActive(true);
                    var currentGridT = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGridT != null)
                    {
                        var iconO = RewardIconCreateLogic.CreateRewardIcon(new SRewardData() { num = (int)value, rewardType = type, typeID = (int)type }, ItemIconViewLogic.IconSize.size104, 10, currentGridT.FindChild("IconP"));
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGridT.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }
                    break;
                case SItemType.CARD:
                    this.lootLabel.SetActive(true);
                    var currentGrid = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGrid != null)
                    {
                        // For card, chip, equipment and skill entries the value is the object
                        // itself; the as-cast gives null if it holds another type.
                        var card = value as SUserCardData;
                        var icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, currentGrid.FindChild("IconP"));
                        var componentIcon = icon.GetComponent<ItemIconViewLogic>();
                        componentIcon.installUserCard(card);
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGrid.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }

                    break;
                case SItemType.CHIP:
                    this.lootLabel.SetActive(true);
                    var currentGridChip = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGridChip != null)
                    {
                        var chip = value as SUserChipData;
                        var iconChip = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, currentGridChip.FindChild("IconP"));
                        var componentIconChip = iconChip.GetComponent<ItemIconViewLogic>();
                        var chipData = new SChipItem(chip);
                        componentIconChip.installChip(chipData);
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGridChip.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }
                    break;
                case SItemType.EQUIPMENT:
                    this.lootLabel.SetActive(true);
                    var currentGridE = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGridE != null)
                    {
                        var card = value as SUserCardEquipData;
                        var icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, currentGridE.FindChild("IconP"));
                        var componentIcon = icon.GetComponent<ItemIconViewLogic>();
                        componentIcon.installUserEquipment(card);
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGridE.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }
                    break;
                case SItemType.NPC_SKILL:
                    this.lootLabel.SetActive(true);
                    var currentGridS = lootParent.FindChild("Item" + currentItemGrid++);
                    if (currentGridS != null)
                    {
                        var card = value as SUserNPCSkillData;
                        var icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, currentGridS.FindChild("IconP"));
                        var componentIcon = icon.GetComponent<ItemIconViewLogic>();
                        componentIcon.installNpcSkill(card);
                        StartCoroutine(DoSecondsLater(() =>
                        {
                            currentGridS.gameObject.SetActive(true);
                        }, 0.5f + 0.2f * currentItemGrid));
                    }
                    break;
                default:
                    break;
            }
        }

        // With more than four loot entries, the background sprite grows by 120 in height. The
        // counter also counts entries whose slot was missing.
        if (currentItemGrid > 4)
        {
            backGridObject.GetComponent<UISprite>().height += 120;
        }
        // The resource grid is laid out before its parent becomes active at 0.5 s, and the parent
        // table is repositioned at 0.51 s, just after that.
        gridT.GetComponent<UIGrid>().Reposition();

        StartCoroutine(DoSecondsLater(() =>
        {
            gridT.parent.gameObject.SetActive(true);
        }, 0.5f));

        StartCoroutine(DoSecondsLater(() =>
        {
            gridT.parent.GetComponent<UITable>().Reposition();
        }, 0.51f));
    }

    /// <summary>
    /// Has an effect only once Init has found a DemonWarning child, so it must be called after
    /// RefreshWithData.
    /// </summary>
    public void ShowDemonWarning()
    {
        if (warningObject != null)
        {
            warningObject.SetActive(true);
        }
    }
    /// <summary>
    /// Waits the given time, then invokes the callback if there is one. Coroutines stop when this
    /// component's object is destroyed, so reveals still pending never run after the window closes.
    /// </summary>
    private IEnumerator DoSecondsLater(CallBack cb, float time)
    {
        yield return new WaitForSeconds(time);
        if (cb != null)
        {
            cb.Invoke();
        }
    }
    #endregion
}
