/*
 * Controls the store's main page. DoLoading fetches the goods list into sstore, InitView builds or
 * reuses the main view and links it to the StorePage_Common controller, and OnBtnClick routes the
 * page's buttons. Draw buttons give that controller one goodslist entry and a buy type, then start
 * its purchase; the stamina and coin buttons fill a shared confirm dialog whose confirm button
 * posts a purchase. StorePage_Common reads storeView0 and sstore from this page during a draw, so
 * both must stay set while it runs.
 */
using UnityEngine;
using LitJson;

public class StorePage_page0 : SPageController
{
    public GameObject parents;
    public SStoreData sstore;
    GameObject currentPage;
    GameObject currentPaee1;
    SStoreCradBagData sstoerBag;
    public Store_View0_main storeView0;
    private int tagShowBag = -1;
    private bool inAnimation = false;
    /// <summary>
    /// Set true only by JumpToRecharge, and nothing in this class resets it.
    /// </summary>
    public bool NeedToJumpToRecharge = false;
    GameObject effectObj;
    public ChoukaAnim chouka;

    public StoreView_Common storeView_Common;
    /// <summary>
    /// Fetched from page controller 44 in InitView; InitRolling and AgainBtn call it, so InitView
    /// must have run first.
    /// </summary>
    StorePage_Common storePageCommon;
    public SUIView currentView;

    //------------------------------------------
    public StorePage_page0(int id)
        : base(id)
    {

    }

