/*
 * Shows the result screen after an enhancement succeeds. For a card it animates a level bar and
 * attack and HP labels; for equipment it shows the new level, the bar and the one stat that
 * changed. An entry method copies the result from the SCombineShowData singleton into a nested
 * snapshot class, resolves child widgets by name, and plays a "success word" scale tween whose
 * finish callback reveals the details. Later clicks arrive through OnClick and are routed by
 * enhanceType. On a card, the first click during the animation jumps to the final values and the
 * next click closes the screen; on equipment, any click closes it. Bar animations chain iTween
 * ValueTo calls whose callbacks are named by string, one full bar for each level gained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Combine_Success:MonoBehaviour 
{
	private Transform mainroleContainer;
	private Transform mainSummonContainer;
	private Transform skillbord;
    
    private Transform type1;
    private Transform type2;
    
	private Transform iteminfo;
	
	private UILabel currentatk;
	private UILabel addatk;
	private UILabel currenthp;
	private UILabel addhp;
	private UILabel nowlv;
	
	private Transform m_iconSprite = null;
	private GameObject m_equipIconObj = null;
	
	private UILabel t2_nowlv;
	private UILabel t2_nowdec;
	private UILabel t2_adddec;

	private UILabel t2_nowatk;
	private UILabel t2_nextatk;
	private UILabel t2_nowhp;
	private UILabel t2_nexthp;
	
	private UILabel skillname;
	private UILabel skilldic;
	private UILabel skilllv;
	private GameObject skillIcon;
	
    private UIProgressBar m_curLvBarT1 = null;
    private UIProgressBar m_curLvBarT2 = null;
    
	/// <summary>
	/// Type1 rows, in this order: 0 is the level row (which also holds the progress bar), 1 is the
	/// HP row and 2 is the attack row.
	/// </summary>
	private Transform[] infoTs = new Transform[3];
	/// <summary>
	/// Type2 rows: 0 is level, 1 is attack, 2 is HP and 3 is the skill description. EquipOrSkill
	/// toggles rows 1 to 3 but never row 0.
	/// </summary>
	private Transform[] t2_infoTs = new Transform[4];
    
    private GameObject m_cardItemObj = null;
    private GameObject m_bgAddAni = null;
    private GameObject m_bgNowAni = null;
    private GameObject m_lightEffctObj = null;
    private Transform m_bgPanel = null;
    
    private GameObject m_sucWordObj = null;
	/// <summary>
	/// Level before enhancing. It is shown first, and its stats stay in the "current" labels.
	/// </summary>
	private int m_preMainCardLv;
    private int m_preMainEquipLv;
    /// <summary>
    /// Holds either the old attack or the old HP. The row that shows it is chosen by whether
    /// equipinfo.nowhp is zero.
    /// </summary>
    private int m_preMainEquipAtkOrHp;
    
    /// <summary>
    /// Level that the card bar is currently filling toward. It starts at the old level and is
    /// raised by one each time a full bar completes, until it reaches cardinfo.nowlv.
    /// </summary>
    private int m_curTemPrgsBarLv = 0;
    private float m_curMainCardPct;
    
	/// <summary>
	/// True while a mid-animation skip is still allowed. A skip sets it false; only the card close
	/// path sets the card flag back.
	/// </summary>
	private bool m_bMidCardClick = true;
	private bool m_bMidEquipClick = true;
	private bool m_bMidSkillClick = true;
    /// <summary>
    /// Speed given to every card bar tween. The skill bar uses its own literal value.
    /// </summary>
    private float m_progressBarSpeed = 1.0f;
    private GameObject  m_expBarEffObj = null;
    private GameObject m_expEffectFrameObj = null;
    
    private GameObject m_tipTextObj = null;
	#region Combine_Success

	/// <summary>
	/// Chooses the OnClick branch. Each entry method sets it.
	/// </summary>
	private enumItemsType enhanceType= enumItemsType.card;
	private CardEnhanceShowInfo cardinfo = new CardEnhanceShowInfo();
	private SummonEnhanceShowInfo summoninfo = new SummonEnhanceShowInfo();
	private SkillEnhanceShowInfo skillenhanceinfo = new SkillEnhanceShowInfo();
	private EquipEnhanceShowInfo equipinfo = new EquipEnhanceShowInfo();
	
	/// <summary>
	/// Caches every widget by child name. It must run before any other method touches a label, bar
	/// or row, because they all read these fields.
	/// </summary>
	private void FindComponent()
	{
		mainroleContainer=UTTools.DeepChildSearch (transform, "MainRole");
		mainSummonContainer=UTTools.DeepChildSearch(transform,"MainSummon");
		skillbord=UTTools.DeepChildSearch (transform, "skillbord");
		
		infoTs[0]=UTTools.DeepChildSearch (transform, "middlelv");
		infoTs[1]=UTTools.DeepChildSearch (transform, "middlehp");
		infoTs[2]=UTTools.DeepChildSearch (transform, "middleatk");
		
		addatk=UTTools.DeepChildSearch (infoTs[2], "addatk").GetComponent<UILabel>(); 
		currentatk=UTTools.DeepChildSearch (infoTs[2], "currentatk").GetComponent<UILabel>(); 
		addhp=UTTools.DeepChildSearch (infoTs[1], "addhp").GetComponent<UILabel>(); 
		currenthp=UTTools.DeepChildSearch (infoTs[1], "currenthp").GetComponent<UILabel>(); 
		nowlv=UTTools.DeepChildSearch (infoTs[0], "nowlv").GetComponent<UILabel>(); 
		
		Transform skillIconTran= UTTools.DeepChildSearch (transform, "skillIcon");
		skillIcon = skillIconTran.gameObject;
		skillname=UTTools.DeepChildSearch (transform, "skillname").GetComponent<UILabel>(); 
		skilldic=UTTools.DeepChildSearch (transform, "skilldic").GetComponent<UILabel>(); 
		skilllv=UTTools.DeepChildSearch (transform, "skilllv").GetComponent<UILabel>(); 
		
		type1=UTTools.DeepChildSearch (transform, "Type1");
		type2=UTTools.DeepChildSearch (transform, "Type2");
        
        // Parent transform and depth source for the equipment icon created in EquipEnhanceSuccess.
        m_iconSprite = UTTools.DeepChildSearch(type2, "MainIcon");
		
		t2_infoTs[0]=UTTools.DeepChildSearch (transform, "t2_0");
		t2_infoTs[1]=UTTools.DeepChildSearch (transform, "t2_1");
		t2_infoTs[2]=UTTools.DeepChildSearch (transform, "t2_2");
		t2_infoTs[3]=UTTools.DeepChildSearch (transform, "t2_Skill");
		
		t2_nowlv=UTTools.DeepChildSearch (t2_infoTs[0], "nowlv").GetComponent<UILabel>(); 
		
		t2_nowdec=UTTools.DeepChildSearch (t2_infoTs[3], "nowdec").GetComponent<UILabel>(); 
		t2_adddec=UTTools.DeepChildSearch (t2_infoTs[3], "adddec").GetComponent<UILabel>(); 

		t2_nowatk=UTTools.DeepChildSearch (t2_infoTs[1], "nowatk").GetComponent<UILabel>(); 
		t2_nextatk=UTTools.DeepChildSearch (t2_infoTs[1], "nextatk").GetComponent<UILabel>(); 
		t2_nowhp=UTTools.DeepChildSearch (t2_infoTs[2], "nowhp").GetComponent<UILabel>(); 
		t2_nexthp=UTTools.DeepChildSearch (t2_infoTs[2], "nexthp").GetComponent<UILabel>(); 
        
        // The Type1 bar sits on the level row itself, while the Type2 bar is a child named
        // middlelv inside row t2_0.
        m_curLvBarT1 = infoTs[0].GetComponent<UIProgressBar>();
        m_curLvBarT2 = UTTools.DeepChildSearch(t2_infoTs[0], "middlelv").GetComponent<UIProgressBar>();
        m_cardItemObj = UTTools.DeepChildSearch(transform, "ItemInfo").gameObject;

        m_bgAddAni = UTTools.DeepChildSearch(t2_infoTs[3], "bgAdd").gameObject;
        m_bgNowAni = UTTools.DeepChildSearch(t2_infoTs[3], "bgNow").gameObject;
        
        // Starts with the attack, HP and skill rows hidden, so each entry path shows only the rows
        // it turns back on.
        EquipOrSkill(0);
        
        m_bgPanel = UTTools.DeepChildSearch(type2, "MainPanel");
        m_sucWordObj = UTTools.DeepChildSearch(transform, "SuccessWord").gameObject;

        m_expEffectFrameObj = UTTools.DeepChildSearch(type1, "expEffectFrame").gameObject;
        // The glow frame stays hidden until the first full bar triggers OnLvChangeComplete.
        m_expEffectFrameObj.SetActive(false);

        m_tipTextObj = UTTools.DeepChildSearch(transform, "Tip").gameObject;
        
	}
    /// <summary>
    /// 提升主角卡等级成功界面
    /// </summary>
    /// <param name="preMainCardLv">未提升之前主角卡等级</param>
    public void CardEnhanceSuccess(int preMainCardLv,float curMainCardPct)
    {
        // The old level is both the first label value and the starting point of the per-level
        // counter. curMainCardPct is where the bar starts filling.
        m_preMainCardLv = preMainCardLv;
        m_curTemPrgsBarLv = preMainCardLv;
        m_curMainCardPct = curMainCardPct;
        // The snapshot copies the result and then calls Reset_AfterEnhance on the singleton, so
        // the animation reads cardinfo rather than the source.
        cardinfo.InitData();
        
        FindComponent();
        m_sucWordObj.SetActive(false);
        m_tipTextObj.SetActive(false);
        // The level row and skill board stay hidden until the success-word tween finishes.
        infoTs[0].gameObject.SetActive(false);
        skillbord.gameObject.SetActive(false);
        
        CardEnhanceClickEvent(true);
        enhanceType = enumItemsType.card;
    }
	
	public void SummonEnhanceSuccess()
	{
	}

	public void SkillEnhanceSuccess()
	{
	}
	
	private void EquipOrSkill(int which)
	{
		switch(which)
		{
			case 0:
                t2_infoTs[1].gameObject.SetActive(false);
                t2_infoTs[2].gameObject.SetActive(false);
                t2_infoTs[3].gameObject.SetActive(false);
                break;
			case 1:
                t2_infoTs[1].gameObject.SetActive(true);
                t2_infoTs[2].gameObject.SetActive(true);
                t2_infoTs[3].gameObject.SetActive(false);
				break;
			case 2:
                t2_infoTs[1].gameObject.SetActive(false);
                t2_infoTs[2].gameObject.SetActive(false);
                t2_infoTs[3].gameObject.SetActive(true);
				break;
		}
	}
    /// <summary>
    /// preMainEquipAtkOrHp is the stat value before enhancing. equipDefaultDataID selects the
    /// artwork for the icon.
    /// </summary>
    public void EquipEnhanceSuccess(int preMainEquipLv, int preMainEquipAtkOrHp, int equipDefaultDataID)
	{
        m_preMainEquipLv = preMainEquipLv;
        m_preMainEquipAtkOrHp = preMainEquipAtkOrHp;
		FindComponent();
        enhanceType = enumItemsType.equipment;
        type1.gameObject.SetActive(false);
        type2.gameObject.SetActive(true);
        
        EquipOrSkill(1);

        // The light effect is a separate scene object, not a child of this one, so the close path
        // destroys it explicitly.
        m_lightEffctObj = GameObject.Instantiate(Resources.Load("Combine/CombinePage/CombineSucessLight"),
                                                 new Vector3(0, 0.35f, 0),
                                                 Quaternion.identity) as GameObject;
        // Draws the particles 29 queues above the panel's starting render queue, so they layer
        // relative to that NGUI panel.
        m_lightEffctObj.GetComponent<ParticleSystem>().renderer.material.renderQueue = m_bgPanel.GetComponent<UIPanel>().startingRenderQueue + 29;
		
		equipinfo.InitData();
        
        m_sucWordObj.SetActive(false);
        t2_infoTs[0].gameObject.SetActive(false);
        // Removes any icon from an earlier call so icons do not stack under MainIcon.
        if (m_equipIconObj!=null)
        {
            Destroy(m_equipIconObj);            
        }
        // Builds the icon at the MainIcon widget's depth, attached to MainIcon.
        m_equipIconObj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104,
            m_iconSprite.GetComponent<UIWidget>().depth, m_iconSprite);
        m_equipIconObj.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(equipDefaultDataID);

		EquipEnhanceClickEvent(true);
	}
	
    /// <summary>
    /// Receives NGUI's click message. The summons and summon-skill branches do nothing on click.
    /// </summary>
    private void OnClick()
	{
		switch(enhanceType)
		{
		case enumItemsType.card:
			CardEnhanceClickEvent(false);
			break;
		case enumItemsType.equipment:
			EquipEnhanceClickEvent(false);
			break;
		case enumItemsType.summons:
			break;
		case enumItemsType.summonskill:
			break;
		}
	}
	
	/// <summary>
	/// isFirstInit true plays the intro. False handles a click: addlv above zero with the skip flag
	/// set jumps to the result, and addlv of zero closes the screen.
	/// </summary>
	private void CardEnhanceClickEvent(bool isFirstInit)
	{
		SUIController controller = ControllerManager.GetInstance().GetStateUIController(4);
        Combine_Page1 combinePage = controller.GetPageController(31) as Combine_Page1;
		if(!isFirstInit)
		{
			// addlv is zero either when no level was gained or after a skip, because the skip
			// zeroes it. With addlv 3, the first click skips and the second click reaches this
			// branch.
			if(cardinfo.addlv==0)
            {
                combinePage.Reset3DPrefab();
                combinePage.EnhanceSucessShowUI();
                m_bMidCardClick = true;
                // Destroy takes effect at the end of the frame, so the guide check below still
                // runs.
                GameObject.Destroy(gameObject);
                CombineController combineController = ControllerManager.GetInstance().GetStateUIController(4) as CombineController;
                if (combineController.IsCGSmallStep(6))
                {
                    combineController.CombineGuiderLesson(null);
                }
            }
            else if (cardinfo.addlv > 0 && m_bMidCardClick)
            {
                // Stops the bar chain, including children, so no pending OnLvChangeComplete starts
                // another fill after the jump.
                iTween.Stop(this.gameObject, true);
                ClearCardUI();
                m_bMidCardClick = false;
                MiddleClickCardEnhance();
                cardinfo.addlv = 0;
            }

        }
		else
		{
            // The attack and HP rows are revealed later, HP first and attack 0.2 seconds after it.
            infoTs[1].gameObject.SetActive(false);
            infoTs[2].gameObject.SetActive(false);
            combinePage.HideFazhenAndShowEffectObj();
            m_sucWordObj.SetActive(true);
            List<EventDelegate> scaleOnFinishedList = new List<EventDelegate>();
            // Runs when the success word finishes scaling. Both the "current" and "add" labels
            // start at the old level's stats; the "add" labels are raised level by level as each
            // bar fills.
            scaleOnFinishedList.Add(new EventDelegate(() => {
                infoTs[0].gameObject.SetActive(true);
                nowlv.text = m_preMainCardLv.ToString();
                int preAtk = GetCardAtkByLv(m_preMainCardLv);
                int preHp = GetCardHpByLv(m_preMainCardLv);
                currentatk.text = preAtk.ToString();
                currenthp.text = preHp.ToString();
                addatk.text = preAtk.ToString();
                addhp.text = preHp.ToString();

                List<EventDelegate> itemInfoOnFinishedList = new List<EventDelegate>();
                itemInfoOnFinishedList.Add(new EventDelegate(() =>
                {
                    infoTs[1].gameObject.SetActive(true);
                    StartCoroutine(_DelayToShow(0.2f, new CallBack(() =>
                    {
                        infoTs[2].gameObject.SetActive(true);
                    })));
                }));

                // The callback is assigned before PlayForward so it is registered when the fade
                // ends.
                m_cardItemObj.GetComponent<TweenAlpha>().onFinished = itemInfoOnFinishedList;
                m_cardItemObj.GetComponent<TweenAlpha>().enabled = true;
                m_cardItemObj.GetComponent<TweenAlpha>().PlayForward();

                m_curLvBarT1.value = m_curMainCardPct;
                // A level gain fills to 1 and chains through OnLvChangeComplete. Without a gain,
                // it fills straight to the final experience fraction and then shows the tip.
                if (cardinfo.nowlv > m_preMainCardLv)
                {
                    iTween.Stop(this.gameObject);
                    // iTween calls the onupdate and oncomplete targets by method name, so renaming
                    // those methods breaks the chain without a compile error.
                    iTween.ValueTo(
                    this.gameObject,
                    iTween.Hash(
                        "From", m_curLvBarT1.value,
                        "to", 1f,
                        "easetype", iTween.EaseType.linear,
                        "onupdate", "OnLvValueChange",
                        "oncomplete", "OnLvChangeComplete",
                        "speed", m_progressBarSpeed
                        )
                    );
                }
                else
                {
                    iTween.Stop(this.gameObject);
                    iTween.ValueTo(
                    this.gameObject,
                    iTween.Hash(
                        "From", m_curLvBarT1.value,
                        "to", cardinfo.m_expPct,
                        "easetype", iTween.EaseType.linear,
                        "onupdate", "OnLvValueChange",
                        "oncomplete", "OnLvCompleteForTip",
                        "speed", m_progressBarSpeed
                        )
                        );
                }
            }));
            // The scale tween drives the whole card sequence; its onFinished list starts
            // everything above.
            m_sucWordObj.GetComponent<TweenScale>().onFinished = scaleOnFinishedList;
            m_sucWordObj.GetComponent<TweenScale>().enabled = true;
            m_sucWordObj.GetComponent<TweenScale>().PlayForward();
		}
	}

    private void AtkHpIsHide(bool bHide)
    {
        if (bHide)
        {
            m_cardItemObj.SetActive(false);
        }
        else
        {
            m_cardItemObj.SetActive(true);
        }
    }


    /// <summary>
    /// End of the last fill in either path. It reveals the tip text.
    /// </summary>
    private void OnLvCompleteForTip()
    {
        m_tipTextObj.SetActive(true);
    }
    /// <summary>
    /// 等级条立即改变事件
    /// </summary>
	private void OnLvValueChange(float value)
	{
		// Called by iTween on each step with the interpolated bar value.
		m_curLvBarT1.value = value;
	}
    /// <summary>
    /// 等级条动画结束后调用的
    /// </summary>
	private void OnLvChangeComplete()
	{
        //播爆框经验条特效
        if (m_expBarEffObj != null)
	    {
			// Keeps only one burst effect alive when several levels complete in a row.
			Destroy(m_expBarEffObj);
	    }
		Vector3 expEffPos = new Vector3();
        // Places the burst 0.35 units right of the bar's origin, at the same height.
        expEffPos.x = m_curLvBarT1.transform.position.x + 0.35f;
        expEffPos.y = m_curLvBarT1.transform.position.y;
        m_expBarEffObj =
            GameObject.Instantiate(Resources.Load("UIEffect/expup", typeof(GameObject)),
                                   expEffPos,
                            Quaternion.identity) as GameObject;
        //播经验框光圈效果 与特效相结合
        m_expEffectFrameObj.SetActive(false);
        // Deactivating first and then reactivating restarts the 0.3 second fade of the frame from
        // opaque to clear and its stretch to 1.15 by 2.
        TweenAlpha ta = TweenAlpha.Begin(m_expEffectFrameObj, 0.3f, 0f);
        ta.from = 1;
        ta.to = 0;
        TweenScale ts = TweenScale.Begin(m_expEffectFrameObj, 0.3f, new Vector3(1.15f, 2f, 1f));
        ts.from = Vector3.one;
        ts.to = new Vector3(1.15f, 2f, 1f);
        
        m_expEffectFrameObj.SetActive(true);
        
        // Example: old level 5, new level 7, final fraction 0.4. The first completion makes the
        // counter 6, which is below 7, so the labels show level 6 and the bar refills to 1. The
        // next completion makes it 7, so the else branch shows level 7 and fills from 0 to 0.4.
        m_curTemPrgsBarLv++;
        if(cardinfo.nowlv > m_curTemPrgsBarLv)
        {
            nowlv.text = m_curTemPrgsBarLv.ToString();
            addatk.text = GetCardAtkByLv(m_curTemPrgsBarLv).ToString();
            addhp.text = GetCardHpByLv(m_curTemPrgsBarLv).ToString();
            // Each new level's fill starts from an empty bar.
            m_curLvBarT1.value = 0;
            
            iTween.Stop(this.gameObject);
            iTween.ValueTo(
            this.gameObject,
            iTween.Hash( 
                        "From",m_curLvBarT1.value,
                        "to",1f,
                        "easetype",iTween.EaseType.linear,
                        "onupdate","OnLvValueChange",
                        "oncomplete","OnLvChangeComplete",
                        "speed",m_progressBarSpeed
                        )
            );
        }
        else
        {
            nowlv.text = cardinfo.nowlv.ToString();
            addatk.text = GetCardAtkByLv(cardinfo.nowlv).ToString();
            addhp.text = GetCardHpByLv(cardinfo.nowlv).ToString();
            m_curLvBarT1.value = 0;

            iTween.Stop(this.gameObject);
            iTween.ValueTo(
            this.gameObject,
            iTween.Hash( 
                           "From",m_curLvBarT1.value,
                           "to",cardinfo.m_expPct,
                           "easetype",iTween.EaseType.linear,
                           "onupdate","OnLvValueChange",
                           "oncomplete","OnLvCompleteForTip",
                           "speed",m_progressBarSpeed
                           ) 
                           );
        }
	}
    
    /// <summary>
    /// Blanks every card label and empties the bar just before a skip writes the final values.
    /// </summary>
    private void ClearCardUI()
    {
        nowlv.text = string.Empty;
        m_curLvBarT1.value = 0f;
        
        currentatk.text = string.Empty;
        currenthp.text = string.Empty;
        addatk.text = string.Empty;
        addhp.text = string.Empty;
    }
    
    /// <summary>
    /// Computes attack for a level from the card's base attack and growth. The int cast drops any
    /// fractional part.
    /// </summary>
    private int GetCardAtkByLv(int level)
    {
        return (int)UTTools.CardAtkByCurLv(level, cardinfo.m_userCardData.AttackValue, cardinfo.m_userCardData.AtkGrowUp);
    }
    
    private int GetCardHpByLv(int level)
    {
        return (int)UTTools.CardHpByCurLv(level, cardinfo.m_userCardData.HpValue, cardinfo.m_userCardData.HpGrowUp);
    }
    
    /// <summary>
    /// Jumps straight to the final level label and bar fraction, both read from the singleton
    /// rather than the snapshot.
    /// </summary>
    private void MiddleClickCardEnhance()
    {
        nowlv.text = SCombineShowData.Instance.ceinfo.m_enhanceToLV.ToString();
        // The bar is written twice in the same frame; only the final fraction is ever seen.
        m_curLvBarT1.value = 0f;
        AtkHpIsHide(true);
        m_curLvBarT1.value = SCombineShowData.Instance.ceinfo.exppct;
        
        OnLvChangeCompleteMiddle();
    }
    
    private void OnLvChangeCompleteMiddle()
    {
        AtkHpIsHide(false);
        // The "current" labels keep the old level's stats and the "add" labels show the final
        // level's, so both are visible without the animation.
        currentatk.text = GetCardAtkByLv(m_preMainCardLv).ToString();
        currenthp.text = GetCardHpByLv(m_preMainCardLv).ToString();
        int curLv = SCombineShowData.Instance.ceinfo.m_enhanceToLV;
        Debug.LogWarning("curLvcurLv: "+curLv);
        addatk.text = GetCardAtkByLv(curLv).ToString();
        addhp.text = GetCardHpByLv(curLv).ToString();
    }


    /// <summary>
    /// Reuses the Type1 card labels for summon values.
    /// </summary>
    private void SummonEnhanceSuccessShow()
	{
		nowlv.text=summoninfo.nowlv.ToString();
		currentatk.text=summoninfo.nowatk.ToString();
		currenthp.text=summoninfo.nowhp.ToString();
		addatk.text=summoninfo.addatk.ToString();
		addhp.text=summoninfo.addhp.ToString();
		
            StartCoroutine(_DelayToShow(0.2f, null));
	}

	/// <summary>
	/// The first-init path animates one level per pass: it shows level nowlv+1 and fills to 1 if
	/// that level is still below the final level, otherwise to the final fraction.
	/// OnLvChangeCompleteSkill calls back in here to start the next pass.
	/// </summary>
	private void SkillEnhanceClickEvent(bool isFirstInit)
	{
		if(!isFirstInit)
        {
            // Zero remaining levels closes the screen and resets the shared skill result.
            if (skillenhanceinfo.addlv == 0)
            {
                GameObject.Destroy(gameObject);
                m_bMidSkillClick = true;
                SCombineShowData.Instance.sseinfo.SkillDataReset();
            }
            else if (skillenhanceinfo.addlv > 0 && m_bMidSkillClick)
            {
                // Stops the chained skill fills before jumping to the final state.
                iTween.Stop(this.gameObject, true);
                ClearSkillUI();
                m_bMidSkillClick = false;
                MiddleClickSkillEnhance();
            }
        }
		else
		{
            t2_infoTs[3].gameObject.SetActive(false);
			t2_nowlv.text = (skillenhanceinfo.nowlv + 1).ToString();
            // Example: snapshot level 2, final level 4. The first pass shows 3 and fills to 1,
            // because 3 is below 4. A later pass that shows 4 fills only to the final experience
            // fraction.
            float value = skillenhanceinfo.nowlv + 1 < SCombineShowData.Instance.sseinfo.nowlv ? 1 : SCombineShowData.Instance.sseinfo.expPct;
            iTween.Stop(this.gameObject);
			iTween.ValueTo(
			this.gameObject,
			iTween.Hash("From", m_curLvBarT2.value, 
                                 "to", value, 
                                 "easetype", iTween.EaseType.linear, 
                                 "onupdate", "OnLvValueChangeSkill", 
                                 "oncomplete", "OnLvChangeCompleteSkill",
                                 "speed",0.5f
                        )
			);
		}
	}

    /// <summary>
    /// Blanks the Type2 level and description labels and empties the bar before a skip.
    /// </summary>
    private void ClearSkillUI()
    {
        t2_nowlv.text = string.Empty;
        m_curLvBarT2.value = 0f;
        t2_nowdec.text = string.Empty;
        t2_adddec.text = string.Empty;
    }
    /// <summary>
    /// 技能强化点击的是中间
    /// </summary>
    private void MiddleClickSkillEnhance()
    {
        // Shows the final level, bar fraction and descriptions from the singleton at once.
        t2_infoTs[3].gameObject.SetActive(true);
        int nowLv = SCombineShowData.Instance.sseinfo.nowlv;
        t2_nowlv.text = nowLv.ToString();
        m_curLvBarT2.value = SCombineShowData.Instance.sseinfo.expPct;
        
        List<EventDelegate> eventListTween = new List<EventDelegate>();
        eventListTween.Add(new EventDelegate(() =>
        {
            // addlv becomes zero only after the highlight fade ends. Until then the skip flag is
            // already false, so clicks do nothing.
            skillenhanceinfo.addlv = 0;
        }));
        m_bgNowAni.gameObject.GetComponent<TweenAlpha>().enabled = true;
        m_bgNowAni.gameObject.GetComponent<TweenAlpha>().PlayForward();
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().onFinished = eventListTween;
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().enabled = true;
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().PlayForward();
        
        t2_nowdec.text = SCombineShowData.Instance.sseinfo.nowdec;
        t2_adddec.text = SCombineShowData.Instance.sseinfo.nextdec;
    }

    private void OnLvValueChangeSkill(float value)
	{
		m_curLvBarT2.value = value;
	}


	/// <summary>
	/// Called when a skill fill ends. It flashes the two description backgrounds, advances the
	/// snapshot by one level and, when the fade finishes, may start the next fill.
	/// </summary>
	private void OnLvChangeCompleteSkill()
	{
        t2_infoTs[3].gameObject.SetActive(true);
        
        List<EventDelegate> eventListTween = new List<EventDelegate>();
        eventListTween.Add(new EventDelegate(() =>
        {
            // AddInfoUpdate below has already run when this callback fires, so this compares the
            // advanced level. Filling continues while the next level does not pass the final one.
            if (skillenhanceinfo.nowlv + 1 <= SCombineShowData.Instance.sseinfo.nowlv)
            {
                m_curLvBarT2.value = 0f;
                SkillEnhanceClickEvent(true);
            }
        }));
        m_bgNowAni.gameObject.GetComponent<TweenAlpha>().enabled = true;
        m_bgNowAni.gameObject.GetComponent<TweenAlpha>().PlayForward();
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().onFinished = eventListTween;
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().enabled = true;
        m_bgAddAni.gameObject.GetComponent<TweenAlpha>().PlayForward();
        
        t2_nowdec.text = skillenhanceinfo.nowdec;
        // The description label shows the level just filled; the level advances only while levels
        // remain.
        if(skillenhanceinfo.addlv != 0)
        {
            skillenhanceinfo.AddInfoUpdate();
        }
        t2_adddec.text = skillenhanceinfo.m_addDec;
    }
    
    /// <summary>
    /// After the intro, any click closes the screen: it removes the light effect, destroys this
    /// object and resets the shared equipment result.
    /// </summary>
    private void EquipEnhanceClickEvent(bool isFirstInit)
	{
        if (!isFirstInit)
        {
            if (m_lightEffctObj != null)
            {
                GameObject.Destroy(m_lightEffctObj);
            }
            GameObject.Destroy(gameObject);
            SCombineShowData.Instance.eeinfo.DataReset();
        }
        else
        {
            m_sucWordObj.SetActive(true);
            List<EventDelegate> eventList = new List<EventDelegate>();
            eventList.Add(new EventDelegate(() =>
            {
                t2_infoTs[0].gameObject.SetActive(true);
                t2_nowlv.text = equipinfo.nowlv.ToString();
                m_curLvBarT2.value = SCombineShowData.Instance.eeinfo.expPct;
                // A zero HP value selects the attack row. In that case the old attack and the new
                // attack fill it; otherwise the HP row shows the old and new HP.
                if (equipinfo.nowhp == 0)
                {
                    t2_infoTs[1].gameObject.SetActive(true);
                    t2_infoTs[2].gameObject.SetActive(false);
                    t2_infoTs[1].gameObject.GetComponent<TweenAlpha>().enabled = true;
                    t2_infoTs[1].gameObject.GetComponent<TweenAlpha>().PlayForward();

                    t2_nowatk.text = m_preMainEquipAtkOrHp.ToString();
                    t2_nextatk.text = equipinfo.nowatk.ToString();
                }
                else
                {
                    t2_infoTs[1].gameObject.SetActive(false);
                    t2_infoTs[2].gameObject.SetActive(true);
                    t2_infoTs[2].gameObject.GetComponent<TweenAlpha>().enabled = true;
                    t2_infoTs[2].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    
                    t2_nowhp.text = m_preMainEquipAtkOrHp.ToString();
                    t2_nexthp.text = equipinfo.nowhp.ToString();
                }
            }));
            m_sucWordObj.GetComponent<TweenScale>().onFinished = eventList;
            m_sucWordObj.GetComponent<TweenScale>().enabled = true;
            m_sucWordObj.GetComponent<TweenScale>().PlayForward();
        }
    }

    /// <summary>
    /// Waits the given seconds, then runs the callback if one was given.
    /// </summary>
    private IEnumerator _DelayToShow(float time, CallBack callback)
    {
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Reveals Type2 rows in index order, one per interval, then waits once more before the
    /// callback. With 4 rows and 0.2 seconds, the callback comes after 1 second.
    /// </summary>
    private IEnumerator _Type2DelayToShow(float time, CallBack callback)
    {
        for (int i = 0; i < t2_infoTs.Length; i++)
        {
            yield return new WaitForSeconds(time);
            t2_infoTs[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback();
        }
    }

	#region CardEnhanceShowInfo
	/// <summary>
	/// Snapshot of a card result, read by the level animation and by the stat formulas.
	/// </summary>
	private class CardEnhanceShowInfo
	{
		public int addlv;
		public int cardID;
		public int nowlv;
		public float m_expPct;
		public SUserCard m_userCardData;
		
		public void InitData()
		{
		    addlv=SCombineShowData.Instance.ceinfo.addlv;
            cardID = SCombineShowData.Instance.ceinfo.MainCardID;
            nowlv = SCombineShowData.Instance.ceinfo.MainCardLv;
            m_expPct = SCombineShowData.Instance.ceinfo.exppct;
            m_userCardData = SCombineShowData.Instance.ceinfo.m_mainCardData;
            // Clears the singleton's card result right after copying, so this snapshot becomes the
            // only copy of those values.
            SCombineShowData.Instance.ceinfo.Reset_AfterEnhance();
		}
		
		/// <summary>
		/// Moves one level forward without checking the bounds of addlv.
		/// </summary>
		public void AddInfo()
		{
			nowlv = nowlv + 1;
			addlv--;

		}
	}
	#endregion
	
	#region SummonEnhanceShowInfo
	/// <summary>
	/// Snapshot of a summon result. Like the card snapshot, it resets its source after copying.
	/// </summary>
	private class SummonEnhanceShowInfo
	{
		public int summonID;
		public int nowlv;
		public int nowatk;
		public int nowhp;
		public int addatk;
		public int addhp;
		
		public void InitData()
		{
			summonID=SCombineShowData.Instance.seInfo.summonID;
			nowlv=SCombineShowData.Instance.seInfo.nowlv;
			nowatk=SCombineShowData.Instance.seInfo.nowAtk;
			nowhp=SCombineShowData.Instance.seInfo.nowHp;
			addatk=SCombineShowData.Instance.seInfo.addAtk;
			addhp=SCombineShowData.Instance.seInfo.addHp;
			
			SCombineShowData.Instance.seInfo.ResetAfterEnhance();
		}
		
		
		
	}
	#endregion
	
	#region SkillEnhanceShowInfo
	/// <summary>
	/// Snapshot of a skill result. decdic maps a level to its description text; m_addDec holds the
	/// description looked up for skillID+1, or the level-max text when that lookup returns null.
	/// </summary>
	private class SkillEnhanceShowInfo
	{
		public int skillID;
		public int nowlv;
		public int addlv;
		public string nowdec;
        public string iconname = "0";
        public Dictionary<int,string> decdic;
        public string m_addDec;
		
		public void InitData()
		{
			skillID = SCombineShowData.Instance.sseinfo.summonskillID;
			nowlv = SCombineShowData.Instance.sseinfo.nowlv;
			addlv = SCombineShowData.Instance.sseinfo.addlv;
            iconname = SCombineShowData.Instance.sseinfo.iconname;
            decdic = SCombineShowData.Instance.sseinfo.lstdec;
            
            // If there is no entry for the level, nowdec keeps its previous value, which is null
            // on the first call.
            if (decdic!= null && decdic.ContainsKey(nowlv))
            {
                nowdec = decdic[nowlv];
            }

		    SSummonSkillDefaultData summonSkillDefaultData=DefaultDataManager.Instance.GetDefaultSummonSkill(skillID+1);
		    if(summonSkillDefaultData!=null)
            {
			    m_addDec = summonSkillDefaultData.Desc;
		    }
            else
            {
			    m_addDec = "等级已满!!!";
            }
		}
		
		/// <summary>
		/// Each call consumes one pending level, moves nowlv forward and refreshes both
		/// descriptions. It does nothing once addlv reaches zero.
		/// </summary>
		public void AddInfoUpdate()
		{
            if (addlv > 0)
            {
                addlv--;
                nowlv = nowlv + 1;
                if (decdic != null && decdic.ContainsKey(nowlv))
                {
                    nowdec = decdic[nowlv];
                }


                SSummonSkillDefaultData summonSkillDefaultData = DefaultDataManager.Instance.GetDefaultSummonSkill(skillID + 1);
                if (summonSkillDefaultData != null)
                {
                    m_addDec = summonSkillDefaultData.Desc;
                }
                else
                {
                    m_addDec = "等级已满!!!";
                }
            }
		}
	}
	#endregion
	
	#region EquipEnhanceShowInfo
	/// <summary>
	/// Snapshot of an equipment result, including the per-level attack and HP growth.
	/// </summary>
	private class EquipEnhanceShowInfo
	{
		public int equipID;
		public int addlv;
		public int nowlv;
		public int nowatk;
		public int nowhp;
		private int atkgrow;
		private int hpgrow;
        public int[] m_atkArray;
        public int[] m_hpArray;
        public string iconname = "0";
		
		/// <summary>
		/// Unlike the card and summon snapshots, this one leaves the source data in place; it is
		/// cleared only when the screen closes.
		/// </summary>
		public void InitData()
		{
			this.equipID = SCombineShowData.Instance.eeinfo.equipmentID;
			this.addlv = SCombineShowData.Instance.eeinfo.addlv;
			this.nowlv = SCombineShowData.Instance.eeinfo.nowlv;
			this.nowatk = SCombineShowData.Instance.eeinfo.nowatk;
			this.nowhp = SCombineShowData.Instance.eeinfo.nowhp;
			this.atkgrow = SCombineShowData.Instance.eeinfo.atkgrow;
			this.hpgrow = SCombineShowData.Instance.eeinfo.hpgrow;
            this.iconname = SCombineShowData.Instance.eeinfo.iconname;
            this.m_atkArray = SCombineShowData.Instance.eeinfo.m_atkArray;
            this.m_hpArray = SCombineShowData.Instance.eeinfo.m_hpArray;
		}
		
		/// <summary>
		/// Example: attack 100, growth 12 and addlv 2. Two calls give 124 and addlv 0; a third call
		/// changes nothing.
		/// </summary>
		public void AddInfo()
		{
            if (addlv > 0)
            {
                this.addlv = this.addlv - 1; 
                this.nowlv = this.nowlv + 1;
                this.nowatk += atkgrow;
                this.nowhp += hpgrow;
            }
		}
	}
	#endregion
	
	#endregion
}
