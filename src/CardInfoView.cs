/*
 * Shows a detail panel for one card: name, stats, quality ribbon, star strip, experience bar, role
 * model, three equipment slots and action buttons. ShowCardInfoInTeamPage and ShowCardInfoInBag
 * load the prefab under a parent, set the open mode and call UpdateAllData. UpdateAllData runs
 * Init once to find child widgets by name, then refreshes base data, role, equipment slots and
 * button handlers in that order. Buttons forward to callbacks stored by SetEvents, while slot
 * clicks hand off to an EquipCompoundControl that reports back through OnAddEquip or
 * RefreshEquipCallBack. The panel opens and closes with one scale tween, and closing destroys its
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

//卡牌属性面板
public class CardInfoView : MonoBehaviour
{
    /// <summary>
    /// Chooses the button set in UpdateButtons: Team shows the switch button and hides sell, Bag
    /// hides switch and shows sell; strength and skill are shown in both.
    /// </summary>
    public enum OpenMode { Team, Bag };

    /// <summary>
    /// At exactly this level the experience slider is set full instead of being computed from the
    /// next level's threshold.
    /// </summary>
    private const int CARDMAXLEVEL = 60;

    /// <summary>
    /// Maps card quality to the ribbon sprite suffix, e.g. quality 5 gives "ribbon3"; a quality
    /// missing from this map makes the lookup in UpdateBaseData throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> ribbonColorDic = new Dictionary<int, int>() { { 1, 1 }, { 2, 2 }, { 3, 2 }, { 4, 3 }, { 5, 3 }, { 6, 3 }, { 7, 4 } };

    /// <summary>
    /// A card whose quality is at or above this value gets the gray upgrade button and no effect,
    /// even with all slots filled.
    /// </summary>
    private int maxQuality = 7;

    #region 动画View
    private UIButton m_BGButton;
    private GameObject m_cardInfoUI;
    private UIButton m_clickRoleBtn;
    private GameObject m_trumpetObj;
    private Transform m_cardRoleParent;

    /// <summary>
    /// Voice tween value written by VoiceValueUpdate; it is reset to 0 before each playback and
    /// when the tween completes.
    /// </summary>
    private float m_voiceValue = 0f;

    private GameObject m_upGradeNormal;
    private GameObject m_upGradeGray;
    /// <summary>
    /// Set by UpdateEquips to true only when all three slots hold equipment and quality is below
    /// maxQuality; the upgrade handler calls onUpgradeCard only while it is true, and ExitViewAni
    /// resets it to true.
    /// </summary>
    private bool m_bUpGradeNormal = true;

    /// <summary>
    /// The single upgrade button effect instance; UpdateEquips destroys it before it makes a new
    /// one, so refreshes never stack effects.
    /// </summary>
    private GameObject m_upGradeEffObj;
    #endregion


    /// <summary>
    /// Assigned only by ShowCardInfoInBag; when non-null, back and sell report its card and list to
    /// onViewClose, and OnAddEquip writes the new card and equipment into it.
    /// </summary>
    public CardInfoViewData data;
    /// <summary>
    /// Invoked on back or sell with the card, its equipment list and the player's game items, but
    /// only when data is also set.
    /// </summary>
    public KnapsackController.CallBackForCardDetail onViewClose;

    /// <summary>
    /// Read by UpdateButtons and handed to CardSkillView when the skill view is created.
    /// </summary>
    OpenMode openMode;

    /// <summary>
    /// 界面init标识符
    /// </summary>
    bool inited = false;

    /// <summary>
    /// 卡牌名称标签
    /// </summary>
    UILabel cardNameLabel;

    /// <summary>
    /// 攻击值标签
    /// </summary>
    UILabel atkValueLabel;

    /// <summary>
    /// 生命值标签
    /// </summary>
    UILabel hpValueLabel;

    /// <summary>
    /// 等待时间标签
    /// </summary>
    UILabel waitValueLabel;

    /// <summary>
    /// 等级值标签
    /// </summary>
    UILabel levelValueLabel;

    /// <summary>
    /// 卡牌属性彩带
    /// </summary>
    UISprite ribbonSprite;

    /// <summary>
    /// 种族标签
    /// </summary>
    UISprite raceValueSprite;

    /// <summary>
    /// 范围块
    /// </summary>
    UISprite scopeValueSprite;

    /// <summary>
    /// 星级图片
    /// </summary>
    UISprite starValueSprite;

    /// <summary>
    /// 经验进度条
    /// </summary>
    UISlider expValueSlider;

    /// <summary>
    /// 返回按钮
    /// </summary>
    [HideInInspector]
    public UIButton backButton;

    /// <summary>
    /// 转移队伍按钮
    /// </summary>
    [HideInInspector]
    public UIButton switchButton;

    /// <summary>
    /// 进阶卡牌按钮
    /// </summary>
    [HideInInspector]
    public UIButton upgradeButton;

    /// <summary>
    /// 强化卡牌按钮
    /// </summary>
    [HideInInspector]
    public UIButton strengthButton;

    /// <summary>
    /// 技能升级按钮
    /// </summary>
    [HideInInspector]
    public UIButton skillButton;

    /// <summary>
    /// 出售按钮
    /// </summary>
    [HideInInspector]
    public UIButton sellButton;

    /// <summary>
    /// 卡牌角色
    /// </summary>
    MainPage_CardRoleView roleView;

    /// <summary>
    /// 装备控制器（复用装备界面逻辑）
    /// </summary>
    EquipCompoundControl equipController;
    /// <summary>
    /// Holds the Equip1 to Equip3 slot children that UpdateEquips finds by name; Init takes it from
    /// the same node as equipController.
    /// </summary>
    Transform equipParent;

    /// <summary>
    /// Button actions stored by SetEvents; each handler checks its callback for null when clicked,
    /// so an unset action does nothing.
    /// </summary>
    CallBack onUpgradeCard = null;
    CallBack onSwitch = null;
    CallBack onStrength = null;
    CallBackWithObj onSkillUpgrade = null;

    /// <summary>
    /// Called first by back and sell, before onViewClose and before the exit tween starts.
    /// </summary>
    public CallBack onClose = null;

    /// <summary>
    /// The card now shown; the skill view, role voice and OnAddEquip read it, and OnAddEquip
    /// replaces it with the card the team controller returns.
    /// </summary>
    public SUserCardData currentCard;

    /// <summary>
    /// 是否在卡组中
    /// </summary>
    bool inPack;

    /// <summary>
    /// Depth that UpdateTeamData, UpdateBagData and OnAddEquip pass to UpdateEquips on later
    /// refreshes.
    /// </summary>
    int _startDepth = 0;

    /// <summary>
    /// 缓存装备数据
    /// </summary>
    Dictionary<int, SUserCardEquipData> storedEquipDic;

    /// <summary>
    /// Created on the first skill button click and then refreshed by every update path with the
    /// current card.
    /// </summary>
    public CardSkillView currentSkillView;

    /// <summary>
    /// Quality seen at the last UpdateBaseData; it starts at 0, so the first display of a card
    /// never plays the advancement animation.
    /// </summary>
    int storedQuality;

    /// <summary>
    /// 加载卡牌详细信息界面
    /// </summary>
    public static CardInfoView ShowCardInfoInTeamPage(SUserCardData card, List<SUserCardEquipData> equipList, bool inPack, Transform parent, int startDepth)
    {
        // The loaded prefab must carry a CardInfoView component; otherwise GetComponent returns
        // null and the next line throws.
        GameObject obj = ResourceSystem.AddLoadLocalToParent("CardInfo/CardInfo", typeof(GameObject), parent);
        CardInfoView view = obj.GetComponent<CardInfoView>();
        // These fields must be set before UpdateAllData, because UpdateButtons reads openMode for
        // button visibility and inPack for the switch label.
        view.currentCard = card;
        view.openMode = OpenMode.Team;
        view.inPack = inPack;
        view.UpdateAllData(startDepth, card, equipList);

        //进入时动画
        TeamPageController0 tp = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
        // In guide mode the guider is cleared and the view becomes the guide target, and the next
        // guide step starts only after the opening tween finishes.
        if (tp != null && tp.guideMode)
        {
            GuiderLesson gl = GuiderLesson.GetInstance();
            gl.ClearGuider();
            gl.SetEmpty();
            tp.guideButtonTransform = view.transform;
            view.EnterViewAni(() => {
                tp.EndThisGuide();
                tp.DoGuide();
            });

        }
        else
        {
            // Outside guide mode the panel simply scales in with no completion action.
            view.EnterViewAni(null);
        }


        return view;
    }


    /// <summary>
    /// 加载卡牌详细信息界面
    /// </summary>
    public static CardInfoView ShowCardInfoInBag(SUserCardData card, List<SUserCardEquipData> equipList, Transform parent, int startDepth, KnapsackController.CallBackForCardDetail onViewClose = null)
    {
        // Bag mode leaves inPack at false; the switch button it affects is hidden in this mode
        // anyway.
        GameObject obj = ResourceSystem.AddLoadLocalToParent("CardInfo/CardInfo", typeof(GameObject), parent);
        CardInfoView view = obj.GetComponent<CardInfoView>();
        view.currentCard = card;
        view.openMode = OpenMode.Bag;
        view.UpdateAllData(startDepth, card, equipList);

        // viewData is shared with the closures below: after an upgrade or skill upgrade they store
        // the returned card in it and redraw through UpdateBagData, so onViewClose later reports
        // the updated card.
        CardInfoViewData viewData = new CardInfoViewData();

        viewData.card = card;
        viewData.equipList = equipList;

        view.data = viewData;
        view.onViewClose = onViewClose;

        // The team page controller is reached through the team state controller and told that this
        // view is its current card view.
        TeamController teamController = ControllerManager.GetInstance().GetStateUIController(10) as TeamController;

        TeamPageController0 tc = teamController.GetPageController(14) as TeamPageController0;
        tc.currentCardView = view;

        // Bag mode passes null for the switch action; upgrade, strength and skill actions are
        // routed to the team page controller.
        view.SetEvents(() =>
        {
            tc.UpgradeCard(card, (cardobj) =>
            {
                viewData.card = cardobj as SUserCardData;
                view.UpdateBagData(viewData);
            });
        }, null,
        () =>
        {
            tc.CardStrength(card);
        },
        (skillObj) =>
        {
            tc.UpgradeSkill(card, skillObj, (cardobj) =>
            {
                viewData.card = cardobj as SUserCardData;
                view.UpdateBagData(viewData);
            });
        });

        return view;
    }

    /// <summary>
    /// Handlers read these fields when clicked, not when bound, so calling SetEvents after
    /// UpdateButtons still takes effect.
    /// </summary>
    public void SetEvents(CallBack upgradeCard, CallBack switchCard, CallBack strength, CallBackWithObj skillUpgrade)
    {
        onUpgradeCard = upgradeCard;
        onSwitch = switchCard;
        onStrength = strength;
        onSkillUpgrade = skillUpgrade;
    }

    /// <summary>
    /// 初始化成员
    /// </summary>
    void Init(int startDepth)
    {
        // Widget lookup happens only once per instance; later calls return at once.
        if (inited) return;
       
        // Every widget is found by its child name in the prefab, so renaming a child there
        // requires the matching string here to change too.
        m_cardInfoUI = UTTools.DeepChildSearch(transform,"ScaleTransform").gameObject;
        m_BGButton = UTTools.DeepChildSearch(transform, "Texture").GetComponent<UIButton>();

        m_clickRoleBtn = UTTools.DeepChildSearch(transform, "ClickRole").GetComponent<UIButton>();
        
        m_trumpetObj = UTTools.DeepChildSearch(transform,"Trumpet").gameObject;


        cardNameLabel = UTTools.DeepChildSearch(transform, "CardName").GetComponent<UILabel>();
        atkValueLabel = UTTools.DeepChildSearch(transform, "AtkValue").GetComponent<UILabel>();
        hpValueLabel = UTTools.DeepChildSearch(transform, "HpValue").GetComponent<UILabel>();
        waitValueLabel = UTTools.DeepChildSearch(transform, "WaitValue").GetComponent<UILabel>();
        levelValueLabel = UTTools.DeepChildSearch(transform, "LevelValue").GetComponent<UILabel>();
        ribbonSprite = UTTools.DeepChildSearch(transform, "Ribbon").GetComponent<UISprite>();
        raceValueSprite = UTTools.DeepChildSearch(transform, "RaceValue").GetComponent<UISprite>();
        scopeValueSprite = UTTools.DeepChildSearch(transform, "ScopeValue").GetComponent<UISprite>();
        starValueSprite = UTTools.DeepChildSearch(transform, "StarsValue").GetComponent<UISprite>();
        expValueSlider = UTTools.DeepChildSearch(transform, "ExpValue").GetComponent<UISlider>();

        backButton = UTTools.DeepChildSearch(transform, "BackButton").GetComponent<UIButton>();
        switchButton = UTTools.DeepChildSearch(transform, "SwitchButton").GetComponent<UIButton>();
        upgradeButton = UTTools.DeepChildSearch(transform, "UpgradeButton").GetComponent<UIButton>();
        // Normal and Gray are the two looks of the upgrade button, switched by UpdateEquips from
        // the slot state.
        m_upGradeNormal = UTTools.DeepChildSearch(upgradeButton.transform, "Normal").gameObject;
        m_upGradeGray = UTTools.DeepChildSearch(upgradeButton.transform, "Gray").gameObject;

        strengthButton = UTTools.DeepChildSearch(transform, "StrengthButton").GetComponent<UIButton>();
        skillButton = UTTools.DeepChildSearch(transform, "SkillButton").GetComponent<UIButton>();
        sellButton = UTTools.DeepChildSearch(transform, "SellButton").GetComponent<UIButton>();

        roleView = UTTools.DeepChildSearch(transform, "Role").GetComponent<MainPage_CardRoleView>();
        // OnClickRole treats the first child of this node as the spawned role object.
        m_cardRoleParent = UTTools.DeepChildSearch(roleView.transform, "CardRole");
        // equipController and equipParent both come from the EquipIcons node.
        equipController = UTTools.DeepChildSearch(transform, "EquipIcons").GetComponent<EquipCompoundControl>();
        equipParent = UTTools.DeepChildSearch(transform, "EquipIcons");

        inited = true;
    }

    /// <summary>
    /// 刷新面板所有数据
    /// </summary>
    /// <param name="card"></param>
    /// <param name="equipList"></param>
    void UpdateAllData(int startDepth, SUserCardData card, List<SUserCardEquipData> equipList)
    {
        // Init must come first, since every refresh step below uses the widgets it finds.
        Init(startDepth);

        // UpdateEquips sets m_bUpGradeNormal and the upgrade button look before UpdateButtons
        // rebinds the upgrade handler that reads that flag.
        UpdateBaseData(card);
        UpdateRole(card);
        UpdateEquips(card, equipList, startDepth);
        UpdateButtons();

        //技能界面刷新
        if (currentSkillView != null)
        {
            // A skill view exists only after the skill button has been clicked at least once.
            currentSkillView.RefreshWithData(card);
        }
    }

    /// <summary>
    /// Unlike UpdateAllData this skips Init and UpdateRole, so it can only be used on a view made
    /// by a factory, and the role model is not redrawn.
    /// </summary>
    public void UpdateTeamData(SUserCardData card, List<SUserCardEquipData> equipList, bool inPack)
    {
        currentCard = card;
        this.inPack = inPack;
        UpdateBaseData(card);
        UpdateEquips(card, equipList, _startDepth);
        UpdateButtons();

        //技能界面刷新
        if (currentSkillView != null)
        {
            currentSkillView.RefreshWithData(card);
        }
    }

    /// <summary>
    /// Takes card and equipment from viewData but does not store viewData in data; like
    /// UpdateTeamData it does not redraw the role.
    /// </summary>
    public void UpdateBagData(CardInfoViewData viewData)
    {
        SUserCardData card = viewData.card;
        List<SUserCardEquipData> equipList = viewData.equipList;
        currentCard = card;
        UpdateBaseData(card);
        UpdateEquips(card, equipList, _startDepth);
        UpdateButtons();

        //技能界面刷新
        if (currentSkillView != null)
        {
            currentSkillView.RefreshWithData(card);
        }

    }

    /// <summary>
    /// 刷新卡牌属性基本信息
    /// </summary>
    /// <param name="card"></param>
    void UpdateBaseData(SUserCardData card)
    {

        // Template data for the card ID supplies the name, wait time, race, scope and star count;
        // the user card supplies attack, HP, level, quality and experience.
        SNewCardDefaultData dcard = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);

        // The name gets a suffix derived from quality by UTTools.GetNameAddInt.
        cardNameLabel.text = dcard.CardName + UTTools.GetNameAddInt(card.quality);

        atkValueLabel.text = card.Atk.ToString();
        hpValueLabel.text = card.Hp.ToString();
        waitValueLabel.text = dcard.wait.ToString();
        levelValueLabel.text = card.Level.ToString();

        ribbonSprite.spriteName = "ribbon" + ribbonColorDic[card.quality];
        raceValueSprite.spriteName = "race_" + dcard.race;
        scopeValueSprite.spriteName = "scope_" + dcard.scope;
        // The star strip's width is one star sprite width times star / 2 in integer division, e.g.
        // 5 stars with a 30-pixel sprite gives 30 * 2 = 60, and 1 star gives 0.
        starValueSprite.width = starValueSprite.GetAtlasSprite().width * (dcard.star / 2);

        //添加进阶成功动画
        if (storedQuality > 0 && card.quality > storedQuality)
        {
            // Plays only when quality rose since this view last refreshed, e.g. stored 3 and new
            // 4; the CardUpgradeAnimation component must be on the same GameObject.
            CardUpgradeAnimation cua = GetComponent<CardUpgradeAnimation>();
            cua.StartAnimation();
        }
        // Saved after the comparison so the next refresh compares against this quality.
        storedQuality = card.quality;

        #region 设置进度条
        int exp = card.Exp;

        // At the cap the slider is set full, so no threshold for the next level is looked up.
        if (card.Level == CARDMAXLEVEL)
        {
            expValueSlider.value = 1;
        }
        else
        {
            // The slider shows progress between this level's threshold and the next, e.g.
            // thresholds 1000 and 1500 with 1250 experience give (1250 - 1000) / 500 = 0.5.
            int currentLevelExp = UTTools.CardTargetLevelNeedExp(card.Level, dcard.star);
            int nextLvExp = UTTools.CardTargetLevelNeedExp(card.Level + 1, dcard.star);
            float percent = (exp - currentLevelExp) * 1f / (nextLvExp - currentLevelExp);
            expValueSlider.value = percent;
        }
        #endregion
    }

    /// <summary>
    /// 刷新卡牌角色
    /// </summary>
    public void UpdateRole(SUserCardData card)
    {
        roleView.UpdateRole(card);
    }

    /// <summary>
    /// 刷新装备条信息
    /// </summary>
    /// <param name="card"></param>
    void UpdateEquips(SUserCardData card, List<SUserCardEquipData> equipList, int startDepth)
    {
        // Equipment worn in slots 1 to 3; a value of 0 or less counts as an empty slot.
        int[] cardEquips = new int[] { card.equipment1, card.equipment2, card.equipment3 };  //卡牌已拥有装备
        SNewCardDefaultData dcard = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);

        // Equipment required at the current quality, indexed by slot; the loop reads indices 0 to
        // 2, so the list must hold at least three IDs.
        List<int> cardNeedEquip = dcard.GetCurrentLvEquipmentID(card.quality); //最终需求装备ID

        // Stays true only if quality is below maxQuality and no slot is empty; it decides the
        // upgrade button's look, effect and click result.
        bool visEff = true;
        if (card.quality >= maxQuality)
        {
            visEff = false;
        }

        // Keyed by EquipmentID, so two entries with the same ID make Add throw ArgumentException;
        // it is also stored so OnAddEquip can rebuild a list from it when no team controller is
        // found.
        Dictionary<int, SUserCardEquipData> equipDic = new Dictionary<int, SUserCardEquipData>();    //装备字典，用以传递烧制时的装备卡位置
        storedEquipDic = equipDic;

        foreach (SUserCardEquipData ed in equipList)
        {
            equipDic.Add(ed.EquipmentID, ed);   //加入
        }

        for (int i = 0; i < 3; i++)
        {
            int needEquipID = cardNeedEquip[i];
            // The 1-based slot number as text, parsed back to an int when the slot is clicked.
            string iStr = (i + 1).ToString();   

            Transform equipTransform = equipParent.FindChild("Equip" + (i + 1));

            Transform btnAddBothObj = equipTransform.FindChild("Add_Green");
            Transform btnAddNormalObj = equipTransform.FindChild("Add_White");

            Transform uiCompoundTip = equipTransform.FindChild("CanBuild");
            Transform uiCanEquipTip = equipTransform.FindChild("CanEquip");
            Transform uiNotEquipedTip = equipTransform.FindChild("NotEquiped");
            Transform uiNoEquipTip = equipTransform.FindChild("NoEquip");


            Transform equipRootTransform = equipTransform.FindChild("EquipRoot");
            // Assigning a new list drops the slot's old handlers, so repeated refreshes don't
            // stack clicks.
            UIButton equipBtn = equipTransform.GetComponent<UIButton>();
            List<EventDelegate> oneOnClick = new List<EventDelegate>();
            equipBtn.onClick = oneOnClick;


            TeamPageController0 tp = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
            // In guide mode the guide-advancing delegate is added first, so it runs before the
            // slot's own handler.
            if (tp != null && tp.guideMode)
            {
                oneOnClick.Add(new EventDelegate(() =>
                {
                    tp.EndThisGuide();
                    GuiderLesson gl = GuiderLesson.GetInstance();
                    gl.SetEmpty();
                    tp.DoGuide();
                }));
            }

            // A filled slot shows the worn item's icon and hides every add button and hint.
            if (cardEquips[i] > 0)
            {
                UTTools.CleanChildren(equipRootTransform);
                GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 6, equipRootTransform);
                ItemIconViewLogic iconView = icon.GetComponent<ItemIconViewLogic>();
                iconView.installEquipmentDefaultData(cardEquips[i]);
                // With the icon's collider off, clicks land on the slot's UIButton instead of the
                // icon.
                icon.collider.enabled = false;

                btnAddBothObj.gameObject.SetActive(false);
                btnAddNormalObj.gameObject.SetActive(false);
                uiCompoundTip.gameObject.SetActive(false);
                uiCanEquipTip.gameObject.SetActive(false);
                uiNotEquipedTip.gameObject.SetActive(false);
                uiNoEquipTip.gameObject.SetActive(false);

                //按钮事件
                oneOnClick.Add(new EventDelegate(() =>
                {
                    // Opens the equipment panel in Equiped mode for this slot and routes success
                    // to OnAddEquip; this branch leaves CloseCallBack as it was.
                    equipController.EquipCompoundEnter(needEquipID, CompoundEnum.Equiped, equipDic, card.UserCardID, int.Parse(iStr), transform, 50);
                    equipController.EquipSucessCallBack = OnAddEquip;
                    //装备发读条
                    EquipCompoundView ecv = gameObject.GetComponentInChildren<EquipCompoundView>();
                }));
            }
            else
            {
                // Any empty slot disables advancing.
                visEff = false;
                #region 没有装备
                UTTools.CleanChildren(equipRootTransform);
                // The empty slot shows the required item's icon, grayed.
                GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, equipRootTransform);
                ItemIconViewLogic iconView = icon.GetComponent<ItemIconViewLogic>();
                iconView.installEquipmentDefaultData(cardNeedEquip[i]);
                iconView.setPicGray(true);
                icon.collider.enabled = false;

                //是否可装备(0无，1可烧制，2可装备)
                int status = UTTools.EquipStatusCheck(cardNeedEquip[i], equipList);

                // The status chooses the hint and the mode the equipment panel opens with: 0 shows
                // only NoEquip, 1 shows the green add and CanBuild, 2 checks the card level first.
                switch (status)
                {
                    case 0:
                        btnAddBothObj.gameObject.SetActive(false);
                        btnAddNormalObj.gameObject.SetActive(false);
                        uiCompoundTip.gameObject.SetActive(false);
                        uiCanEquipTip.gameObject.SetActive(false);
                        uiNotEquipedTip.gameObject.SetActive(false);
                        uiNoEquipTip.gameObject.SetActive(true);

                        //按钮事件
                        oneOnClick.Add(new EventDelegate(() =>
                        {
                            equipController.EquipCompoundEnter(needEquipID, CompoundEnum.NoEquip, equipDic, card.UserCardID, int.Parse(iStr), transform, 50);
                            equipController.EquipSucessCallBack = OnAddEquip;
                            equipController.CloseCallBack = RefreshEquipCallBack;
                            //装备发读条
                            EquipCompoundView ecv = gameObject.GetComponentInChildren<EquipCompoundView>();

                        }));
                        break;
                    case 1:
                        btnAddBothObj.gameObject.SetActive(true);
                        btnAddNormalObj.gameObject.SetActive(false);
                        uiCompoundTip.gameObject.SetActive(true);
                        uiCanEquipTip.gameObject.SetActive(false);
                        uiNotEquipedTip.gameObject.SetActive(false);
                        uiNoEquipTip.gameObject.SetActive(false);
                        //按钮事件
                        oneOnClick.Add(new EventDelegate(() =>
                        {
                            equipController.EquipCompoundEnter(needEquipID, CompoundEnum.CanCompound, equipDic, card.UserCardID, int.Parse(iStr), transform, 50);
                            equipController.EquipSucessCallBack = OnAddEquip;
                            equipController.CloseCallBack = RefreshEquipCallBack;
                            //装备发读条
                            EquipCompoundView ecv = gameObject.GetComponentInChildren<EquipCompoundView>();

                        }));
                        break;
                    case 2:
                        // Template data for the required equipment supplies the level it needs.
                        SCardEquipDefaultData def = DefaultDataManager.Instance.GetDefaultCardEquip(needEquipID);

                        uiCompoundTip.gameObject.SetActive(false);
                        uiNoEquipTip.gameObject.SetActive(false);

                        // The card level gates equipping, e.g. level 20 against NeedLevel 25 shows
                        // the white add button and the NotEquiped hint.
                        if (card.Level >= def.NeedLevel)
                        {
                            btnAddBothObj.gameObject.SetActive(true);
                            btnAddNormalObj.gameObject.SetActive(false);
                            uiCanEquipTip.gameObject.SetActive(true);
                            uiNotEquipedTip.gameObject.SetActive(false);
                            //按钮事件
                            oneOnClick.Add(new EventDelegate(() =>
                            {
                                equipController.EquipCompoundEnter(needEquipID, CompoundEnum.CanEquip, equipDic, card.UserCardID, int.Parse(iStr), transform, 50);
                                equipController.EquipSucessCallBack = OnAddEquip;
                                equipController.CloseCallBack = RefreshEquipCallBack;
                                //装备发读条
                                EquipCompoundView ecv = gameObject.GetComponentInChildren<EquipCompoundView>();

                            }));
                        }
                        else
                        {
                            btnAddBothObj.gameObject.SetActive(false);
                            btnAddNormalObj.gameObject.SetActive(true);
                            uiCanEquipTip.gameObject.SetActive(false);
                            uiNotEquipedTip.gameObject.SetActive(true);
                            //按钮事件
                            oneOnClick.Add(new EventDelegate(() =>
                            {
                                // The under-level path opens the same CanEquip panel but registers
                                // no success callback, so only RefreshEquipCallBack runs when the
                                // panel closes.
                                equipController.EquipCompoundEnter(needEquipID, CompoundEnum.CanEquip, equipDic, card.UserCardID, int.Parse(iStr), transform, 50);
                                equipController.CloseCallBack = RefreshEquipCallBack;
                                //装备发读条
                                EquipCompoundView ecv = gameObject.GetComponentInChildren<EquipCompoundView>();

                            }));
                        }
                        break;
                }
                #endregion
            }
        }


        // Kept for the upgrade click handler, which reads it when clicked.
        m_bUpGradeNormal = visEff;
        if (m_upGradeEffObj != null)
        {
            // The previous effect is removed before a new one may be made, both when advancing is
            // allowed and when it is not.
            Destroy(m_upGradeEffObj);
        }
        if (visEff)
        {
            m_upGradeNormal.SetActive(true);
            m_upGradeGray.SetActive(false);
            // The effect is parented to the upgrade button at its local origin and unit scale.
            m_upGradeEffObj = Instantiate(Resources.Load("UIEffect/Rankupbutton")) as GameObject;
            m_upGradeEffObj.transform.parent = upgradeButton.transform;
            m_upGradeEffObj.transform.localPosition = Vector3.zero;
            m_upGradeEffObj.transform.localScale = Vector3.one;

            ParticleSystem[] emitters = m_upGradeEffObj.GetComponentsInChildren<ParticleSystem>();
            foreach (var x in emitters)
            {
                // Each particle material gets render queue 8000, so it draws after materials with
                // lower queues.
                x.renderer.material.renderQueue = 8000;
            }
        }
        else
        {
            m_upGradeNormal.SetActive(false);
            m_upGradeGray.SetActive(true);
        }
    }

    /// <summary>
    /// Sets buttons visible by open mode and rebinds every button handler; it runs on every refresh
    /// path.
    /// </summary>
    void UpdateButtons()
    {
        switch (openMode)
        {
            case OpenMode.Team:
                switchButton.gameObject.SetActive(true);
                strengthButton.gameObject.SetActive(true);
                skillButton.gameObject.SetActive(true);
                sellButton.gameObject.SetActive(false);
                break;
            case OpenMode.Bag:
                switchButton.gameObject.SetActive(false);
                strengthButton.gameObject.SetActive(true);
                skillButton.gameObject.SetActive(true);
                sellButton.gameObject.SetActive(true);
                break;
        }

        // Tapping the background closes the panel, and tapping the role plays a random action and
        // the card's voice.
        EventDelegate.Add(m_BGButton.onClick, () =>
        {
            ExitViewAni();
        });

        EventDelegate.Add(m_clickRoleBtn.onClick, () =>
        {
            OnClickRole();
        });

        // Each remaining button is given a new list, which replaces its previous handlers.
        List<EventDelegate> fortest = new List<EventDelegate>();
        fortest.Add(new EventDelegate(() =>
        {
            if (onSwitch != null) { onSwitch(); }
        })
        );
        switchButton.onClick = fortest;

        UILabel switchLabel = switchButton.transform.FindChild("Label").GetComponent<UILabel>();
        // The switch label tells whether the card will leave the card group or join it.
        if (inPack)
        {
            switchLabel.text = ConfigStrings.MOVE_FROM_CARDGROUP;
        }
        else
        {
            switchLabel.text = ConfigStrings.ADD_TO_CARDGROUP;
        }


        fortest = new List<EventDelegate>();
        fortest.Add(new EventDelegate(() =>
        {
            // When advancing is blocked, a tip is shown and onUpgradeCard is not called.
            if (m_bUpGradeNormal)
            {
                if (onUpgradeCard != null)
                {
                    onUpgradeCard();
                }
            }
            else
            {
                UTTools.CreatTips("穿戴所有装备后才能进阶");
            }
           
        }));
        upgradeButton.onClick = fortest;

        fortest = new List<EventDelegate>();
        fortest.Add(new EventDelegate(() =>
        {
            // Strengthening runs its callback and then closes this panel.
            if (onStrength != null) { onStrength(); }

            ExitViewAni();
        })
        );
        strengthButton.onClick = fortest;

        fortest = new List<EventDelegate>();
        fortest.Add(new EventDelegate(() =>
        {
            // The upgrade effect is hidden and the role hidden while the skill view is shown; the
            // skill view is made on first use with the current card, onSkillUpgrade and openMode.
            VisUpGradeBtnEff(false);
            if (currentSkillView == null)
            {

                currentSkillView = CardSkillView.CreateCardSkillView(transform, this, onSkillUpgrade, openMode, 36);
                currentSkillView.RefreshWithData(currentCard);
            }

            ToBackSide();
        }));
        skillButton.onClick = fortest;

        fortest = new List<EventDelegate>();
        fortest.Add(new EventDelegate(() =>
        {
            // Order on back or sell: onClose, then onViewClose in bag mode when data is set, then
            // the exit tween.
            if (onClose != null) { onClose(); }
            if (onViewClose != null)
            {
                if (data != null)
                {
                    onViewClose(data.card, data.equipList, PlayerController.GetInstance().GetSplayer().GetPlayerGameItems());
                }
            }

            ExitViewAni();
        }));

        //引导页专用
        TeamPageController0 tp = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
        // In guide mode the guide advance is added after the close handler, so it runs after the
        // exit tween has started.
        if (tp != null && tp.guideMode)
        {
            fortest.Add(new EventDelegate(() => {
                tp.EndThisGuide();
                tp.DoGuide();
            }));
        }

        // Back and sell share one handler list, so both do the same thing.
        backButton.onClick = fortest;
        sellButton.onClick = fortest;
    }

    /// <summary>
    /// Shows or hides the upgrade effect only while one exists.
    /// </summary>
    public void VisUpGradeBtnEff(bool visBtnEff)
    { 
        if (m_upGradeEffObj != null)
        {
            m_upGradeEffObj.SetActive(visBtnEff);
        }
    }

    private void OnClickRole()
    {
        // Without a card there is no voice to play, so the click is ignored.
        if (currentCard == null)
            return;
       
        // The role object must already be spawned under m_cardRoleParent, since GetChild(0) reads
        // its first child.
        GameObject roleObj = m_cardRoleParent.GetChild(0).gameObject;
        if (roleObj != null)
        {
            SSimpleSpineView ssv = roleObj.GetComponent<SSimpleSpineView>();
            if (ssv != null)
                ssv.PlayRandomAction();
        }

        // The callback receives the voice length as a float; a negative value only resets the
        // trumpet sprite, and otherwise the trumpet animation restarts and m_voiceValue is tweened
        // linearly from 0 to that value over that many seconds, e.g. 2.5 gives a 2.5-second tween.
        RoleDubController.GetInstance().PlayDubSoundByID(currentCard.CardID, (obj) =>
        {
            float value = (float)obj;
            m_trumpetObj.GetComponent<UISprite>().spriteName = ("Trumpet1");
            if (value < 0)
                return;
            m_trumpetObj.GetComponent<UISpriteAnimation>().Reset();
            m_trumpetObj.GetComponent<UISpriteAnimation>().enabled = true;
            // Stopping earlier tweens on this object lets a new click restart the trumpet cleanly.
            iTween.Stop(gameObject);
            m_voiceValue = 0;
            iTween.ValueTo(gameObject, iTween.Hash("From", m_voiceValue, "to", value, 
                "easetype", iTween.EaseType.linear, 
                "onupdate", "VoiceValueUpdate", 
                "oncomplete", "VoiceValueComplete", 
                "time", value
                ));
        });
    }


    /// <summary>
    /// iTween calls this method by the name given for onupdate, so the method name and that string
    /// must match.
    /// </summary>
    void VoiceValueUpdate(float value)
    { 
        m_voiceValue = value;
    }

    /// <summary>
    /// Named in oncomplete; it stops the trumpet animation and resets its sprite and value once the
    /// voice tween ends.
    /// </summary>
    void VoiceValueComplete()
    {
        m_trumpetObj.GetComponent<UISpriteAnimation>().enabled = false;
        m_trumpetObj.GetComponent<UISprite>().spriteName = ("Trumpet1");
        m_voiceValue = 0f;
    }
    /// <summary>
    /// 装备回调
    /// </summary>
    void OnAddEquip(object obj)
    {
        // The success result is expected as LitJson JsonData and is logged in full.
        var jsonData = obj as LitJson.JsonData;
        Debug.Log(jsonData.ToJson());
        // Fallback list from the cached slot dictionary, used only if no team controller is found.
        List<SUserCardEquipData> equip = new List<SUserCardEquipData>(storedEquipDic.Values);
        TeamController teamController = ControllerManager.GetInstance().GetStateUIController(10) as TeamController;
        if (teamController != null)
        {
            // The team controller applies the result and returns the updated card under "card" and
            // the equipment list under "equip".
            Dictionary<string, object> re = teamController.UpdateCardAndEquip(obj);
            currentCard = re["card"] as SUserCardData;
            equip = re["equip"] as List<SUserCardEquipData>;
            UpdateBaseData(currentCard);
        }

        // In bag mode the stored data takes the new card and list and is redrawn, so onViewClose
        // later reports them.
        if (data != null)
        {
            data.card = currentCard;
            data.equipList = equip;
            UpdateBagData(data);
        }

        // The slots are then redrawn from the new card and list, which also rebinds each slot
        // handler.
        UpdateEquips(currentCard, equip, _startDepth);
        // The role model is shown again after the equipment panel.
        ToTopSide();
    }

    void RefreshEquipCallBack(object obj)
    {

        // A null result skips the team controller update; the role is shown again either way.
        if (obj != null)
        {
            List<SUserCardEquipData> equip = obj as List<SUserCardEquipData>;
            TeamController teamController = ControllerManager.GetInstance().GetStateUIController(10) as TeamController;
            if (teamController != null)
            {
                teamController.UpdateAllEquip(equip);
            }
        }

        ToTopSide();
    }

    #region 动画部分

    void ToBackSide()
    {
        // Hides the role model while the skill view covers the panel.
        roleView.HideRole();
    }

    public void ToTopSide()
    {
        // Shows the role model again after the skill or equipment panel.
        roleView.ShowRole();
    }

    public void Close()
    {
        // Public close path; it plays the same exit tween as back and destroys the panel at the
        // end.
        ExitViewAni();
    }

    /// <summary>
    /// 进入场景动画
    /// </summary>
    void EnterViewAni(CallBack callBack)
    {
        //1. 卡牌信息界面动画
        List<EventDelegate> onFinished = new List<EventDelegate>();

        // The optional callback runs once the opening scale finishes.
        onFinished.Add(new EventDelegate(() =>
        {
            if (callBack != null)
                callBack();
        }));

        TweenScale ts = m_cardInfoUI.GetComponent<TweenScale>();
        // The panel grows from 0.01 to full scale.
        ts.from = new Vector3(0.01f, 0.01f, 0.01f);
        ts.to = new Vector3(1, 1, 1);
        ts.onFinished = onFinished;
        ts.PlayForward();
    }

    /// <summary>
    /// 退入场景动画
    /// </summary>
    void ExitViewAni()
    {
        //1. 卡牌信息界面动画
        List<EventDelegate> onFinished = new List<EventDelegate>();
        // When the reverse tween ends the panel's GameObject is destroyed and the upgrade flag is
        // reset to true.
        onFinished.Add(new EventDelegate(() =>
        {
            if (gameObject != null)
                Destroy(gameObject);
            m_bUpGradeNormal = true;
        }));

        TweenScale ts = m_cardInfoUI.GetComponent<TweenScale>();
        // Same endpoints as the opening tween, so playing in reverse shrinks the panel from full
        // scale back to 0.01.
        ts.from = new Vector3(0.01f, 0.01f, 0.01f);
        ts.to = new Vector3(1, 1, 1);
        ts.onFinished = onFinished;
        ts.PlayReverse(false);
    }

    #endregion
}

#region 传递数据结构
/// <summary>
/// 传递数据结构
/// </summary>
public class CardInfoViewData
{
    //用于装备数据传递
    public SUserCardData card;
    /// <summary>
    /// Equipment list paired with the card; OnAddEquip replaces it, and back or sell pass it to
    /// onViewClose.
    /// </summary>
    public List<SUserCardEquipData> equipList;
}
#endregion