    public void InitView()
    {
        // The page view registered under Store_View0_main is reused when present; only otherwise
        // is StoreMain loaded under Store_Board_1, renamed to that key and registered, so the next
        // lookup finds it.
        currentPage = GetPageViewObj("Store_View0_main");
        if (null == currentPage)
        {
            parents = GameObject.Find("Store_Board_1");
            if (null != parents)
            {
                currentPage = ResourceSystem.AddLoadLocalToParent("Store_Views/StoreMain", typeof(GameObject), parents.transform);
                currentPage.transform.localPosition = new Vector3(0, 50, 0);
                Debug.Log(currentPage.name);
                currentPage.name = "Store_View0_main";
                SUIView test = currentPage.GetComponent<SUIView>();
                if(test!=null)
                {
                    test.Init();

                    test.SetActive(true);
                }
               

                AddPageViewObj(currentPage);
            }
        }

        if (null == currentPage)
        {
            Debug.LogWarning("Init View StorePage0 Failed!!!");
        }
        storeView0 = currentPage.GetComponent<Store_View0_main>();
        // InitButtons reads sstore, which only DoLoading fills, so a load must have finished
        // before the view is built.
        currentPage.GetComponent<Store_View0_main>().InitButtons(sstore);

        storePageCommon = ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common;
    }

    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        Debug.Log(GetType().ToString() + "DoEnterAnimation");
        if (storeView0 != null)
        {
            // Scrolling stays off while the view animates; the completion callback turns it on
            // again and then refreshes the scroll view, runs the guider step and calls the
            // framework callback.
            storeView0.SetScrollEnable(false);
            storeView0.Enter(delegate
            {
                storeView0.SetScrollEnable(true);
                storeView0.RefreshScrollView();
                StoreGuiderCtrl.GetInstance().RunGuiderStep();
                callback();
            });
        }

    }

    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        Debug.Log(GetType().ToString() + "DoExitAnmation");
        if (storeView0 != null)
        {
            storeView0.SetScrollEnable(false);
            storeView0.Exit(delegate
            {
                storeView0.SetScrollEnable(true);
                callback();
            });
        }

    }
    /// <summary>
    /// Draw buttons pair a goods index with a buy type: 1one and 1ten use goodslist[1], 2one and
    /// 2ten goodslist[7], 3one and 3ten goodslist[6], with 0 for the one names and 1 for the ten
    /// names. InitType must come before InitRolling because the purchase reads those values.
    /// </summary>
    public void OnBtnClick(string btn, UIButton UIBtn = null)
    {
        switch (btn)
        {
            case "0charge":
                {
                    Debug.Log("StorePage0_Recharge");
                    ControllerManager.GetInstance().AddUICommand(45, null);
                    ControllerManager.GetInstance().ChangeToPageController(45);
                    break;
                }
            case "1one":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[1], 0);
                    InitRolling(UIBtn);

                    break;
                }
            case "1ten":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[1], 1);
                    InitRolling(UIBtn);

                    break;
                }
            case "2one":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[7], 0);
                    InitRolling(UIBtn);
                    // Only the 2one button moves the guider forward.
                    StoreGuiderCtrl.GetInstance().RunGuiderStep();

                    break;
                }
            case "2ten":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[7], 1);
                    InitRolling(UIBtn);

                    break;
                }
            case "3one":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[6], 0);
                    InitRolling(UIBtn);

                    break;
                }
            case "3ten":
                {
                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).
                        InitType(sstore.goodslist[6], 1);
                    InitRolling(UIBtn);

                    break;
                }
            case "buyVit":
                {
                    // buyVit and buyCoin share the tiliBuy dialog; the price shown comes from
                    // goodslist[2] or goodslist[3], the same entries the confirm buttons post.
                    storeView0.tiliBuy.gameObject.SetActive(true);
                    storeView0.tiliBuy.Find("TipUp").GetComponent<UILabel>().text = "花费 " + sstore.goodslist[2].price.ToString() + " 晶钻 购买";
                    storeView0.tiliBuy.Find("numbg/numLabel").GetComponent<UILabel>().text = "50";
                    break;
                }
            case "buyCoin":
                {
                    storeView0.tiliBuy.gameObject.SetActive(true);
                    storeView0.tiliBuy.Find("TipUp").GetComponent<UILabel>().text = "花费 " + sstore.goodslist[3].price.ToString() + " 晶钻 购买";
                    storeView0.tiliBuy.Find("numbg/icon").GetComponent<UISprite>().spriteName = "coin";
                    storeView0.tiliBuy.Find("numbg/numLabel").GetComponent<UILabel>().text = "3000";
                    break;
                }
            case "WinBuyVitBtn": //进行购买，对话框的确认键
                {
                    // Unlike a draw purchase, no buytype field is sent; the response only closes
                    // the dialog.
                    WWWForm form = new WWWForm();
                    form.AddField("goodsid", sstore.goodslist[2].goodsid);
                    form.AddField("packtype", sstore.goodslist[2].packtype);
                    form.AddField("price", sstore.goodslist[2].price);
                    form.AddField("pricetype", sstore.goodslist[2].pricetype);
                    ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
                    HttpClient.GetInstance().Request(ConfigStrings.STORE_BUYGOODS, form, delegate(Response res)
                    {
                        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
                        storeView0.tiliBuy.gameObject.SetActive(false);
                    }, false);
                    break;
                }
            case "WinBuyCoinBtn": //进行购买，对话框的确认键
                {
                    WWWForm form = new WWWForm();
                    form.AddField("goodsid", sstore.goodslist[3].goodsid);
                    form.AddField("packtype", sstore.goodslist[3].packtype);
                    form.AddField("price", sstore.goodslist[3].price);
                    form.AddField("pricetype", sstore.goodslist[3].pricetype);
                    ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
                    HttpClient.GetInstance().Request(ConfigStrings.STORE_BUYGOODS, form, delegate(Response res)
                    {
                        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
                        storeView0.tiliBuy.gameObject.SetActive(false);
                        // Only with Status 0 and a payload are coinsinfo l_count and r_count
                        // parsed into int; both go to refreshCoinsInfo.
                        if (res.Status == 0)
                        {
                            JsonData data = res.DetailData;
                            if (data != null)
                            {
                                int l_count = int.Parse(data["coinsinfo"]["l_count"].ToString());
                                int r_count = int.Parse(data["coinsinfo"]["r_count"].ToString());
                                storeView0.refreshCoinsInfo(l_count, r_count);
                            }
                        }
                    }, false);
                    break;
                }
            case "WinCloseBtn"://关闭对话框
                {
                    storeView0.tiliBuy.gameObject.SetActive(false);
                    break;
                }
            case "ReturnBtn"://退出
                {
                    SUICommand last_cmmd = ControllerManager.GetInstance().PopUICommand();
                    // When the command stack is empty, view controller 1 is used instead.
                    if (null != last_cmmd)
                    {
                        ControllerManager.GetInstance().ChangeToPageController(last_cmmd.GetCommandPageID());


                    }
                    else
                    {
                        ControllerManager.GetInstance().ChangeToViewController(1);
                    }

                    break;
                }

            //rolling 再来一次
            case "AgainBtn":
                {
                    // Replays the last draw: goods and buy type are read from the common page, its
                    // current objects are destroyed and the result panel is hidden, then a new
                    // purchase starts and rebuilds the view in its response.
                    int num = storePageCommon.timeType;
                    SStoreData.goods goo = storePageCommon.goods;
                    storePageCommon.Exit();
                    storeView0.showPanel.gameObject.SetActive(false);

                    (ControllerManager.GetInstance().GetCurrentUIController().GetPageController(44) as StorePage_Common).InitType(goo, num);
                    InitRolling(UIBtn);

                    break;
                }
            default: break;
        }
    }

    //进入一个页面之后就调用
    public override void Enter(SUIController type)
    {
        Debug.Log("进入商店界面");
        InitView();

    }
    //暂时用不到
    public override void ReEnter(SUIController type)
    {

    }


    //退出页面之后调用
    public override void Exit(SUIController type)
    {
        // Only the main view object is destroyed; sstore is kept until the next DoLoading parses
        // into it.
        if (null != currentPage)
        {
            GameObject.Destroy(this.currentPage);
        }

    }

    public override bool DoLoading(SUIController type, CallBack callback)
    {

        // The goods list is fetched again each time the page loads and parsed into the same sstore,
        // which stops the old goods' timers. The callback runs even when DetailData is null.
        HttpClient.GetInstance().Request(ConfigStrings.STORE_GETAllCARD, null, delegate(Response res)
        {
            Debug.Log(res.resString);
            JsonData json = res.DetailData;
            if (sstore == null)
            {
                sstore = new SStoreData();
            }
            sstore.InitFromJson(json);
            callback();
        }, false);

        // Returns true at once; completion is reported only through callback after the parse.
        return true;
    }

    public void JumpToRecharge()
    {
        // Clears the UI command stack, leaves NeedToJumpToRecharge set and switches to view
        // controller 5.
        SoundManager.Instance.playEffect("Audio/Effect27", 1);
        ControllerManager.GetInstance().ClearUICommand();
        NeedToJumpToRecharge = true;
        ControllerManager.GetInstance().ChangeToViewController(5);
    }

    void InitRolling(UIButton UIBtn = null)
    {
        // Passes the pressed button on so the purchase response can enable it again.
        storePageCommon.Enter(UIBtn);
    }
}
