/*
 * Drives the common store screen: InitView looks up the child transforms by name, caches the belt
 * tweens and wires the buttons. Every button forwards a command string to the store page
 * controller's InitBtn, so the view only renders and the page decides what happens. SetStar
 * prepares the star count, belt sprite, staggered delays and finish handlers. StartAnim then
 * replays the belt and visible star tweens, and EndStarAnim snaps them to their final state.
 * StartTextureAnim fades the camera background through iTween and runs a stored callback once at
 * the end. InitView must run before any other method, because they all use the fields it sets.
 */
using UnityEngine;

public class StoreView_Common : SUIView
{
    public Transform buyBtn;
    private Transform returnBtn;

    private Transform RDTexture;

    private Transform belt;

    private Transform coinLeft;
    private Transform coinCost;
    private Transform coinIcon;

    private TweenAlpha tweenAlpha;
    private TweenScale tweenScale;
    private TweenRotation tweenRotation;

    private Transform starGrid;

    public EventDelegate OnBuyClick;

    public Transform skipBtn;

    StorePage_Common storePageCommon;

    public Transform camera;
    private CallBack textureAnimCallback;

    public void InitView()
    {
        // InitBtn reads goods and timeType from this page straight away, so the page must already
        // be registered under PC_StorePage_Common when InitView runs.
        storePageCommon = ((ControllerManager.GetInstance().GetCurrentUIController()
            .GetPageController((int)GameItemKeys.UIPageKeys.PC_StorePage_Common) as StorePage_Common));

        buyBtn = UTTools.DeepChildSearch(transform, "BuyBtn");
        returnBtn = UTTools.DeepChildSearch(transform, "ReturnBtn");
        RDTexture = UTTools.DeepChildSearch(transform, "Texture");
        coinLeft = UTTools.DeepChildSearch(transform, "CoinLeft");
        // CoinCost and CoinIcon are searched only under buyBtn, so they must be descendants of the
        // buy button.
        coinCost = UTTools.DeepChildSearch(buyBtn, "CoinCost");
        coinIcon = UTTools.DeepChildSearch(buyBtn, "CoinIcon");
        skipBtn = UTTools.DeepChildSearch(transform, "SkipBtn");

        belt = UTTools.DeepChildSearch(transform, "Belt");
        // SetStar and EndStarAnim index children 0 to 4 of this grid, so it needs at least five
        // star children.
        starGrid = UTTools.DeepChildSearch(belt, "StarGrid");

        tweenAlpha = belt.GetComponent<TweenAlpha>();
        tweenScale = belt.GetComponent<TweenScale>();

        // Runs last because it needs storePageCommon and every button transform found above.
        InitBtn();
    }

    /// <summary>
    /// Picks the balance text and icon from the currency of the goods, then the cost text from
    /// timeType. Goods ids other than the three cases leave the label and icon unchanged.
    /// </summary>
    public void UpdateBtnLabel(SStoreData.goods goods, int timeType)
    {
        UILabel coinLeftLabel = coinLeft.GetComponent<UILabel>();
        UISprite coinIconSprite = coinIcon.GetComponent<UISprite>();
        switch (goods.goodsid)
        {
            case StoreGoodsId.CASH:
                coinLeftLabel.text = ConfigStrings.STORE_CASH_LEFT + PlayerController.GetInstance().GetSplayer().tpinfo.balance.ToString();
                coinIconSprite.spriteName = "cash";
                break;
            case StoreGoodsId.FRIENDSHIP:
                coinLeftLabel.text = ConfigStrings.STORE_TICKETS_LEFT + PlayerController.GetInstance().GetSplayer().GetUserData().Ticket.ToString();
                coinIconSprite.spriteName = "tickets";
                break;
            case StoreGoodsId.CARDTICKET:
                coinLeftLabel.text = ConfigStrings.STORE_CARDTICKETS_LEFT + PlayerController.GetInstance().GetSplayer().GetUserData().CardTicket.ToString();
                coinIconSprite.spriteName = "card_tickets";
                break;
            default:
                break;
        }

        // A timeType of 0 shows the single price and 1 shows gold_10_value, so a gold_10_value of
        // 900 displays "900". Any other timeType leaves the cost text as it was.
        if(timeType==0)
            coinCost.GetComponent<UILabel>().text = goods.price.ToString();
        else if (timeType == 1 )
            coinCost.GetComponent<UILabel>().text = goods.gold_10_value.ToString();
    }

