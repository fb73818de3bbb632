/*
 * Drives the main menu screen's top, center and bottom anchors. Init must run first: it finds the
 * anchors, loads the bottom-button and top-info boards under them, and caches the buttons, labels
 * and sprites that later methods use. OnUserDataUpdate takes user data, picks a path by its
 * runtime type and, for partial updates, by the keys present, then rewrites the level, energy,
 * coin, cash and head displays. showCenterOption creates the center option board and
 * hideCenterOption destroys it; while the board exists, ompv and DarkPanel point into it and mail
 * and avatar changes are passed on to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoreMenuView : SUIView
{

	/// <summary>
	/// Toggles each direct child of the center anchor, not the anchor itself, so every child's own
	/// active flag is overwritten while centerTF keeps its state.
	/// </summary>
	public void SetC_BoardActive (bool active)
	{
		Debug.Log ("the childcount is: " + centerTF.childCount);
		for (int i = 0; i<centerTF.childCount; ++i) {
			Transform child = centerTF.GetChild (i);
			if (child != null) {
				child.gameObject.SetActive (active);
			}
		}
	}

	public OptionMainpageView GetOpMainPageView ()
	{
		return ompv;
	}
	public Transform GetCenterTF ()
	{
		return centerTF;
	}
	public Transform getCenterLevelUpTF ()
	{
		return UTTools.DeepChildSearch (this.transform, "Anchor_CenterLevelUp");
	}
	public Transform GetCenterAni()
	{
		return centerAni;
	}
	public Transform GetCenterDarkPanel ()
	{
		return DarkPanel;
	}
	public void OptionEnterAnimation()
	{
		Transform animationTF = GetCenterAni ();
		// Starts at 1% size so the 0.2-second tween grows the center animation node to full scale;
		// the returned tween is not kept.
		animationTF.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		TweenScale tweenScale = TweenScale.Begin (animationTF.gameObject, 0.2F, Vector3.one);
	}

	private void Start ()
	{
	}
	public override void Init ()
	{
		// The boards are parented before InitButtons, InitLabels and InitSprits run, so their deep
		// searches from this transform also cover the objects inside those boards.
		bottomTF = UTTools.DeepChildSearch (this.transform, "Anchor_Bottom");
		centerTF = UTTools.DeepChildSearch (this.transform, "Anchor_Center");
		// showCenterOption later replaces centerAni with a node found by a deep search after the
		// option board is loaded.
		centerAni = centerTF.FindChild ("Animation");
		topTF = UTTools.DeepChildSearch (this.transform, "Anchor_TopB");

		var coreMenubottom = ResourceSystem.AddLoadLocalToParent("CoreMenu/BottomBtns_Board", typeof(GameObject), bottomTF);
		coreMenubottomTF = coreMenubottom.transform;

		var coreMenutop = ResourceSystem.AddLoadLocalToParent("CoreMenu/TopInfos_Board", typeof(GameObject), topTF);
		coreMenutopTF = coreMenutop.transform;

		InitButtons ();
		InitLabels ();
		InitSprits ();
		var headbg = UTTools.DeepChildSearch (this.transform, "HeadBG");
		HeadTex = headbg.FindChild ("HeadTex").GetComponent<UITexture> ();
		redSprite = headbg.FindChild ("RedSprite").GetComponent<UISprite> ();
		// The head red dot starts hidden until UpdateHeadRedTip shows it.
		redSprite.gameObject.SetActive (false);
	}

	public void SetTopActive(bool active)
	{
		topTF.gameObject.SetActive (active);
	}

	public bool IsTopActive()
	{
		// activeInHierarchy is also false when an ancestor is inactive, so it can differ from the
		// flag SetTopActive writes.
		return topTF.gameObject.activeInHierarchy;
	}
	private bool IsCenterActive()
	{
		return centerTF.gameObject.activeInHierarchy;
	}
	public void SetBottomActive(bool active)
	{
		bottomTF.gameObject.SetActive (active);
	}

	public void InitButtons ()
	{
		// Maps each EnumMainButton value to the object named Button plus that number, e.g. value 3
		// to Button3; values with no such object are skipped and never enter the map.
		mainButtonDic = new Dictionary<int, Transform> ();
		foreach(EnumMainButton item in Enum.GetValues(typeof(EnumMainButton)))
		{
			Transform child = UTTools.DeepChildSearch(this.transform,"Button"+(int)item);
			if(child != null)
			{
				GameObject btnObj = child.gameObject;
				var item1 = btnObj.transform.FindChild("RedSprite");
				if(item1 != null)
				{
					item1.gameObject.SetActive(false);
				}
				var btn = btnObj.GetComponent<UIButton>();
				if(btn != null)
				{
					// btnObj is captured per iteration, so each handler reports its own button to
					// the controller and then clears any tutorial guide.
					EventDelegate.Add(btn.onClick,delegate() {
						ControllerManager.GetInstance().OnCoreButtonclick(btnObj);
						GuiderLesson.GetInstance().ClearGuider();
					});
				}
				ButtonObjs.Add(child.gameObject);
				mainButtonDic.Add((int)item,child);
			}
		}
		// These lookups have no null check, so the hierarchy must contain AddCash, AddEnergy and
		// HeadBG.
		addCashButton = UTTools.DeepChildSearch (transform, "AddCash").GetComponent<UIButton> ();
		EventDelegate.Add (addCashButton.onClick, delegate
			                   {
			On_AddCash ();
		});

		addEnergyButton = UTTools.DeepChildSearch (transform, "AddEnergy").GetComponent<UIButton> ();
		EventDelegate.Add (addEnergyButton.onClick, delegate
			                   {
			On_AddEnergy ();
		});

		HeadButton = UTTools.DeepChildSearch (this.transform, "HeadBG").GetComponent<UIButton> ();
		EventDelegate.Add(HeadButton.onClick,delegate() {
			ControllerManager.GetInstance().GetCoreMenuController().On_HeadClick();
		});
	}
	
	public void showTutorial(int buttonId,int step,int smallStep)
	{
		// Uses the same Button-plus-number naming as InitButtons; when no such button exists, no
		// guide is shown.
		Transform child = UTTools.DeepChildSearch(this.transform,"Button"+buttonId);
		if(child != null)
		{
			string str = TutorialController.getInstance().getStepDescription(step,smallStep);
			GuiderLesson.GetInstance().SetGuiderTargetInfo(child,PosGuiderTip.Down);
			GuiderLesson.GetInstance().CreateGuiderDestribe(new Vector3(),str,"name");
		}
	}
	public void InitLabels ()
	{
		energySlider = UTTools.DeepChildSearch (this.transform, "BP.Slider").gameObject.GetComponent<UISlider> ();
		// BPLabel is looked up with FindChild, so it must be a direct child of BP.Slider.
		energyLable = energySlider.transform.FindChild ("BPLabel").GetComponent<UILabel> ();
		levelLabel = UTTools.DeepChildSearch (this.transform, "LVLabel").GetComponent<UILabel> ();
		coinLabel = UTTools.DeepChildSearch (this.transform, "CoinLabel").GetComponent<UILabel> ();
		cashLabel = UTTools.DeepChildSearch (this.transform, "CashLabel").GetComponent<UILabel> ();
	}
	private void InitSprits()
	{
		topBG = UTTools.DeepChildSearch (this.transform, "TopSpriteBg").GetComponent<UISprite> ();
		topBG.gameObject.SetActive (false);
	}

	public void UpdateViewByUserData(SUserData data)
	{
		// Null data leaves every display unchanged.
		if (data == null)
			return;
		//更新显示等级
		currentLevel = data.Level;
		levelLabel.text = currentLevel.ToString ();
		//更新显示体力
		energyLable.text = data.Energy.ToString ()+"/"+data.EnergyMax.ToString ();
		// Cached because partial energy updates carry only the current value and OnUpdateEnergy
		// divides by this.
		maxEnergy = data.EnergyMax;
		if (data.EnergyMax != 0)
		{
			// Skipped when the max is zero. Multiplying by 1.0f forces float division: 30 of 120
			// gives 0.25, where integer division would give 0.
			energySlider.value = data.Energy * 1.0f / data.EnergyMax;
		}
		//显示金币
		OnUpdateCoin (data.Coins);
		DefaultDataManager.Instance.UpdateTencentHeadTex (data.Picture100, HeadTex, data.Picture40);
	}
	public void UpdateBottomRedTip(EnumMainButton mainbtn,bool bshow)
	{
		// Buttons that InitButtons didn't find are not in the map, so they are ignored.
		if (mainButtonDic.ContainsKey ((int)mainbtn)) 
		{
			var item1 = mainButtonDic [(int)mainbtn].FindChild ("RedSprite");
			if(item1 != null)
			{
				item1.gameObject.SetActive(bshow);
			}
		}
	}
	public void UpdateHeadRedTip(bool bshow)
	{
		// Stored so that a center option board created later by showCenterOption starts with the
		// same mail dot.
		_hasNewMail = bshow;
		if (redSprite != null)
			redSprite.gameObject.SetActive (bshow);
		if (ompv != null)
			ompv.changeMailRedPointStatue (_hasNewMail);
	}
	public void UpdateCashByTencent(TecentPlayerInfo data)
	{
		int cash = data.balance ;
		OnUpdateCash (cash);
	}
	public void UpdateCashByOther(int freecash,int cash)
	{
		// Shows free and paid cash as one sum, e.g. 20 and 80 display as 100.
		OnUpdateCash (freecash + cash);
	}
	public void SetHeadSprite(int avatarID)
	{
		if(HeadCircleTex != null)
		{
			UIAtlas atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0,avatarID);
			// When no atlas is found for the avatar, the current sprite is left as it was.
			if(atlas !=null)
			{
				HeadCircleTex.atlas = atlas;
				HeadCircleTex.spriteName = avatarID.ToString();
			}
		}
		else
		{
			Debug.LogWarning("HeadCircleTex  is  NULL.");
		}
		
	}
	private void OnUpdateAvatar(int avatarID)
	{
		SetHeadSprite (avatarID);

	}


	public void OnUserDataUpdate (object data)
	{
		// Exact type comparison, so subclasses of these types match no branch and are ignored.
		if (data.GetType () == typeof(SUserUpdateData)) {
			SUserUpdateData value = (SUserUpdateData)data;
			Dictionary<string,int> updateInfo = value.updateDataInfoDic;
			// Only fields whose key is present in updateDataInfoDic are applied; the other
			// displays keep their values.
			if (updateInfo.ContainsKey("coins")) {
				OnUpdateCoin (value.Coins);
			}
			if (updateInfo.ContainsKey("energy")) {
				OnUpdateEnergy (value.CurrentEnergy);
			}
			if (updateInfo.ContainsKey("level")) {
				OnUpdateLevel (value.Level);
			}
			if (updateInfo.ContainsKey ("avatar")) {
				OnUpdateAvatar (value.AvatarID);
				// The option board's head is refreshed only while the board exists and the center
				// anchor is active in the hierarchy.
				if(ompv != null && IsCenterActive())
				{
					ompv.SetHeadSprite(value.AvatarID);
				}
			}

		} else if (data.GetType () == typeof(SUserData)) {
			UpdateViewByUserData (data as SUserData) ;
			if(ompv != null && IsCenterActive())
			{
				ompv.SetHeadSprite((data as SUserData).AvatarID);
			}
		} else if (data.GetType () == typeof(TecentPlayerInfo)) {
			UpdateCashByTencent (data as TecentPlayerInfo);
		}	
	}

	public void UpdateTopPos(bool bdown)
	{
		// Toggles the loaded top-info board, not the top anchor that SetTopActive controls.
		coreMenutopTF.gameObject.SetActive (bdown);
	}
	public void SetTopBG(bool bactive)
	{
		if(topBG != null)
		{
			topBG.gameObject.SetActive(bactive);
		}
	}
	private void OnUpdateEnergy (int value)
	{
		energyLable.text = value.ToString()+"/"+maxEnergy.ToString();
		// Uses maxEnergy from the last full UpdateViewByUserData, e.g. 45 with a max of 60 sets
		// 0.75.
		energySlider.value = value * 1.0f/maxEnergy;
	}
	private void OnUpdateExp(int value)
	{		
		// Turns total experience into experience within the current level by subtracting the total
		// needed to reach currentLevel from level 1.
		currentExp = value - LevelConfigData.GetLevelSinceLV1 (currentLevel);
		Debug.Log(currentExp + "  "+maxExp);
		if (currentExp >= maxExp) 
		{
			OnNewLevelShow();		
		}
		levelSlider.value = currentExp * 1.0f / maxExp;
	}
	
	private void OnUpdateLevel(int value)
	{
		currentLevel = value;
		levelLabel.text = UTTools.NumberToKString (value);
	}
	
	private void OnUpdateCoin (int value)
	{
		coinLabel.text = UTTools.NumberToKString(value);
	}

	private void OnUpdateCash (int value)
	{
		cashLabel.text = UTTools.NumberToKString (value);
	}
	
	private void OnNewLevelShow()
	{
		// Carries leftover experience into the next levels: each pass raises the level, loads that
		// level's requirement into maxExp and subtracts it. E.g. at level 5 with 130 exp and a max
		// of 100, the remainder is 30; the loop moves to level 6 and stops once that level's
		// requirement exceeds the remainder.
		int temp = currentLevel;
		int cs = currentLevel;
		int cme = currentExp-maxExp;
		while(cme >= 0) {
			cs++;
			currentLevel = cs;
			currentExp = cme;
			maxExp = LevelConfigData.GetLevelExp(cs);
			cme = currentExp-maxExp;
			currentExp = cme;
		}
		levelLabel.text = currentLevel.ToString();
		levelSlider.value = currentExp * 1.0f/maxExp;
		Debug.Log(string.Format("升级啦！！现在是{0}级",currentLevel));
	}
	
	
	public void SetUIVisiable (bool visiable)
	{
		// Hides the top and bottom anchors but leaves the center anchor alone.
		topTF.gameObject.SetActive (visiable);
		bottomTF.gameObject.SetActive (visiable);
	}

	public Transform GetButtonTransform(int id)
	{
		if (mainButtonDic.ContainsKey (id)) 
		{
			return mainButtonDic[id];
		}
		return null;
	}

	public void showCenterOption()
	{
		// Each call loads a new board under the center anchor, and hideCenterOption destroys only
		// the one ompv points to.
		var option = ResourceSystem.AddLoadLocalToParent("CoreMenu/CenterOption_Board", typeof(GameObject), centerTF);
		centerAni =   UTTools.DeepChildSearch(centerTF.transform,"Animation");
		ompv =  option.GetComponent<OptionMainpageView>();
		ompv.Init ();

		// Scaled to zero so the board stays invisible until OptionEnterAnimation scales it up.
		GetCenterAni().transform.localScale = new Vector3(0,0,0);         // 放大的

		 DarkPanel = UTTools.DeepChildSearch (option.transform, "DarkPanel");
		DarkPanel.gameObject.SetActive (true);
		ompv.changeMailRedPointStatue (_hasNewMail);
	}

	public void hideCenterOption()
	{
		// Requires showCenterOption to have run. Clearing the references makes the null checks in
		// UpdateHeadRedTip and OnUserDataUpdate skip the destroyed board.
		UnityEngine.Object.Destroy(ompv.gameObject);
		ompv = null;
		DarkPanel = null;
	}
	public void On_AddCash()
	{
		TencentPlatformInterface.Instance.Pay (TencentPlatformInterface.Instance.info.selectZoneId,100);
	}

	public void On_AddEnergy()
	{
		Transform energyBuyAnchor = this.transform.FindChild ("Anchor_EnergyBuy");
		// Each click loads a new purchase panel under Anchor_EnergyBuy, a direct child of this
		// view, and its controller's Init must run before RequestBuy.
		GameObject gameObj = ResourceSystem.AddLoadLocalToParent ("CoreMenu/TiliBuy", typeof(GameObject), energyBuyAnchor);
		SBuyEnergyController buyEnergyController = gameObj.GetComponent<SBuyEnergyController> ();
		buyEnergyController.Init ();
		buyEnergyController.RequestBuy ();

		TweenScale tweenScale = TweenScale.Begin (buyEnergyController.GetScale (), 0.3F, new Vector3 (1, 1, 1));
		// from and to are set again after Begin, so the tween runs from zero to full size over 0.3
		// seconds.
		tweenScale.from = Vector3.zero;
		tweenScale.to = Vector3.one;
	}
	
	/// <summary>
	/// Level counters shared by OnUpdateExp and OnNewLevelShow; maxExp holds the requirement loaded
	/// for the current level.
	/// </summary>
	private int currentLevel;
	private int currentExp;
	private int maxExp;
	private int maxEnergy;
    
	private Transform topTF;
	private Transform centerTF;
	private Transform centerAni;
	private Transform DarkPanel;
	private Transform bottomTF;
    private Dictionary<int,Transform> mainButtonDic;
	private UILabel levelLabel;
	private UILabel energyLable;
	private UISlider levelSlider;
	private UISlider energySlider;
	private UILabel coinLabel;
	private UILabel cashLabel;
	private UISprite topBG;
	private UISprite bottomBG;
	private List<GameObject> ButtonObjs = new List<GameObject>();

    private UIButton addCashButton;
    private UIButton addEnergyButton;
	private UIButton HeadButton;

	//私有成员变量
	private UICircleTexture HeadCircleTex;
	private UITexture HeadTex;
	private UISprite redSprite;

	private Transform boardTF;
	private Transform boardAttachTF;

	private Transform coreMenubottomTF;
	private Transform coreMenutopTF;

	private UISprite boardbg0;
	private UISprite boardbg1;

	private OptionMainpageView ompv;

	Dictionary<int,Transform> viewBordDic;

	private Vector3 borddownV3;

	private bool _hasNewMail = false;


}
