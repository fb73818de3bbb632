/*
 * Runs the card enhancement page: it loads the player's cards into per-card logic records, lets
 * the player pick one main card and up to six cards to consume, previews the resulting level, and
 * sends the enhance request to the server. DoLoading builds the records, then Enter creates the
 * view, installs them, and re-selects any card queued through ChooseEnhanceCard. CardSelectLogic
 * and CardEnhancePriview change the shared selection state: the main card ID, the consumed-card ID
 * strings, the summed experience and the dim flags. EnhanceComform posts the selection,
 * Enhance_Success reloads cards and shows the result, and Exit clears the selection state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Combine_Page1 : SPageController
{
	/// <summary>
	/// Level cap: a card at this level cannot be picked as the main card, and a preview that
	/// reaches it blocks adding more consumed cards.
	/// </summary>
	private const int MAXLEVEL = 60;
	/// <summary>
	/// Maximum number of consumed cards; when the list reaches this count, CardEnhancePriview dims
	/// every remaining card.
	/// </summary>
	private const int MAXEATCOUNT = 6;
	private Combine_View1 m_combineView1;
	private GameObject m_pageObj;
	private GameObject m_objParent;
	/// <summary>
	/// Keyed by UserCardID and holding the same record objects as m_eachCardLogicLst;
	/// InitUserCardDic rebuilds both together.
	/// </summary>
	private Dictionary<int,EachCardLogicData> m_eachCardLogicDic = new Dictionary<int, EachCardLogicData>();     //目前所有卡牌
	private List<int> m_packCardIDLst = new List<int>();					//队伍出战卡牌ID
	/// <summary>
	/// Consumed-card IDs are kept as strings so EnhanceComform can join them with "_" for the
	/// request.
	/// </summary>
	private List<string> m_eatCardIDLst = new List<string>();
	/// <summary>
	/// The same records in the order the card data arrived, handed to the view's InstallData.
	/// </summary>
	private List<EachCardLogicData> m_eachCardLogicLst = new List<EachCardLogicData>();

	/// <summary>
	/// Set by the progress preview in CardSelectLogic when the projected level reaches MAXLEVEL.
	/// </summary>
	private bool m_bMainCardPreLvFull;
	/// <summary>
	/// This field and m_preMainCardLv hold the main card's level and in-level percentage from the
	/// last preview; they restore the bar when the main card is deselected and feed the success
	/// screen.
	/// </summary>
	private float m_curMainCardPct;
	private int m_preMainCardLv; 
	/// <summary>
	/// Card to select automatically on the next Enter; ChooseEnhanceCard sets it and Exit resets it
	/// to 0.
	/// </summary>
	private int m_preMainCardID;

	private bool m_bMainCardSel;
	/// <summary>
	/// Sum of CurrentOutputExp over the selected consumed cards.
	/// </summary>
	private int m_totalExp;
	/// <summary>
	/// 0 means no main card is selected.
	/// </summary>
	private int m_selMainCardID;
	
	/// <summary>
	/// This initializer may yield null, so each use below re-fetches the controller when the field
	/// is null.
	/// </summary>
	private CombineController m_combineCtrl = (ControllerManager.GetInstance().GetStateUIController((int)TabName.COMBINE) as CombineController);
	
	public Combine_Page1(int id):base(id)
	{
	}
	
	//---------------------------------------------- ABStract Function(UI基本操作/入口/更新/退出) ------------------------------//
	
	public override bool DoLoading(SUIController type,CallBack callback)
	{		
		// Pack card IDs must be loaded before InitUserCardDic, which tests each card against them.
		m_packCardIDLst = PlayerController.GetInstance().GetSplayer().GetAllCardsFromPacks();
		List<SUserCardData> cardsData = PlayerController.GetInstance().GetSplayer().GetPlayerUserCards();
		InitUserCardDic(cardsData, true);

		if(callback != null) 
		{
			callback();
		}
		
		return true;
	}
	
	public override void Enter(SUIController type)
	{
		ControllerManager.GetInstance().GetCoreMenuController().ShowHideTop(false);
		InitView();
		m_combineView1.Create3DRotatePrefab();
		Rotate3DAniSpeed(0.4f);
		// The callback runs after the view has installed its data, so the queued card is selected
		// on a populated list.
		UpdateViewIcon(true, delegate() {
			if(m_preMainCardID != 0) 
			{
				CardSelectLogic(m_preMainCardID);
			}
		});
	}

	/// <summary>
	/// Waits two frames before playing the item animation; afterwards, if the guide is at
	/// ReadyDone, it blocks scroll dragging and points the guide at the consumed-card slot.
	/// </summary>
	IEnumerator DoSelfEnterAnimation()
	{
		if(m_combineView1 != null)
		{
			yield return null;
			yield return null;
			m_combineView1.PlayAniItems(true, delegate() {
				if(m_combineCtrl == null) 
				{
					m_combineCtrl = (ControllerManager.GetInstance().GetStateUIController((int)TabName.COMBINE) as CombineController);
				}
				if(m_combineCtrl.IsCGSmallStep(CombineController.CG_COMBINE_STEP.CSC_ReadyDone))
				{
					m_combineView1.CloseGuiderScrollDrag();
					m_combineCtrl.CombineGuiderLesson(m_combineView1.GetEatCardTF());
				}
			});
		}
	}
	
	public override void DoEnterAnimation(SUIController type, CallBack callback)
	{
		// The transition continues at once, while the item animation runs separately on the view's
		// coroutine.
		callback();
		
		if(m_combineView1 != null)
		{
			m_combineView1.StartCoroutine(DoSelfEnterAnimation());
		}
	}
	
	public override void DoExitAnimation(SUIController type, CallBack callback)
	{
		if(m_combineView1 != null)
		{
			// The exit callback is passed to the view animation, so the page change waits for it
			// to finish.
			m_combineView1.PlayAniItems(false, callback);
		}
		else
		{
			callback();
		}
	}
	
	public override void Exit(SUIController ctrl)
	{
		ControllerManager.GetInstance().GetCoreMenuController().ShowHideTop(true);
		m_combineView1.ViewDestory();
		UnityEngine.Object.DestroyImmediate(m_pageObj);

		// 销毁用于旋转的3d对象
		m_combineView1.Destroy3DRotatePrefab();

		// Clears the selection, the experience and the dictionaries, so the next DoLoading starts
		// from an empty selection.
		CP1DataClear();
		m_preMainCardID = 0;
	}
	
	public override void OnNetUpdate(object data)
	{
		// Refreshes only while the page is active and the payload is a card list; bInit false
		// keeps the current main-card highlight.
		if(m_pageObj != null && m_pageObj.activeInHierarchy && data.GetType() == typeof(List<SUserCardData>)) 
		{
			List<SUserCardData> cardsData = data as List<SUserCardData>;
			InitUserCardDic(cardsData, false);
			UpdateViewIcon(false, null);
		}
	}
	
	//---------------------------------------------- Class Function --------------------------------------------------------//
	
	private void InitUserCardDic(List<SUserCardData> cardsData, bool bInit)
	{
		m_eachCardLogicDic.Clear();
		m_eachCardLogicLst.Clear();
		for(int i = 0; i < cardsData.Count; i++) 
		{
			EachCardLogicData cardObj = new EachCardLogicData();
			SUserCard sUserCard = new SUserCard();
			sUserCard.InitFromSuserCardData(cardsData[i]);
			cardObj.m_uCardData = sUserCard;
			cardObj.m_bInCardGroup = (m_packCardIDLst.Contains(cardsData[i].UserCardID) ? true : false);
			// On refresh, the selected main card stays marked and pack cards are dimmed; on first
			// load every flag starts false.
			if(!bInit) 
			{
				if(cardsData[i].UserCardID == m_selMainCardID) 
				{
					cardObj.m_bMainCardSel = true;
				}
				else if(m_packCardIDLst.Contains(cardsData[i].UserCardID))
				{
					cardObj.m_bVisBaffle = true;
				}
			} 
			else 
			{
				cardObj.m_bMainCardSel = false;
				cardObj.m_bVisBaffle = false;
			}
			cardObj.m_bEatCardSel = false;
			// Dictionary.Add throws if two cards share a UserCardID.
			m_eachCardLogicDic.Add(cardsData[i].UserCardID, cardObj);
			m_eachCardLogicLst.Add(cardObj);
		}
	}
	
	private void InitView()
	{
		// Reuses the cached page object, or loads the prefab under "Combine_Board" and registers
		// it so later entries find it.
		m_pageObj = GetPageViewObj("Combine_View1");
		if(m_pageObj == null) 
		{
			m_objParent = GameObject.Find("Combine_Board");
			if(m_objParent != null)
			{
				m_pageObj = ResourceSystem.AddLoadLocalToParent("Combine/CombinePage/Combine_View1", typeof(GameObject), m_objParent.transform) as GameObject;
				m_pageObj.name = "Combine_View1";
				SUIView tmpView = m_pageObj.GetComponent<SUIView>();
				if(tmpView != null) 
				{
					tmpView.Init();
					tmpView.SetActive(true);
					m_combineView1 = tmpView as Combine_View1;
				}
				AddPageViewObj(m_pageObj);
			}
		}
		m_pageObj.GetComponent<SUIView>().SetActive(true);
	}
	
	private void UpdateViewIcon(bool bInit, CallBack callBack)
	{	
		if(m_combineView1 != null && m_eachCardLogicDic != null)
		{
			m_combineView1.UpdateEnhanceInfo(m_eachCardLogicDic);
			m_combineView1.InstallData(m_eachCardLogicLst, bInit, callBack);
		}
	}
	
	public override void OnBtnClick(object data)
	{
		// Button names look like "button12", so the prefix is stripped and the remainder is parsed
		// as the key; a name without a number throws here.
		int btnID = Int32.Parse(data.ToString().Substring("button".Length));
		
		switch((GameItemKeys.UIButtonKey)btnID)
		{
		case GameItemKeys.UIButtonKey.BTN_CombinePage1_Return:
			// Goes back to the page of the popped command and does nothing if no command is
			// stored.
			SUICommand sCmd = ControllerManager.GetInstance().PopUICommand();
			if(sCmd != null)
			{
				ControllerManager.GetInstance().ChangeToPageController(sCmd.GetCommandPageID());
			}
			break;
		case GameItemKeys.UIButtonKey.BTN_CombinePage1_EnhanceComfrom:
			if(m_combineCtrl == null) 
			{
				m_combineCtrl = (ControllerManager.GetInstance().GetStateUIController((int)TabName.COMBINE) as CombineController);
			}
			// Moves the guide past the drag step before the confirm runs.
			if(m_combineCtrl.IsCGSmallStep(CombineController.CG_COMBINE_STEP.CSC_DragDone))
			{
				m_combineCtrl.SetCGSmallStepNext();
			}
			EnhanceComform();
			break;
		}
	}

	/**********************************************引导相关*********************************************/
	public void ChooseEnhanceCard(int userCardID)
	{
		m_preMainCardID = userCardID;
	}
	/**************************************************************************************************/

	public void CardSelectLogic(int uCardID)
	{
		if(!m_eachCardLogicDic.ContainsKey(uCardID)) 
		{
			Debug.LogWarning("m_eachCardLogicDic don't contains uCardID");
			return;
		}
		EachCardLogicData eachCardLogicData = m_eachCardLogicDic[uCardID];
		// A click on a card that is already the main card or a consumed card reverses that
		// selection; any other click adds a selection.
		bool isSelect = (eachCardLogicData.m_bMainCardSel || eachCardLogicData.m_bEatCardSel ? true : false);		
		SUserCard sUserCardData = eachCardLogicData.m_uCardData;	

		// 将食用卡放到人像框
		if(uCardID == m_combineView1.GetGuiderEatCardID())
		{
			if(m_combineCtrl == null) 
			{
				m_combineCtrl = (ControllerManager.GetInstance().GetStateUIController((int)TabName.COMBINE) as CombineController);
			}
			if(m_combineCtrl.IsCGSmallStep(CombineController.CG_COMBINE_STEP.CSC_ReadyDone))
			{
				m_combineCtrl.SetCGSmallStepNext();
				m_combineCtrl.CombineGuiderLesson(m_combineView1.GetStrengthBtnTF());
			}
		}

		// Experience is only counted when this card is not the main card, so selecting or
		// deselecting the main card adds or removes nothing.
		int eatCardExp = 0;
		// Experience counts only for cards other than the main card, so selecting or deselecting
		// the main card leaves m_totalExp unchanged.
		if(uCardID != m_selMainCardID) 
		{
			// 强化经验
			eatCardExp = sUserCardData.CurrentOutputExp;
		}

		if(!isSelect) 
		{
			// The first selection becomes the main card; later selections are added as consumed
			// cards.
			if(!m_bMainCardSel) 
			{
				// Example: a level-60 card is refused with a tip and nothing else changes.
				if(sUserCardData.Level >= MAXLEVEL) 
				{
					UTTools.CreatTips(ConfigStrings.Enhance_FullLevel);
					return;
				}
				int mainCardLv = sUserCardData.Level;
				float mainCardPct = sUserCardData.GetCurCardRemainExpPct(mainCardLv);
				m_combineView1.InitProgressBarInfo(mainCardLv, mainCardPct);
				m_selMainCardID = uCardID;
				m_bMainCardSel = true;
				m_eachCardLogicDic[m_selMainCardID].m_bMainCardSel = true;
				m_combineView1.Create3DRotateRole(uCardID);
				// Every pack card except the main card is dimmed, since pack cards cannot be
				// consumed.
				foreach(int key in m_packCardIDLst) 
				{
					if(key != m_selMainCardID) 
					{
						m_eachCardLogicDic[key].m_bVisBaffle = true;
					}
				}
			} else {
				// Checks run in order: the projected level is already full, the card is in a pack,
				// then the cap; the first that fails shows its tip and returns.
				if(m_bMainCardPreLvFull) 
				{
					UTTools.CreatTips(ConfigStrings.Enhance_FullLevel);
					return;
				}
				if(eachCardLogicData.m_bInCardGroup) 
				{
					UTTools.CreatTips(ConfigStrings.Enhance_PackMainItem);
					return;
				}
				// Example: with six consumed cards selected, a seventh is refused.
				if(m_eatCardIDLst.Count >= MAXEATCOUNT) 
				{
					UTTools.CreatTips(ConfigStrings.Enhance_MoreItem);
					return;
				}
				m_eatCardIDLst.Add(uCardID.ToString());
				m_totalExp += eatCardExp;
				m_eachCardLogicDic[uCardID].m_bEatCardSel = true;
				m_combineView1.Create3DRotateRole(uCardID);
			}
		} else {
			if(m_selMainCardID == uCardID) 
			{	
				m_bMainCardSel = false;
				m_eachCardLogicDic[m_selMainCardID].m_bMainCardSel = false;
				m_combineView1.Create3DRotateRole(uCardID);
				// Deselecting the main card undims every card, pack cards included.
				foreach(int key in m_eachCardLogicDic.Keys) 
				{
					m_eachCardLogicDic[key].m_bVisBaffle = false;
				}
				m_selMainCardID = 0;
			} else {
				m_eatCardIDLst.Remove(uCardID.ToString());
				// Subtracts the same CurrentOutputExp that was added on selection, so the sum
				// returns to its earlier value if that value has not changed.
				m_totalExp -= eatCardExp;
				m_eachCardLogicDic[uCardID].m_bEatCardSel = false;
				m_combineView1.Create3DRotateRole(uCardID);
			}
		}
		// The preview runs first, so the flags are recalculated before the list is redrawn.
		CardEnhancePriview();
		m_combineView1.RefreshScrollView();

		// 更新强化进度条预览
		if(m_selMainCardID != 0)
		{
			SUserCard mainCardData = m_eachCardLogicDic[m_selMainCardID].m_uCardData;
			int curMainCardLv = m_eachCardLogicDic[m_selMainCardID].m_uCardData.Level;
			m_preMainCardLv = curMainCardLv;
			float curMainCardPct = mainCardData.GetCurCardRemainExpPct(curMainCardLv);
			m_curMainCardPct = curMainCardPct;
			// Example: a level-58 main card whose preAddlv(m_totalExp) returns 2 gives previewLv
			// 60, which sets the full flag and pins the preview bar at 1.
			int previewLv = curMainCardLv + mainCardData.preAddlv(m_totalExp);
			m_bMainCardPreLvFull = (previewLv >= MAXLEVEL ? true : false);
			float previewPct = (m_bMainCardPreLvFull ? 1f : mainCardData.GetExpPct(m_totalExp));
			m_combineView1.GetNewPrograssBarInfo(curMainCardLv, curMainCardPct, previewLv, previewPct);
		}
		else
		{
			// With no main card, the bar is restored from the level and percentage saved by the
			// last preview.
			m_combineView1.CancleSelMainCard(m_preMainCardLv, m_curMainCardPct);
		}
	}

	private void CardEnhancePriview()
	{
		// Updates ceinfo for the current selection and sets the dim flags: six consumed cards dim
		// every other card, fewer undim all but pack cards. A main card already at MAXLEVEL zeroes
		// the experience and returns before the flags and the view are updated.
		if(m_selMainCardID != 0) 
		{
			SUserCard sUserCardData = m_eachCardLogicDic[m_selMainCardID].m_uCardData;
			if(sUserCardData.Level < MAXLEVEL) 
			{
				if(m_eatCardIDLst.Count == 0) 
				{
					// An empty consumed list forces the experience to 0 before ceinfo is filled.
					m_totalExp = 0;
				}
				SCombineShowData.Instance.ceinfo.InitData(sUserCardData, m_totalExp);
			} 
			else 
			{
				m_totalExp = 0;
				return;
			}
			// 一键满食用卡放黒框
			if(m_eatCardIDLst.Count == MAXEATCOUNT) 
			{
				foreach(int key in m_eachCardLogicDic.Keys) 
				{
					if(key != m_selMainCardID && !m_eatCardIDLst.Contains(key.ToString())) 
					{
						m_eachCardLogicDic[key].m_bVisBaffle = true;
					}
				}
			}
			else
			{
				// 去掉黒框
				foreach(int key in m_eachCardLogicDic.Keys) 
				{
					// Pack cards stay dimmed unless the card is the main card.
					if(!m_packCardIDLst.Contains(key) || key == m_selMainCardID)
					{
						m_eachCardLogicDic[key].m_bVisBaffle = false;
					}	
				}
			}
		} 
		else 
		{
			// With no main card, ceinfo is reset instead.
			SCombineShowData.Instance.ceinfo.DataReset();
		}
		m_combineView1.UpdateEnhanceInfo(m_eachCardLogicDic);
	}

	private void EnhanceComform()
	{
		// Needs a main card and at least one consumed card; otherwise it shows the matching tip
		// and sends nothing.
		if(m_selMainCardID != 0) 
		{	
			if(m_eatCardIDLst.Count > 0) 
			{
				// 确定强化时，关闭按钮。
				m_combineView1.GetStrengthBtnTF().GetComponent<BoxCollider>().enabled = false;
				//卡片点击强化按钮的时候 防止滚动条滚动
				m_combineView1.SetScrollDangBanVis(true);

				// Starts the fast-spin effect while the request is in flight; the button collider
				// and scroll are already locked, and each failure path below unlocks them.
				CreateSkyStarEffect();
				WWWForm form = new WWWForm();
				form.AddField("type", 1);
				form.AddField("mainitemid", m_selMainCardID.ToString());
				// Example: consumed IDs "101" and "102" are sent as "101_102".
				string eatCardIds = String.Join("_", m_eatCardIDLst.ToArray());
				form.AddField("itemids", eatCardIds);
				HttpClient.GetInstance().Request(ConfigStrings.COMBINE_DOENHANCE, form, delegate(Response res) {
					// A null DetailData with a negative status reloads all cards, clears the
					// command stack and switches to page 1 when OK is pressed.
					if(res.DetailData == null && res.Status < 0) 
					{
						// 强化按钮重激活
						m_combineView1.GetStrengthBtnTF().GetComponent<BoxCollider>().enabled = true;
						//卡片点击强化按钮之后重新 设置滚动条 响应拖拽
						m_combineView1.SetScrollDangBanVis(false);
						MessageBox.CreateMessageBox(
							MessageBox.Type.SINGLE_BUTTON,
							"Catch Exception:“res.DetailData == null || res.Status < 0”\n 跳转到主界面。",
							new string[] { "OK" }, 
							new MessageBox.ButtonOnclicked[1] {
								delegate(MessageBox box) {	
									PlayerController.GetInstance().GetAllPlayerCards(delegate(System.Object obj) {
										ControllerManager.GetInstance().ClearUICommand();
										ControllerManager.GetInstance().ChangeToPageController(1);
										box.Finish();
									}, true);
								}
							});
						return;
					}
					if(res.Status == 0) 
					{
						JsonData resInfo = res.DetailData;
						// Passes the main card's level saved by the last preview, not its new
						// level.
						Enhance_Success(m_preMainCardLv);
						if(m_combineCtrl == null) 
						{
							m_combineCtrl = (ControllerManager.GetInstance().GetStateUIController((int)TabName.COMBINE) as CombineController);
						}
						m_combineCtrl.ClearGuider();
					}
					else
					{
						// On a non-zero status the controls are unlocked; a tip is shown when the
						// server sends a "message".
						// 强化按钮重激活
						m_combineView1.GetStrengthBtnTF().GetComponent<BoxCollider>().enabled = true;
						//卡片点击强化按钮之后重新 设置滚动条 响应拖拽
						m_combineView1.SetScrollDangBanVis(false);
						// Any other status reads the tip text from resData; the response need not
						// contain "message".
						JsonData resInfo = res.resData;
						if(resInfo.Keys.Contains("message"))
						{
							UTTools.CreatTips(resInfo["message"].ToString());
						}
					}
				}, false);
			} 
			else 
			{
				UTTools.CreatTips(ConfigStrings.Enhance_LackOfEatitem);
				return;
			}
		} 
		else 
		{
			UTTools.CreatTips(ConfigStrings.Enhance_LackOfMainitem);
			return;
		}
	}

	private void Enhance_Success(int preMainCardLv)
	{	
		// The consumed list is cleared at once, while the collider and scroll unlock inside the
		// reload callback.
		m_eatCardIDLst.Clear();
		
		m_combineView1.Create3DEnhanceAni(delegate() {
			
			PlayerController.GetInstance().GetAllPlayerCards(delegate(System.Object obj) {
				SUserCard sCard = m_eachCardLogicDic[m_selMainCardID].m_uCardData;
				SCombineShowData.Instance.ceinfo.InitData(sCard, m_totalExp);

				m_combineView1.ClearAddLvDigit();

				GameObject tmpObj = ResourceSystem.AddLoadLocalToParent("Combine/CombinePage/Combine_Success", typeof(GameObject), m_objParent.transform) as GameObject;
				// The success panel gets the pre-enhance level and percentage saved by the last
				// preview.
				tmpObj.GetComponent<Combine_Success>().CardEnhanceSuccess(preMainCardLv, m_curMainCardPct);

				// 强化按钮重激活
				m_combineView1.GetStrengthBtnTF().GetComponent<BoxCollider>().enabled = true;

				//卡片点击强化按钮之后重新 设置滚动条 响应拖拽
				m_combineView1.SetScrollDangBanVis(false);
			}, true);
			
		});

		m_totalExp = 0;
	}

	private void CP1DataClear()
	{
		// The list in m_eachCardLogicLst is not cleared here; InitUserCardDic clears it on the
		// next load.
		m_totalExp = 0;
		SCombineShowData.Instance.ceinfo.DataReset();

		m_bMainCardSel = false;
		m_selMainCardID = 0;
		m_eatCardIDLst.Clear();
		m_eachCardLogicDic.Clear();
		m_packCardIDLst.Clear();
	}

	/// <summary>
	/// 整个强化界面控制旋转卡片3D飞行订单的速度
	/// </summary>
	/// <param name="speed"></param>
	private void Rotate3DAniSpeed(float speed)
	{
		// 0.4 is used on Enter and in Reset3DPrefab, 2 while an enhance request runs.
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().fazhenSpeed = speed;
	}

	/// <summary>
	///重置3d界面到初始状态（主要是将3D模型国王回归到初始位置，开启法阵始终旋转，隐藏天上星星的特效，让3D模型的速度我默认速度）
	/// </summary>
	public void Reset3DPrefab()
	{
		// Restores the circle and effect state, returns the model to its start position, hides the
		// star effect and sets the normal speed.
		ShowFazhenAndHideEffectObj();
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().resetKingPosition();
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().hideSkyStarEft();
		Rotate3DAniSpeed(0.4f);
	}

	/// <summary>
	///进入强化后，高速旋转时的组合动作
	/// </summary>
	private void CreateSkyStarEffect()
	{
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().showSkyStarEft();
		Rotate3DAniSpeed(2f);
	}

	/// <summary>
	///回复到正常状态，显示法阵，隐藏UI3D特效光圈
	/// </summary>
	private void ShowFazhenAndHideEffectObj()
	{
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().ShowFazhenAndHideEffectObj();
	}

	/// <summary>
	///进入3D强化状态，隐藏法阵，显示UI3D特效光圈
	/// </summary>
	public void HideFazhenAndShowEffectObj()
	{
		m_combineView1.Get3DPrefab.GetComponent<QianghuaAnim>().HideFazhenAndShowEffectObj();
	}

    // 强化引导2快速强化成功显示UI
    public void EnhanceSucessShowUI()
    {
        m_combineView1.EnhanceSucessShowUI();
    }
}
