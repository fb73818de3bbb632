/*
 * Runs the store's card-bag purchase and reveal flow, and in StorePage_Recharge the recharge and
 * VIP screens. StorePage_page0 calls InitType with the chosen goods and buy type, and
 * Enter(UIButton) then posts a STORE_BUYGOODS request. The response rebuilds the bag view, adds
 * the won cards to the player and drives ChoukaAnim, whose per-card callback fills in the belt
 * name and stars. Button names routed through InitBtn then step through the reveal, skip to the
 * result panel or buy again. The failure branches and the result panel's close callback call Exit
 * and show the core top and bottom bars again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
public class StorePage_Common : SPageController
{
    
    /// <summary>
    /// Board object found by name in InitView; each new bag view is loaded as its child.
    /// </summary>
    public GameObject parents;
    private GameObject currentPage;
    /// <summary>
    /// Sent as buytype with every request and set by InitType; a value of 1 also turns on skipBtn
    /// for each revealed card.
    /// </summary>
    public int timeType=0;
    /// <summary>
    /// Its goodsid, packtype, price and pricetype are posted directly by every request here, so
    /// InitType must set it before a purchase or DoLoading runs.
    /// </summary>
    public SStoreData.goods goods = null;
    /// <summary>
    /// Assigned only inside the DoLoading responses; Enter(SUIController) reads its item list, so a
    /// DoLoading must have completed before that override runs.
    /// </summary>
    private SStoreAllCradBagData sstoreall = null;//预览数据

    public StoreView_Common storeView_Common;
    /// <summary>
    /// Loaded with no parent; Exit destroys it and clears chouka with it, since chouka is a
    /// component on this object.
    /// </summary>
    private GameObject effectObj;
    public ChoukaAnim chouka;
    /// <summary>
    /// Looked up in InitView from page controller 38; its storeView0 clears and shows the result
    /// cards and refreshes tips.
    /// </summary>
    private StorePage_page0 storePageMain=null;
    public StorePage_Common(int id): base(id)
    {

    }
    /// <summary>
    /// Each call loads a new bag view and a new animation object and swaps sstoerBag for an empty
    /// bag, so it must run before a response is parsed into sstoerBag; destroying the objects is
    /// left to Exit.
    /// </summary>
    private void InitView()
    {
        
        parents = GameObject.Find("Store_Board_1");
        currentPage = ResourceSystem.AddLoadLocalToParent("Store_Views/Store_View_Bag",typeof(GameObject),parents.transform);
        effectObj = ResourceSystem.AddLoadLocalToParent("Store_Views/ChoujiangAnim",typeof(GameObject),null);
        effectObj.transform.localPosition = new Vector3(10000,0,0);
        chouka = effectObj.GetComponent<ChoukaAnim>();
		sstoerBag = new SStoreCradBagData ();
        storeView_Common = currentPage.GetComponent<StoreView_Common>();
        storeView_Common.InitView();
        // The view's camera points at the Camera child of the animation object, so the two objects
        // are tied together and are replaced together on the next InitView.
        storeView_Common.camera = effectObj.transform.Find("Camera");
        storePageMain = ControllerManager.GetInstance().GetCurrentUIController().GetPageController(38) as StorePage_page0;
    }
    /// <summary>
    /// Only stores the values; nothing is requested until Enter(UIButton) or ReEnter.
    /// </summary>
    public void InitType(SStoreData.goods goods,int timeType)
    {
        this.goods = goods;
        this.timeType = timeType;
    }
    /// <summary>
    /// Holds the last purchase result: CardBag drives the reveal animation and UserCardData is
    /// handed to the player; InitView recreates it empty.
    /// </summary>
    private SStoreCradBagData sstoerBag;
    /// <summary>
    /// UIBtn is used only by the two purchase cases, which set it back to enabled once the response
    /// arrives, whether the purchase succeeded or not.
    /// </summary>
    public void InitBtn(string btnName,UIButton UIBtn=null)
    {
        switch (btnName)
        {
            case "OnBuyClick":
                WWWForm form = new WWWForm();
                form.AddField("goodsid", goods.goodsid);
                form.AddField("packtype", goods.packtype);
                form.AddField("price", goods.price);
                form.AddField("pricetype", goods.pricetype);
                form.AddField("buytype", timeType);

                // The loading indicator stays up until the response callback; ending it is the
                // first thing the callback does.
                ControllerManager.GetInstance().GetCoreMenuController().GetPageLoading().StartUILoading();
                HttpClient.GetInstance().Request(ConfigStrings.STORE_BUYGOODS, form, delegate(Response res)
                {
                    ControllerManager.GetInstance().GetCoreMenuController().GetPageLoading().EndUILoding();
                    // The view is built here, inside the response, so a failed request still
                    // builds it and the else branch then destroys it again through Exit.
                    InitView();
                    if (UIBtn != null)
                    {
                        UIBtn.enabled = true;
                    }
                    // Success needs both a detail payload and Status 0; anything else tears the
                    // view down and restores the core bars.
                    if (res.DetailData != null && res.Status == 0)
                    {
                        SoundManager.Instance.playEffect("Audio/BattleEffect/20", 1);
                        storePageMain.storeView0.ClearCards();
                        // Opens the box with an empty id list; OnResetTreasures is passed as its
                        // per-id callback and sets the belt name and stars for each id it gets.
                        chouka.openTreasureBoxWithoutAnim(new int[]{}, OnResetTreasures, delegate()
                        {

                        });
                        JsonData detailData = res.DetailData;
                        sstoerBag.InitFromJson(detailData);
                        
                        storeView_Common.UpdateBtnLabel(goods,timeType);
                        storePageMain.storeView0.RefreshTips(storePageMain.sstore);
                        SPlayer player = PlayerController.GetInstance().GetSplayer();
                        // The won cards are added to the player here, before the animation starts,
                        // so skipping the reveal through OnSkipClick does not lose them.
                        for (int i = 0; i < sstoerBag.UserCardData.Count; i++)
                        {
                            player.AddUserCard(sstoerBag.UserCardData[i]);
                        }
                        // These four calls put the view into reveal mode: star display reset to 0,
                        // texture animation stopped, buy button and belt hidden, RD texture button
                        // shown for OnRDTextureClick.
                        storeView_Common.SetStar(0, true,false);
                        storeView_Common.StartTextureAnim(false);
                        storeView_Common.SetBuyAndBeltVisible(false, false);
                        storeView_Common.SetRDTextureBtn(true);
                        //抽卡过程中
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(false);
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(false);
                        
                        // For each card the animation reports a card id and whether this is the
                        // last call. Non-last calls show that card's name and half its star value
                        // by integer division, so star 7 shows 3 stars. The last call does nothing
                        // here; the result panel is opened from OnRDTextureClick or OnSkipClick.
                        chouka.startChoujiang(sstoerBag.CardBag.ToArray(),delegate(int cid,bool isLast)
                        {
                            if (!isLast)
                            {
                                
                                storeView_Common.SetBuyAndBeltVisible(false, true);
                                storeView_Common.SetBeltName(DefaultDataManager.Instance.GetNewDefaultCard(cid).CardName);
                                storeView_Common.SetStar(DefaultDataManager.Instance.GetNewDefaultCard(cid).star / 2, false, true, delegate()
                                {

                                });
                                if (timeType == 1)
                                {
                                    storeView_Common.skipBtn.gameObject.SetActive(true);
                                }
                                storeView_Common.StartAnim();
                            }
                            else
                            {
                                //End
                            }
                        });
                    }
                    else
                    {
                        // The failure path removes the freshly built view and shows the core bars
                        // that stay visible outside a draw.
                        Exit();
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);
                    }
                }, false);
                break;
            case "OnReturnClick":
                // Goes back to the page id stored in the popped UI command.
                SUICommand command = ControllerManager.GetInstance().PopUICommand();
                ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
                break;
            case "OnRDTextureClick":
                // A click during the draw animation or its effect jumps straight to the show
                // stage; during the achieve-card stage it asks the animation for the next card.
                if (chouka.status == ChoukaAnim.RDStatus.RD_Choujiang || chouka.status == ChoukaAnim.RDStatus.RD_ChoujiangEft)
                {
                    chouka.JumpFromChoukaToShow();
                }
                else if (chouka.status == ChoukaAnim.RDStatus.RD_AchieveCard)
                {
                    chouka.showNextAchievedCard(delegate(object obj)
                    {
                        // The callback gets a bool boxed as object, and the cast throws if
                        // anything else is passed. False opens the result panel and hides the
                        // reveal controls.
                        if (!(bool)obj)
                        {
                            storeView_Common.SetRDTextureBtn(false);
                            storeView_Common.skipBtn.gameObject.SetActive(false);
                            storePageMain.storeView0.showPanel.gameObject.SetActive(true);
                            chouka.transform.Find("Roles").gameObject.SetActive(false);
                            storeView_Common.SetBuyAndBeltVisible(false,false);
                            StoreGuiderCtrl.GetInstance().RunGuiderStep();
                            // ShowCards gets the bag, goods and timeType; its close callback hides
                            // the panel, clears the cards and tears this page down.
                            storePageMain.storeView0.ShowCards(sstoerBag, goods, timeType, delegate()
                            {
                                storePageMain.storeView0.showPanel.gameObject.SetActive(false);
                                storePageMain.storeView0.ClearCards();
                                Exit();
                                ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
                                ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);
                            });
                        }
                    },false);
                }
                break;
            case "OnSkipClick":
                // Skipping stops the star animation and goes straight to the result panel, by the
                // same steps as the last OnRDTextureClick card.
                storeView_Common.EndStarAnim();
                storeView_Common.SetRDTextureBtn(false);
                storeView_Common.skipBtn.gameObject.SetActive(false);
                //抽卡动画跳过 开始显示获得卡片窗口
                storePageMain.storeView0.showPanel.gameObject.SetActive(true);
                chouka.transform.Find("Roles").gameObject.SetActive(false);
                storeView_Common.SetBuyAndBeltVisible(false, false);
                storePageMain.storeView0.ShowCards(sstoerBag, goods, timeType, delegate()
                {
                    storePageMain.storeView0.showPanel.gameObject.SetActive(false);
                    storePageMain.storeView0.ClearCards();
                    Exit();
                    ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
                    ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);
                });
                
                
                break;
            // Same request as OnBuyClick but without InitView, so it reuses the view objects,
            // chouka and sstoerBag of an earlier purchase, and those must still be alive; Exit
            // destroys them and nulls chouka. It resets the treasures instead of reopening the
            // box, and its failure branch still calls Exit.
            case "OnBuyAgain":
                Debug.LogError("bagain");
                WWWForm form2 = new WWWForm();
                form2.AddField("goodsid", goods.goodsid);
                form2.AddField("packtype", goods.packtype);
                form2.AddField("price", goods.price);
                form2.AddField("pricetype", goods.pricetype);
                form2.AddField("buytype", timeType);

                ControllerManager.GetInstance().GetCoreMenuController().GetPageLoading().StartUILoading();
                HttpClient.GetInstance().Request(ConfigStrings.STORE_BUYGOODS, form2, delegate(Response res)
                {
                    ControllerManager.GetInstance().GetCoreMenuController().GetPageLoading().EndUILoding();
                    if (UIBtn != null)
                    {
                        UIBtn.enabled = true;
                    }
                    if (res.DetailData != null)
                    {
                        Debug.LogError(res.DetailData.ToJson());
                    }
                    if (res.DetailData != null && res.Status == 0)
                    {
                        SoundManager.Instance.playEffect("Audio/BattleEffect/20", 1);
                        Debug.LogError("clearagain");
                        storePageMain.storeView0.ClearCards();

                        // Resets the animation with an empty id list and a null third argument
                        // instead of opening the box again.
                        chouka.resetTreasures(new int[] { }, delegate()
                        {

                        }, null);
                        JsonData detailData = res.DetailData;
                        sstoerBag.InitFromJson(detailData);
                        storeView_Common.UpdateBtnLabel(goods,timeType);
                        

                        SPlayer player = PlayerController.GetInstance().GetSplayer();
                        for (int i = 0; i < sstoerBag.UserCardData.Count; i++)
                        {
                            player.AddUserCard(sstoerBag.UserCardData[i]);
                        }
                        storePageMain.storeView0.RefreshTips(storePageMain.sstore);
                        storeView_Common.SetStar(0, true, false);
                        storeView_Common.StartTextureAnim(false);
                        storeView_Common.SetBuyAndBeltVisible(false, false);
                        storeView_Common.SetRDTextureBtn(true);
                        //抽卡过程中
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(false);
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(false);
                        chouka.startChoujiang(sstoerBag.CardBag.ToArray(),delegate(int cid,bool isLast)
                        {
                            if (!isLast)
                            {

                                storeView_Common.SetBuyAndBeltVisible(false, true);
                                storeView_Common.SetBeltName(DefaultDataManager.Instance.GetNewDefaultCard(cid).CardName);
                                storeView_Common.SetStar(DefaultDataManager.Instance.GetNewDefaultCard(cid).star / 2, false, true, delegate()
                                {

                                });
                                // Unlike OnBuyClick, the RD texture button is switched on again
                                // for each revealed card.
                                storeView_Common.SetRDTextureBtn(true);
                                if (timeType == 1)
                                {
                                    storeView_Common.skipBtn.gameObject.SetActive(true);
                                }
                                storeView_Common.StartAnim();
                            }
                            else
                            {
                                //End
                            }
                        });
                    }
                    else
                    {
                        Exit();
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
                        ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);
                    }
                }, false);
                break;
            default:
                break;
        }
    }
    //reset回调置灯
    private void OnResetTreasures(int id)
    {
        // The card definition is looked up once for the name and once for the star value, which is
        // halved by integer division; the star animation gets no completion callback.
        storeView_Common.SetBeltName(DefaultDataManager.Instance.GetNewDefaultCard(id).CardName);
        storeView_Common.SetStar(DefaultDataManager.Instance.GetNewDefaultCard(id).star / 2, false, true, null);
    }
    public override void Enter(SUIController type)
    {
        // The view is hidden and the core bars are switched off while the box opens with the
        // preview items from sstoreall; the completion callback shows buy and belt, starts the
        // texture animation and restores the bars.
        InitView();
        storeView_Common.SetBuyAndBeltVisible(false,false);
        storeView_Common.SetRDTextureBtn(false);
        storeView_Common.SetStar(0, true, false);
        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(false);
        ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(false);
        chouka.openTreasureBox(sstoreall.item.ToArray(),OnResetTreasures, delegate()
        {              
            storeView_Common.SetBuyAndBeltVisible(true,true);
            storeView_Common.StartTextureAnim(true);
            ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
            ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);
        });
    }
    public void Enter(UIButton UIBtn = null)
    {
        // Starts a fresh purchase that builds its own view in the response; InitType must have set
        // goods and timeType first.
        InitBtn("OnBuyClick",UIBtn);
    }
    public void ReEnter(UIButton UIBtn = null)
    {
        // Buys again on the view that is already shown, so it needs a purchase whose objects Exit
        // has not yet destroyed.
        InitBtn("OnBuyAgain", UIBtn);
    }
    public override void Exit(SUIController type)
    {
        // chouka is nulled together with effectObj because it is a component of that object.
        if (effectObj != null)
        {
            GameObject.Destroy(effectObj);
            chouka = null;
            effectObj = null;
        }
        if (currentPage != null)
        {
            GameObject.Destroy(currentPage);
        }
    }
    public void Exit()
    {
        // Same teardown as the framework Exit, but callable without a controller; the result paths
        // here and the AgainBtn case of StorePage_page0 use it.
        if (effectObj != null)
        {
            GameObject.Destroy(effectObj);
            chouka = null;
            effectObj = null;
        }
        if (currentPage != null)
        {
            GameObject.Destroy(currentPage);
        }
    }



    /// <summary>
    /// 页面逻辑加载 预览数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
        Debug.LogError("never used...");
        // Posts the goods fields to the preview endpoint and returns true at once; callback fires
        // only after sstoreall has been rebuilt from the response.
        WWWForm form = new WWWForm();
        form.AddField("goodsid", goods.goodsid);
        form.AddField("packtype", goods.packtype);
        form.AddField("price", goods.price);
        form.AddField("pricetype", goods.pricetype);
        form.AddField("buytype", timeType);

        HttpClient.GetInstance().Request(ConfigStrings.STORE_GETPERVIEW, form, delegate(Response res)
        {
            JsonData detailData = res.DetailData;
            sstoreall = new SStoreAllCradBagData();
            sstoreall.InitFromJson(detailData);
            callback();
        }, false);
        return true;
    }
    public bool DoLoading(CallBack callback)
    {

        // Same preview request without the controller argument; each response replaces sstoreall
        // with a new object.
        WWWForm form = new WWWForm();
        form.AddField("goodsid", goods.goodsid);
        form.AddField("packtype", goods.packtype);
        form.AddField("price", goods.price);
        form.AddField("pricetype", goods.pricetype);
        form.AddField("buytype", timeType);
        Debug.LogError("never used...");
        HttpClient.GetInstance().Request(ConfigStrings.STORE_GETPERVIEW, form, delegate(Response res)
        {
            JsonData detailData = res.DetailData;
            sstoreall = new SStoreAllCradBagData();
            sstoreall.InitFromJson(detailData);
            callback();
        }, false);
        return true;
    }
    public override void OnNetUpdate(object data)
    {
        // The data must be an SUserUpdateData, or the cast throws; only Ticket and CardTicket are
        // copied onto the player's user data.
        SUserUpdateData sd = (SUserUpdateData)data;
        PlayerController.GetInstance().GetSplayer().GetUserData().Ticket = sd.Ticket;
        PlayerController.GetInstance().GetSplayer().GetUserData().CardTicket = sd.CardTicket;
    }
}
#region 充值界面的表现

/// <summary>
/// Recharge and VIP page: the view is created in DoEnterAnimation, save info comes from the server
/// in DoLoading, and VIP tables from DefaultDataManager are turned into text lines.
/// </summary>
public class StorePage_Recharge : SPageController
{
    private GameObject CurrentPage;
    private Transform anchor;
    private StoreView_Recharge storeView_Recharge;
    /// <summary>
    /// GetVIPInfoByLevel reads this, so it needs an entry with at least nine flags for each level
    /// passed there, in the order of the lines it appends.
    /// </summary>
    private Dictionary<int, bool[]> onShowDic;
    public SSaveInfo[] saveinfo;//vip登记 充值档次与等级是一一对应的
    public SRewardData[] rewardData;//vip登记 充值档次与等级是一一对应的

    
    public StorePage_Recharge(int id)
        : base(id)
    {

    }

    public void InitView()
    {
        // Each call loads a new StoreRecharge instance under Store_Board at unit scale and local y
        // -432, then initialises its view component.
        anchor = GameObject.Find("Store_Board").transform;
        CurrentPage = ResourceSystem.AddLoadLocalToParent("Store_Views/StoreRecharge", typeof(GameObject), anchor);
        CurrentPage.transform.localScale = Vector3.one;
        CurrentPage.transform.localPosition = new Vector3(0, -432, 0);

        storeView_Recharge = CurrentPage.GetComponent<StoreView_Recharge>();
        storeView_Recharge.Init();
    }

    

    public void OnBtnClick(string btnName)
    {
 
        switch (btnName)
        {
            // Opens the VIP table page and refreshes its contents; checkRtnBtn only hides it
            // again.
            case "checkBtn"://查询vip等级完全价格细节
                storeView_Recharge.VIPCheckPage.gameObject.SetActive(true);
                storeView_Recharge.VIPTabelRefresh();
                break;
            case "checkRtnBtn":
                storeView_Recharge.VIPCheckPage.gameObject.SetActive(false);
                break;
            case "returnBtn":
            	
                SUICommand command = ControllerManager.GetInstance().PopUICommand();
                ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 购买 cash是充值区间 固定的值
    /// </summary>
    /// <param name="cash"> 6 12 30 50 90 198 488 998</param>
    public void OnBuyClick(int cash)
    {
        // Hands the cash amount to the platform pay interface together with the zone id already
        // selected in its info.
        TencentPlatformInterface.Instance.Pay(TencentPlatformInterface.Instance.info.selectZoneId,cash);
        Debug.LogError("buy "+cash);
    }

    /// <summary>
    /// Nothing happens on entry; the view is built in DoEnterAnimation.
    /// </summary>
    public override void Enter(SUIController type)
    {

    }

    public override void Exit(SUIController type)
    {
       
    }
    
    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
	    InitView();
	    storeView_Recharge.RePositionGridAndScrollView();
	    // onFinished is cleared before adding the handler so that handlers from earlier runs don't
	    // fire again; the grid is repositioned both before playing and at the end.
	    storeView_Recharge.rechargeAnim.onFinished.Clear();
	    storeView_Recharge.rechargeAnim.onFinished.Add(new EventDelegate(new EventDelegate.Callback(()=>{
			storeView_Recharge.RePositionGridAndScrollView();
			callback();
		})));
		// Rewinding before PlayForward makes the enter tween start from the beginning each time,
		// and callback runs only when it finishes.
		storeView_Recharge.rechargeAnim.ResetToBeginning();
		storeView_Recharge.rechargeAnim.PlayForward();
    }
    
    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
	    // The same tween is played in reverse; when it ends, OnExit and then callback run, and
	    // both are skipped if storeView_Recharge is gone.
	    storeView_Recharge.rechargeAnim.onFinished.Clear();
	    storeView_Recharge.rechargeAnim.onFinished.Add(new EventDelegate(new EventDelegate.Callback(()=>{
			if(storeView_Recharge != null)
			{
				storeView_Recharge.OnExit();
				callback();

			}
		})));
		storeView_Recharge.rechargeAnim.PlayReverse(true);
    }
    /// <summary>
    /// 页面逻辑加载 请求此VIP直接周期内的存储信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
    	// rewardData comes from level 0's gift bag info and is set at once, before the request is
    	// sent.
    	rewardData = DefaultDataManager.Instance.GetVIPInfo(0).giftbaginfo;
    	HttpClient.GetInstance().Request("viptable.php?do=GetAllSaveInfo",null, delegate(Response res)
        {
            // If the response has no saveinfos, saveinfo keeps its previous value, or is empty the
            // first time, and callback still runs.
            JsonData detailData = res.DetailData.Contains("saveinfos") ? res.DetailData["saveinfos"] : null;
            if (detailData != null)
            {

                // The array is replaced by one sized to the response, so entries from an earlier
                // load are dropped.
                saveinfo = new SSaveInfo[detailData.Count];
                for(int i=0;i< saveinfo.Length;i++)
                {
                	saveinfo[i] = new SSaveInfo();
                	saveinfo[i].InitFromJson(detailData[i]);
                } 
            }
            else if (saveinfo == null)
            {
                saveinfo = new SSaveInfo[0];
            }
            callback();
        }, false);
        return true;
    }
    /// <summary>
    /// 等级进度条
    /// </summary>
    /// <returns></returns>
    public float GetVIPLevelupProgress()
    {
    	// Progress within the current level: the vipprice of levels 1 to viplevel is summed as the
    	// cash already used, and the rest of save_amt is divided by the next level's vipprice.
    	// With viplevel 2, prices 10, 20 and 30 for levels 1 to 3 and save_amt 45, lastcash is 30
    	// and the result is 15 / 30 = 0.5. Levels above the count of VIP infos are left out of the
    	// sum.
    	int cash = PlayerController.GetInstance().GetSplayer().tpinfo.save_amt;
        int lastcash = 0;
        int viplv = PlayerController.GetInstance().GetSplayer().GetUserData().viplevel;
        int max = DefaultDataManager.Instance.GetAllVIPLevelInfos().Count;
        for(int i=1;i<=viplv;i++)
        {
            if(i<=max)
                lastcash += DefaultDataManager.Instance.GetVIPInfo(i).vipprice;
        }
        float result = (float)(cash-lastcash) / (float)DefaultDataManager.Instance.GetVIPInfo(viplv+1).vipprice;
        return result;
    }
    /// <summary>
    /// 等级
    /// </summary>
    /// <returns></returns>
    public int GetVIPLevel()
    {
        return PlayerController.GetInstance().GetSplayer().GetUserData().viplevel;
    }
    /// <summary>
    /// 请求登记礼包，对应等级
    /// </summary>
    /// <param name="vipLevel">VIP等级</param>
    public void GetVipGiftBag(int vipLevel)
    {
        // Sends viplevel; the response only ends the loading indicator and its data is not read
        // here.
        WWWForm from = new WWWForm();
        from.AddField("viplevel", vipLevel);
        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request("viptable.php?do=GetVipGiftBag", from, delegate(Response res)
        {
            ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
        }, false);
    }
    /// <summary>
    /// 初始化 每个档次可去的特权
    /// </summary>
    /// <param name="level">传入的是VIP等级0～N VIP0是ler按钮描述的等级</param>
    public string InitVIPOnShowDic(int level)
    {
        // The level is compared against level 0, and the lines are joined with a newline after
        // each, trailing one included; a level with no gain over level 0 gives an empty string.
        SVIPInfo baseinfo = DefaultDataManager.Instance.GetVIPInfo(0);
        SVIPInfo info = DefaultDataManager.Instance.GetVIPInfo(level);      
        string s = String.Empty;
        
        List<string> texts = TransVIPToString(info, baseinfo);
        foreach (string st in texts)
        {
            s = s + st + "\n";
        }
        return s;
    }
    public string GetVIPInfoByLevel(int level)
    {
        var _list = DefaultDataManager.Instance.GetAllVIPLevelInfos();
        // The first and last entries of the list are taken as the lowest and highest vipLevel; a
        // level outside that range gives an empty string.
        if (level < _list[0].vipLevel || level > _list[_list.Count-1].vipLevel)
        {
            return String.Empty;           
        }
        SVIPInfo info = DefaultDataManager.Instance.GetVIPInfo(level);      
        // Each flag picks one line below; a false flag leaves that line out, with no blank line in
        // its place.
        bool[] _onShowSeries = onShowDic[level];
        
        var _data = new StringBuilder();
        if (_onShowSeries[0])
        {
            // Only the last element of speedtime is shown.
            _data.AppendFormat(ConfigStrings.SPEED_TIME, info.speedtime[info.speedtime.Length - 1]);
            _data.AppendLine();
        }
        if (_onShowSeries[1])
        {
            _data.AppendFormat(ConfigStrings.ENERGY_TIME, info.energytime);
            _data.AppendLine();
        }
        if (_onShowSeries[2])
        {
            _data.AppendFormat(ConfigStrings.TOUTNAMENT_TIME, info.tournamenttime);
            _data.AppendLine();
        }
        if (_onShowSeries[3])
        {
            _data.AppendFormat(ConfigStrings.ELITE_TIME, info.elitetime);
            _data.AppendLine();
        }
        if (_onShowSeries[4])
        {
            _data.AppendFormat(ConfigStrings.TOWER_TIME, info.towertime);
            _data.AppendLine();
        }
        if (_onShowSeries[5])
        {
            _data.AppendFormat(ConfigStrings.SEARCH_TIME, info.search);
            _data.AppendLine();
        }
        if (_onShowSeries[6])
        {
            _data.AppendFormat(ConfigStrings.SPECIAL_TIME, info.specialtime);
            _data.AppendLine();
        }
        if (_onShowSeries[7])
        {
            _data.AppendFormat(ConfigStrings.DUNGEON_TIME, info.dungeontime);
            _data.AppendLine();
        }
        if (_onShowSeries[8])
        {
            _data.AppendFormat(ConfigStrings.GOLD_TIME, info.goldtime);
            _data.AppendLine();
        }


        string s = _data.ToString();
        return s;
    }
    /// <summary>
    /// 转化VIP对应每个选项的Text
    /// </summary>
    /// <param name="info">传入vip数据</param>
    /// <param name="baseinfo">传入vip基数数据</param>
    /// <returns></returns>
    public List<string> TransVIPToString(SVIPInfo info,SVIPInfo baseinfo)
    {
        // A line is added only where info strictly exceeds baseinfo, so equal values add nothing;
        // for speedtime only the last element of each array is compared. The lines keep a fixed
        // order: speed, energy, tournament, elite, tower, search, special, dungeon, gold.
        List<string> _list = new List<string>();
        
        if (info.speedtime[info.speedtime.Length - 1] > baseinfo.speedtime[baseinfo.speedtime.Length - 1])
        {
            _list.Add(string.Format(ConfigStrings.SPEED_TIME, info.speedtime[info.speedtime.Length - 1]));
        }
        if (info.energytime > baseinfo.energytime)
        {
            _list.Add(string.Format(ConfigStrings.ENERGY_TIME, info.energytime));
        }
        if (info.tournamenttime > baseinfo.tournamenttime)
        {
            _list.Add(string.Format(ConfigStrings.TOUTNAMENT_TIME, info.tournamenttime));
        }
        if (info.elitetime > baseinfo.elitetime)
        {
            _list.Add(string.Format(ConfigStrings.ELITE_TIME, info.elitetime));
        }
        if (info.towertime > baseinfo.towertime)
        {
            _list.Add(string.Format(ConfigStrings.TOWER_TIME, info.towertime));
        }
        if (info.search > baseinfo.search)
        {
            _list.Add(string.Format(ConfigStrings.SEARCH_TIME, info.search));
        }
        if (info.specialtime > baseinfo.specialtime)
        {
            _list.Add(string.Format(ConfigStrings.SPECIAL_TIME, info.specialtime));
        }
        if (info.dungeontime > baseinfo.dungeontime)
        {
            _list.Add(string.Format(ConfigStrings.DUNGEON_TIME, info.dungeontime));
        }
        if (info.goldtime > baseinfo.goldtime)
        {
            _list.Add(string.Format(ConfigStrings.GOLD_TIME, info.goldtime));
        }
        return _list;
    }
}

#endregion//充值界面的表现
