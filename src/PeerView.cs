/*
 * Shows one ladder player row. Init finds the labels and sprites under the row by name, puts a
 * head icon under the Face node, wires the challenge button and hides the avatar area. SetProperty
 * copies a PlayerVO into public fields and labels, and SetRank turns the rank into sprites, one
 * per digit. SetChallengeBtn moves the level labels depending on whether the button is shown. Init
 * must run before the other methods, since they use the transforms it stores.
 */
using UnityEngine;

/**
 * 呈现在列表里面玩家的直接信息
 **/
public class PeerView : MonoBehaviour {

	#region Property
	// link
	private LadderPage ladderPage;
	// ui object
	private Transform challengeBtn;

	private Transform rankTransform;
	public int rank;

	private Transform nameTransform;
	public string name;
	
	private Transform levelTransform;
	public int level;
		private Transform levelTitleTransform;

	private Transform winPercentageTransform;
	public string winPercentage;
		private Transform winPercentageTitleTransform;

	private GameObject icon;
	public int avatarID;
	private Transform avatar;
	
	private Transform totalNumTransform;
	public int totalNum;
		private Transform totalNumTitleTransform;
		private Transform no;

	// data
	public int uid;
	public string picture40;
	public string picture100;
		#endregion

	#region Init Method
	public void Init(){
		challengeBtn = UTTools.DeepChildSearch (this.transform, "ChallengeBtn");
	
		rankTransform = UTTools.DeepChildSearch (this.transform, "Rank");
		nameTransform = UTTools.DeepChildSearch (this.transform, "Name");
		levelTransform = UTTools.DeepChildSearch (this.transform, "Level");
		levelTitleTransform = UTTools.DeepChildSearch (this.transform, "LevelTitle");
		winPercentageTransform = UTTools.DeepChildSearch (this.transform, "WinPercentage");
		winPercentageTitleTransform = UTTools.DeepChildSearch (this.transform, "WinPercentageTitle");
		totalNumTransform = UTTools.DeepChildSearch (this.transform, "ChallengeTime");
		totalNumTitleTransform = UTTools.DeepChildSearch (this.transform, "ChallengeTimeTitle");
		no = UTTools.DeepChildSearch (this.transform, "No");
		avatar = UTTools.DeepChildSearch (this.transform, "Face");

		// The click handler reaches the ladder view and its data through this controller.
		ladderPage = ControllerManager.GetInstance().GetStateUIController(11).GetPageController(55) as LadderPage;

		icon = ItemIconViewLogic.createIcon (ItemIconViewLogic.IconSize.size104, 10);
		/**防止遮挡主页面的按钮点击，故取消其中的碰撞盒**/
		Destroy(icon.gameObject.GetComponent<Collider>());
		// Parented under the Face node, so the icon is hidden along with it by HideHead.
		icon.transform.parent = avatar;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;

		InitBtns ();
		// HideHead shifts several labels by -0.2 along their own x axis. Calling Init again on the
		// same row would shift them a second time.
		HideHead ();
	}
	/**
	 * 隐藏掉头像
	 **/
	void HideHead(){
		avatar.gameObject.SetActive (false);
		nameTransform.Translate (new Vector3 (-0.2f, 0, 0));
		rankTransform.Translate (new Vector3 (-0.2f, 0, 0));
		totalNumTransform.Translate (new Vector3 (-0.2f, 0, 0));
		totalNumTitleTransform.Translate (new Vector3 (-0.2f, 0, 0));
		winPercentageTransform.Translate (new Vector3 (-0.2f, 0, 0));
		winPercentageTitleTransform.Translate (new Vector3 (-0.2f, 0, 0));
		no.Translate (new Vector3 (-0.2f, 0, 0));
	}
	/**
	 * 初始化按钮事件
	 **/
	private void InitBtns(){
		// Checks in order. With no challenges left, it opens the shared panel in buy mode priced
		// at payCountCash. With a cooldown running, it opens the panel in clear mode priced at
		// clearCDCash. Only when countLeft > 0 and cd <= 0 does it start a challenge. Example:
		// countLeft 0 with cd 30 shows the buy prompt, not the clear prompt.
		challengeBtn.GetComponent<UIButton>().onClick.Add(
			new EventDelegate(
				delegate(){
					if(ladderPage.ladderData.countLeft <= 0){
						// 打开购买挑战次数页面
						ladderPage.ladderView.buyPanel.gameObject.SetActive(true);
						ladderPage.ladderView.buyPanel.Find("BuyInform").GetComponent<UILabel> ().text = "购买挑战次数需要花费";
						ladderPage.ladderView.buyPanel.Find("Cost/Label").GetComponent<UILabel> ().text = ladderPage.ladderData.payCountCash.ToString();
						// Only one of the two action buttons is shown, so the shared panel offers
						// the action that matches its text.
						ladderPage.ladderView.winBuyBtn.gameObject.SetActive(true);
						ladderPage.ladderView.winClearBtn.gameObject.SetActive(false);
					}else if(ladderPage.ladderData.cd > 0){
						ladderPage.ladderView.buyPanel.gameObject.SetActive(true);
						ladderPage.ladderView.buyPanel.Find("BuyInform").GetComponent<UILabel> ().text = "立即进行战斗需要花费";
						ladderPage.ladderView.buyPanel.Find("Cost/Label").GetComponent<UILabel> ().text = ladderPage.ladderData.clearCDCash.ToString();
						ladderPage.ladderView.winBuyBtn.gameObject.SetActive(false);
						ladderPage.ladderView.winClearBtn.gameObject.SetActive(true);
					}else{
						// Passes this row so the page can read its public fields, such as uid.
						ladderPage.GetLadderAthelete(this);					
					}
				}
			)
		);
	}
	#endregion

