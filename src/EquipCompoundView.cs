/*
 * Runs an equipment detail and crafting popup made of four stacked panels, and SetContentVis keeps
 * only one of them visible at a time. Callers first pass in the data with UpdateCompoundInfo and
 * then call InitView, which finds the widgets, plays the scale-in tween, binds the fixed buttons
 * and fills panel 0 for the chosen equipment. From panel 0 the Get button opens panel 1, the
 * equipment's recipe, or panel 3, its drop locations. Clicking a recipe material opens panel 2 for
 * that material's own recipe, or panel 3 for where it drops, and panel 2's materials lead on to
 * panel 3. A successful craft request edits the shared owned-equipment dictionary and the player's
 * copy in place, then redraws the panel the user lands on. Battles started from panel 3 set
 * refresh flags, so Return or Close reloads owned equipment first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Panels are numbered 0 to 3 throughout. In panel 3 code a grade of 1, 2 or 3 records which panel
/// opened it and how many item icons its top row shows.
/// </summary>
public class EquipCompoundView : MonoBehaviour
{
	/// <summary>
	/// Root that carries the TweenScale used by both the enter and the exit animation; it is found
	/// by name under this transform.
	/// </summary>
	private GameObject m_compoundUI;
	/// <summary>
	/// Bound once in InitBtnDelegate; its handler decides whether owned equipment must be reloaded
	/// before closing.
	/// </summary>
	private PressEventButton m_closeBtn;

	/// <summary>
	/// Owned equipment keyed by equipment ID, each entry holding a count in Num. UpdateCompoundInfo
	/// stores the dictionary reference it receives, so the craft handlers' in-place edits are
	/// visible to any other holder of the same instance. An ID with no entry is read as owning zero
	/// everywhere in this class.
	/// </summary>
	private Dictionary<int, SUserCardEquipData> m_uEquipDataDic = new Dictionary<int, SUserCardEquipData>();

	// Content0
	private Transform m_content0;
	/// <summary>
	/// Panel 0 shows exactly one of these three buttons at a time; SetC0BtnVis picks which.
	/// </summary>
	private PressEventButton m_c0EquipBtn;
	private PressEventButton m_c0GetBtn;
	private PressEventButton m_c0ReturnBtn;
	/// <summary>
	/// Parent under which the panel 0 item icon is created.
	/// </summary>
	private Transform m_c0IconParent;
	private UILabel m_c0Name;
	/// <summary>
	/// Red when the owned count is 0 or less, green otherwise.
	/// </summary>
	private UILabel m_c0HaveCnt;
	private UILabel m_c0Des;
	private UILabel m_c0Attribute;
	/// <summary>
	/// Green when the state reports the level as reached, red otherwise.
	/// </summary>
	private UILabel m_c0NeedLv;

	/// <summary>
	/// Icon instance created on the first SetContent0Info and reused on every later redraw of panel
	/// 0.
	/// </summary>
	private GameObject m_c0IconGO;

	/// <summary>
	/// NGUI inline colour tags put in front of label text; a tag placed later in a string switches
	/// colour midway, as in the owned/needed counts.
	/// </summary>
	string Color_White = "[ffffff]";
	string Color_Red = "[ff0000]";
	string Color_Green = "[00ff00]";

	//---------------------------------------------------------------------------------------------
	//Content1

	private Transform m_content1;
	/// <summary>
	/// Its click handler is rebound with EventDelegate.Set each time the material slots are filled.
	/// </summary>
	private PressEventButton m_c1CompoundBtn;
	private Transform m_c1IconParent;
	private UILabel m_c1Name;
	private UILabel m_c1HaveCnt;
	private UILabel m_c1NeedGold;

	/// <summary>
	/// Four alternative layouts, one per recipe size of 1 to 4 materials; only the layout matching
	/// the count is active.
	/// </summary>
	private Transform m_c1Material1;
	private Transform m_c1Material2;
	private Transform m_c1Material3;
	private Transform m_c1Material4;

	/// <summary>
	/// Slot n of layout k is held in m_c1MatkIconn. Each slot has a count label and a UIButton on
	/// the slot itself that opens that material's recipe or drop list.
	/// </summary>
	private Transform m_c1Mat1Icon1;
	private UILabel m_c1Mat1Icon1Cnt;
	private UIButton m_c1Mat1Icon1Btn;
	
	private Transform m_c1Mat2Icon1;
	private UILabel m_c1Mat2Icon1Cnt;
	private UIButton m_c1Mat2Icon1Btn;
	private Transform m_c1Mat2Icon2;
	private UILabel m_c1Mat2Icon2Cnt;
	private UIButton m_c1Mat2Icon2Btn;
	
	private Transform m_c1Mat3Icon1;
	private UILabel m_c1Mat3Icon1Cnt;
	private UIButton m_c1Mat3Icon1Btn;
	private Transform m_c1Mat3Icon2;
	private UILabel m_c1Mat3Icon2Cnt;
	private UIButton m_c1Mat3Icon2Btn;
	private Transform m_c1Mat3Icon3;
	private UILabel m_c1Mat3Icon3Cnt;
	private UIButton m_c1Mat3Icon3Btn;
	
	private Transform m_c1Mat4Icon1;
	private UILabel m_c1Mat4Icon1Cnt;
	private UIButton m_c1Mat4Icon1Btn;
	private Transform m_c1Mat4Icon2;
	private UILabel m_c1Mat4Icon2Cnt;
	private UIButton m_c1Mat4Icon2Btn;
	private Transform m_c1Mat4Icon3;
	private UILabel m_c1Mat4Icon3Cnt;
	private UIButton m_c1Mat4Icon3Btn;
	private Transform m_c1Mat4Icon4;
	private UILabel m_c1Mat4Icon4Cnt;
	private UIButton m_c1Mat4Icon4Btn;

	/// <summary>
	/// Item icons created lazily inside the matching slots and then reused; m_c1Mat2Icon1GO sits in
	/// layout 2 slot 1, and the others follow the same naming.
	/// </summary>
	private GameObject m_c1IconGO;
	private GameObject m_c1Mat1IconGO;
	private GameObject m_c1Mat2Icon1GO;
	private GameObject m_c1Mat2Icon2GO;
	private GameObject m_c1Mat3Icon1GO;
	private GameObject m_c1Mat3Icon2GO;
	private GameObject m_c1Mat3Icon3GO;
	private GameObject m_c1Mat4Icon1GO;
	private GameObject m_c1Mat4Icon2GO;
	private GameObject m_c1Mat4Icon3GO;
	private GameObject m_c1Mat4Icon4GO;
	
	//--------------------------------------------------------------------------------------------
	//Content2

	private Transform m_content2;
	/// <summary>
	/// Crafts the material shown in panel 2, not the main equipment.
	/// </summary>
	private PressEventButton m_c2CompoundBtn;
	/// <summary>
	/// Header icon parents: the first holds the main equipment, the second the material whose
	/// recipe is shown.
	/// </summary>
	private Transform m_c2Icon1Parent;
	private Transform m_c2Icon2Parent;
	/// <summary>
	/// Selection highlights; panel 2 always highlights the second icon.
	/// </summary>
	private GameObject m_c2Icon1SelObj;
	private GameObject m_c2Icon2SelObj;
	/// <summary>
	/// Clicking the first header icon goes back to panel 1 without redrawing it.
	/// </summary>
	private PressEventButton m_c2Icon1Btn;
	private UILabel m_c2NeedGold;

	/// <summary>
	/// Same four-layout scheme as panel 1, here for a material's recipe.
	/// </summary>
	private Transform m_c2Material1;
	private Transform m_c2Material2;
	private Transform m_c2Material3;
	private Transform m_c2Material4;
	
	private Transform m_c2Mat1Icon1;
	private UILabel m_c2Mat1Icon1Cnt;
	private UIButton m_c2Mat1Icon1Btn;
	
	private Transform m_c2Mat2Icon1;
	private UILabel m_c2Mat2Icon1Cnt;
	private UIButton m_c2Mat2Icon1Btn;
	private Transform m_c2Mat2Icon2;
	private UILabel m_c2Mat2Icon2Cnt;
	private UIButton m_c2Mat2Icon2Btn;
	
	private Transform m_c2Mat3Icon1;
	private UILabel m_c2Mat3Icon1Cnt;
	private UIButton m_c2Mat3Icon1Btn;
	private Transform m_c2Mat3Icon2;
	private UILabel m_c2Mat3Icon2Cnt;
	private UIButton m_c2Mat3Icon2Btn;
	private Transform m_c2Mat3Icon3;
	private UILabel m_c2Mat3Icon3Cnt;
	private UIButton m_c2Mat3Icon3Btn;
	
	private Transform m_c2Mat4Icon1;
	private UILabel m_c2Mat4Icon1Cnt;
	private UIButton m_c2Mat4Icon1Btn;
	private Transform m_c2Mat4Icon2;
	private UILabel m_c2Mat4Icon2Cnt;
	private UIButton m_c2Mat4Icon2Btn;
	private Transform m_c2Mat4Icon3;
	private UILabel m_c2Mat4Icon3Cnt;
	private UIButton m_c2Mat4Icon3Btn;
	private Transform m_c2Mat4Icon4;
	private UILabel m_c2Mat4Icon4Cnt;
	private UIButton m_c2Mat4Icon4Btn;

	/// <summary>
	/// Header icon instances for the main equipment and the material, each created once.
	/// </summary>
	private GameObject m_c2MainIconGO;
	private GameObject m_c2SecondIconGO;
	private GameObject m_c2Mat1IconGO;
	private GameObject m_c2Mat2Icon1GO;
	private GameObject m_c2Mat2Icon2GO;
	private GameObject m_c2Mat3Icon1GO;
	private GameObject m_c2Mat3Icon2GO;
	private GameObject m_c2Mat3Icon3GO;
	private GameObject m_c2Mat4Icon1GO;
	private GameObject m_c2Mat4Icon2GO;
	private GameObject m_c2Mat4Icon3GO;
	private GameObject m_c2Mat4Icon4GO;
	
	//--------------------------------------------------------------------------------------------
	//Content3

	private Transform m_content3;
	/// <summary>
	/// Returns to the panel that opened panel 3; rebound on every SetContent3Info.
	/// </summary>
	private PressEventButton m_c3ReturnBtn;
	/// <summary>
	/// Top row of up to three icons: the main equipment, a material, and a material of that
	/// material. Each has a Sel child that marks the current item.
	/// </summary>
	private Transform m_c3Icon1Parent;
	private Transform m_c3Icon2Parent;
	private Transform m_c3Icon3Parent;
	private GameObject m_c3Icon1Sel;
	private GameObject m_c3Icon2Sel;
	private GameObject m_c3Icon3Sel;
	/// <summary>
	/// Only the first two top-row icons have click handlers; the third is always the current item.
	/// </summary>
	private PressEventButton m_c3Icon1Btn;
	private PressEventButton m_c3Icon2Btn;
	
	/// <summary>
	/// Up to three drop-location entries, one per DropLocation string, each with a sprite, a name,
	/// a location text, a not-open notice and a UIButton that travels there.
	/// </summary>
	private Transform m_c3From1;
	private Transform m_c3From2;
	private Transform m_c3From3;
	private UIButton m_c3From1Btn;
	private UIButton m_c3From2Btn;
	private UIButton m_c3From3Btn;
	private UISprite m_c3From1Icon;
	private UISprite m_c3From2Icon;
	private UISprite m_c3From3Icon;
	private UILabel m_c3From1Name;
	private UILabel m_c3From2Name;
	private UILabel m_c3From3Name;
	private UILabel m_c3From1Layer;
	private UILabel m_c3From2Layer;
	private UILabel m_c3From3Layer;
	private UILabel m_c3From1NoOpen;
	private UILabel m_c3From2NoOpen;
	private UILabel m_c3From3NoOpen;

	private GameObject m_c3Icon1GO;
	private GameObject m_c3Icon2GO;
	private GameObject m_c3Icon3GO;

	/// <summary>
	/// Owning controller passed in through UpdateCompoundInfo. It supplies the guide step checks,
	/// the progress limits MaxSection and MaxDungeon, equipment reloads and closing.
	/// </summary>
	private EquipCompoundControl m_equipCmpdControl;

	/// <summary>
	/// Current state of the equipment on show; the code replaces it with a new object after each
	/// craft and never edits it in place.
	/// </summary>
	private EquipCompoundClass m_mainEquipCmpdClass;

	private int m_uCardID; // View 传进来
	/// <summary>
	/// ID of the equipment this view opened for; a successful main craft adds one to this ID's
	/// count.
	/// </summary>
	private int m_mainEquipID;
	private int m_equipPosition; // View 传进来

	/// <summary>
	/// Set in SetContent0Info to true when the state is NoEquip or CanCompound.
	/// </summary>
	bool m_bNoEquipState = false;

	// Content1 按钮
	bool m_bC1NoNeedMatCnt = false;
	/// <summary>
	/// These two flags are true when something is short: m_bC1NoNeedMatCnt when any material count
	/// is below its need, and this one when coins are below the cost. The panel 1 craft button
	/// tests coins first, then materials, and sends the request only when both flags are false.
	/// </summary>
	bool m_bC1NoNeedCoin = false;

	// Content2 按钮
	bool m_bC2NoNeedMatCnt = false;
	/// <summary>
	/// Same meaning as the panel 1 pair, set by SetContent2Info and SetC2MatIcon and read by the
	/// panel 2 craft button.
	/// </summary>
	bool m_bC2NoNeedCoin = false;

	// Content3
	bool m_bBattleRefresh = false; // 当前装备关卡战斗后需要刷新数据
	bool m_bBattleRefreshForClose = false; // 点击关闭按钮时 装备界面关卡战斗后需要刷新数据

	/// <summary>
	/// Caches the panel roots and the panel 0 and panel 3 widgets by name search. Panels 1 and 2
	/// are looked up later, on the Get click, so their fields are null until SetContent1Info has
	/// run.
	/// </summary>
	void InitComponent()
	{
		m_compoundUI = UTTools.DeepChildSearch(this.transform, "CompoundUI").gameObject;
		m_closeBtn = UTTools.DeepChildSearch(this.transform, "CloseBtn").GetComponent<PressEventButton>();

		m_content0 = UTTools.DeepChildSearch(this.transform, "Content0");
		m_content1 = UTTools.DeepChildSearch(this.transform, "Content1");
		m_content2 = UTTools.DeepChildSearch(this.transform, "Content2");
		m_content3 = UTTools.DeepChildSearch(this.transform, "Content3");

		// All three buttons exist from the start; SetC0BtnVis later hides two of them.
		m_c0EquipBtn = UTTools.DeepChildSearch(m_content0, "EquipBtn").GetComponent<PressEventButton>();
		m_c0GetBtn = UTTools.DeepChildSearch(m_content0, "GetBtn").GetComponent<PressEventButton>();
		m_c0ReturnBtn = UTTools.DeepChildSearch(m_content0, "ReturnBtn").GetComponent<PressEventButton>();

		m_c0IconParent = UTTools.DeepChildSearch(m_content0, "Icon");

		m_c0Name = UTTools.DeepChildSearch(m_content0, "Name").GetComponent<UILabel>();
		m_c0HaveCnt = UTTools.DeepChildSearch(m_content0, "HaveCount").GetComponent<UILabel>();
		m_c0Des = UTTools.DeepChildSearch(m_content0, "Des").GetComponent<UILabel>();
		m_c0Attribute = UTTools.DeepChildSearch(m_content0, "Attribute").GetComponent<UILabel>();
		m_c0NeedLv = UTTools.DeepChildSearch(m_content0, "NeedLv").GetComponent<UILabel>();

		//----------------------------------------------------------

		InitContent3Component();
	}

	/// <summary>
	/// Binds the four fixed buttons with EventDelegate.Add, which appends to the list. It runs once
	/// from InitView, and a second call would make each click fire twice.
	/// </summary>
	void InitBtnDelegate()
	{
		EventDelegate.Add(m_closeBtn.onClick, ()=>{
			// After a battle started from panel 3, the owned list is reloaded and handed to
			// CloseEquipCompound; otherwise null is passed.
			if (m_bBattleRefreshForClose) {
				m_bBattleRefreshForClose = false;
				m_equipCmpdControl.GetUEquipList((obj)=>{
					m_equipCmpdControl.CloseEquipCompound(obj);
				});
			} else {
				m_equipCmpdControl.CloseEquipCompound(null);
			}
		});

		EventDelegate.Add(m_c0EquipBtn.onClick, ()=>{
			PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
			// The loading overlay stays up until the response callback hides it.
			pldv.SetLoading(true);

			WWWForm form = new WWWForm();
			// The equip request names the equipment, the card and the slot position that
			// UpdateCompoundInfo stored.
			form.AddField("equipmentid", m_mainEquipCmpdClass.m_equipID);
			form.AddField("usercardid", m_uCardID);
			form.AddField("equipmentposition", m_equipPosition);
			HttpClient.GetInstance().Request(ConfigStrings.COMBINT_COMPOUND_EQUIP, form, (Response res) =>
			{
				pldv.SetActive(false);
				// Status 0 means success. Any other status shows the server's message field when
				// it is present and leaves the view as it is.
				if (res.Status == 0) {
					// When the guide is at small step 7, 10 or 4, success advances it before the
					// equip result is handed to the control.
					if (m_equipCmpdControl.IsCGSmallStep(7) || m_equipCmpdControl.IsCGSmallStep(10) || m_equipCmpdControl.IsCGSmallStep(4)) {
						m_equipCmpdControl.SetCGSmallStepNext();
					}
					m_equipCmpdControl.AfterEquipSucess(res.DetailData);
				} else {
					JsonData resData = res.resData;
					if (resData.Keys.Contains("message")) {
						UTTools.CreatTips(resData["message"].ToString());
					}
				}
			}, false);
		});

		EventDelegate.Add(m_c0GetBtn.onClick, ()=>{
			// Equipment that has a recipe opens panel 1. Equipment with no recipe but with drop
			// locations opens panel 3 as grade 1, showing only the main icon. With neither, a tip
			// appears and panel 0 stays.
			if (m_mainEquipCmpdClass.m_mainDefltEquip.CombineTarget.Count != 0) {
				SetContentVis(1);
				SetContent1Info();
			} else {
				List<string> dropLocationLst = m_mainEquipCmpdClass.m_mainDefltEquip.DropLocation;
				if (dropLocationLst.Count != 0) {
					SetContentVis(3);
					SetC3IconVis(1);
					SetContent3Info(dropLocationLst, 1);
				} else {
					UTTools.CreatTips("CombineTarget and DropLocation is 0");
				}
			}
		});
		
		EventDelegate.Add(m_c0ReturnBtn.onClick, ()=>{
			// Return advances the same guide steps as Equip, then plays the exit tween, which
			// destroys this view.
			if (m_equipCmpdControl.IsCGSmallStep(7) || m_equipCmpdControl.IsCGSmallStep(10) || m_equipCmpdControl.IsCGSmallStep(4)) {
				m_equipCmpdControl.SetCGSmallStepNext();
			}
			ExitViewAni();
		});
	}

	/// <summary>
	/// Scales the root from 0.01 up to full size and invokes callBack, when it is not null, once
	/// the tween finishes. onFinished is replaced rather than appended to, so no handler from an
	/// earlier tween fires.
	/// </summary>
	void EnterViewAni(CallBack callBack)
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(()=>{
			if(callBack != null) callBack ();
		}));
		TweenScale comTween = m_compoundUI.GetComponent<TweenScale>();		
		comTween.from = new Vector3(0.01f, 0.01f, 0.01f);
		comTween.to = Vector3.one;
		comTween.onFinished = onFinished;
		comTween.PlayForward();
	}

	/// <summary>
	/// Plays the same tween backwards, from full size down to 0.01, and destroys this GameObject
	/// when it ends. The finish list is replaced here too, so the enter callback does not run a
	/// second time.
	/// </summary>
	public void ExitViewAni()
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(()=>{
			UnityEngine.Object.Destroy(this.gameObject);
		}));
		TweenScale comTween = m_compoundUI.GetComponent<TweenScale>();		
		comTween.from = new Vector3(0.01f, 0.01f, 0.01f);
		comTween.to = Vector3.one;
		comTween.onFinished = onFinished;
		comTween.PlayReverse(false);
	}

	/// <summary>
	/// UpdateCompoundInfo must be called first, because SetContent0Info reads m_mainEquipCmpdClass.
	/// InitComponent has to come before the tween and the button binding, since both use the
	/// widgets it finds.
	/// </summary>
	public void InitView(CallBack callBack)
	{
		InitComponent();
		EnterViewAni(callBack);
		InitBtnDelegate();
		
		// The popup always opens on panel 0.
		SetContentVis(0);
		SetContent0Info();
	}

	/// <summary>
	/// Shows panel which, from 0 to 3, and hides the rest; any other value changes nothing.
	/// </summary>
	void SetContentVis(int which)
	{
		switch (which) {
		case 0:
			m_content0.gameObject.SetActive(true);
			m_content1.gameObject.SetActive(false);
			m_content2.gameObject.SetActive(false);
			m_content3.gameObject.SetActive(false);
			break;
		case 1:
			m_content0.gameObject.SetActive(false);
			m_content1.gameObject.SetActive(true);
			m_content2.gameObject.SetActive(false);
			m_content3.gameObject.SetActive(false);
			break;
		case 2:
			m_content0.gameObject.SetActive(false);
			m_content1.gameObject.SetActive(false);
			m_content2.gameObject.SetActive(true);
			m_content3.gameObject.SetActive(false);
			break;
		case 3:
			m_content0.gameObject.SetActive(false);
			m_content1.gameObject.SetActive(false);
			m_content2.gameObject.SetActive(false);
			m_content3.gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}

	//----------------------------------------------------------

	public void UpdateCompoundInfo(EquipCompoundClass equipCompndClass, Dictionary<int, SUserCardEquipData> uEquipDataDic, int userCardID, int mainEquipID, int equipPosition, EquipCompoundControl equipCompoundCtl)
	{
		// Only stores references; nothing is redrawn until a SetContent call. The craft handlers
		// also call it to swap in a new EquipCompoundClass while keeping the other values.
		m_mainEquipCmpdClass = equipCompndClass;
		m_uEquipDataDic = uEquipDataDic;
		m_uCardID = userCardID;
		m_mainEquipID = mainEquipID;
		m_equipPosition = equipPosition;
		m_equipCmpdControl = equipCompoundCtl;
	}

	//----------------------------------------------------------

	//要引导的 装备按钮引导 百宝书引导按钮
	public Transform GetGuierC0EquipBtnTf()
	{
		// Hands the Equip button transform to guide code.
		return m_c0EquipBtn.transform;
	}
	public Transform GetGuierC0ReturnBtnTf()
	{
		return m_c0ReturnBtn.transform;
	}

	/// <summary>
	/// With bEquiped true only Return shows. Otherwise Get shows when bCanCompound is true and
	/// Equip when it is false. SetContent0Info passes whether the state's integer value is 0, and
	/// whether the owned count is 0 or less, so with none owned the Get button appears.
	/// </summary>
	void SetC0BtnVis(bool bEquiped, bool bCanCompound)
	{
		if (bEquiped) {
			m_c0ReturnBtn.gameObject.SetActive(true);
			m_c0EquipBtn.gameObject.SetActive(false);
			m_c0GetBtn.gameObject.SetActive(false);
		}
		else {
			m_c0ReturnBtn.gameObject.SetActive(false);
			if (bCanCompound) {
				m_c0GetBtn.gameObject.SetActive(true);
				m_c0EquipBtn.gameObject.SetActive(false);
			} else {
				m_c0GetBtn.gameObject.SetActive(false);
				m_c0EquipBtn.gameObject.SetActive(true);
			}
		}
	}

	// 设置m_content0及初始化其Icon的某些信息 或者需要更新content0数据调用
	void SetContent0Info()
	{
		// True for the NoEquip and CanCompound states.
		m_bNoEquipState = m_mainEquipCmpdClass.CEnum == CompoundEnum.NoEquip || m_mainEquipCmpdClass.CEnum == CompoundEnum.CanCompound ? true : false;

		if (m_c0IconGO == null) {
			// The first call creates the icon; later redraws after crafts reuse it.
			m_c0IconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c0IconParent);
		}
		// Refilled on every call, because this panel is redrawn after crafts and after battle
		// refreshes.
		m_c0IconGO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);

		m_c0Name.text = m_mainEquipCmpdClass.m_mainDefltEquip.EquipmentName;

		bool bNoHaveCnt = m_mainEquipCmpdClass.m_haveCnt <= 0 ? true : false;
		// Example: owning 0 shows a red 0; owning 2 shows a green 2.
		m_c0HaveCnt.text = (bNoHaveCnt ? Color_Red : Color_Green) + m_mainEquipCmpdClass.m_haveCnt;

		// A state whose integer value is 0 selects the Return-only button layout.
		bool noCompound = (int)m_mainEquipCmpdClass.CEnum == 0 ? true : false;
		SetC0BtnVis(noCompound, bNoHaveCnt);

		// Needed level, coloured by the reached flag that the state object holds.
		m_c0NeedLv.text = (m_mainEquipCmpdClass.m_bReachLv ? Color_Green : Color_Red) + m_mainEquipCmpdClass.m_needLv;

		string tmpEquipDes = m_mainEquipCmpdClass.m_mainDefltEquip.EquipDes;
		m_c0Des.text = tmpEquipDes;
		StringBuilder sBuilder = new StringBuilder();
		// Integer division gives how many description lines fit in the description label's height,
		// and that many newlines go before the stats in the attribute label. Example: height 100,
		// spacingY 4 and fontSize 20 give 104 / 24 = 4 newlines.
		int lineCnt = (m_c0Des.height + m_c0Des.spacingY) / (m_c0Des.spacingY + m_c0Des.fontSize);
		for (int i=0; i<lineCnt; i++) {
			sBuilder.Append("\n");
		}
		// Zero stats are left out. ATK text takes the label's own colour, HP gets the green tag,
		// and when both are present they are joined with no separator.
		if (m_mainEquipCmpdClass.m_mainDefltEquip.Atk != 0) {
			sBuilder.Append(ConfigStrings.Compound_ATK + " +" + m_mainEquipCmpdClass.m_mainDefltEquip.Atk);
		}
		if (m_mainEquipCmpdClass.m_mainDefltEquip.Hp != 0) {
			sBuilder.Append(Color_Green + ConfigStrings.Compound_HP + " +" + m_mainEquipCmpdClass.m_mainDefltEquip.Hp);
		}
		m_c0Attribute.text = sBuilder.ToString();
	}

	//-----------------------------------------------------------------------

	// 初始化Content1的部分控件
	void InitContent1Component()
	{
		// Looks up the panel 1 widgets by name. Each MaterialN holds MatIcon1 to MatIconN, and
		// each slot has a Num label and a UIButton on the slot itself. This runs again on every
		// Get click through SetContent1Info.
		m_c1CompoundBtn = UTTools.DeepChildSearch(m_content1, "CompoundBtn").GetComponent<PressEventButton>();

		m_c1IconParent = UTTools.DeepChildSearch(m_content1, "Icon");
		m_c1Name = UTTools.DeepChildSearch(m_content1, "Name").GetComponent<UILabel>();
		m_c1HaveCnt = UTTools.DeepChildSearch(m_content1, "HaveCount").GetComponent<UILabel>();
		m_c1NeedGold = UTTools.DeepChildSearch(m_content1, "NeedGold").GetComponent<UILabel>();

		m_c1Material1 = UTTools.DeepChildSearch(m_content1, "Material1");
		m_c1Material2 = UTTools.DeepChildSearch(m_content1, "Material2");
		m_c1Material3 = UTTools.DeepChildSearch(m_content1, "Material3");
		m_c1Material4= UTTools.DeepChildSearch(m_content1, "Material4");

		m_c1Mat1Icon1 = UTTools.DeepChildSearch(m_c1Material1, "MatIcon1");
		m_c1Mat1Icon1Cnt = UTTools.DeepChildSearch(m_c1Mat1Icon1, "Num").GetComponent<UILabel>();
		m_c1Mat1Icon1Btn = m_c1Mat1Icon1.GetComponent<UIButton>();
		
		m_c1Mat2Icon1 = UTTools.DeepChildSearch(m_c1Material2, "MatIcon1");
		m_c1Mat2Icon1Cnt = UTTools.DeepChildSearch(m_c1Mat2Icon1, "Num").GetComponent<UILabel>();
		m_c1Mat2Icon1Btn = m_c1Mat2Icon1.GetComponent<UIButton>();
		m_c1Mat2Icon2 = UTTools.DeepChildSearch(m_c1Material2, "MatIcon2");
		m_c1Mat2Icon2Cnt = UTTools.DeepChildSearch(m_c1Mat2Icon2, "Num").GetComponent<UILabel>();
		m_c1Mat2Icon2Btn = m_c1Mat2Icon2.GetComponent<UIButton>();
		
		m_c1Mat3Icon1 = UTTools.DeepChildSearch(m_c1Material3, "MatIcon1");
		m_c1Mat3Icon1Cnt = UTTools.DeepChildSearch(m_c1Mat3Icon1, "Num").GetComponent<UILabel>();
		m_c1Mat3Icon1Btn = m_c1Mat3Icon1.GetComponent<UIButton>();
		m_c1Mat3Icon2 = UTTools.DeepChildSearch(m_c1Material3, "MatIcon2");
		m_c1Mat3Icon2Cnt = UTTools.DeepChildSearch(m_c1Mat3Icon2, "Num").GetComponent<UILabel>();
		m_c1Mat3Icon2Btn = m_c1Mat3Icon2.GetComponent<UIButton>();
		m_c1Mat3Icon3 = UTTools.DeepChildSearch(m_c1Material3, "MatIcon3");
		m_c1Mat3Icon3Cnt = UTTools.DeepChildSearch(m_c1Mat3Icon3, "Num").GetComponent<UILabel>();
		m_c1Mat3Icon3Btn = m_c1Mat3Icon3.GetComponent<UIButton>();
		
		m_c1Mat4Icon1 = UTTools.DeepChildSearch(m_c1Material4, "MatIcon1");
		m_c1Mat4Icon1Cnt = UTTools.DeepChildSearch(m_c1Mat4Icon1, "Num").GetComponent<UILabel>();
		m_c1Mat4Icon1Btn = m_c1Mat4Icon1.GetComponent<UIButton>();
		m_c1Mat4Icon2 = UTTools.DeepChildSearch(m_c1Material4, "MatIcon2");
		m_c1Mat4Icon2Cnt = UTTools.DeepChildSearch(m_c1Mat4Icon2, "Num").GetComponent<UILabel>();
		m_c1Mat4Icon2Btn = m_c1Mat4Icon2.GetComponent<UIButton>();
		m_c1Mat4Icon3 = UTTools.DeepChildSearch(m_c1Material4, "MatIcon3");
		m_c1Mat4Icon3Cnt = UTTools.DeepChildSearch(m_c1Mat4Icon3, "Num").GetComponent<UILabel>();
		m_c1Mat4Icon3Btn = m_c1Mat4Icon3.GetComponent<UIButton>();
		m_c1Mat4Icon4 = UTTools.DeepChildSearch(m_c1Material4, "MatIcon4");
		m_c1Mat4Icon4Cnt = UTTools.DeepChildSearch(m_c1Mat4Icon4, "Num").GetComponent<UILabel>();
		m_c1Mat4Icon4Btn = m_c1Mat4Icon4.GetComponent<UIButton>();
	}

	//count是材料的个数
	void SetC1MaterialVis(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst)
	{
		// Activates the layout with count slots. A count outside 1 to 4 leaves all four layouts as
		// they were, and SetC1MatIcon then fills no slot.
		switch (count) {
		case 1:
			m_c1Material1.gameObject.SetActive(true);
			m_c1Material2.gameObject.SetActive(false);
			m_c1Material3.gameObject.SetActive(false);
			m_c1Material4.gameObject.SetActive(false);
			break;
		case 2:
			m_c1Material1.gameObject.SetActive(false);
			m_c1Material2.gameObject.SetActive(true);
			m_c1Material3.gameObject.SetActive(false);
			m_c1Material4.gameObject.SetActive(false);
			break;
		case 3:
			m_c1Material1.gameObject.SetActive(false);
			m_c1Material2.gameObject.SetActive(false);
			m_c1Material3.gameObject.SetActive(true);
			m_c1Material4.gameObject.SetActive(false);
			break;
		case 4:
			m_c1Material1.gameObject.SetActive(false);
			m_c1Material2.gameObject.SetActive(false);
			m_c1Material3.gameObject.SetActive(false);
			m_c1Material4.gameObject.SetActive(true);
			break;
		default:
			break;
		}

		SetC1MatIcon(count, combineInfoLst);
	}

	void SetC1MatIcon(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst)
	{
		// Fills slot k with combineInfoLst[k-1]: its icon, and an owned/needed label that is green
		// when owned meets need and red otherwise. It reads indexes 0 to count-1, so the list must
		// hold at least count entries.
		if (count == 1) {
			// 1号装备合成 合成目标只有1个 一种原料
			// Mat1Icon 用itemNum 和 材料的兑换比例
			if (m_c1Mat1IconGO == null) {
				m_c1Mat1IconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat1Icon1);
			}
			// The icon's own collider is switched off; the slot's UIButton, bound later, carries
			// the click handler.
			m_c1Mat1IconGO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic = m_c1Mat1IconGO.GetComponent<ItemIconViewLogic>();
			int c1Mat1Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic.installEquipmentDefaultData(c1Mat1Icon1ID);

			int c1TmpNeedCnt = combineInfoLst[0].itemNum;
			// A material with no dictionary entry counts as zero owned.
			int c1TmpHaveCnt = m_uEquipDataDic.ContainsKey(c1Mat1Icon1ID) ? m_uEquipDataDic[c1Mat1Icon1ID].Num : 0;
			bool c1NoNeedCnt = c1TmpHaveCnt >= c1TmpNeedCnt ? true : false;
			// Example: owning 2 of 3 gives a red 2 followed by a white /3.
			m_c1Mat1Icon1Cnt.text = (c1NoNeedCnt ? Color_Green : Color_Red) + c1TmpHaveCnt + Color_White + "/" + c1TmpNeedCnt;
			// With a one-material recipe, this single check decides the flag.
			m_bC1NoNeedMatCnt = c1NoNeedCnt ? false : true;
		} else if (count == 2) {
			// 2号装备合成
			if (m_c1Mat2Icon1GO == null) {
				m_c1Mat2Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat2Icon1);
			}
			m_c1Mat2Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_4 = m_c1Mat2Icon1GO.GetComponent<ItemIconViewLogic>();
			int c1Mat2Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_4.installEquipmentDefaultData(c1Mat2Icon1ID);
			int c1TmpNeedCnt_4_1 = combineInfoLst[0].itemNum;
			int c1TmpHaveCnt_4_1 = m_uEquipDataDic.ContainsKey(c1Mat2Icon1ID) ? m_uEquipDataDic[c1Mat2Icon1ID].Num : 0;
			bool c1NoNeedCnt_4_1 = c1TmpHaveCnt_4_1 >= c1TmpNeedCnt_4_1 ? true : false;
			m_c1Mat2Icon1Cnt.text = (c1NoNeedCnt_4_1 ? Color_Green : Color_Red) + c1TmpHaveCnt_4_1 + Color_White + "/" + c1TmpNeedCnt_4_1;
			
			if (m_c1Mat2Icon2GO == null) {
				m_c1Mat2Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat2Icon2);
			}
			m_c1Mat2Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_4_2 = m_c1Mat2Icon2GO.GetComponent<ItemIconViewLogic>();
			int c1Mat2Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_4_2.installEquipmentDefaultData(c1Mat2Icon2ID);
			int c1TmpNeedCnt_4_2 = combineInfoLst[1].itemNum;
			int c1TmpHaveCnt_4_2 = m_uEquipDataDic.ContainsKey(c1Mat2Icon2ID) ? m_uEquipDataDic[c1Mat2Icon2ID].Num : 0;
			bool c1NoNeedCnt_4_2 = c1TmpHaveCnt_4_2 >= c1TmpNeedCnt_4_2 ? true : false;
			m_c1Mat2Icon2Cnt.text = (c1NoNeedCnt_4_2 ? Color_Green : Color_Red) + c1TmpHaveCnt_4_2 + Color_White + "/" + c1TmpNeedCnt_4_2;
			
			// False only when every material in this layout meets its need.
			m_bC1NoNeedMatCnt = (c1NoNeedCnt_4_1 && c1NoNeedCnt_4_2) ? false : true;
		} else if (count == 3) {
			if (m_c1Mat3Icon1GO == null) {
				m_c1Mat3Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat3Icon1);
			}
			m_c1Mat3Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_13 = m_c1Mat3Icon1GO.GetComponent<ItemIconViewLogic>();
			int c1Mat3Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_13.installEquipmentDefaultData(c1Mat3Icon1ID);
			int c1TmpNeedCnt_13_1 = combineInfoLst[0].itemNum;
			int c1TmpHaveCnt_13_1 = m_uEquipDataDic.ContainsKey(c1Mat3Icon1ID) ? m_uEquipDataDic[c1Mat3Icon1ID].Num : 0;
			bool c1NoNeedCnt_13_1 = c1TmpHaveCnt_13_1 >= c1TmpNeedCnt_13_1 ? true : false;
			m_c1Mat3Icon1Cnt.text = (c1NoNeedCnt_13_1 ? Color_Green : Color_Red) + c1TmpHaveCnt_13_1 + Color_White + "/" + c1TmpNeedCnt_13_1;
			
			if (m_c1Mat3Icon2GO == null) {
				m_c1Mat3Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat3Icon2);
			}
			m_c1Mat3Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_13_2 = m_c1Mat3Icon2GO.GetComponent<ItemIconViewLogic>();
			int c1Mat3Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_13_2.installEquipmentDefaultData(c1Mat3Icon2ID);
			int c1TmpNeedCnt_13_2 = combineInfoLst[1].itemNum;
			int c1TmpHaveCnt_13_2 = m_uEquipDataDic.ContainsKey(c1Mat3Icon2ID) ? m_uEquipDataDic[c1Mat3Icon2ID].Num : 0;
			bool c1NoNeedCnt_13_2 = c1TmpHaveCnt_13_2 >= c1TmpNeedCnt_13_2 ? true : false;
			m_c1Mat3Icon2Cnt.text = (c1NoNeedCnt_13_2 ? Color_Green : Color_Red) + c1TmpHaveCnt_13_2 + Color_White + "/" + c1TmpNeedCnt_13_2;
			
			if (m_c1Mat3Icon3GO == null) {
				m_c1Mat3Icon3GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat3Icon3);
			}
			m_c1Mat3Icon3GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_13_3 = m_c1Mat3Icon3GO.GetComponent<ItemIconViewLogic>();
			int c1Mat3Icon3ID = combineInfoLst[2].itemID;
			tmpIGOLogic_13_3.installEquipmentDefaultData(c1Mat3Icon3ID);
			int c1TmpNeedCnt_13_3 = combineInfoLst[2].itemNum;
			int c1TmpHaveCnt_13_3 = m_uEquipDataDic.ContainsKey(c1Mat3Icon3ID) ? m_uEquipDataDic[c1Mat3Icon3ID].Num : 0;
			bool c1NoNeedCnt_13_3 = c1TmpHaveCnt_13_3 >= c1TmpNeedCnt_13_3 ? true : false;
			m_c1Mat3Icon3Cnt.text = (c1NoNeedCnt_13_3 ? Color_Green : Color_Red) + c1TmpHaveCnt_13_3 + Color_White + "/" + c1TmpNeedCnt_13_3;
			
			m_bC1NoNeedMatCnt = (c1NoNeedCnt_13_1 && c1NoNeedCnt_13_2 && c1NoNeedCnt_13_3) ? false : true;
		} else if (count == 4) {
			if (m_c1Mat4Icon1GO == null) {
				m_c1Mat4Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat4Icon1);
			}
			m_c1Mat4Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_14 = m_c1Mat4Icon1GO.GetComponent<ItemIconViewLogic>();
			int c1Mat4Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_14.installEquipmentDefaultData(c1Mat4Icon1ID);
			int c1TmpNeedCnt_14_1 = combineInfoLst[0].itemNum;
			int c1TmpHaveCnt_14_1 = m_uEquipDataDic.ContainsKey(c1Mat4Icon1ID) ? m_uEquipDataDic[c1Mat4Icon1ID].Num : 0;
			bool c1NoNeedCnt_14_1 = c1TmpHaveCnt_14_1 >= c1TmpNeedCnt_14_1 ? true : false;
			m_c1Mat4Icon1Cnt.text = (c1NoNeedCnt_14_1 ? Color_Green : Color_Red) + c1TmpHaveCnt_14_1 + Color_White + "/" + c1TmpNeedCnt_14_1;
			
			if (m_c1Mat4Icon2GO == null) {
				m_c1Mat4Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat4Icon2);
			}
			m_c1Mat4Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_14_2 = m_c1Mat4Icon2GO.GetComponent<ItemIconViewLogic>();
			int c1Mat4Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_14_2.installEquipmentDefaultData(c1Mat4Icon2ID);
			int c1TmpNeedCnt_14_2 = combineInfoLst[1].itemNum;
			int c1TmpHaveCnt_14_2 = m_uEquipDataDic.ContainsKey(c1Mat4Icon2ID) ? m_uEquipDataDic[c1Mat4Icon2ID].Num : 0;
			bool c1NoNeedCnt_14_2 = c1TmpHaveCnt_14_2 >= c1TmpNeedCnt_14_2 ? true : false;
			m_c1Mat4Icon2Cnt.text = (c1NoNeedCnt_14_2 ? Color_Green : Color_Red) + c1TmpHaveCnt_14_2 + Color_White + "/" + c1TmpNeedCnt_14_2;
			
			if (m_c1Mat4Icon3GO == null) {
				m_c1Mat4Icon3GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat4Icon3);
			}
			m_c1Mat4Icon3GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_14_3 = m_c1Mat4Icon3GO.GetComponent<ItemIconViewLogic>();
			int c1Mat4Icon3ID = combineInfoLst[2].itemID;
			tmpIGOLogic_14_3.installEquipmentDefaultData(c1Mat4Icon3ID);
			int c1TmpNeedCnt_14_3 = combineInfoLst[2].itemNum;
			int c1TmpHaveCnt_14_3 = m_uEquipDataDic.ContainsKey(c1Mat4Icon3ID) ? m_uEquipDataDic[c1Mat4Icon3ID].Num : 0;
			bool c1NoNeedCnt_14_3 = c1TmpHaveCnt_14_3 >= c1TmpNeedCnt_14_3 ? true : false;
			m_c1Mat4Icon3Cnt.text = (c1NoNeedCnt_14_3 ? Color_Green : Color_Red) + c1TmpHaveCnt_14_3 + Color_White + "/" + c1TmpNeedCnt_14_3;
			
			if (m_c1Mat4Icon4GO == null) {
				m_c1Mat4Icon4GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1Mat4Icon4);
			}
			m_c1Mat4Icon4GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_14_4 = m_c1Mat4Icon4GO.GetComponent<ItemIconViewLogic>();
			int c1Mat4Icon4ID = combineInfoLst[3].itemID;
			tmpIGOLogic_14_4.installEquipmentDefaultData(c1Mat4Icon4ID);
			int c1TmpNeedCnt_14_4 = combineInfoLst[3].itemNum;
			int c1TmpHaveCnt_14_4 = m_uEquipDataDic.ContainsKey(c1Mat4Icon4ID) ? m_uEquipDataDic[c1Mat4Icon4ID].Num : 0;
			bool c1NoNeedCnt_14_4 = c1TmpHaveCnt_14_4 >= c1TmpNeedCnt_14_4 ? true : false;
			m_c1Mat4Icon4Cnt.text = (c1NoNeedCnt_14_4 ? Color_Green : Color_Red) + c1TmpHaveCnt_14_4 + Color_White + "/" + c1TmpNeedCnt_14_4;
			
			m_bC1NoNeedMatCnt = (c1NoNeedCnt_14_1 && c1NoNeedCnt_14_2 && c1NoNeedCnt_14_3 && c1NoNeedCnt_14_4) ? false : true;
		}

		// A count outside 1 to 4 skips every branch above and leaves m_bC1NoNeedMatCnt at its
		// previous value; the buttons are still bound.
		SetC1MatBtnAnotherBtnDelegate(count, combineInfoLst);
	}

	/// <summary>
	/// Binds each visible slot to SetC1MatBtnClick for its material, and binds the craft button.
	/// EventDelegate.Set replaces earlier handlers, so repeated redraws of panel 1 do not stack
	/// clicks. The lambdas capture combineInfoLst, which is the main equipment's recipe list.
	/// </summary>
	void SetC1MatBtnAnotherBtnDelegate(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst)
	{
		if (count == 1) {
			EventDelegate.Set(m_c1Mat1Icon1Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[0].itemID);
			});
		} else if (count == 2) {
			EventDelegate.Set(m_c1Mat2Icon1Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[0].itemID);
			});
			EventDelegate.Set(m_c1Mat2Icon2Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[1].itemID);
			});
		} else if (count == 3) {
			EventDelegate.Set(m_c1Mat3Icon1Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[0].itemID);
			});
			EventDelegate.Set(m_c1Mat3Icon2Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[1].itemID);
			});
			EventDelegate.Set(m_c1Mat3Icon3Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[2].itemID);
			});
		} else if (count == 4) {
			EventDelegate.Set(m_c1Mat4Icon1Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[0].itemID);
			});
			EventDelegate.Set(m_c1Mat4Icon2Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[1].itemID);
			});
			EventDelegate.Set(m_c1Mat4Icon3Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[2].itemID);
			});
			EventDelegate.Set(m_c1Mat4Icon4Btn.onClick, ()=>{
				SetC1MatBtnClick(combineInfoLst[3].itemID);
			});
		}

		EventDelegate.Set(m_c1CompoundBtn.onClick, ()=>{
			// Coins are checked before materials, so when both are short only the coin tip
			// appears.
			if (m_bC1NoNeedCoin) {
				UTTools.CreatTips(ConfigStrings.Compound_NoCoins);
			} else if (m_bC1NoNeedMatCnt) {
				UTTools.CreatTips(ConfigStrings.Compound_NoMaterial);
			} else {
				PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
				pldv.SetLoading(true);

				WWWForm form = new WWWForm();
				// The craft request sends only the main equipment's ID.
				form.AddField("equipmentid", m_mainEquipCmpdClass.m_equipID);
				HttpClient.GetInstance().Request(ConfigStrings.COMBINT_COMPOUND, form, (Response res) =>
				{
					pldv.SetActive(false);
					if (res.Status == 0) {
						// Updates the local copy to match the success without fetching again. Each
						// owned material loses itemNum. Example: owning 5 and needing 3 leaves 2,
						// and the player record is set to 2; owning 3 leaves 0, the player record
						// is removed, and the dictionary keeps its entry at 0.
						for (int i=0; i<combineInfoLst.Count; i++) {
							if (m_uEquipDataDic.ContainsKey(combineInfoLst[i].itemID)) {
								m_uEquipDataDic[combineInfoLst[i].itemID].Num -= combineInfoLst[i].itemNum;

								SUserCardEquipData tmpUCEData = new SUserCardEquipData();
								tmpUCEData.EquipmentID = combineInfoLst[i].itemID;
								if (m_uEquipDataDic[combineInfoLst[i].itemID].Num > 0) {
									tmpUCEData.Num = m_uEquipDataDic[combineInfoLst[i].itemID].Num;
									PlayerController.GetInstance().GetSplayer().UpdateUserEquip(tmpUCEData);
								} else {
									PlayerController.GetInstance().GetSplayer().RemoveUserEquip(combineInfoLst[i].itemID);
								}
							} else {
								// Materials with no dictionary entry are skipped and nothing is
								// sent to the player for them.
								continue;
							}
						}
						// The crafted main equipment gains one, with a new entry of count 1 when
						// it had none, and the player record is set to the new total.
						if (m_uEquipDataDic.ContainsKey(m_mainEquipID)) {
							m_uEquipDataDic[m_mainEquipID].Num += 1;
						} else {
							SUserCardEquipData tmpEDt = new SUserCardEquipData();
							tmpEDt.EquipmentID = m_mainEquipID;
							tmpEDt.Num = 1;
							m_uEquipDataDic.Add(m_mainEquipID, tmpEDt);
						}
						SUserCardEquipData _tmpEDt = new SUserCardEquipData();
						_tmpEDt.EquipmentID = m_mainEquipID;
						_tmpEDt.Num = m_uEquipDataDic[m_mainEquipID].Num;
						PlayerController.GetInstance().GetSplayer().UpdateUserEquip(_tmpEDt);

						// Recomputes the state from the updated dictionary, then redraws panel 0
						// for it.
						UpdateCompoundClassAndDic(m_uEquipDataDic);
						SetContentVis(0);
						SetContent0Info();
					} else {
						JsonData resData = res.resData;
						if (resData.Keys.Contains("message")) {
							UTTools.CreatTips(resData["message"].ToString());
						}
					}
				}, false);
			}
		});
	}

	/// <summary>
	/// A material with its own recipe opens panel 2 for that recipe. Otherwise its drop locations
	/// open panel 3 as grade 2, with the material as the second top-row icon. With neither, a tip
	/// appears.
	/// </summary>
	void SetC1MatBtnClick(int matEquipID)
	{
		SCardEquipDefaultData matDefltEquip = DefaultDataManager.Instance.GetDefaultCardEquip(matEquipID);
		if (matDefltEquip.CombineTarget.Count != 0) {
			SetContentVis(2);
			SetContent2Info(matDefltEquip);
		} else {
			List<string> dropLocationLst = matDefltEquip.DropLocation;
			if (dropLocationLst.Count != 0) {
				SetContentVis(3);
				SetC3IconVis(2);
				SetContent3Info(dropLocationLst, 2, matEquipID);
			} else {
				UTTools.CreatTips("Material Icon, CombineTarget and DropLocation is 0");
			}
		}
	}

	//第一次进来，需要初始化
	void SetContent1Info()
	{
		// Panel 2 widgets are looked up here as well, because panel 2 opens only from panel 1.
		InitContent1Component();
		InitContent2Component();
		SetContent1View();
	}

	//更新Content1信息
	void SetContent1View()
	{
		// Redraws panel 1 from m_mainEquipCmpdClass without searching for widgets again. It serves
		// returns and crafts, and needs SetContent1Info to have run once.
		if (m_c1IconGO == null) {
			m_c1IconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c1IconParent);
		}

		m_c1IconGO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);

		m_c1Name.text = m_mainEquipCmpdClass.m_mainDefltEquip.EquipmentName;
		
		bool bNoHaveCnt = m_mainEquipCmpdClass.m_haveCnt <= 0 ? true : false;
		m_c1HaveCnt.text = (bNoHaveCnt ? Color_Red : Color_Green) + m_mainEquipCmpdClass.m_haveCnt;

		// Example: 900 coins against a cost of 1000 shows a red 1000 and sets the flag that blocks
		// the craft button.
		bool bNoNeedCoin = PlayerController.GetInstance().GetSplayer().GetUserData().Coins < m_mainEquipCmpdClass.m_needCoin ? true : false;
		m_c1NeedGold.text = (bNoNeedCoin ? Color_Red : Color_Green) + m_mainEquipCmpdClass.m_needCoin;
		m_bC1NoNeedCoin = bNoNeedCoin;

		// The recipe size picks the layout; the same list feeds the icons, the click handlers and
		// the craft bookkeeping.
		int materialCnt = m_mainEquipCmpdClass.m_mainDefltEquip.CombineTarget.Count;
		SetC1MaterialVis(materialCnt, m_mainEquipCmpdClass.m_mainDefltEquip.CombineTarget);
	}

	/// <summary>
	/// Rebuilds the equipment state from dic. The loop stops at the first material owned below its
	/// need. The state is then CanCompound when no material is short and CanEquip when one is, and
	/// NoEquip whenever the main ID has no entry, whatever the materials. Example: need 3 and 2,
	/// owning 3 and 1, gives CanEquip, or NoEquip if the main ID has no entry. The result is stored
	/// through UpdateCompoundInfo.
	/// </summary>
	void UpdateCompoundClassAndDic(Dictionary<int, SUserCardEquipData> dic)
	{
		m_uEquipDataDic = dic;
		
		bool bNeedMat = false;
		// Reads the recipe from the default data again instead of using the stored state object.
		SCardEquipDefaultData defltEquip = DefaultDataManager.Instance.GetDefaultCardEquip(m_mainEquipID);
		for(int i=0; i<defltEquip.CombineTarget.Count; i++)
		{
			int itemID = defltEquip.CombineTarget[i].itemID;
			int itemNum = defltEquip.CombineTarget[i].itemNum;
			int itemHaveNum = 0;
			if(m_uEquipDataDic.ContainsKey(itemID)){
				itemHaveNum = m_uEquipDataDic[itemID].Num;
			}
			
			if(itemHaveNum < itemNum){
				bNeedMat = true;
				break;
			}
		}
		
		CompoundEnum cEnum = CompoundEnum.CanCompound;
		if(!bNeedMat)
		{//达到合成条件
			cEnum = CompoundEnum.CanCompound;
		}
		else
		{//未达到合成条件
			cEnum = CompoundEnum.CanEquip;
		}

		if(!m_uEquipDataDic.ContainsKey(m_mainEquipID))
		{//没有装备 直接合成
			cEnum = CompoundEnum.NoEquip;
		}

		// An entry whose count is 0 still counts as present above, so the state is not NoEquip
		// while the owned count passed on reads 0.
		int mainEquipHaveNum = 0;
		if (m_uEquipDataDic.ContainsKey(m_mainEquipID)) {
			mainEquipHaveNum = m_uEquipDataDic[m_mainEquipID].Num;
		}
		EquipCompoundClass dudEquipCmpd = new EquipCompoundClass(m_mainEquipID, mainEquipHaveNum, cEnum);
		UpdateCompoundInfo(dudEquipCmpd, m_uEquipDataDic, m_uCardID, m_mainEquipID, m_equipPosition, m_equipCmpdControl);
	}

	/// <summary>
	/// Panel 3 lookups, done once from InitComponent. Each top-row IconN has a Sel child; only
	/// Icon1 and Icon2 are read for a PressEventButton.
	/// </summary>
	void InitContent3Component()
	{
		m_c3ReturnBtn = UTTools.DeepChildSearch(m_content3, "ReturnBtn").GetComponent<PressEventButton>();

		m_c3Icon1Parent = UTTools.DeepChildSearch(m_content3, "Icon1");
		m_c3Icon2Parent = UTTools.DeepChildSearch(m_content3, "Icon2");
		m_c3Icon3Parent = UTTools.DeepChildSearch(m_content3, "Icon3");
		m_c3Icon1Sel = UTTools.DeepChildSearch(m_c3Icon1Parent, "Sel").gameObject;
		m_c3Icon2Sel = UTTools.DeepChildSearch(m_c3Icon2Parent, "Sel").gameObject;
		m_c3Icon3Sel = UTTools.DeepChildSearch(m_c3Icon3Parent, "Sel").gameObject;
		m_c3Icon1Btn = m_c3Icon1Parent.GetComponent<PressEventButton>();
		m_c3Icon2Btn = m_c3Icon2Parent.GetComponent<PressEventButton>();

		m_c3From1 = UTTools.DeepChildSearch(m_content3, "From1");
		m_c3From2 = UTTools.DeepChildSearch(m_content3, "From2");
		m_c3From3 = UTTools.DeepChildSearch(m_content3, "From3");
		m_c3From1Btn = m_c3From1.GetComponent<UIButton>();
		m_c3From2Btn = m_c3From2.GetComponent<UIButton>();
		m_c3From3Btn = m_c3From3.GetComponent<UIButton>();
		m_c3From1Icon = UTTools.DeepChildSearch(m_c3From1, "Icon").GetComponent<UISprite>();
		m_c3From2Icon = UTTools.DeepChildSearch(m_c3From2, "Icon").GetComponent<UISprite>();
		m_c3From3Icon = UTTools.DeepChildSearch(m_c3From3, "Icon").GetComponent<UISprite>();
		m_c3From1Name = UTTools.DeepChildSearch(m_c3From1, "Name").GetComponent<UILabel>();
		m_c3From2Name = UTTools.DeepChildSearch(m_c3From2, "Name").GetComponent<UILabel>();
		m_c3From3Name = UTTools.DeepChildSearch(m_c3From3, "Name").GetComponent<UILabel>();
		m_c3From1Layer = UTTools.DeepChildSearch(m_c3From1, "Layer").GetComponent<UILabel>();
		m_c3From2Layer = UTTools.DeepChildSearch(m_c3From2, "Layer").GetComponent<UILabel>();
		m_c3From3Layer = UTTools.DeepChildSearch(m_c3From3, "Layer").GetComponent<UILabel>();
		m_c3From1NoOpen = UTTools.DeepChildSearch(m_c3From1, "NoOpen").GetComponent<UILabel>();
		m_c3From2NoOpen = UTTools.DeepChildSearch(m_c3From2, "NoOpen").GetComponent<UILabel>();
		m_c3From3NoOpen = UTTools.DeepChildSearch(m_c3From3, "NoOpen").GetComponent<UILabel>();
	}

	/// <summary>
	/// Shows the first which top-row icons and highlights the last one. Case 1 and case 2 switch
	/// off the current icon's collider so it cannot be clicked, while earlier icons keep theirs on
	/// to navigate back. Case 3 leaves Icon3's collider untouched, and any other value changes
	/// nothing.
	/// </summary>
	void SetC3IconVis(int which)
	{
		switch(which) {
		case 1:
			m_c3Icon1Parent.gameObject.SetActive(true);
			m_c3Icon1Parent.GetComponent<BoxCollider>().enabled = false;
			m_c3Icon1Sel.SetActive(true);
			m_c3Icon2Parent.gameObject.SetActive(false);
			m_c3Icon2Sel.SetActive(false);
			m_c3Icon3Parent.gameObject.SetActive(false);
			m_c3Icon3Sel.SetActive(false);
			break;
		case 2:
			m_c3Icon1Parent.gameObject.SetActive(true);
			m_c3Icon1Parent.GetComponent<BoxCollider>().enabled = true;
			m_c3Icon1Sel.SetActive(false);
			m_c3Icon2Parent.gameObject.SetActive(true);
			m_c3Icon2Parent.GetComponent<BoxCollider>().enabled = false;
			m_c3Icon2Sel.SetActive(true);
			m_c3Icon3Parent.gameObject.SetActive(false);
			m_c3Icon3Sel.SetActive(false);
			break;
		case 3:
			m_c3Icon1Parent.gameObject.SetActive(true);
			m_c3Icon1Parent.GetComponent<BoxCollider>().enabled = true;
			m_c3Icon1Sel.SetActive(false);
			m_c3Icon2Parent.gameObject.SetActive(true);
			m_c3Icon2Parent.GetComponent<BoxCollider>().enabled = true;
			m_c3Icon2Sel.SetActive(false);
			m_c3Icon3Parent.gameObject.SetActive(true);
			m_c3Icon3Sel.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// grade tells how deep the drop view was opened: 1 for the main equipment, 2 for a material, 3
	/// for a material of a material. It decides the icons and where Return leads. A list of 1 to 3
	/// entries shows that many From entries, and other counts leave the entries as they were.
	/// </summary>
	void SetContent3Info(List<string> dropLocationLst, int grade, int SecondIconID = 0, int ThirdIconID = 0)
	{
		SetIconVis(grade, SecondIconID, ThirdIconID);
		switch(dropLocationLst.Count)
		{
		case 1:
			m_c3From1.gameObject.SetActive(true);
			m_c3From1.GetComponent<BoxCollider>().enabled = true;
			m_c3From2.gameObject.SetActive(false);
			m_c3From2.GetComponent<BoxCollider>().enabled = false;
			m_c3From3.gameObject.SetActive(false);
			m_c3From3.GetComponent<BoxCollider>().enabled = false;
			break;
		case 2:
			m_c3From1.gameObject.SetActive(true);
			m_c3From1.GetComponent<BoxCollider>().enabled = true;
			m_c3From2.gameObject.SetActive(true);
			m_c3From2.GetComponent<BoxCollider>().enabled = true;
			m_c3From3.gameObject.SetActive(false);
			m_c3From3.GetComponent<BoxCollider>().enabled = false;
			break;
		case 3:
			m_c3From1.gameObject.SetActive(true);
			m_c3From1.GetComponent<BoxCollider>().enabled = true;
			m_c3From2.gameObject.SetActive(true);
			m_c3From2.GetComponent<BoxCollider>().enabled = true;
			m_c3From3.gameObject.SetActive(true);
			m_c3From3.GetComponent<BoxCollider>().enabled = true;
			break;
		}

		// The text is filled before the buttons are bound; both read the same strings.
		SetC3GetEquipEnter(dropLocationLst);
		SetC3BtnDelegate(dropLocationLst, grade, SecondIconID, ThirdIconID);
	}

	/// <summary>
	/// Fills the top-row icons, creating each one once and reusing it. Icon 1 always shows the main
	/// equipment, icon 2 SecondIconID and icon 3 ThirdIconID. For grade 2 and grade 3, the own
	/// colliders of the icons before the last are switched off.
	/// </summary>
	void SetIconVis(int grade, int SecondIconID, int ThirdIconID)
	{
		if (grade == 1) {
			if (m_c3Icon1GO == null) {
				m_c3Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon1Parent);
			}
			m_c3Icon1GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);
		} else if (grade == 2) {
			if (m_c3Icon1GO == null) {
				m_c3Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon1Parent);
			}
			m_c3Icon1GO.GetComponent<BoxCollider>().enabled = false;
			m_c3Icon1GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);

			if (m_c3Icon2GO == null) {
				m_c3Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon2Parent);
			}
			m_c3Icon2GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(SecondIconID);
		} else if (grade == 3) {
			if (m_c3Icon1GO == null) {
				m_c3Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon1Parent);
			}
			m_c3Icon1GO.GetComponent<BoxCollider>().enabled = false;
			m_c3Icon1GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);

			if (m_c3Icon2GO == null) {
				m_c3Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon2Parent);
			}
			m_c3Icon2GO.GetComponent<BoxCollider>().enabled = false;
			m_c3Icon2GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(SecondIconID);

			if (m_c3Icon3GO == null) {
				m_c3Icon3GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c3Icon3Parent);
			}
			m_c3Icon3GO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(ThirdIconID);
		}
	}

	/// <summary>
	/// Open when the reached maximum is at least the required value. Example: a MaxSection of 15
	/// opens section 12 but not section 20.
	/// </summary>
	bool IsOrNotOpen(int maxSectionOrDungeon, int curSectionOrDungeon)
	{
		return (maxSectionOrDungeon >= curSectionOrDungeon) ? true : false;
	}

	/// <summary>
	/// Type 1 compares against MaxSection and type 2 against MaxDungeon. Any other type compares
	/// against 0, so it counts as open only for a value of 0 or less.
	/// </summary>
	bool IsOrNotOpenForBtn(int type, int curSectionOrDungeon)
	{
		int tmpInt = 0;
		switch(type) {
		case 1:
			tmpInt = m_equipCmpdControl.MaxSection;
			break;
		case 2:
			tmpInt = m_equipCmpdControl.MaxDungeon;
			break;
		}
		return (tmpInt >= curSectionOrDungeon) ? true : false;
	}

	/// <summary>
	/// Splits each DropLocation string on underscores. For type 1 the parts are type, chapter and
	/// section: the chapter part is also the sprite name, the location text is the chapter name, a
	/// dash and the section name, and the notice stays empty once MaxSection reaches the section.
	/// Type 2 uses a fixed sprite, formats the third part as a floor and compares it with
	/// MaxDungeon. Example: "1_3_12" shows sprite 3, chapter 3 and section 12.
	/// </summary>
	void SetC3GetEquipEnter(List<string> dropLocationLst)
	{
		int dLoLstCnt = dropLocationLst.Count;
		if (dLoLstCnt == 1) {
			string[] d0 = dropLocationLst[0].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d0[0] == "1") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = d0[1];
				m_c3From1Name.text = "关卡";
				m_c3From1Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d0[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d0[2])).sectionName;
				// An empty notice means the location is reachable; otherwise the not-open text is
				// shown.
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d0[0] == "2") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From1Name.text = "地下城";
				m_c3From1Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d0[2]);
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
		} else if (dLoLstCnt == 2) {
			// Two and three entries repeat the same parsing for each index, writing into the From2
			// and From3 widgets. A type other than 1 or 2 leaves that entry's widgets unchanged.
			string[] d1_0 = dropLocationLst[0].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d1_0[0] == "1") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = d1_0[1];
				m_c3From1Name.text = "关卡";
				m_c3From1Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d1_0[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d1_0[2])).sectionName;
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d1_0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d1_0[0] == "2") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From1Name.text = "地下城";
				m_c3From1Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d1_0[2]);
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d1_0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
			string[] d1_1 = dropLocationLst[1].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d1_1[0] == "1") {
				m_c3From2Icon.GetComponent<UISprite>().spriteName = d1_1[1];
				m_c3From2Name.text = "关卡";
				m_c3From2Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d1_1[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d1_1[2])).sectionName;
				m_c3From2NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d1_1[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d1_1[0] == "2") {
				m_c3From2Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From2Name.text = "地下城";
				m_c3From2Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d1_1[2]);
				m_c3From2NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d1_1[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
		} else if (dLoLstCnt == 3) {
			string[] d2_0 = dropLocationLst[0].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d2_0[0] == "1") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = d2_0[1];
				m_c3From1Name.text = "关卡";
				m_c3From1Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d2_0[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d2_0[2])).sectionName;
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d2_0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d2_0[0] == "2") {
				m_c3From1Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From1Name.text = "地下城";
				m_c3From1Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d2_0[2]);
				m_c3From1NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d2_0[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
			string[] d2_1 = dropLocationLst[1].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d2_1[0] == "1") {
				m_c3From2Icon.GetComponent<UISprite>().spriteName = d2_1[1];
				m_c3From2Name.text = "关卡";
				m_c3From2Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d2_1[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d2_1[2])).sectionName;
				m_c3From2NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d2_1[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d2_1[0] == "2") {
				m_c3From2Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From2Name.text = "地下城";
				m_c3From2Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d2_1[2]);
				m_c3From2NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d2_1[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
			string[] d2_2 = dropLocationLst[2].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (d2_2[0] == "1") {
				m_c3From3Icon.GetComponent<UISprite>().spriteName = d2_2[1];
				m_c3From3Name.text = "关卡";
				m_c3From3Layer.text = SectionDataFastIndex.GetDefaultChapter(int.Parse(d2_2[1])).chapterName 
					+ " - " 
					+ SectionDataFastIndex.GetDefaultSection(int.Parse(d2_2[2])).sectionName;
				m_c3From3NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxSection, int.Parse(d2_2[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			} else if (d2_2[0] == "2") {
				m_c3From3Icon.GetComponent<UISprite>().spriteName = "DXC";
				m_c3From3Name.text = "地下城";
				m_c3From3Layer.text = string.Format(ConfigStrings.Compound_FloorFormat, d2_2[2]);
				m_c3From3NoOpen.text = IsOrNotOpen(m_equipCmpdControl.MaxDungeon, int.Parse(d2_2[2])) ? string.Empty : ConfigStrings.Compound_NoOpen;
			}
		}
	}

	/// <summary>
	/// Binds panel 3's buttons to the current list and grade. Set, and the direct list assignments
	/// at the end, replace the bindings from any earlier visit.
	/// </summary>
	void SetC3BtnDelegate(List<string> dropLocationLst, int grade, int SecondIconID, int ThirdIconID)
	{
		// grade ==> Content几
		EventDelegate.Set(m_c3ReturnBtn.onClick, ()=>{
			// After a battle, the owned dictionary is fetched through the control, the state is
			// rebuilt, and the panel for grade is redrawn. Grade 3 redraws panel 2 for
			// SecondIconID, the material whose recipe contains this item. Without a battle only
			// the visibility changes.
			if (m_bBattleRefresh) {
				m_equipCmpdControl.GetUEquipDic(()=>{
					m_bBattleRefresh = false;
					UpdateCompoundClassAndDic(m_equipCmpdControl.uEquipDataDic);

					if (grade == 1) {
						SetContentVis(0);
						SetContent0Info();
					} else if (grade == 2) {
						SetContentVis(1);
						SetContent1View();
					} else if (grade == 3) {
						SetContentVis(2);
						SCardEquipDefaultData matDefltEquip = DefaultDataManager.Instance.GetDefaultCardEquip(SecondIconID);
						SetContent2Info(matDefltEquip);
					}
				});
			} else {
				if (grade == 1) {
					SetContentVis(0);
				} else if (grade == 2) {
					SetContentVis(1);
				} else if (grade == 3) {
					SetContentVis(2);
				}
			}
		});

		// Entry buttons parse the string again on each click. A location not yet reached only
		// shows a tip. Type 1 opens the section window over the parent, with a callback that sets
		// both refresh flags, and type 2 switches to the PLAY_LINE tab. Other types do nothing
		// after the open check.
		EventDelegate.Set(m_c3From1Btn.onClick, ()=>{
			string[] tmpStr = dropLocationLst[0].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (!IsOrNotOpenForBtn(int.Parse(tmpStr[0]), int.Parse(tmpStr[2]))) {
				UTTools.CreatTips(ConfigStrings.Compound_NoOpenTip);
			} else {
				switch (int.Parse(tmpStr[0])) {
				case 1:
					SectionBoxView.FastOpenSectionWindow(int.Parse(tmpStr[2]), transform.parent, 
					                                     (int)TopViewPanel.ViewActionType.GoEquipCompoundView, ()=>{
						// Both flags are set: this one is read by Return in panel 3, the other by
						// Close.
						m_bBattleRefresh = true;
						m_bBattleRefreshForClose = true;
					});
					break;
				case 2:
					ControllerManager.GetInstance().ChangeToViewController((int)TabName.PLAY_LINE);
					break;
				}
			}
		});
		
		// Same as the first entry, for the second DropLocation string.
		EventDelegate.Set(m_c3From2Btn.onClick, ()=>{
			string[] tmpStr = dropLocationLst[1].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (!IsOrNotOpenForBtn(int.Parse(tmpStr[0]), int.Parse(tmpStr[2]))) {
				UTTools.CreatTips(ConfigStrings.Compound_NoOpenTip);
			} else {
				switch (int.Parse(tmpStr[0])) {
				case 1:
					SectionBoxView.FastOpenSectionWindow(int.Parse(tmpStr[2]), transform.parent, 
					                                     (int)TopViewPanel.ViewActionType.GoEquipCompoundView, ()=>{
						m_bBattleRefresh = true;
						m_bBattleRefreshForClose = true;
					});
					break;
				case 2:
					ControllerManager.GetInstance().ChangeToViewController((int)TabName.PLAY_LINE);
					break;
				}
			}
		});
		
		// Same as the first entry, for the third DropLocation string.
		EventDelegate.Set(m_c3From3Btn.onClick, ()=>{
			string[] tmpStr = dropLocationLst[2].Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (!IsOrNotOpenForBtn(int.Parse(tmpStr[0]), int.Parse(tmpStr[2]))) {
				UTTools.CreatTips(ConfigStrings.Compound_NoOpenTip);
			} else {
				switch (int.Parse(tmpStr[0])) {
				case 1:
					SectionBoxView.FastOpenSectionWindow(int.Parse(tmpStr[2]), transform.parent, 
					                                     (int)TopViewPanel.ViewActionType.GoEquipCompoundView, ()=>{
						m_bBattleRefresh = true;
						m_bBattleRefreshForClose = true;
					});
					break;
				case 2:
					ControllerManager.GetInstance().ChangeToViewController((int)TabName.PLAY_LINE);
					break;
				}
			}
		});

		// Icon1 returns to panel 1 and Icon2 to panel 2, without redrawing. Assigning a new list
		// drops earlier handlers. In grade 1, SetC3IconVis turns Icon1's collider off, so this
		// handler cannot be triggered from there.
		List<EventDelegate> tmpOnclickLst1 = new List<EventDelegate>();
		tmpOnclickLst1.Add(new EventDelegate(()=>{
			SetContentVis(1);
		}));
		m_c3Icon1Btn.onClick = tmpOnclickLst1;

		List<EventDelegate> tmpOnclickLst2 = new List<EventDelegate>();
		tmpOnclickLst2.Add(new EventDelegate(()=>{
			SetContentVis(2);
		}));
		m_c3Icon2Btn.onClick = tmpOnclickLst2;
	}

	//-----------------------------------------------------------------------

	// 初始化Content2的部分控件
	void InitContent2Component()
	{
		// Panel 2 lookups, mirroring panel 1's four layouts. Only Icon1 gets a PressEventButton,
		// since Icon2 always shows the current material.
		m_c2CompoundBtn = UTTools.DeepChildSearch(m_content2, "CompoundBtn").GetComponent<PressEventButton>();

		m_c2Icon1Parent = UTTools.DeepChildSearch(m_content2, "Icon1");
		m_c2Icon2Parent = UTTools.DeepChildSearch(m_content2, "Icon2");
		m_c2Icon1SelObj = UTTools.DeepChildSearch(m_c2Icon1Parent, "Sel").gameObject;
		m_c2Icon2SelObj = UTTools.DeepChildSearch(m_c2Icon2Parent, "Sel").gameObject;
		m_c2Icon1Btn = m_c2Icon1Parent.GetComponent<PressEventButton>();
		m_c2NeedGold = UTTools.DeepChildSearch(m_content2, "NeedGold").GetComponent<UILabel>();

		m_c2Material1 = UTTools.DeepChildSearch(m_content2, "Material1");
		m_c2Material2 = UTTools.DeepChildSearch(m_content2, "Material2");
		m_c2Material3 = UTTools.DeepChildSearch(m_content2, "Material3");
		m_c2Material4 = UTTools.DeepChildSearch(m_content2, "Material4");

		m_c2Mat1Icon1 = UTTools.DeepChildSearch(m_c2Material1, "MatIcon1");
		m_c2Mat1Icon1Cnt = UTTools.DeepChildSearch(m_c2Mat1Icon1, "Num").GetComponent<UILabel>();
		m_c2Mat1Icon1Btn = m_c2Mat1Icon1.GetComponent<UIButton>();
		
		m_c2Mat2Icon1 = UTTools.DeepChildSearch(m_c2Material2, "MatIcon1");
		m_c2Mat2Icon1Cnt = UTTools.DeepChildSearch(m_c2Mat2Icon1, "Num").GetComponent<UILabel>();
		m_c2Mat2Icon1Btn = m_c2Mat2Icon1.GetComponent<UIButton>();
		m_c2Mat2Icon2 = UTTools.DeepChildSearch(m_c2Material2, "MatIcon2");
		m_c2Mat2Icon2Cnt = UTTools.DeepChildSearch(m_c2Mat2Icon2, "Num").GetComponent<UILabel>();
		m_c2Mat2Icon2Btn = m_c2Mat2Icon2.GetComponent<UIButton>();
		
		m_c2Mat3Icon1 = UTTools.DeepChildSearch(m_c2Material3, "MatIcon1");
		m_c2Mat3Icon1Cnt = UTTools.DeepChildSearch(m_c2Mat3Icon1, "Num").GetComponent<UILabel>();
		m_c2Mat3Icon1Btn = m_c2Mat3Icon1.GetComponent<UIButton>();
		m_c2Mat3Icon2 = UTTools.DeepChildSearch(m_c2Material3, "MatIcon2");
		m_c2Mat3Icon2Cnt = UTTools.DeepChildSearch(m_c2Mat3Icon2, "Num").GetComponent<UILabel>();
		m_c2Mat3Icon2Btn = m_c2Mat3Icon2.GetComponent<UIButton>();
		m_c2Mat3Icon3 = UTTools.DeepChildSearch(m_c2Material3, "MatIcon3");
		m_c2Mat3Icon3Cnt = UTTools.DeepChildSearch(m_c2Mat3Icon3, "Num").GetComponent<UILabel>();
		m_c2Mat3Icon3Btn = m_c2Mat3Icon3.GetComponent<UIButton>();
		
		m_c2Mat4Icon1 = UTTools.DeepChildSearch(m_c2Material4, "MatIcon1");
		m_c2Mat4Icon1Cnt = UTTools.DeepChildSearch(m_c2Mat4Icon1, "Num").GetComponent<UILabel>();
		m_c2Mat4Icon1Btn = m_c2Mat4Icon1.GetComponent<UIButton>();
		m_c2Mat4Icon2 = UTTools.DeepChildSearch(m_c2Material4, "MatIcon2");
		m_c2Mat4Icon2Cnt = UTTools.DeepChildSearch(m_c2Mat4Icon2, "Num").GetComponent<UILabel>();
		m_c2Mat4Icon2Btn = m_c2Mat4Icon2.GetComponent<UIButton>();
		m_c2Mat4Icon3 = UTTools.DeepChildSearch(m_c2Material4, "MatIcon3");
		m_c2Mat4Icon3Cnt = UTTools.DeepChildSearch(m_c2Mat4Icon3, "Num").GetComponent<UILabel>();
		m_c2Mat4Icon3Btn = m_c2Mat4Icon3.GetComponent<UIButton>();
		m_c2Mat4Icon4 = UTTools.DeepChildSearch(m_c2Material4, "MatIcon4");
		m_c2Mat4Icon4Cnt = UTTools.DeepChildSearch(m_c2Mat4Icon4, "Num").GetComponent<UILabel>();
		m_c2Mat4Icon4Btn = m_c2Mat4Icon4.GetComponent<UIButton>();
	}

	//设置Content2以及信息
	void SetContent2Info(SCardEquipDefaultData matDefltEquip)
	{
		// 显示两个Icon(第一个是原装备 第二个是材料装备)
		if (m_c2MainIconGO == null) {
			// Both header icons are made once and reloaded for each material. The main icon's own
			// collider is off, while the second icon keeps its own.
			m_c2MainIconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Icon1Parent);
		}
		m_c2MainIconGO.GetComponent<BoxCollider>().enabled = false;
		m_c2MainIconGO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(m_mainEquipCmpdClass.m_equipID);

		if (m_c2SecondIconGO == null) {
			m_c2SecondIconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Icon2Parent);
		}
		m_c2SecondIconGO.GetComponent<ItemIconViewLogic>().installEquipmentDefaultData(matDefltEquip.EquipmentID);
		// Panel 2 always marks the second icon as the current item.
		m_c2Icon1SelObj.SetActive(false);
		m_c2Icon2SelObj.SetActive(true);

		//更新金币信息值
		bool c2NoNeedCoin = PlayerController.GetInstance().GetSplayer().GetUserData().Coins < matDefltEquip.gold ? true : false;
		m_c2NeedGold.text = (c2NoNeedCoin ? Color_Red : Color_Green) + matDefltEquip.gold;
		m_bC2NoNeedCoin = c2NoNeedCoin;

		// The material's recipe drives the layout. Its ID is passed along as C2MainIconID so the
		// craft handler knows what it makes.
		int materialCnt = matDefltEquip.CombineTarget.Count;
		SetC2MaterialVis(materialCnt, matDefltEquip.CombineTarget, matDefltEquip.EquipmentID);
	}

	/// <summary>
	/// Same layout switch as panel 1: counts outside 1 to 4 leave every layout as it was.
	/// </summary>
	void SetC2MaterialVis(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst, int C2MainIconID)
	{
		switch (count) {
		case 1:
			m_c2Material1.gameObject.SetActive(true);
			m_c2Material2.gameObject.SetActive(false);
			m_c2Material3.gameObject.SetActive(false);
			m_c2Material4.gameObject.SetActive(false);
			break;
		case 2:
			m_c2Material1.gameObject.SetActive(false);
			m_c2Material2.gameObject.SetActive(true);
			m_c2Material3.gameObject.SetActive(false);
			m_c2Material4.gameObject.SetActive(false);
			break;
		case 3:
			m_c2Material1.gameObject.SetActive(false);
			m_c2Material2.gameObject.SetActive(false);
			m_c2Material3.gameObject.SetActive(true);
			m_c2Material4.gameObject.SetActive(false);
			break;
		case 4:
			m_c2Material1.gameObject.SetActive(false);
			m_c2Material2.gameObject.SetActive(false);
			m_c2Material3.gameObject.SetActive(false);
			m_c2Material4.gameObject.SetActive(true);
			break;
		default:
			break;
		}
		
		SetC2MatIcon(count, combineInfoLst, C2MainIconID);
	}

	void SetC2MatIcon(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst, int C2MainIconID)
	{
		// Same slot filling as SetC1MatIcon, writing the panel 2 labels and m_bC2NoNeedMatCnt,
		// which is true when any material is short.
		if (count == 1) {
			if (m_c2Mat1IconGO == null) {
				m_c2Mat1IconGO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat1Icon1);
			}
			GameObject c2Mat1IconGO = m_c2Mat1IconGO;
			c2Mat1IconGO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic = c2Mat1IconGO.GetComponent<ItemIconViewLogic>();
			int c2Mat1Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic.installEquipmentDefaultData(c2Mat1Icon1ID);

			int c2TmpNeedCnt = combineInfoLst[0].itemNum;
			// A material with no dictionary entry counts as zero owned here too.
			int c2TmpHaveCnt = m_uEquipDataDic.ContainsKey(c2Mat1Icon1ID) ? m_uEquipDataDic[c2Mat1Icon1ID].Num : 0;
			bool c2NoNeedCnt = c2TmpHaveCnt >= c2TmpNeedCnt ? true : false;
			m_c2Mat1Icon1Cnt.text = (c2NoNeedCnt ? Color_Green : Color_Red) + c2TmpHaveCnt + Color_White + "/" + c2TmpNeedCnt;
			m_bC2NoNeedMatCnt = c2NoNeedCnt ? false : true;
		} else if (count == 2) {
			if (m_c2Mat2Icon1GO == null) {
				m_c2Mat2Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat2Icon1);
			}
			GameObject c2Mat2Icon1GO = m_c2Mat2Icon1GO;
			c2Mat2Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_24 = c2Mat2Icon1GO.GetComponent<ItemIconViewLogic>();
			int c2Mat2Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_24.installEquipmentDefaultData(c2Mat2Icon1ID);
			int c2TmpNeedCnt_24_1 = combineInfoLst[0].itemNum;
			int c2TmpHaveCnt_24_1 = m_uEquipDataDic.ContainsKey(c2Mat2Icon1ID) ? m_uEquipDataDic[c2Mat2Icon1ID].Num : 0;
			bool c2NoNeedCnt_24_1 = c2TmpHaveCnt_24_1 >= c2TmpNeedCnt_24_1 ? true : false;
			m_c2Mat2Icon1Cnt.text = (c2NoNeedCnt_24_1 ? Color_Green : Color_Red) + c2TmpHaveCnt_24_1 + Color_White + "/" + c2TmpNeedCnt_24_1;

			if (m_c2Mat2Icon2GO == null) {
				m_c2Mat2Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat2Icon2);
			}
			GameObject c2Mat2Icon2GO = m_c2Mat2Icon2GO;
			c2Mat2Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_24_2 = c2Mat2Icon2GO.GetComponent<ItemIconViewLogic>();
			int c2Mat2Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_24_2.installEquipmentDefaultData(c2Mat2Icon2ID);
			int c2TmpNeedCnt_24_2 = combineInfoLst[1].itemNum;
			int c2TmpHaveCnt_24_2 = m_uEquipDataDic.ContainsKey(c2Mat2Icon2ID) ? m_uEquipDataDic[c2Mat2Icon2ID].Num : 0;
			bool c2NoNeedCnt_24_2 = c2TmpHaveCnt_24_2 >= c2TmpNeedCnt_24_2 ? true : false;
			m_c2Mat2Icon2Cnt.text = (c2NoNeedCnt_24_2 ? Color_Green : Color_Red) + c2TmpHaveCnt_24_2 + Color_White + "/" + c2TmpNeedCnt_24_2;

			m_bC2NoNeedMatCnt = (c2NoNeedCnt_24_1 && c2NoNeedCnt_24_2) ? false : true;
		} else if (count == 3) {
			if (m_c2Mat3Icon1GO == null) {
				m_c2Mat3Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat3Icon1);
			}
			GameObject c2Mat3Icon1GO = m_c2Mat3Icon1GO;
			c2Mat3Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_34 = c2Mat3Icon1GO.GetComponent<ItemIconViewLogic>();
			int c2Mat3Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_34.installEquipmentDefaultData(c2Mat3Icon1ID);
			int c2TmpNeedCnt_34_1 = combineInfoLst[0].itemNum;
			int c2TmpHaveCnt_34_1 = m_uEquipDataDic.ContainsKey(c2Mat3Icon1ID) ? m_uEquipDataDic[c2Mat3Icon1ID].Num : 0;
			bool c2NoNeedCnt_34_1 = c2TmpHaveCnt_34_1 >= c2TmpNeedCnt_34_1 ? true : false;
			m_c2Mat3Icon1Cnt.text = (c2NoNeedCnt_34_1 ? Color_Green : Color_Red) + c2TmpHaveCnt_34_1 + Color_White + "/" + c2TmpNeedCnt_34_1;

			if (m_c2Mat3Icon2GO == null) {
				m_c2Mat3Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat3Icon2);
			}
			GameObject c2Mat3Icon2GO = m_c2Mat3Icon2GO;
			c2Mat3Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_34_2 = c2Mat3Icon2GO.GetComponent<ItemIconViewLogic>();
			int c2Mat3Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_34_2.installEquipmentDefaultData(c2Mat3Icon2ID);
			int c2TmpNeedCnt_34_2 = combineInfoLst[1].itemNum;
			int c2TmpHaveCnt_34_2 = m_uEquipDataDic.ContainsKey(c2Mat3Icon2ID) ? m_uEquipDataDic[c2Mat3Icon2ID].Num : 0;
			bool c2NoNeedCnt_34_2 = c2TmpHaveCnt_34_2 >= c2TmpNeedCnt_34_2 ? true : false;
			m_c2Mat3Icon2Cnt.text = (c2NoNeedCnt_34_2 ? Color_Green : Color_Red) + c2TmpHaveCnt_34_2 + Color_White + "/" + c2TmpNeedCnt_34_2;

			if (m_c2Mat3Icon3GO == null) {
				m_c2Mat3Icon3GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat3Icon3);
			}
			GameObject c2Mat3Icon3GO = m_c2Mat3Icon3GO;
			c2Mat3Icon3GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_34_3 = c2Mat3Icon3GO.GetComponent<ItemIconViewLogic>();
			int c2Mat3Icon3ID = combineInfoLst[2].itemID;
			tmpIGOLogic_34_3.installEquipmentDefaultData(c2Mat3Icon3ID);
			int c2TmpNeedCnt_34_3 = combineInfoLst[2].itemNum;
			int c2TmpHaveCnt_34_3 = m_uEquipDataDic.ContainsKey(c2Mat3Icon3ID) ? m_uEquipDataDic[c2Mat3Icon3ID].Num : 0;
			bool c2NoNeedCnt_34_3 = c2TmpHaveCnt_34_3 >= c2TmpNeedCnt_34_3 ? true : false;
			m_c2Mat3Icon3Cnt.text = (c2NoNeedCnt_34_3 ? Color_Green : Color_Red) + c2TmpHaveCnt_34_3 + Color_White + "/" + c2TmpNeedCnt_34_3;
			
			m_bC2NoNeedMatCnt = (c2NoNeedCnt_34_1 && c2NoNeedCnt_34_2 && c2NoNeedCnt_34_3) ? false : true;
		} else if (count == 4) {
			if (m_c2Mat4Icon1GO == null) {
				m_c2Mat4Icon1GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat4Icon1);
			}
			GameObject c2Mat4Icon1GO = m_c2Mat4Icon1GO;
			c2Mat4Icon1GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_44 = c2Mat4Icon1GO.GetComponent<ItemIconViewLogic>();
			int c2Mat4Icon1ID = combineInfoLst[0].itemID;
			tmpIGOLogic_44.installEquipmentDefaultData(c2Mat4Icon1ID);
			int c2TmpNeedCnt_44_1 = combineInfoLst[0].itemNum;
			int c2TmpHaveCnt_44_1 = m_uEquipDataDic.ContainsKey(c2Mat4Icon1ID) ? m_uEquipDataDic[c2Mat4Icon1ID].Num : 0;
			bool c2NoNeedCnt_44_1 = c2TmpHaveCnt_44_1 >= c2TmpNeedCnt_44_1 ? true : false;
			m_c2Mat4Icon1Cnt.text = (c2NoNeedCnt_44_1 ? Color_Green : Color_Red) + c2TmpHaveCnt_44_1 + Color_White + "/" + c2TmpNeedCnt_44_1;

			if (m_c2Mat4Icon2GO == null) {
				m_c2Mat4Icon2GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat4Icon2);
			}
			GameObject c2Mat4Icon2GO = m_c2Mat4Icon2GO;
			c2Mat4Icon2GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_44_2 = c2Mat4Icon2GO.GetComponent<ItemIconViewLogic>();
			int c2Mat4Icon2ID = combineInfoLst[1].itemID;
			tmpIGOLogic_44_2.installEquipmentDefaultData(c2Mat4Icon2ID);
			int c2TmpNeedCnt_44_2 = combineInfoLst[1].itemNum;
			int c2TmpHaveCnt_44_2 = m_uEquipDataDic.ContainsKey(c2Mat4Icon2ID) ? m_uEquipDataDic[c2Mat4Icon2ID].Num : 0;
			bool c2NoNeedCnt_44_2 = c2TmpHaveCnt_44_2 >= c2TmpNeedCnt_44_2 ? true : false;
			m_c2Mat4Icon2Cnt.text = (c2NoNeedCnt_44_2 ? Color_Green : Color_Red) + c2TmpHaveCnt_44_2 + Color_White + "/" + c2TmpNeedCnt_44_2;

			if (m_c2Mat4Icon3GO == null) {
				m_c2Mat4Icon3GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat4Icon3);
			}
			GameObject c2Mat4Icon3GO = m_c2Mat4Icon3GO;
			c2Mat4Icon3GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_44_3 = c2Mat4Icon3GO.GetComponent<ItemIconViewLogic>();
			int c2Mat4Icon3ID = combineInfoLst[2].itemID;
			tmpIGOLogic_44_3.installEquipmentDefaultData(c2Mat4Icon3ID);
			int c2TmpNeedCnt_44_3 = combineInfoLst[2].itemNum;
			int c2TmpHaveCnt_44_3 = m_uEquipDataDic.ContainsKey(c2Mat4Icon3ID) ? m_uEquipDataDic[c2Mat4Icon3ID].Num : 0;
			bool c2NoNeedCnt_44_3 = c2TmpHaveCnt_44_3 >= c2TmpNeedCnt_44_3 ? true : false;
			m_c2Mat4Icon3Cnt.text = (c2NoNeedCnt_44_3 ? Color_Green : Color_Red) + c2TmpHaveCnt_44_3 + Color_White + "/" + c2TmpNeedCnt_44_3;

			if (m_c2Mat4Icon4GO == null) {
				m_c2Mat4Icon4GO = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, m_c2Mat4Icon4);
			}
			GameObject c2Mat4Icon4GO = m_c2Mat4Icon4GO;
			c2Mat4Icon4GO.GetComponent<BoxCollider>().enabled = false;
			ItemIconViewLogic tmpIGOLogic_44_4 = c2Mat4Icon4GO.GetComponent<ItemIconViewLogic>();
			int c2Mat4Icon4ID = combineInfoLst[3].itemID;
			tmpIGOLogic_44_4.installEquipmentDefaultData(c2Mat4Icon4ID);
			int c2TmpNeedCnt_44_4 = combineInfoLst[3].itemNum;
			int c2TmpHaveCnt_44_4 = m_uEquipDataDic.ContainsKey(c2Mat4Icon4ID) ? m_uEquipDataDic[c2Mat4Icon4ID].Num : 0;
			bool c2NoNeedCnt_44_4 = c2TmpHaveCnt_44_4 >= c2TmpNeedCnt_44_4 ? true : false;
			m_c2Mat4Icon4Cnt.text = (c2NoNeedCnt_44_4 ? Color_Green : Color_Red) + c2TmpHaveCnt_44_4 + Color_White + "/" + c2TmpNeedCnt_44_4;

			m_bC2NoNeedMatCnt = (c2NoNeedCnt_44_1 && c2NoNeedCnt_44_2 && c2NoNeedCnt_44_3 && c2NoNeedCnt_44_4) ? false : true;
		}

		// A count outside 1 to 4 leaves m_bC2NoNeedMatCnt unchanged before the binding.
		SetC2MatBtnAnotherBtnDelegate(count, combineInfoLst, C2MainIconID);
	}
	
	/// <summary>
	/// Binds the panel 2 slots to SetC2MatBtnClick, passing the material being crafted, and binds
	/// the craft button. EventDelegate.Set replaces handlers from earlier materials.
	/// </summary>
	void SetC2MatBtnAnotherBtnDelegate(int count, List<SCardEquipDefaultData.SCombineInfo> combineInfoLst, int C2MainIconID)
	{
		if (count == 1) {
			EventDelegate.Set(m_c2Mat1Icon1Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[0].itemID, C2MainIconID);
			});
		} else if (count == 2) {
			EventDelegate.Set(m_c2Mat2Icon1Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[0].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat2Icon2Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[1].itemID, C2MainIconID);
			});
		} else if (count == 3) {
			EventDelegate.Set(m_c2Mat3Icon1Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[0].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat3Icon2Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[1].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat3Icon3Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[2].itemID, C2MainIconID);
			});
		} else if (count == 4) {
			EventDelegate.Set(m_c2Mat4Icon1Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[0].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat4Icon2Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[1].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat4Icon3Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[2].itemID, C2MainIconID);
			});
			EventDelegate.Set(m_c2Mat4Icon4Btn.onClick, ()=>{
				SetC2MatBtnClick(combineInfoLst[3].itemID, C2MainIconID);
			});
		}

		//Content2 CompoundBtn
		EventDelegate.Set(m_c2CompoundBtn.onClick, ()=>{
			// Coins are checked first, then materials, as in panel 1.
			if (m_bC2NoNeedCoin) {
				UTTools.CreatTips(ConfigStrings.Compound_NoCoins);
			} else if (m_bC2NoNeedMatCnt) {
				UTTools.CreatTips(ConfigStrings.Compound_NoMaterial);
			} else {
				PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
				pldv.SetLoading(true);

				WWWForm form = new WWWForm();
				// The request names the material, not the main equipment.
				form.AddField("equipmentid", C2MainIconID);
				HttpClient.GetInstance().Request(ConfigStrings.COMBINT_COMPOUND, form, (Response res) =>
				{
					pldv.SetActive(false);
					if (res.Status == 0) {
						// The main equipment's next state is built up front as CanCompound, with
						// its old owned count, without rechecking its materials.
						EquipCompoundClass dudEquipCmpd2 = new EquipCompoundClass(m_mainEquipID, m_mainEquipCmpdClass.m_haveCnt, CompoundEnum.CanCompound);
						// Same local bookkeeping as the panel 1 craft: inputs drop by itemNum, the
						// player record is removed at 0 or below, and inputs with no entry are
						// skipped.
						for (int i=0; i<combineInfoLst.Count; i++) {
							if (m_uEquipDataDic.ContainsKey(combineInfoLst[i].itemID)) {
								m_uEquipDataDic[combineInfoLst[i].itemID].Num -= combineInfoLst[i].itemNum;

								SUserCardEquipData tmpUCEData = new SUserCardEquipData();
								tmpUCEData.EquipmentID = combineInfoLst[i].itemID;
								if (m_uEquipDataDic[combineInfoLst[i].itemID].Num > 0) {
									tmpUCEData.Num = m_uEquipDataDic[combineInfoLst[i].itemID].Num;
									PlayerController.GetInstance().GetSplayer().UpdateUserEquip(tmpUCEData);
								} else {
									PlayerController.GetInstance().GetSplayer().RemoveUserEquip(combineInfoLst[i].itemID);
								}
							} else {
								continue;
							}
						}
						// The crafted material gains one, or gets a new entry of count 1, and the
						// player record is set to the new total.
						if (m_uEquipDataDic.ContainsKey(C2MainIconID)) {
							m_uEquipDataDic[C2MainIconID].Num += 1;
						} else {
							SUserCardEquipData tmpEDt = new SUserCardEquipData();
							tmpEDt.EquipmentID = C2MainIconID;
							tmpEDt.Num = 1;
							m_uEquipDataDic.Add(C2MainIconID, tmpEDt);
						}
						SUserCardEquipData _tmpEDt = new SUserCardEquipData();
						_tmpEDt.EquipmentID = C2MainIconID;
						_tmpEDt.Num = m_uEquipDataDic[C2MainIconID].Num;
						PlayerController.GetInstance().GetSplayer().UpdateUserEquip(_tmpEDt);

						// Panel 1 is then redrawn, so the material's new count shows in its slot
						// and the craft flags are recomputed.
						UpdateCompoundInfo(dudEquipCmpd2, m_uEquipDataDic, m_uCardID, m_mainEquipID, m_equipPosition, m_equipCmpdControl);
						SetContentVis(1);
						SetContent1View();
					} else {
						JsonData resData = res.resData;
						if (resData.Keys.Contains("message")) {
							UTTools.CreatTips(resData["message"].ToString());
						}
					}
				}, false);
			}
		});
		
		List<EventDelegate> tmpOnclickLst3 = new List<EventDelegate>();
		tmpOnclickLst3.Add(new EventDelegate(()=>{
			SetContentVis(1);
		}));
		// Icon1 returns to panel 1 without redrawing it; assigning a new list replaces the earlier
		// handler.
		m_c2Icon1Btn.onClick = tmpOnclickLst3;
	}

	/// <summary>
	/// A material of a material goes straight to its drop list, shown as panel 3 grade 3 with
	/// C2MainIconID as the second icon and this item as the third. With no drop locations a tip
	/// appears instead.
	/// </summary>
	void SetC2MatBtnClick(int matEquipID, int C2MainIconID)
	{
		SCardEquipDefaultData matDefltEquip3 = DefaultDataManager.Instance.GetDefaultCardEquip(matEquipID);
		List<string> dropLocationLst = matDefltEquip3.DropLocation;
		if (dropLocationLst.Count != 0) {
			SetContentVis(3);
			SetC3IconVis(3);
			SetContent3Info(dropLocationLst, 3, C2MainIconID, matEquipID);
		} else {
			UTTools.CreatTips("Content2 Material Icon, DropLocation is 0");
		}
		
		// This check runs after either branch above, so an item that also has a recipe shows this
		// tip as well.
		if (matDefltEquip3.CombineTarget.Count != 0) {
			UTTools.CreatTips("Content2 Material Icon, CombineTarget is not 0");
		}
	}
}