    /// <summary>
    /// Handlers are appended with Add, so calling this more than once would fire each command more
    /// than once per click. The string names must match what the page's InitBtn handles.
    /// </summary>
    private void InitBtn()
    {
        UpdateBtnLabel(storePageCommon.goods, storePageCommon.timeType);
        buyBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            storePageCommon.InitBtn("OnBuyClick");
        }));
        RDTexture.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            storePageCommon.InitBtn("OnRDTextureClick");
        }));
        returnBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            storePageCommon.InitBtn("OnReturnClick");
        }));
        skipBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            storePageCommon.InitBtn("OnSkipClick");
        }));
    }


    /// <summary>
    /// The return button and the coin balance follow the buy button's visibility, while the belt is
    /// controlled separately.
    /// </summary>
    public void SetBuyAndBeltVisible(bool buyVisible, bool beltVisible)
    {
        buyBtn.gameObject.SetActive(buyVisible);
        belt.gameObject.SetActive(beltVisible);
        returnBtn.gameObject.SetActive(buyVisible);
        coinLeft.gameObject.SetActive(buyVisible);
    }
    /// <summary>
    /// Restarts the belt tweens from the beginning, then only the stars that SetStar left active.
    /// Each star keeps the delay SetStar gave it, so the stars appear one after another.
    /// </summary>
    public void StartAnim()
    {
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenScale.PlayForward();

        for(int i=0;i<starGrid.childCount;i++)
        {
            if(starGrid.GetChild(i).gameObject.activeSelf == true)
            {
                starGrid.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
                starGrid.GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
                starGrid.GetChild(i).GetComponent<TweenRotation>().ResetToBeginning();

                starGrid.GetChild(i).GetComponent<TweenAlpha>().PlayForward();
                starGrid.GetChild(i).GetComponent<TweenScale>().PlayForward();
                starGrid.GetChild(i).GetComponent<TweenRotation>().PlayForward();
            }
        }
    }

    /// <summary>
    /// Forward fades the alpha from 1 to 0 over 0.5 s, and backward fades it from 0 to 1. iTween
    /// finds onupdate and oncomplete by method name on this GameObject, so renaming them breaks the
    /// fade. With no camera, nothing runs and the callback is never stored or called.
    /// </summary>
    public void StartTextureAnim(bool forward, CallBack callback = null)
    {
        if (camera != null)
        {
            if (forward == true)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
                    "onupdate", "onupdate", "time", 0.5f, "oncomplete", "oncomplete"));
            }
            else
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
                    "onupdate", "onupdate", "time", 0.5f, "oncomplete", "oncomplete"));
            }

            textureAnimCallback = callback;
        }
    }

    private void onupdate(float value)
    {
        // Only the alpha changes, and the RGB stays black.
        camera.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, value);
    }

    /// <summary>
    /// Clears the callback before calling it so it runs only once per fade.
    /// </summary>
    private void oncomplete()
    {
        if (textureAnimCallback != null)
        {
            CallBack cb = textureAnimCallback;
            textureAnimCallback = null;
            cb();
        }
    }

    public void SetRDTextureBtn(bool enable)
    {
        RDTexture.GetComponent<UIButton>().enabled = enable;
    }

    public void SetBeltName(string name)
    {
        belt.GetComponentInChildren<UILabel>().text = name;
    }

    public void SetBuyBtnEnable(bool enabled)
    {
        buyBtn.GetComponent<UIButton>().enabled = enabled;
    }

    /// <summary>
    /// Outside the range 1–5, only the grid's visibility changes and the belt and stars are left as
    /// they were. Each shown star i waits 0.75 + 0.3·i seconds, so star 2 starts at 1.35 s.
    /// Clearing onFinished first stops handlers from piling up across calls.
    /// </summary>
    public void SetStar(int starNum,bool defaultBelt,bool visible,CallBack animCallback = null)
    {
        starGrid.gameObject.SetActive(visible);
		if (starNum >= 1 && starNum <= 5)
		{
            if(defaultBelt)
            {
                belt.GetComponent<UISprite>().spriteName = "标题0";
            }
            else
            {
                belt.GetComponent<UISprite>().spriteName = "标题" + starNum.ToString();
            }
			for (int i = 0; i < 5; i++)
			{
				if (i < starNum)
				{
					starGrid.GetChild(i).gameObject.SetActive(true);
					starGrid.GetChild(i).GetComponent<TweenAlpha>().delay = 0.75f + 0.3f * i;
					starGrid.GetChild(i).GetComponent<TweenScale>().delay = 0.75f + 0.3f * i;
					starGrid.GetChild(i).GetComponent<TweenRotation>().delay = 0.75f + 0.3f * i;

                    starGrid.GetChild(i).GetComponent<TweenAlpha>().onFinished.Clear();
					starGrid.GetChild(i).GetComponent<TweenScale>().onFinished.Clear();
					starGrid.GetChild(i).GetComponent<TweenRotation>().onFinished.Clear();
					// A copy is needed because the closure would otherwise capture the shared loop
					// variable and see 5 when it runs.
					int temp = i;
                    starGrid.GetChild(i).Find("summonstar/lizi").gameObject.SetActive(true);

					starGrid.GetChild(i).GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(delegate
					{
                        starGrid.GetChild(temp).Find("summonstar/lizi").GetComponent<ParticleSystem>().Play();
					}));

					// Only the last shown star's alpha tween reports completion, so animCallback
					// fires once after the whole sequence.
					if (i == starNum - 1)
					{
						starGrid.GetChild(i).GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(delegate
						{
							if(animCallback != null)
							{
								animCallback();
							}
						}));
					}
				}
				else
				{
					starGrid.GetChild(i).gameObject.SetActive(false);
				}
			}

			// Shifts the grid left by half its total width plus a fixed 20. With a cellWidth of
			// 100 and 3 stars, x = -150 + 20 = -130.
			starGrid.transform.localPosition = new Vector3(starGrid.GetComponent<UIGrid>().cellWidth * starNum / -2 + 20, 40, 0);
			starGrid.GetComponent<UIGrid>().Reposition();
		}	
    }

	/// <summary>
	/// Stops every star tween and forces the end values for all five children, whatever the current
	/// star count, and hides their particle objects.
	/// </summary>
	public void EndStarAnim()
	{
		for (int i = 0; i < 5; i++)
		{
			starGrid.GetChild(i).GetComponent<TweenAlpha>().enabled = false;
			starGrid.GetChild(i).GetComponent<TweenScale>().enabled = false;
			starGrid.GetChild(i).GetComponent<TweenRotation>().enabled = false;

            starGrid.GetChild(i).GetComponent<TweenAlpha>().value = 1;
            starGrid.GetChild(i).GetComponent<TweenScale>().value = Vector3.one;
            starGrid.GetChild(i).GetComponent<TweenRotation>().value = new Quaternion(0, 0, 0, 0);
            starGrid.GetChild(i).Find("summonstar/lizi").gameObject.SetActive(false);
		}
	}
}
