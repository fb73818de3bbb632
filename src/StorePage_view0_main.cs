/*
 * Builds the store page's UI: a card entry for each supported goods entry, a coin-purchase entry,
 * an enter and exit slide, and a panel that reveals drawn cards and opens an info panel for any of
 * them. Init must run first, because every other method reads the transforms and page controller
 * it caches. Buttons send string keys such as "1one" or "buyCoin" to a StorePage_page0's
 * OnBtnClick. Later methods find cards again by the names InitButtons gives them (Card1, Card2,
 * Card3, Card5). TouchSensor, a separate component, turns mouse press, drag and release on its own
 * collider into calls on a ChoukaAnim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Store_View0_main : SUIView
{
    /// <summary>
    /// Holds the template "Card", the existing "CardCoin" and "Card0" entries, and the clones
    /// InitButtons adds; its UIGrid lays them out.
    /// </summary>
    public Transform btnGrid;
    Transform scrollView;
    public Transform showPanel;

    /// <summary>
    /// The TweenPosition on this same object; Enter plays it forward and Exit plays it in reverse.
    /// </summary>
    TweenPosition EnterAndExitAnim;
    /// <summary>
    /// Read by Enter and OnResetScrollBar for the NeedToJumpToRecharge flag, which OnResetScrollBar
    /// also clears.
    /// </summary>
    StorePage_page0 storePage;
    public Transform buyPanel;
    public Transform tiliBuy;
    public Transform scrollBar;
    public Transform returnBtn;
    Transform againBtn;
    public List<UILabel> storeLabel = new List<UILabel>();
    public List<UILabel> sstoreLabel = new List<UILabel>();
    public List<GameObject> cradBagObj = new List<GameObject>();

    /// <summary>
    /// Each lookup is by child name, so renaming a child in the prefab leaves the field null. The
    /// search for againBtn starts under showPanel, so showPanel must be assigned first. Public
    /// fields set in the Inspector are overwritten here. storePage is null when the current page
    /// controller is not a StorePage_page0.
    /// </summary>
    public override void Init()
    {
        btnGrid = UTTools.DeepChildSearch(this.transform, "BtnGrid");
        scrollView = UTTools.DeepChildSearch(this.transform, "ScrollView");

        this.EnterAndExitAnim = transform.GetComponent<TweenPosition>();

        scrollBar = UTTools.DeepChildSearch(this.transform, "Scrollbar");
        buyPanel = UTTools.DeepChildSearch(this.transform, "BuyPanel");
        returnBtn = UTTools.DeepChildSearch(this.transform, "Panel/ReturnBtn");

        showPanel = UTTools.DeepChildSearch(this.transform, "ShowPanel");
        againBtn = UTTools.DeepChildSearch(showPanel, "AgainBtn");
        tiliBuy = UTTools.DeepChildSearch(this.transform, "TiliBuy");
        storePage = ControllerManager.GetInstance().GetCurrentPageController() as StorePage_page0;
    }
    /// <summary>
    /// Registers the StoreTranview0 child with the base view's AddUIAniItems.
    /// </summary>
    void AddCV0Ani()
    {
        Transform storeTranView0 = UTTools.DeepChildSearch(this.transform, "StoreTranview0");
        AddUIAniItems(storeTranView0.gameObject);
    }
    /// <summary>
    /// Builds the entries from goodslist keys: keys 1, 7 and 6 each get a clone of the template
    /// card, and key 3 fills in the existing coin entry. Other keys are skipped. Every handler is
    /// added with onClick.Add, so calling this twice clones a second set of cards and gives Card0,
    /// the return button and the again button a second handler.
    /// </summary>
    public void InitButtons(SStoreData sstoredata)
    {
        Transform cardObj = UTTools.DeepChildSearch(btnGrid, "Card");
        // All click handlers below send to this controller, which is looked up separately from the
        // storePage field.
        StorePage_page0 pc = ControllerManager.GetInstance().GetStateUIController(5).GetPageController(38) as StorePage_page0;
        foreach (int i in sstoredata.goodslist.Keys)
        {
            if (i == 1 || i == 7 || i == 6)
            {
                // Setting Transform.parent keeps the clone's world scale, so localScale is reset
                // to one so the clone matches the grid.
                Transform cardBtn = ((GameObject)GameObject.Instantiate(cardObj.gameObject)).transform;
                cardBtn.parent = btnGrid;
                cardBtn.transform.localScale = Vector3.one;

                UISprite colorSprite = cardBtn.GetComponent<UISprite>();
                Transform desc = UTTools.DeepChildSearch(cardBtn, "Desc");
                Transform oneBtn = UTTools.DeepChildSearch(cardBtn, "OneBtn");
                Transform oneCost = UTTools.DeepChildSearch(cardBtn, "OneCost");
                Transform tenBtn = UTTools.DeepChildSearch(cardBtn, "TenBtn");
                Transform tenCost = UTTools.DeepChildSearch(cardBtn, "TenCost");
                Transform onSale = UTTools.DeepChildSearch(cardBtn, "OnSale");
                Transform tip = UTTools.DeepChildSearch(cardBtn, "Tip");
                Transform titleIcon = UTTools.DeepChildSearch(cardBtn, "TitleIcon");
                Transform beam = UTTools.DeepChildSearch(desc, "Back");

                // Branches on goodsid, not on the dictionary key. The goodsid fixes the clone's
                // name, sprites, tip text and button keys. An unmatched goodsid keeps the
                // template's name and look, gets no buy handlers, but still gets its cost labels
                // below.
                switch (sstoredata.goodslist[i].goodsid)
                {
                    case 1:
                        cardBtn.name = "Card1";
                        titleIcon.Find("Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].name;
                        titleIcon.GetComponent<UISprite>().spriteName = "box_gold";
                        titleIcon.Find("Background").GetComponent<UISprite>().spriteName = "block_purple_beaming";
                        colorSprite.spriteName = "block_purple";

                        // For goodsid 1, the tip ends up hidden and the sale badge shown.
                        tip.gameObject.SetActive(true);
                        onSale.gameObject.SetActive(true);
                        desc.Find("Color").GetComponent<UISprite>().spriteName = "star_four";
                        tip.gameObject.SetActive(false);
                        beam.GetComponent<UISprite>().spriteName = "beam_purple";

                        // The digit in the key matches the card's name, so "1one"/"1ten" belong to
                        // Card1 and "2one" to Card2.
                        cardBtn.Find("OneBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                            pc.OnBtnClick("1one", null);
                            ;
                        }));
                        cardBtn.Find("TenBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {

                            pc.OnBtnClick("1ten", null);
                            ;
                        }));
                        break;
                    case 7:
                        cardBtn.name = "Card2";
                        titleIcon.Find("Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].name;
                        titleIcon.GetComponent<UISprite>().spriteName = "box_silver";
                        titleIcon.Find("Background").GetComponent<UISprite>().spriteName = "block_green_blue_beaming";
                        colorSprite.spriteName = "block_blue";

                        tip.gameObject.SetActive(false);
                        onSale.gameObject.SetActive(false);
                        desc.Find("Color").GetComponent<UISprite>().spriteName = "star_four";
                        tip.gameObject.SetActive(true);
                        // Shows the player's Ticket count as it is at build time; RefreshTips
                        // rewrites this label later.
                        tip.GetComponent<UILabel>().text = ConfigStrings.MAGICCARD_LEFT + PlayerController.GetInstance().GetSplayer().GetUserData().Ticket.ToString();
                        beam.GetComponent<UISprite>().spriteName = "beam_yellow";
                        cardBtn.Find("OneBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {

                            pc.OnBtnClick("2one", null);
                            ;
                        }));
                        cardBtn.Find("TenBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {


                            pc.OnBtnClick("2ten", null);
                            ;
                        }));
                        break;
                    case 6:
                        cardBtn.name = "Card3";
                        titleIcon.Find("Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].name;
                        titleIcon.GetComponent<UISprite>().spriteName = "box_copper";
                        titleIcon.Find("Background").GetComponent<UISprite>().spriteName = "block_green_blue_beaming";
                        colorSprite.spriteName = "block_green";

                        tip.gameObject.SetActive(false);
                        onSale.gameObject.SetActive(false);
                        desc.Find("Color").GetComponent<UISprite>().spriteName = "star_three";
                        tip.gameObject.SetActive(true);
                        tip.GetComponent<UILabel>().text = ConfigStrings.CARD_LEFT + PlayerController.GetInstance().GetSplayer().GetUserData().CardTicket.ToString();
                        beam.GetComponent<UISprite>().spriteName = "beam_green";
                        cardBtn.Find("OneBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                            pc.OnBtnClick("3one", null);
                            ;
                        }));
                        cardBtn.Find("TenBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                            pc.OnBtnClick("3ten", null);
                            ;
                        }));
                        break;
                    default: break;
                }

                // The one-draw label shows price and the ten-draw label shows gold_10_value.
                oneCost.Find("Background/Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].price.ToString();
                tenCost.Find("Background/Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].gold_10_value.ToString();
                // pricetype picks a single icon for both costs: 2 shows cash, 3 tickets, 4
                // card_tickets, and any other value coin. For example, pricetype 3 puts "tickets"
                // on both OneCost and TenCost.
                switch (sstoredata.goodslist[i].pricetype)
                {
                    case 2:
                        oneCost.Find("Coin").GetComponent<UISprite>().spriteName = "cash";
                        tenCost.Find("Coin").GetComponent<UISprite>().spriteName = "cash";
                        break;
                    case 3:
                        oneCost.Find("Coin").GetComponent<UISprite>().spriteName = "tickets";
                        tenCost.Find("Coin").GetComponent<UISprite>().spriteName = "tickets";
                        break;
                    case 4:
                        oneCost.Find("Coin").GetComponent<UISprite>().spriteName = "card_tickets";
                        tenCost.Find("Coin").GetComponent<UISprite>().spriteName = "card_tickets";
                        break;
                    default:
                        oneCost.Find("Coin").GetComponent<UISprite>().spriteName = "coin";
                        tenCost.Find("Coin").GetComponent<UISprite>().spriteName = "coin";
                        break;
                }
            }
            else if (i == 3)
            {
                // The coin entry is an existing child that is switched on, not a clone. It is
                // renamed Card5 before refreshCoinsInfo runs, because refreshCoinsInfo looks up
                // "Card5/TipNum".
                Transform coinObj = UTTools.DeepChildSearch(btnGrid, "CardCoin");
                coinObj.gameObject.SetActive(true);
                Transform oneBtn = UTTools.DeepChildSearch(coinObj, "OneBtn");
                Transform oneCost = UTTools.DeepChildSearch(coinObj, "OneCost");
                Transform tipNum = UTTools.DeepChildSearch(coinObj, "TipNum");
                oneCost.Find("Background/Label").GetComponent<UILabel>().text = sstoredata.goodslist[i].price.ToString();
                coinObj.name = "Card5";
                refreshCoinsInfo(sstoredata.coinsinfo.l_count, sstoredata.coinsinfo.r_count);
                oneBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                    pc.OnBtnClick("buyCoin", null);
                    ;
                }));
                // The TiliBuy confirm and close buttons get their handlers only when goodslist has
                // key 3.
                transform.Find("TiliBuy/Confirm").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                    pc.OnBtnClick("WinBuyCoinBtn", null);
                    ;
                }));
                transform.Find("TiliBuy/Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                    pc.OnBtnClick("WinCloseBtn", null);

                }));
            }
        }
        // The template is hidden only after the loop; the clones were copied from it while it was
        // still active, so they stay visible. Reposition then lays out the grid, and ResetPosition
        // returns the scroll view to its start.
        cardObj.gameObject.SetActive(false);
        btnGrid.GetComponent<UIGrid>().Reposition();
        scrollView.GetComponent<UIScrollView>().ResetPosition();
        btnGrid.Find("Card0/RechargeBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {

            pc.OnBtnClick("0charge", null);
        }));
        returnBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
            pc.OnBtnClick("ReturnBtn", null);
        }));
        againBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
            pc.OnBtnClick("AgainBtn", null);
        }));

    }
    public void RefreshScrollView()
    {
        scrollView.GetComponent<UIScrollView>().ResetPosition();
    }
    /// <summary>
    /// Writes the two counts as "left/right"; for example, 2 and 5 give "2/5". It does nothing if
    /// no Card5 exists yet, which is the case before InitButtons has renamed CardCoin.
    /// </summary>
    public void refreshCoinsInfo(int l_count, int r_count)
    {
        Transform tip = UTTools.DeepChildSearch(btnGrid, "Card5/TipNum");
        if (tip != null)
        {
            tip.GetComponent<UILabel>().text = l_count + "/" + r_count;

        }
    }

    /// <summary>
    /// Waits two frames and does nothing else.
    /// </summary>
    IEnumerator doselfEnterAnimation()
    {

        yield return null;
        yield return null;
    }

    /// <summary>
    /// Rewinds the slide tween before playing it forward. The finish handler is oneShot, so it runs
    /// once and is removed, and repeated Enter calls do not pile up callbacks.
    /// </summary>
    public void Enter(CallBack callback)
    {
        StartCoroutine(doselfEnterAnimation());
        EnterAndExitAnim.ResetToBeginning();
        EnterAndExitAnim.onFinished.Add(new EventDelegate(() =>
        {
            callback.Invoke();
        }) { oneShot = true });
        EnterAndExitAnim.PlayForward();
        if (storePage.NeedToJumpToRecharge)
        {
            ResetScrollBar();
        }
    }
    /// <summary>
    /// The first call runs after 0.2 s, and OnResetScrollBar cancels the repeat on that first run,
    /// so the scroll bar is set once.
    /// </summary>
    public void ResetScrollBar()
    {
        InvokeRepeating("OnResetScrollBar", 0.2f, 0.2f);
    }
    void OnResetScrollBar()
    {
        // Moves the scroll bar to the end of its range and clears the flag so later Enter calls do
        // not jump again. The argument-free CancelInvoke stops every Invoke pending on this
        // component.
        scrollBar.GetComponent<UIScrollBar>().value = 1;
        storePage.NeedToJumpToRecharge = false;
        CancelInvoke();
    }
    /// <summary>
    /// onFinished is cleared first, which drops an Enter handler that has not fired yet, so only
    /// the exit callback runs when the reverse play ends.
    /// </summary>
    public void Exit(CallBack callback)
    {
        EnterAndExitAnim.onFinished.Clear();
        EnterAndExitAnim.onFinished.Add(new EventDelegate(() =>
        {
            callback.Invoke();
        }) { oneShot = true });
        EnterAndExitAnim.PlayReverse(true);
    }

    /// <summary>
    /// Each call adds a new TweenAlpha and TweenScale to the object. Over 0.4 s after the delay,
    /// the object fades from alpha 0 to 1 and shrinks from 2.5x to normal size. The first child
    /// sprite's alpha is set to 0 so the icon stays invisible while it waits. The callback is
    /// attached to the alpha tween only.
    /// </summary>
    public void PlayAnim(GameObject gameObject, float lag, CallBack callback = null)
    {
        TweenAlpha tp = gameObject.AddComponent<TweenAlpha>();
        TweenScale ts = gameObject.AddComponent<TweenScale>();

        gameObject.GetComponentInChildren<UISprite>().color = new Color(1, 1, 1, 0);
        tp.from = 0;
        tp.to = 1;
        ts.from = new Vector3(2.5f, 2.5f, 2.5f);
        ts.to = new Vector3(1, 1, 1);
        tp.delay = lag;
        ts.delay = lag;
        tp.duration = 0.4f;
        ts.duration = 0.4f;

        if (callback != null)
        {
            tp.onFinished.Add(new EventDelegate(() =>
            {
                callback.Invoke();
                ;
            }));
        }

        tp.PlayForward();
        ts.PlayForward();
    }
    /// <summary>
    /// Sets the again button's cost from timeType (0 gives price, 1 gives gold_10_value, any other
    /// value leaves the label as it was) and its icon from goodsid. Icons are shown only when the
    /// bag holds exactly 1 or exactly 10 ids. For any other count, no icons appear, but the close
    /// button is still wired.
    /// </summary>
    public void ShowCards(SStoreCradBagData cardData, SStoreData.goods goods, int timeType, CallBack callback)
    {
        Transform grid1 = showPanel.Find("Grid1");
        Transform grid10 = showPanel.Find("Grid10");
        int[] ids = cardData.CardBag.ToArray();
        List<SUserCardData> carddata = cardData.UserCardData;
        if (timeType == 0)
        {
            againBtn.Find("Cost").GetComponent<UILabel>().text = goods.price.ToString();
        }
        else if (timeType == 1)
        {
            againBtn.Find("Cost").GetComponent<UILabel>().text = goods.gold_10_value.ToString();
        }
        // The icon is chosen by goodsid here (1 cash, 7 tickets, 6 card_tickets), while
        // InitButtons chooses its icons by pricetype.
        switch (goods.goodsid)
        {
            case 1:
                againBtn.Find("CostIcon").GetComponent<UISprite>().spriteName = "cash";
                break;
            case 7:
                againBtn.Find("CostIcon").GetComponent<UISprite>().spriteName = "tickets";
                break;
            case 6:
                againBtn.Find("CostIcon").GetComponent<UISprite>().spriteName = "card_tickets";
                break;
            default: break;
        }
        if (ids.Length == 1)
        {
            grid1.gameObject.SetActive(true);
            GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10);

            icon.GetComponent<ItemIconViewLogic>().installCardDefaultData(ids[0]);
            icon.transform.parent = grid1;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
            // The collider and button are added only after the reveal animation finishes, so the
            // card cannot be clicked while it is still fading in.
            PlayAnim(icon, 0, new CallBack(() =>
            {
                GameObject cardEff;
                // star / 2 is integer division: star 8 or 9 gives 4 and loads the rank4 effect,
                // and 10 or 11 gives 5 and loads rank5. Any other star value loads no effect.
                if (DefaultDataManager.Instance.GetNewDefaultCard(ids[0]).star / 2 == 4)
                {
                    cardEff = ResourceSystem.AddLoadLocalToParent("Store_Views/liuguangrank4", typeof(GameObject), icon.transform);
                }
                else if (DefaultDataManager.Instance.GetNewDefaultCard(ids[0]).star / 2 == 5)
                {
                    cardEff = ResourceSystem.AddLoadLocalToParent("Store_Views/liuguangrank5", typeof(GameObject), icon.transform);
                };

                NGUITools.AddWidgetCollider(icon);
                icon.AddComponent<UIButton>();
                // All three states are white, so the button's tinting leaves the icon's colors
                // unchanged when hovered or pressed.
                icon.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
                icon.GetComponent<UIButton>().hover = new Color(1, 1, 1, 1);
                icon.GetComponent<UIButton>().pressed = new Color(1, 1, 1, 1);
                icon.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    // The info panel is loaded under this view at y = -70, and its callback
                    // destroys it.
                    GameObject go = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleRoleInfos", typeof(GameObject), this.transform);
                    go.transform.localPosition = new Vector3(0, -70, 0);;
                    if (go != null)
                    {
                        SRoleInfoView infoview = go.GetComponent<SRoleInfoView>();
                        infoview.Init();
                        infoview.SetCallBack(new CallBack(() =>
                        {
                            GameObject.Destroy(go);
                            ;
                        }));
                        // The info panel shows a card built from the default data for this id, not
                        // a card record taken from the player's data.
                        SUserCardData sUserCardData_0 = new SUserCardData();
                        SNewCardDefaultData newDefaultCard_0 = DefaultDataManager.Instance.GetNewDefaultCard(ids[0]);

                        sUserCardData_0.InitFromDefaultData(newDefaultCard_0);
                        infoview.UpdateRoleInfo(sUserCardData_0);


                    }
                }));
            }));
        }
        else if (ids.Length == 10)
        {
            grid10.gameObject.SetActive(true);
            for (int i = 0; i < ids.Length; i++)
            {
                GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10);
                icon.GetComponent<ItemIconViewLogic>().installCardDefaultData(ids[i]);
                icon.transform.parent = grid10;
                icon.transform.localPosition = Vector3.zero;
                icon.transform.localScale = Vector3.one;
                // The copy gives each closure its own index; the loop variable i is shared and
                // would already be 10 by the time the callbacks run.
                int ii = i;
                // Each icon starts 0.1 s after the previous one, so the tenth starts at 0.9 s and
                // finishes at 1.3 s.
                PlayAnim(icon, 0.1f * i, new CallBack(() =>
                {
                    GameObject cardEff;
                    if (DefaultDataManager.Instance.GetNewDefaultCard(ids[ii]).star / 2 == 4)
                    {
                        cardEff = ResourceSystem.AddLoadLocalToParent("Store_Views/liuguangrank4", typeof(GameObject), icon.transform);
                    }
                    else if (DefaultDataManager.Instance.GetNewDefaultCard(ids[ii]).star / 2 == 5)
                    {
                        cardEff = ResourceSystem.AddLoadLocalToParent("Store_Views/liuguangrank5", typeof(GameObject), icon.transform);
                    };
                    NGUITools.AddWidgetCollider(icon);
                    icon.AddComponent<UIButton>();
                    icon.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
                    icon.GetComponent<UIButton>().hover = new Color(1, 1, 1, 1);
                    icon.GetComponent<UIButton>().pressed = new Color(1, 1, 1, 1);

                    icon.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                    {
                        int iii = ii;
                        GameObject go = ResourceSystem.AddLoadLocalToParent("BattleItems/BattleRoleInfos", typeof(GameObject), this.transform);
                        go.transform.localPosition = new Vector3(0, -70, 0);
                        if (go != null)
                        {
                            SRoleInfoView infoview = go.GetComponent<SRoleInfoView>();
                            infoview.Init();
                            infoview.SetCallBack(new CallBack(() =>
                            {
                                GameObject.Destroy(go);

                            }));
                            SUserCardData sUserCardData_0 = new SUserCardData();
                            SNewCardDefaultData newDefaultCard_0 = DefaultDataManager.Instance.GetNewDefaultCard(ids[iii]);


                            sUserCardData_0.InitFromDefaultData(newDefaultCard_0);
                            infoview.UpdateRoleInfo(sUserCardData_0);



                        }
                    }));
                }));
            }
            // Lays out the ten icons once all of them have been added.
            grid10.GetComponent<UIGrid>().Reposition();
        }

        // Clearing first keeps a single close handler across repeated calls. Closing hides both
        // grids but does not destroy the icons; ClearCards does that.
        showPanel.Find("CloseBtn").GetComponent<UIButton>().onClick.Clear();
        showPanel.Find("CloseBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            grid1.gameObject.SetActive(false);
            grid10.gameObject.SetActive(false);
            callback.Invoke();
        }));
    }

    /// <summary>
    /// The child counts are read up front. Destroy takes effect only at the end of the frame, so
    /// the children keep their indices and GetChild(i) stays valid for the whole loop.
    /// </summary>
    public void ClearCards()
    {
        Transform grid1 = showPanel.Find("Grid1");
        Transform grid10 = showPanel.Find("Grid10");

        int count1 = grid1.childCount;
        int count10 = grid10.childCount;
        for (int i = 0; i < count1; i++)
        {
            Destroy(grid1.GetChild(i).gameObject);
        }
        for (int i = 0; i < count10; i++)
        {
            Destroy(grid10.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Turns the button components on or off, finding each card by the names InitButtons assigned.
    /// Missing cards are skipped, but the two BuyPanel buttons are looked up without a null check.
    /// </summary>
    public void SetAllBtnActive(bool active)
    {
        Transform Card0 = btnGrid.Find("Card0");

        if (Card0 != null)
        {
            Card0.Find("RechargeBtn").GetComponent<UIButton>().enabled = active;
        }

        Transform Card1 = btnGrid.Find("Card1");
        if (Card1 != null)
        {
            Card1.Find("OneBtn").GetComponent<UIButton>().enabled = active;
            Card1.Find("TenBtn").GetComponent<UIButton>().enabled = active;
        }

        Transform Card2 = btnGrid.Find("Card2");
        if (Card2 != null)
        {
            Card2.Find("OneBtn").GetComponent<UIButton>().enabled = active;
            Card2.Find("TenBtn").GetComponent<UIButton>().enabled = active;
        }

        Transform Card3 = btnGrid.Find("Card3");
        if (Card3 != null)
        {
            Card3.Find("OneBtn").GetComponent<UIButton>().enabled = active;
            Card3.Find("TenBtn").GetComponent<UIButton>().enabled = active;
        }

        Transform Card4 = btnGrid.Find("Card4");
        if (Card4 != null)
        {
            Card4.Find("OneBtn").GetComponent<UIButton>().enabled = active;
        }

        Transform Card5 = btnGrid.Find("Card5");
        if (Card5 != null)
        {
            Card5.Find("OneBtn").GetComponent<UIButton>().enabled = active;
        }

        transform.Find("BuyPanel/WinBuyBtn").GetComponent<UIButton>().enabled = active;
        transform.Find("BuyPanel/WinCloseBtn").GetComponent<UIButton>().enabled = active;

        returnBtn.GetComponent<UIButton>().enabled = active;
        againBtn.GetComponent<UIButton>().enabled = active;
    }
    /// <summary>
    /// Rewrites the tip labels of the goodsid 7 and goodsid 6 cards with the player's current
    /// Ticket and CardTicket counts. It depends on InitButtons having named those cards Card2 and
    /// Card3.
    /// </summary>
    public void RefreshTips(SStoreData sstoredata)
    {
        foreach (var item in sstoredata.goodslist.Keys)
        {
            if (item == 1 || item == 7 || item == 6)
            {
                switch (sstoredata.goodslist[item].goodsid)
                {
                    case 1: break;
                    case 7:
                        Transform cardBtn = UTTools.DeepChildSearch(btnGrid, "Card2");
                        Transform tips0 = UTTools.DeepChildSearch(cardBtn, "Tip");
                        tips0.GetComponent<UILabel>().text = "剩余魔幻券:" + PlayerController.GetInstance().GetSplayer().GetUserData().Ticket.ToString();
                        break;
                    case 6:
                        cardBtn = UTTools.DeepChildSearch(btnGrid, "Card3");
                        tips0 = UTTools.DeepChildSearch(cardBtn, "Tip");
                        tips0.GetComponent<UILabel>().text = "剩余卡券:" + PlayerController.GetInstance().GetSplayer().GetUserData().CardTicket.ToString();
                        break;
                    default: break;
                }

            }
        }


    }
    public void SetScrollEnable(bool enable)
    {
        scrollView.GetComponent<UIScrollView>().enabled = enable;
    }
}

/// <summary>
/// Tracks one horizontal drag that must start on this object's collider: press records the start x,
/// holding reports the offset, and release reports the direction.
/// </summary>
public class TouchSensor : MonoBehaviour
{
    public ChoukaAnim choukaAnim;
    public Camera cam;

    float startX = 0;
    bool isTouching = false;

    void Update()
    {
        RaycastHit hit;
        // Physics.Raycast tests 3D colliders only, so this object needs a 3D Collider, and cam
        // must be the camera that renders it.
        if (Input.GetMouseButtonDown(0) &&
          Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.collider.gameObject == gameObject)
            {
                startX = Input.mousePosition.x;
                isTouching = true;
                // 点击开始
                choukaAnim.touchStart();
            }
        }
        else if (isTouching && Input.GetMouseButton(0))
        {
            // 手指移动
            float delta = Input.mousePosition.x - startX;
            // The offset is measured from the press position; for example, a press at x = 300 with
            // the mouse now at 250 gives -50, meaning a move to the left.
            choukaAnim.touching(delta);
        }
        else if (isTouching && Input.GetMouseButtonUp(0))
        {
            // 点击结束
            choukaAnim.touchEnd(Input.mousePosition.x - startX > 0);

            // Ends tracking until the next press on this object; on release, touchEnd receives
            // true when the pointer ended to the right of where it started.
            isTouching = false;
        }
    }
    public void testOpenTreasureBox()
    {
        bool isAlreadyOpen = false;
    }
    public void testResetTreasures()
    {

    }

    
    /// <summary>
    /// Starts ChoukaAnim's sequence with three fixed ids and prints each finished id and whether it
    /// was the last one.
    /// </summary>
    public void testChoujiang()
    {
        choukaAnim.startChoujiang(new int[] { 229, 273, 285 }, (id, isLast) =>
        {
            print("====finished!!!" + id + ", " + isLast);
            if (isLast)
            {
                print("===========there is no more!!");
            }
        });
    }

    /// <summary>
    /// Asks ChoukaAnim to show the next card, passing a callback that does nothing and false.
    /// </summary>
    public void showNextAchievedCard()
    {
        choukaAnim.showNextAchievedCard((obj) => { }, false);
    }
}
