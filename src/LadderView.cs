/*
 * Drives the ladder screen. Init() finds the child widgets by name, detaches the first grid row as
 * a hidden template and fills the rules label. Init(LadderData) then keeps the data, hooks the
 * cooldown callback and registers the buttons, which also switches to the main state.
 * TurnViewIntoStateNew shows or hides widgets for each state and passes the competitor list to the
 * UIList, where LadderItemRender, attached to the template, fills each row. While paging is on,
 * Update watches the list's top and bottom flags and asks the data for another page when the user
 * pulls past an edge and releases. The parameterless Init must run first, since everything after
 * it uses the transforms and template it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LadderView : SUIView {

	#region Property
	// link
	private LadderPage ladderPage;
	/// <summary>
	/// Current screen state, set by both state-switch methods; the cooldown callback reads it and
	/// writes the timer label only while in main.
	/// </summary>
	public LadderPage.State state;
	// data
	public bool showChallengeBtn;
	private LadderData ladderData;

	#region Tranform
	private Transform peerList;
	private Transform peerListGrid;
	private Transform rankBtn;
	private Transform topBtn;
	private Transform rewardsBtn;
	private Transform myPosBtn;
	/// <summary>
	/// Public because PeerView's challenge handler opens and fills this panel through the page
	/// controller.
	/// </summary>
	public Transform buyPanel;
	private Transform returnBtn;
	private Transform myRank;
	public Transform timeNum;
	public Transform timeLeft;
	private Transform rewardComent;
	public Transform winBuyBtn;
	public Transform winClearBtn;
		/// <summary>
		/// Row template taken out of the grid in Init. It has no parent, so it is not destroyed
		/// with this object; Exit destroys it explicitly.
		/// </summary>
		private GameObject peerInstance;
		public TweenPosition EnterAndExitAnim;
		private Transform titleText;
	#endregion

	#region Page up and down
	/// <summary>
	/// Edge tracking for Update: last* hold the list's top and bottom flags from the previous
	/// frame, this* hold the current frame, and ready* mark that an edge was reached and a page
	/// request is pending.
	/// </summary>
	public bool lastTop, lastBottom;
	public bool thisTop, thisBottom;
	public bool readyToUp, readyToDown;
	/// <summary>
	/// True only in the mine and top states; while false, Update does nothing.
	/// </summary>
	public bool enablePageUpAndDown;
	#endregion
	#endregion

	#region Init Method
	public void Init(){
		// PeerView rows resolve the page controller with the same lookup.
		ladderPage = ControllerManager.GetInstance().GetStateUIController(11).GetPageController(55) as LadderPage;
		peerList = UTTools.DeepChildSearch (this.transform, "PeerList");
		peerListGrid = UTTools.DeepChildSearch (peerList, "PeerListGrid");
		rankBtn = UTTools.DeepChildSearch (this.transform, "RankBtn");
		rewardsBtn = UTTools.DeepChildSearch (this.transform, "RewardsBtn");
		topBtn = UTTools.DeepChildSearch (this.transform, "TopBtn");
		myPosBtn = UTTools.DeepChildSearch (this.transform, "MyPosBtn");
		myRank = UTTools.DeepChildSearch (this.transform, "MyRank");
		timeNum = UTTools.DeepChildSearch (this.transform, "TimeNum");
		timeLeft = UTTools.DeepChildSearch (this.transform, "TimeLeft");
		returnBtn = UTTools.DeepChildSearch (this.transform, "ReturnBtn");
		rewardComent = UTTools.DeepChildSearch (this.transform, "RewardComent");
		buyPanel = UTTools.DeepChildSearch (this.transform, "BuyPanel");
		winBuyBtn = UTTools.DeepChildSearch (buyPanel, "WinBuyBtn");
		winClearBtn = UTTools.DeepChildSearch (buyPanel, "WinClearBtn");
			titleText = UTTools.DeepChildSearch (this.transform, "Title/TitleText");

			EnterAndExitAnim = this.transform.GetComponent<TweenPosition> ();

		// The grid must hold at least one child here. Detaching the template keeps it out of the
		// grid's child count and layout, so only real rows are counted and positioned.
		peerInstance = peerListGrid.GetChild (0).gameObject;
		peerInstance.transform.parent = null;
		peerInstance.SetActive (false);

		showChallengeBtn = false;

		// The rules text is set once here; the rewards state only toggles its panel.
		string rulerText = DefaultDataManager.Instance.GetToumentInfo().rulerText;

		rewardComent.Find ("Coment").GetComponent<UILabel> ().text = rulerText;
	}
	public void Init(LadderData ladderData){
		this.ladderData = ladderData;
		// Replaces any earlier callback on the data. While in another state, cd can keep changing
		// without touching the hidden timer label.
		ladderData.updateCdCallback = new EventDelegate (delegate() {
			if(state == LadderPage.State.main)
				timeLeft.Find ("Time").GetComponent<UILabel> ().text = TimeFormatUtil.FormatTimeToMS (ladderData.cd);
		}
		); 
	
		// Must come after ladderData is stored, because InitBtns enters the main state, which
		// reads competitorList.
		InitBtns ();

	}
	/**
	 * 初始化按钮监听
	 **/
	private void InitBtns(){
		// Enters main before the buttons are registered, so the first view shows the competitor
		// list with challenge buttons.
		TurnViewIntoStateNew (LadderPage.State.main);
		ladderPage.AddFunc (rankBtn);
		ladderPage.AddFunc (rewardsBtn);
		ladderPage.AddFunc (myPosBtn);
		ladderPage.AddFunc (topBtn);
		ladderPage.AddFunc (returnBtn);
		ladderPage.AddFunc (winBuyBtn);
		ladderPage.AddFunc (winClearBtn);
			ladderPage.AddFunc (buyPanel.Find ("WinCloseBtn"));
	}
	#endregion
	
	#region Change
	/**
	 * 更改显示的界面
	 **/
	public void TurnViewIntoState(LadderPage.State state){
		// Builds rows by hand: it empties the grid, clones the template once per competitor, then
		// fills each clone. It sets each row's challenge button directly and does not go through
		// UIList data or showChallengeBtn, unlike TurnViewIntoStateNew.
		switch (state){
		case LadderPage.State.main:
			this.state = LadderPage.State.main;
			peerListGrid.gameObject.SetActive(true);
			// The count is read before the loop because every pass removes one child.
			int tmpPearListChildCount=peerListGrid.childCount;
				for(int pi=0;pi<tmpPearListChildCount;pi++) {
					// Destroy takes effect only at the end of the frame. Detaching first removes
					// the row from the grid now, so the next GetChild(0) and the later GetChild(i)
					// calls see only new rows.
					Transform tmpT=peerListGrid.GetChild(0);
					tmpT.parent=null;
					GameObject.Destroy(tmpT.gameObject);
				}
				for(int pi=0;pi<ladderData.competitorList.Count;pi++) {
					// For 3 competitors this makes clones 0 to 2, and the fill loop at the end of
					// the case addresses them by the same indexes.
					GameObject tmp=(GameObject)GameObject.Instantiate(peerInstance);
					tmp.transform.parent=(peerListGrid);
					tmp.SetActive(true);
					tmp.GetComponent<PeerView>().Init();
					tmp.GetComponent<PeerView>().SetChallengeBtn(true);
				}
				// The grid is laid out only after all clones are added; then the scroll position
				// is reset.
				peerListGrid.GetComponent<UIListGrid>().Reposition();
				peerList.GetComponent<UIList>().ResetPosition();

			myRank.gameObject.SetActive(true);
				myRank.Find ("RankNum").GetComponent<UILabel> ().text = ladderData.myRank.ToString();
			timeNum.gameObject.SetActive(true);
				timeNum.Find("TimeNum").GetComponent<UILabel> ().text = ladderData.countLeft.ToString ();
			timeLeft.gameObject.SetActive(true);
				timeLeft.Find("Time").GetComponent<UILabel> ().text = TimeFormatUtil.FormatTimeToMS(ladderData.cd);
				titleText.GetComponent<UILabel>().text = "竞技";
			rankBtn.gameObject.SetActive(true);
			rewardsBtn.gameObject.SetActive(true);
			topBtn.gameObject.SetActive(false);
			myPosBtn.gameObject.SetActive(false);
			rewardComent.gameObject.SetActive(false);
				for(int i = 0; i < ladderData.competitorList.Count; i++){
					peerListGrid.GetChild(i).GetComponent<PeerView>().SetProperty(ladderData.competitorList[i]);
				}
			break;
		// Same rebuild as main, but with challenge buttons hidden and the timer, count and rank
		// widgets off.
		case LadderPage.State.mine:
			this.state = LadderPage.State.mine;
			peerListGrid.gameObject.SetActive(true);
				tmpPearListChildCount=peerListGrid.childCount;
				for(int pi=0;pi<tmpPearListChildCount;pi++) {
					Transform tmpT=peerListGrid.GetChild(0);
					tmpT.parent=null;
					GameObject.Destroy(tmpT.gameObject);
				}
				for(int pi=0;pi<ladderData.competitorList.Count;pi++) {
					GameObject tmp=(GameObject)GameObject.Instantiate(peerInstance);
					tmp.transform.parent=(peerListGrid);
					tmp.SetActive(true);
					tmp.GetComponent<PeerView>().Init();
					tmp.GetComponent<PeerView>().SetChallengeBtn(false);
				}
				peerListGrid.GetComponent<UIListGrid>().Reposition();
				peerList.GetComponent<UIList>().ResetPosition();
				titleText.GetComponent<UILabel>().text = "排名";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(true);
			myPosBtn.gameObject.SetActive(true);
			rewardComent.gameObject.SetActive(false);
				for(int i = 0; i < ladderData.competitorList.Count; i++){
					peerListGrid.GetChild(i).GetComponent<PeerView>().SetProperty(ladderData.competitorList[i]);
				}
			break;
		// Does the same as the mine case.
		case LadderPage.State.top:
			this.state = LadderPage.State.top;
			peerListGrid.gameObject.SetActive(true);
				tmpPearListChildCount=peerListGrid.childCount;
				for(int pi=0;pi<tmpPearListChildCount;pi++) {
					Transform tmpT=peerListGrid.GetChild(0);
					tmpT.parent=null;
					GameObject.Destroy(tmpT.gameObject);
				}
				for(int pi=0;pi<ladderData.competitorList.Count;pi++) {
					GameObject tmp=(GameObject)GameObject.Instantiate(peerInstance);
					tmp.transform.parent=(peerListGrid);
					tmp.SetActive(true);
					tmp.GetComponent<PeerView>().Init();
					tmp.GetComponent<PeerView>().SetChallengeBtn(false);
				}
				peerListGrid.GetComponent<UIListGrid>().Reposition();
				peerList.GetComponent<UIList>().ResetPosition();
				titleText.GetComponent<UILabel>().text = "排名";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(true);
			myPosBtn.gameObject.SetActive(true);
			rewardComent.gameObject.SetActive(false);
				for(int i = 0; i < ladderData.competitorList.Count; i++){
					peerListGrid.GetChild(i).GetComponent<PeerView>().SetProperty(ladderData.competitorList[i]);
				}
			break;
		// Hides the list and shows only the rules panel; the rows are left in the grid.
		case LadderPage.State.rewards:
			this.state = LadderPage.State.rewards;
			peerListGrid.gameObject.SetActive(false);
				titleText.GetComponent<UILabel>().text = "规则";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(false);
			myPosBtn.gameObject.SetActive(false);
			rewardComent.gameObject.SetActive(true);
			break;
		// Only records the state; no widget changes.
		case LadderPage.State.exit:
			this.state = LadderPage.State.exit;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// State switch used by InitBtns. Instead of cloning rows, it sets showChallengeBtn and
	/// enablePageUpAndDown and hands the list to InstallData, where the UIList and LadderItemRender
	/// build the rows.
	/// </summary>
	public void TurnViewIntoStateNew(LadderPage.State state){
		switch (state){
		case LadderPage.State.main:
			this.state = LadderPage.State.main;
			peerListGrid.gameObject.SetActive(true);
			// Paging is off in main, so Update stops tracking edges and requesting pages.
			enablePageUpAndDown = false;
			showChallengeBtn = true;
			InstallData(ladderData.competitorList);

			myRank.gameObject.SetActive(true);
			myRank.Find ("RankNum").GetComponent<UILabel> ().text = ladderData.myRank.ToString();
			timeNum.gameObject.SetActive(true);
			timeNum.Find("TimeNum").GetComponent<UILabel> ().text = ladderData.countLeft.ToString ();
			timeLeft.gameObject.SetActive(true);
			timeLeft.Find("Time").GetComponent<UILabel> ().text = TimeFormatUtil.FormatTimeToMS(ladderData.cd);
			titleText.GetComponent<UILabel>().text = "竞技";
			rankBtn.gameObject.SetActive(true);
			rewardsBtn.gameObject.SetActive(true);
			topBtn.gameObject.SetActive(false);
			myPosBtn.gameObject.SetActive(false);
			rewardComent.gameObject.SetActive(false);
			break;
		case LadderPage.State.mine:
			this.state = LadderPage.State.mine;
			peerListGrid.gameObject.SetActive(true);
			// Mine and top turn on paging and hide the challenge buttons; showChallengeBtn is set
			// before InstallData so each row sees the new value.
			enablePageUpAndDown = true;
			showChallengeBtn = false;
			InstallData(ladderData.competitorList);
			
			titleText.GetComponent<UILabel>().text = "排名";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(true);
			myPosBtn.gameObject.SetActive(true);
			rewardComent.gameObject.SetActive(false);
			break;
		case LadderPage.State.top:
			this.state = LadderPage.State.top;
			peerListGrid.gameObject.SetActive(true);
			enablePageUpAndDown = true;
			showChallengeBtn = false;
			InstallData(ladderData.competitorList);

			titleText.GetComponent<UILabel>().text = "排名";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(true);
			myPosBtn.gameObject.SetActive(true);
			rewardComent.gameObject.SetActive(false);
			break;
		case LadderPage.State.rewards:
			this.state = LadderPage.State.rewards;
			peerListGrid.gameObject.SetActive(false);
			enablePageUpAndDown = false;
			// Empties the list so no stale rows remain behind the rules panel.
			UninstallData();

			titleText.GetComponent<UILabel>().text = "规则";
			myRank.gameObject.SetActive(false);
			timeNum.gameObject.SetActive(false);
			timeLeft.gameObject.SetActive(false);
			rankBtn.gameObject.SetActive(false);
			rewardsBtn.gameObject.SetActive(false);
			topBtn.gameObject.SetActive(false);
			myPosBtn.gameObject.SetActive(false);
			rewardComent.gameObject.SetActive(true);
			break;
		case LadderPage.State.exit:
			this.state = LadderPage.State.exit;
			break;
		default:
			break;
		}
	}
	#endregion
	#region Enter and Exit
	public void SetPanelActive(bool active){
		this.gameObject.SetActive (active);
	}

	public bool GetPanelActive(){
		return this.gameObject.activeSelf;
	}

	/// <summary>
	/// The template must be destroyed separately because it was detached in Init.
	/// </summary>
	public void Exit(){
			GameObject.Destroy(peerInstance);
		GameObject.Destroy (this.gameObject);
		
	}
		/// <summary>
		/// Yields for two frames and then ends; Enter starts it on this component.
		/// </summary>
		System.Collections.IEnumerator doselfEnterAnimation(){
			yield return null;
			yield return null;
		}
		
		public void Enter(){
			StartCoroutine (doselfEnterAnimation());
		}
	#endregion

	/// <summary>
	/// Adds LadderItemRender to the template only when the grid has no renderer yet, so repeated
	/// InstallData calls reuse the same renderer.
	/// </summary>
	private void InitGrid(){
		if (peerListGrid.GetComponent<UIListGrid> ().render == null) {
			UIListRender render =  peerInstance.AddComponent<LadderItemRender>();
			UIListGrid grid = peerListGrid.GetComponent<UIListGrid>();
			grid.render = render;
		}
	}
	/// <summary>
	/// Copies the typed list into a List&lt;object&gt;, which is the type UIList.data takes, then
	/// refreshes the rows and resets the scroll position.
	/// </summary>
	private void InstallData(List<LadderData.PlayerVO> dataList, CallBackWithObj callback = null){

			// The grid must have a renderer before refresh builds rows.
			InitGrid ();
			List<object> objs = new List<object>();
			foreach(LadderData.PlayerVO pVo in dataList){
				objs.Add(pVo);
			}
			// A new list is built on every call, so the UIList's data is a separate list from
			// competitorList.
			peerList.GetComponent<UIList>().data = objs;
			peerList.GetComponent<UIList>().refresh();
			peerList.GetComponent<UIList>().ResetPosition();
		
	}
	/// <summary>
	/// An empty data list makes refresh remove all rows.
	/// </summary>
	private void UninstallData(CallBackWithObj callback = null){
			List<object> objs = new List<object>();
			peerList.GetComponent<UIList>().data = objs;
			peerList.GetComponent<UIList>().refresh();
			peerList.GetComponent<UIList>().ResetPosition();
	}



	/// <summary>
	/// Detects a pull past an edge. When the list first reaches the top, readyToUp is set and
	/// loading is shown; when it later leaves the top with readyToUp still set, PageUp is called.
	/// For top flags false, true, true, false over four frames, the request is armed on frame 2 and
	/// sent on frame 4. The bottom works the same way with PageDown.
	/// </summary>
	void Update() {
		if(this.enablePageUpAndDown){
			if(peerList!=null){
				thisTop = peerList.GetComponent<UIList>().m_isTop; thisBottom = peerList.GetComponent<UIList>().m_isBottom;
			}
			// At most one edge can arm per frame, and the top is checked first.
			if(!lastTop &&thisTop){
				readyToUp = true;
				ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
			}else if(!lastBottom && thisBottom){
				readyToDown = true;
				ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
			}
			if(lastTop && !thisTop && readyToUp){
				readyToUp = false;
				// When the page arrives, the callback reinstalls the updated competitorList so the
				// rows show it.
				this.ladderData.PageUp(50, new EventDelegate(delegate() {
					this.InstallData(ladderData.competitorList);
					peerList.GetComponent<UIList>().refresh();
				}));
			}else if(lastBottom && !thisBottom && readyToDown){
				readyToDown = false;
				this.ladderData.PageDown(50, new EventDelegate(delegate() {
					this.InstallData(ladderData.competitorList);
					peerList.GetComponent<UIList>().refresh();
				}));
			}
			// Stores this frame's flags so the next frame can compare against them.
			lastTop = thisTop; lastBottom = thisBottom;
		}
	}
}
