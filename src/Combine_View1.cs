/*
 * Runs the card enhancement screen. It finds its widgets by name, sends button and sort-toggle
 * clicks to Combine_Page1, and fills a scrolling card list that is padded with empty entries. A
 * temporary progress bar is animated with iTween. GetNewPrograssBarInfo starts a tween that rises
 * to 1, settles at a target fill, or falls to 0. The completion callbacks then step the displayed
 * level by one and start the next tween, so a gap of several levels plays as a chain of full
 * sweeps. Every step reads the shared target fields, so new data arriving mid-chain changes where
 * the chain stops. InitProgressBarInfo must seed the starting level and fill first.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class Combine_View1 : SUIView {
    public const int rows = 2;
    public const int columns = 5;
    private Transform cardiconContainer;
    private Transform mainitemContainer;
    private Transform mainclassis;
    private UILabel CoinsLabel;
    private UILabel currentlvLabel;
    private UILabel addlvLabel;
    private UIList m_scrollerView;
    private UIWidget leftarrow;
    private UIWidget rightarrow;
    private Combine_Page1 m_combinePage1;
    private GameObject iconPfb;    //icon预设。
    private GameObject m_frontPanelObj;

    /// <summary>
    /// Temporary bar, animated while material cards are chosen. m_progressBarSure below shows the
    /// committed fill of the main card.
    /// </summary>
    private UIProgressBar m_progressBar;
    /// <summary>
    /// Passed as the iTween "speed" value to every progress tween in this class.
    /// </summary>
    private float m_progressBarSpeed = 1f;
    //各消耗栏进度条具体信息
    private UIProgressBar m_progressBarSure;

    /// <summary>
    /// Keyed by user card ID: Create3DRotateRole indexes it with one. UpdateEnhanceInfo replaces it
    /// wholesale.
    /// </summary>
    private Dictionary<int, EachCardLogicData> m_eachCardLogicDic = new Dictionary<int, EachCardLogicData>();

    /// <summary>
    /// With the percentage below, this is the level and fill the temporary bar currently shows.
    /// OnExpValueChange writes the fill on every tween frame and the completion callbacks step the
    /// level, so these follow the animation rather than the target.
    /// </summary>
    private int m_curTemUnRealLv; //记录当前临时
    private float m_curTemUnRealPct;
    /// <summary>
    /// Target level and fill the tween chain heads for, set by GetNewPrograssBarInfo and read again
    /// at every chain step.
    /// </summary>
    private int m_curMainCardTemLv;
    private float m_curMainCardTemPct;
    private bool m_bSort = true;
    //动画
    private int m_curMainCardLv;
    /// <summary>
    /// Together with m_curMainCardLv, this is the committed level and fill. The "+N" label is
    /// measured from that level, and the sure bar is hidden while the temporary level is above it.
    /// </summary>
    private float m_curMainCardPct;
    private int m_curTemRealLv;
    private float m_curTemRealPct;

    /// <summary>
    /// Cover over the scroll list, shown or hidden through SetScrollDangBanVis. Init starts it
    /// hidden.
    /// </summary>
    private GameObject m_enhancingDangBan; //强化档板

    private GameObject m_headIcon;
    /// <summary>
    /// Cast to CardEnhanceNewSort.SortType and matched against toggle names of the form "toggle" +
    /// ID.
    /// </summary>
    private int m_sortID = 0; //记录排序编号

    private GameObject m_3DPrefab;

    /// <summary>
    /// Must run first in Init, because every later step uses these references.
    /// </summary>
    private void FindComponent() {
        cardiconContainer = UTTools.DeepChildSearch(transform, "CardContainer");
        mainitemContainer = UTTools.DeepChildSearch(transform, "MainItem");
        mainclassis = UTTools.DeepChildSearch(transform, "mainclassis");
        CoinsLabel = UTTools.DeepChildSearch(transform, "Coins").GetComponent<UILabel>();
        CoinsLabel.text = string.Empty;

        currentlvLabel = UTTools.DeepChildSearch(transform, "currentlv").GetComponent<UILabel>();
        currentlvLabel.text = string.Empty;
        addlvLabel = UTTools.DeepChildSearch(transform, "addlv").GetComponent<UILabel>();
        addlvLabel.text = string.Empty;

        // GameObject.Find searches the whole scene, not just this view, so this resets a
        // scene-level object to its local origin.
        var backgroundtemp = GameObject.Find("BehindCamera");
        backgroundtemp.transform.localPosition = Vector3.zero;

        m_scrollerView = UTTools.DeepChildSearch(transform, "ScrollPanel").GetComponent<UIList>();
        leftarrow = UTTools.DeepChildSearch(transform, "LeftArrow").GetComponent<UIWidget>();
        rightarrow = UTTools.DeepChildSearch(transform, "RightArrow").GetComponent<UIWidget>();

        m_frontPanelObj = UTTools.DeepChildSearch(transform, "FrontPanel").gameObject;
        // Both bars are searched under FrontPanel, so m_frontPanelObj has to be found before them.
        m_progressBar = UTTools.DeepChildSearch(m_frontPanelObj.transform,"progressBar").GetComponent<UIProgressBar>();
        m_progressBar.value = 0;
        m_progressBarSure = UTTools.DeepChildSearch(m_frontPanelObj.transform, "progressBarSure").GetComponent<UIProgressBar>();
        m_progressBarSure.value = 0;

        m_enhancingDangBan = UTTools.DeepChildSearch(transform, "ScrollDangBan").gameObject;
    }

    public override void Init() {
        base.Init();
        FindComponent();

        // The loaded prefab stays inactive and becomes the grid's render template. It is also the
        // drag target that lets touches scroll the list.
        iconPfb = ResourceSystem.AddLoadLocalToParent("Combine/CombineIcon/EnhanceIconPfb", typeof(GameObject), cardiconContainer);
        iconPfb.SetActive(false);
        iconPfb.GetComponent<UIDragScrollView>().scrollView = m_scrollerView;
        cardiconContainer.GetComponent<UIListGrid>().render = iconPfb.GetComponent<UIListRender>();
        var tf = cardiconContainer.GetComponent<UIListGrid>().render.transform;


        // The name "HeadIcon" matches the child that EachCardRender looks up to draw each card.
        m_headIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, iconPfb.transform);
        m_headIcon.name = "HeadIcon";
        var controller = ControllerManager.GetInstance().GetStateUIController(4);
        // The button delegates read m_combinePage1 at click time, so it must be set before any
        // click can arrive.
        m_combinePage1 = controller.GetPageController(31) as Combine_Page1;

        AddCP1Ani();

        InitButtons();

        // While both flags are true, Update keeps both arrows at alpha 0.
        m_scrollerView.m_isLeft = true;
        m_scrollerView.m_isRight = true;
        SetScrollDangBanVis(false);
    }

    public void SetScrollDangBanVis(bool bVis) {
        m_enhancingDangBan.SetActive(bVis);
    }

    private void AddCP1Ani() {
        var t = UTTools.DeepChildSearch(transform, "TransFromBord");
        AddUIAniItems(t.gameObject);
    }

    private void InitButtons() {
        var buttons = UTTools.DeepChildSearch(transform, "buttons");
        AddButtonDelegate(buttons);
        //读取系统排序
        if (PlayerPrefs.GetInt("CardToggleID") <= 0) {
            PlayerPrefs.SetInt("CardToggleID", 1);
            PlayerPrefs.SetInt("CardToggleUpDown", 1);
        }
        m_sortID = PlayerPrefs.GetInt("CardToggleID");
        // A stored direction of 0 becomes 1. Only the -1 written by a toggle click makes m_bSort
        // false.
        if (PlayerPrefs.GetInt("CardToggleUpDown") == 0) {
            PlayerPrefs.SetInt("CardToggleUpDown", 1);
        }
        m_bSort = PlayerPrefs.GetInt("CardToggleUpDown") > 0 ? true : false;
        // Must follow loading m_sortID and m_bSort, because AddOrderDelegate marks that toggle and
        // its arrow.
        AddOrderDelegate();
    }


    /// <summary>
    /// Every direct child gets UI animation. Those carrying a UIButton pass their GameObject name
    /// to OnBtnClick, so a button's name is its identity.
    /// </summary>
    private void AddButtonDelegate(Transform fatherT) {
        foreach (Transform child in fatherT) {
            var btnobj = child.gameObject;
            AddUIAniItems(btnobj);
            var btn = btnobj.GetComponent<UIButton>();
            if (btn != null) {
                EventDelegate.Add(btn.onClick, delegate {
                    m_combinePage1.OnBtnClick(btnobj.name);
                });
            }
        }
    }

    /// <summary>
    /// A child named "toggle" + m_sortID must exist under "toggles", or the first lookup fails.
    /// </summary>
    private void AddOrderDelegate() {
        var togglesRoot = UTTools.DeepChildSearch(m_frontPanelObj.transform, "toggles");
        //先默认选中当前排序方式

        var toggle = UTTools.DeepChildSearch(togglesRoot, "toggle" + m_sortID).GetComponent<UIToggle>();
        toggle.value = true;
        foreach (Transform child in togglesRoot) {
            // Only the currently selected toggle starts with the stored direction. All others
            // start as true.
            var bSortUp = child.name == "toggle" + m_sortID ? m_bSort : true;

            var btnobj = child.gameObject;

            var btn = btnobj.GetComponent<UIButton>();
            var mytoggle = btnobj.GetComponent<UIToggle>();
            var uparrow = UTTools.DeepChildSearch(btnobj.transform, "arrowup");
            var downarrow = UTTools.DeepChildSearch(btnobj.transform, "arrowdown");
            // The up arrow shows when bSortUp is false and the down arrow when it is true.
            uparrow.gameObject.SetActive(!bSortUp);
            downarrow.gameObject.SetActive(bSortUp);
            if (btn != null) {
                // The sort ID is parsed from the text after "toggle". A button child named
                // differently makes int.Parse throw.
                var btnid = int.Parse(btnobj.name.Substring("toggle".Length));
                // Each toggle flips its own captured bSortUp. Example: an unselected toggle starts
                // true, so its first click sorts with false. The direction is saved as 1 or -1,
                // never 0, which matches the reading in InitButtons.
                EventDelegate.Add(btn.onClick, delegate {
                                                      bSortUp = !bSortUp;
                                                      uparrow.gameObject.SetActive(!bSortUp);
                                                      downarrow.gameObject.SetActive(bSortUp);
                                                      m_sortID = btnid;
                                                      m_bSort = bSortUp;
                                                      PlayerPrefs.SetInt("CardToggleID", m_sortID);
                                                      PlayerPrefs.SetInt("CardToggleUpDown", m_bSort ? 1 : -1);
                                                      IconSort((CardEnhanceNewSort.SortType) btnid, bSortUp);
                                                  });
            }
        }
    }

    #region 引导条件相关

    public void CloseGuiderScrollDrag() {
        // Disabling the component stops all drag scrolling until it is enabled again.
        m_scrollerView.enabled = false;
    }

    public Transform GetEatCardTF() {
        // Renders are named "CardIcon" + user card ID by EachCardRender. With no match the search
        // is for "CardIcon0".
        return UTTools.DeepChildSearch(transform, "CardIcon" + GetGuiderEatCardID());
    }

    /// <summary>
    /// Returns the UserCardID of the first value whose CardID is 311, or 0 if none matches.
    /// Dictionary order is not defined, so if several match, which one is returned is not fixed.
    /// </summary>
    public int GetGuiderEatCardID() {
        var id = 0;
        foreach (var item in m_eachCardLogicDic.Values) {
            if (item.m_uCardData.CardID == 311) {
                id = item.m_uCardData.UserCardID;
                break;
            }
        }
        return id;
    }

    public Transform GetStrengthBtnTF() {
        return UTTools.DeepChildSearch(transform, "button411");
    }

    #endregion

    /// <summary>
    ///     根据排序方式重新排序当前列
    /// </summary>
    /// <param name="sort"></param>
    /// <param name="bUpToDown"></param>
    private void IconSort(CardEnhanceNewSort.SortType sort = CardEnhanceNewSort.SortType.star, bool bUpToDown = true) {
        // Each case sets the static direction flag that CardEnhanceNewSort's comparison reads,
        // then applies that comparison. A value outside the four cases leaves the order unchanged.
        switch (sort) {
            case CardEnhanceNewSort.SortType.star:
                CardEnhanceNewSort.m_bUpOrdown = bUpToDown;
                SetNewSort(CardEnhanceNewSort.CardCompair0);
                break;
            case CardEnhanceNewSort.SortType.level:
                CardEnhanceNewSort.m_bUpOrdown = bUpToDown;
                SetNewSort(CardEnhanceNewSort.CardCompair1);
                break;
            case CardEnhanceNewSort.SortType.time:
                CardEnhanceNewSort.m_bUpOrdown = bUpToDown;
                SetNewSort(CardEnhanceNewSort.CardCompair2);
                break;
            case CardEnhanceNewSort.SortType.race:
                CardEnhanceNewSort.m_bUpOrdown = bUpToDown;
                SetNewSort(CardEnhanceNewSort.CardCompair3);
                break;
        }
    }

//需要动画相关
    //设置强化进度条
    public void InitProgressBarInfo(int curTemUnRealLv, float curTemUnRealPct) {
        // Seeds where the next animation chain starts. ClearAddLvDigit then resets the labels and
        // the sure bar from SCombineShowData.
        m_curTemUnRealLv = curTemUnRealLv;
        m_curTemUnRealPct = curTemUnRealPct;
        ClearAddLvDigit();
    }

    /// <summary>
    /// Example: shown level 3 at 0.4, target level 5 at 0.2. The bar tweens 0.4→1.
    /// OnExpChangeComplete1 moves to level 4, and since 5 &gt; 4 it tweens 0→1 again. At level 5
    /// the target is no longer higher, so it ends with 0→0.2.
    /// </summary>
    public void GetNewPrograssBarInfo(int curMainCardLv, float curMainCardPct, int curMainCardTemLv, float curMainCardTemPct) {
        m_curMainCardLv = curMainCardLv;
        m_curMainCardPct = curMainCardPct;
        //打断原来的临时进度条动画
        //增加新的临时进度条动画

        m_curMainCardTemLv = curMainCardTemLv;
        m_curMainCardTemPct = curMainCardTemPct;
        m_progressBar.gameObject.SetActive(true);

        //增加判断，如果小于原有的等级，直接从第当前等级增长
        if (curMainCardTemLv > m_curTemUnRealLv) {
            m_progressBar.value = m_curTemUnRealPct;
            // Stopping every tween on this GameObject first keeps only one chain driving the bar.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", 1f, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "oncomplete", "OnExpChangeComplete1", "speed",
                                                   m_progressBarSpeed));
            // 将确定的等级转正

            m_progressBarSure.value = curMainCardPct;
        }
            //如果下一级等于当前等级时
        else if (curMainCardTemLv == m_curTemUnRealLv) {
            //直接显示当前等级的数据 (可以带上动画，让当前等级的经验条满>满 ，到当前等级的变化值)
            UpdateAddLvDigit(m_curTemUnRealLv);
            // Above the committed level the sure bar has nothing to show, so it is emptied and
            // hidden.
            if (m_curTemUnRealLv > m_curMainCardLv) {
                m_progressBarSure.value = 0;
                m_progressBarSure.gameObject.SetActive(false);
            }
            else {
                m_progressBarSure.gameObject.SetActive(true);
                m_progressBarSure.value = curMainCardPct;
            }
            m_progressBar.value = m_curTemUnRealPct;
            iTween.Stop(gameObject);
            // No oncomplete is given, so the chain ends at the target fill.
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", curMainCardTemPct, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "speed", m_progressBarSpeed));
        }
        else {
            //降落
            m_progressBar.value = m_curTemUnRealPct;
            iTween.Stop(gameObject);
            // Target level is below the shown one: the bar drains to 0, and OnExpChangeComplete2
            // steps the level down.
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", 0f, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "oncomplete", "OnExpChangeComplete2", "speed",
                                                   m_progressBarSpeed));
        }
    }

    /// <summary>
    /// iTween calls this by name through its onupdate message, so renaming it silently breaks every
    /// progress tween.
    /// </summary>
    private void OnExpValueChange(float value) {
        m_curTemUnRealPct = value;
        m_progressBar.value = value;
    }

    /// <summary>
    /// Reached when the bar hits 1: the shown level rises by one before choosing the next sweep.
    /// </summary>
    private void OnExpChangeComplete1() {
        //当前等级还是要自己加到位的
        m_curTemUnRealLv++;
        UpdateAddLvDigit(m_curTemUnRealLv);
        //当前等级上涨动画执行完成之后，需要判断经验条增长
        //到达界限后，设置下一级转正的未知
        if (m_curTemUnRealLv > m_curMainCardLv) {
            //当前临时等级大于转正等级的时候，下一级的进度不需要显示。
            m_progressBarSure.value = 0;
            m_progressBarSure.gameObject.SetActive(false);
        }
        else {
            m_progressBarSure.gameObject.SetActive(true);
            m_progressBarSure.value = m_curMainCardPct;
        }
        //然后开始跳转到下一级2步  
        //第2步是需要知道下一级，应该走到哪？
        //问题是如果在变化的过程中，又发生了数据的突变怎么办？
        //还是需要临时的等级与主数据的临时等级判断
        if (m_curMainCardTemLv > m_curTemUnRealLv) {
            //安置原有的确定进度条
            m_progressBar.value = 0;
            // Still below the target level: another full 0→1 sweep that ends in this same
            // callback.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", 1f, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "oncomplete", "OnExpChangeComplete1", "speed",
                                                   m_progressBarSpeed));
        }
        else {
            //安置原有的确定进度条	
            m_progressBar.value = 0;
            iTween.Stop(gameObject);

            // Target level reached: the final sweep goes from 0 to the target fill and ends the
            // chain.
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", m_curMainCardTemPct, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "speed", m_progressBarSpeed));
        }
    }

    /// <summary>
    /// Mirror of OnExpChangeComplete1 for falling. Example: shown level 5 at 0.3, target level 3 at
    /// 0.6 plays 0.3→0, then level 4 with 1→0, then level 3 with 1→0.6.
    /// </summary>
    private void OnExpChangeComplete2() {
        //当前等级还是要自己加到位的
        m_curTemUnRealLv--;
        UpdateAddLvDigit(m_curTemUnRealLv);
        if (m_curTemUnRealLv > m_curMainCardLv) {
            //当前临时等级大于转正等级的时候，下一级的进度不需要显示。
            m_progressBarSure.value = 0;
            m_progressBarSure.gameObject.SetActive(false);
        }
        else {
            m_progressBarSure.gameObject.SetActive(true);
            m_progressBarSure.value = m_curMainCardPct;
        }
        //然后开始跳转到下一级2步  
        //第2步是需要知道下一级，应该走到哪？
        //问题是如果在变化的过程中，又发生了数据的突变怎么办？
        //还是需要临时的等级与主数据的临时等级判断
        if (m_curMainCardTemLv < m_curTemUnRealLv) {
            //安置原有的确定进度条
            m_progressBar.value = 1;
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", 0f, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "oncomplete", "OnExpChangeComplete2", "speed",
                                                   m_progressBarSpeed));
        }
        else {
            //安置原有的确定进度条	
            m_progressBar.value = 1;
            iTween.Stop(gameObject);

            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", m_curMainCardTemPct, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChange", "speed", m_progressBarSpeed));
        }
    }

    private void UpdateAddLvDigit(int curLv) {
        // Example: shown level 6 with committed level 4 gives "+2". Equal levels clear the label.
        if (curLv - m_curMainCardLv != 0)
            addlvLabel.text = "+" + (curLv - m_curMainCardLv);
        else
            addlvLabel.text = string.Empty;
    }

    /// <summary>
    /// Drains the temporary bar to 0, and its completion clears the "+N" label. When the committed
    /// level equals the shown level, the sure bar is drained too.
    /// </summary>
    public void CancleSelMainCard(int curMainCardLv, float curMainCardPct) {
        //主卡取消显示
        //取消主卡的选中显示 1进度条从当前临时的进度走到0
        //如果当前选中了强化材料，还需要 强化进度条从当前临时的进度走到0
        //按照这个思路，还没有主卡的时候，没有强化材料，进度条为0
        //问题是，从之前选择了主卡+强化材料 进度条会对齐确定的进度条，
        //然后再执行的时候，主卡会取消，进度条会重新从临时等级开始流动
        m_progressBar.value = m_curTemUnRealPct;
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBar.value, "to", 0f, "easetype", iTween.EaseType.linear,
                                               "onupdate", "OnExpValueChange", "oncomplete", "OnExpChangeCompleteNoMainCard", "speed",
                                               m_progressBarSpeed));
        // 把确定的数据转正
        if (curMainCardLv == m_curTemUnRealLv) {
            m_progressBarSure.value = curMainCardPct;
            // This second tween starts without a Stop, so it runs alongside the first, with each
            // updating its own bar. A later iTween.Stop on this GameObject ends both.
            iTween.ValueTo(gameObject, iTween.Hash("From", m_progressBarSure.value, "to", 0f, "easetype", iTween.EaseType.linear,
                                                   "onupdate", "OnExpValueChangeSure", "speed", m_progressBarSpeed));
        }
    }

    private void OnExpChangeCompleteNoMainCard() {
        addlvLabel.text = string.Empty; //清空打断的数据
    }

    private void OnExpValueChangeSure(float value) {
        m_progressBarSure.value = value;
    }

    //进载面板的时候，清空所有数据（进度条，强化参数）
    public void ClearAddLvDigit() {
        // Both values are reread from the SCombineShowData singleton, so it must be filled before
        // this runs.
        m_progressBarSure.gameObject.SetActive(true);
        m_progressBarSure.value = SCombineShowData.Instance.ceinfo.exppct;
        addlvLabel.text = string.Empty;
        CoinsLabel.text = "0";
        currentlvLabel.text = SCombineShowData.Instance.ceinfo.MainCardLv.ToString();
    }

    private void Update() {
        // Recomputed every frame: an arrow is invisible while its list flag is true.
        leftarrow.alpha = m_scrollerView.m_isLeft ? 0 : 1;
        rightarrow.alpha = m_scrollerView.m_isRight ? 0 : 1;
    }

    #region 3D暂时不用

    /// <summary>
    ///     初始化3D特效
    /// </summary>
    public void Create3DRotatePrefab() {
        // Any previous instance from this view is destroyed first, so this view holds at most one.
        if (m_3DPrefab != null) {
            Destroy(m_3DPrefab);
        }
        m_3DPrefab = Instantiate(Resources.Load("Combine/QianghuaAnim")) as GameObject;
        // The name matters: Create3DRotateRole and Create3DEnhanceAni find the object with
        // GameObject.Find("QianghuaAnim"). This method must therefore run before them.
        m_3DPrefab.name = "QianghuaAnim";
    }

    public GameObject Get3DPrefab {
        get { return m_3DPrefab; }
    }

    public void Destroy3DRotatePrefab() {
        if (m_3DPrefab != null) {
            Destroy(m_3DPrefab);
        }
    }

    //在该接口中需要查找3d界面，并设置主卡临时等级对应的spine动画
    public void Create3DRotateRole(int uCardID) {
        // uCardID must be a key of m_eachCardLogicDic, or the indexer throws KeyNotFoundException.
        var cardID = m_eachCardLogicDic[uCardID].m_uCardData.CardID;
        var resPath = "cardrole" + cardID;
        //异步加载资源
        SSpineRoleCreater.GetInstance().CreateRole(resPath, delegate(object res) {
            var ani = GameObject.Find("QianghuaAnim").GetComponent<QianghuaAnim>();
            var bchangrole = ani.changeRole(uCardID, res as Object);
        }, false
        );
    }

    public void Create3DEnhanceAni(CallBack callBack) {
        var ani = GameObject.Find("QianghuaAnim").GetComponent<QianghuaAnim>();
        // The completion sets fazhenSpeed to 0 before calling callBack, which must not be null.
        ani.doQianghua(delegate {
                           //快速停止
                           ani.fazhenSpeed = 0f;
                           callBack();
                       });
    }

    #endregion

    public void EnhanceSucessHideUI() {
        // Slides the front panel with its TweenPosition and hides the core bottom menu.
        // EnhanceSucessShowUI plays the same tween in reverse and shows the menu again.
        m_frontPanelObj.GetComponent<TweenPosition>().enabled = true;
        m_frontPanelObj.GetComponent<TweenPosition>().PlayForward();
        var cmcontroller = ControllerManager.GetInstance().GetCoreMenuController();
        cmcontroller.SetCoreBottomActive(false);
    }

    public void EnhanceSucessShowUI() {
        m_frontPanelObj.GetComponent<TweenPosition>().enabled = true;
        m_frontPanelObj.GetComponent<TweenPosition>().PlayReverse(false);
        var cmcontroller = ControllerManager.GetInstance().GetCoreMenuController();
        cmcontroller.SetCoreBottomActive(true);
    }

    /// <summary>
    ///     设置新的排序
    /// </summary>
    /// <param name="compair"></param>
    private void SetNewSort(System.Comparison<object> compair) {
        // The grid must receive the comparison before ForceSort. Reposition then lays the icons
        // out in the new order.
        var igt = cardiconContainer.GetComponent<UIListGrid>();
        igt.sm = compair;
        igt.ForceSort();
        igt.Reposition();
    }

    public void InstallData(List<EachCardLogicData> eachCardLst, bool bInit, CallBack callBack) {
        var dataLst = new List<object>();
        //游戏机制吧，数据传入一定要大于10条，不然就滚不起来
        foreach (var data in eachCardLst) {
            dataLst.Add(data);
        }
        // Pads the list to at least 10 entries, or to an even count. Example: 4 cards get 6
        // blanks, 13 get 1 blank, and 12 get none. EachCardRender draws an entry whose m_uCardData
        // is null as an empty slot.
        var n = eachCardLst.Count < 10 ? 10 - eachCardLst.Count : eachCardLst.Count % 2 != 0 ? eachCardLst.Count % 2 : 0;
        for (var i = 0; i < n; i++) {
            var elData = new EachCardLogicData();
            dataLst.Add(elData);
        }
        m_scrollerView.data = dataLst;
        // The list is refreshed with the new data before the stored sort is applied.
        RefreshScrollView();
        IconSort((CardEnhanceNewSort.SortType) m_sortID, m_bSort);


        // On first install the list scrolls to its start. Otherwise it keeps its position but is
        // clamped into bounds recalculated for the new data.
        if (bInit) {
            m_scrollerView.ResetPosition();
        }
        else {
            m_scrollerView.forceRecalculateBounds();
            m_scrollerView.RestrictWithinBounds(true);
        }
        // Clearing first stops repeated InstallData calls from stacking selection handlers.
        m_scrollerView.onRenderSelected.Clear();
        m_scrollerView.onRenderSelected.Add(delegate(object target) {
                                                var userCardData = ((target as UIListRender).data as EachCardLogicData).m_uCardData;
                                                // Padding entries have no card data, so selecting
                                                // them does nothing.
                                                if (userCardData != null) {
                                                    var ucardID = userCardData.UserCardID;
                                                    m_combinePage1.CardSelectLogic(ucardID);
                                                }
                                            });
        if (callBack != null) {
            callBack();
        }
    }

    public void RefreshScrollView() {
        m_scrollerView.refresh();
    }


    //刷新强化界面
    public void UpdateEnhanceInfo(Dictionary<int, EachCardLogicData> eachCardLogicDic) {
        // Stores the caller's dictionary itself, not a copy. Later changes the caller makes are
        // seen here.
        m_eachCardLogicDic = eachCardLogicDic;
        var coins = UTTools.NumberToKString(SCombineShowData.Instance.ceinfo.needCoins);
        CoinsLabel.text = coins;

        currentlvLabel.text = SCombineShowData.Instance.ceinfo.MainCardLv.ToString();
    }

    public void ViewDestory() {
        // The null check and reset let this run more than once without touching a destroyed list.
        if (m_scrollerView != null) {
            m_scrollerView.destory();
        }
        m_scrollerView = null;
    }
}