	#region Set Property Methed
	/**
	 * 是否显示挑战按钮
	 **/
	public void SetChallengeBtn(bool isEnable){
		// Enabled sets fixed positions and then shifts by -0.2, matching the HideHead shift of the
		// other labels. Disabled sets other fixed positions with no shift. Positions are reset on
		// each call, so repeated calls do not add up.
		if (isEnable) {
			challengeBtn.gameObject.SetActive (true);
			levelTransform.localPosition = new Vector3 (54, -13, 0);
			levelTitleTransform.localPosition = new Vector3 (33, -15.4f, 0);
			levelTransform.Translate (new Vector3 (-0.2f, 0, 0));
			levelTitleTransform.Translate (new Vector3 (-0.2f, 0, 0));
		} else {
			challengeBtn.gameObject.SetActive (false);
			levelTransform.localPosition = new Vector3 (249, 34, 0);
			levelTitleTransform.localPosition = new Vector3 (228, 31.6f, 0);
		}
	}
	/**
	 * 把这个人的信息显示出来
	 **/
	public void SetProperty(LadderData.PlayerVO playerVO){
		// The public fields mirror the VO so code holding this row, such as the challenge request,
		// can read the player's data.
		uid = playerVO.uid;
		rank = playerVO.rank;
		SetRank();
		name = playerVO.nickname;
		nameTransform.GetComponent<UILabel> ().text = name;
		level = playerVO.level;
		levelTransform.GetComponent<UILabel> ().text = level.ToString();
		winPercentage = playerVO.winRate;
		winPercentageTransform.GetComponent<UILabel> ().text = winPercentage;
		totalNum = playerVO.totalNum;
		totalNumTransform.GetComponent<UILabel> ().text = totalNum.ToString();
		avatarID = playerVO.avatarID;
		picture40 = playerVO.picture40;
		picture100 = playerVO.picture100;
			icon.GetComponent<ItemIconViewLogic> ().installHeadIcon (playerVO.avatarID, -1);
	}
	/**
	 * 把rank转换成UISprite，方便显示
	 **/
	void SetRank(){
		UIGrid uiGrid = rankTransform.GetComponent<UIGrid> ();
		// The rank node has seven digit slots. For rank 345, length is 3, so slots 0 to 2 are
		// shown and 3 to 6 hidden, and Reposition then packs them. At seven or more digits, only
		// an error is logged and the slots stay as they were.
		int length = rank.ToString ().Length;
		if (length >= 7)
			Debug.LogError ("rank number is tooooo long");
		else {
			for(int i = 0; i < 7; i++){
				if(i < length){
					rankTransform.GetChild(i).gameObject.SetActive(true);
				}else{
					rankTransform.GetChild(i).gameObject.SetActive(false);
				}
			}
			rankTransform.GetComponent<UIGrid>().Reposition();
		}
		/** 前三名特殊处理 **/
		switch(rank){
		case 1:rankTransform.GetChild(0).GetComponent<UISprite> ().spriteName = "第一";
				no.GetComponent<UISprite> ().spriteName = "NO-黄";
			break;
		case 2:rankTransform.GetChild(0).GetComponent<UISprite> ().spriteName = "第二";
				no.GetComponent<UISprite> ().spriteName = "NO-紫";
			break;
		case 3:rankTransform.GetChild(0).GetComponent<UISprite> ().spriteName = "第三";
				no.GetComponent<UISprite> ().spriteName = "NO-蓝";
			break;/**不重要的三个名次要改变显示长度**/
		default:for(int i = 0; i < length; i++){
					UISprite uiSprite = rankTransform.GetChild(i).GetComponent<UISprite>();
					uiSprite.spriteName = rank.ToString().Substring(i,1);
				}
			break;
		}
	}
		#endregion
	}
