/*
 * Shows one card's stats and three skill slots, each with how many skill books are owned and
 * needed to upgrade it. CreateCardSkillView must run first: it loads the prefab and stores the
 * parent info view, open mode and upgrade callback. InitButtons reads these during the lazy Init
 * that the first RefreshWithData triggers. Each refresh redraws every slot. An add-button click
 * passes the 1-based slot to onUpgrade and remembers it, so the next refresh plays an effect on
 * that slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSkillView : MonoBehaviour {

	/// <summary>
	/// NGUI color tags wrap only the owned count, {0}, followed by the needed count, {1}.
	/// ENOUGHITEM is used when owned &gt;= needed, so 3 owned of 5 needed uses NOTENOUGHITEM.
	/// </summary>
	const string ENOUGHITEM="[61cc1c]{0}[-]/{1}";
	const string NOTENOUGHITEM="[fe4949]{0}[-]/{1}";

	/// <summary>
	/// Maps card quality 1–7 to the ribbon sprite suffix, so quality 5 gives "ribbon3".
	/// RefreshWithData indexes it directly, so a quality outside 1–7 throws.
	/// </summary>
	Dictionary<int,int> ribbonColorDic=new Dictionary<int, int> ()
	{
		{1,1},//白1
		{2,2},//绿1
		{3,2},//绿2
		{4,3},//蓝1
		{5,3},//蓝2
		{6,3},//蓝3
		{7,4},//紫
	};
	/// <summary>
	/// Suffix appended to the card name by quality, so quality 6 shows "Name+2".
	/// </summary>
	Dictionary<int,string> gradeAdditionDic=new Dictionary<int,string>(){
		{1,string.Empty},
		{2,string.Empty},
		{3,"+1"},
		{4,string.Empty},
		{5,"+1"},
		{6,"+2"},
		{7,string.Empty}
	};
	/// <summary>
	/// Highest skill level per quality. When a skill's level reaches it, the slot shows
	/// UpgradeToAdd instead of a book count; quality 4 caps at level 6.
	/// </summary>
	Dictionary<int,int> skillLevelDic=new Dictionary<int, int>()
	{
		{1,2},
		{2,3},
		{3,4},
		{4,6},
		{5,7},
		{6,8},
		{7,10},
	};
	/// <summary>
	/// Books needed to upgrade from each current skill level; a cost of 0 at level 10 is treated as
	/// no further upgrade.
	/// </summary>
	Dictionary<int, int> skill1CostDic = new Dictionary<int, int>()
	{
		{1, 1},{2, 1},{3, 3},{4, 5},{5, 5},{6, 10},{7, 10},{8, 15},{9, 20},{10, 0},
	};
	Dictionary<int, int> skill2CostDic = new Dictionary<int, int>()
	{
		{1, 1},{2, 1},{3, 3},{4, 5},{5, 5},{6, 10},{7, 10},{8, 15},{9, 20},{10, 0},
	};
	Dictionary<int, int> skill3CostDic = new Dictionary<int, int>()
	{
		{1, 1},{2, 1},{3, 3},{4, 5},{5, 5},{6, 10},{7, 10},{8, 15},{9, 20},{10, 0},
	};
	
	/// <summary>
	/// Built in Init so that slot i reads its cost from skillCostArray[i].
	/// </summary>
	Dictionary<int, int>[] skillCostArray;
	
	UILabel cardNameValueLabel;
	UISprite ribbonValueSprite;
	Transform cardIconParent;
	UILabel atkValueLabel;
	UILabel hpValueLabel;
	UILabel waitValueLabel;
	UISprite starsValueSprite;
	Transform skillsParent;
	
	UIButton backButton;
	UIButton detailButton;
	UIButton switchButton;
	UIButton upgradeButton;
	UIButton sellButton;

	CardInfoView infoView;

	ItemIconViewLogic cardIcon;

	int maxLevel=0;

	CardInfoView.OpenMode openMode;

	/// <summary>
	/// 1-based slot whose upgrade was just requested; 0 means no effect is pending.
	/// </summary>
	private int m_selSkillEffIndex = 0; 
	private GameObject m_skillEffObj;

	/// <summary>
	/// Receives the 1-based slot index, 1–3, of the skill to upgrade.
	/// </summary>
	CallBackWithObj onUpgrade;

	bool inited = false;

	/// <summary>
	/// Caches the named child widgets once and wires the buttons. Runs from RefreshWithData, after
	/// CreateCardSkillView has set infoView and openMode.
	/// </summary>
	private void Init()
	{
		if(inited)
		{
			return;
		}

		cardNameValueLabel=UTTools.DeepChildSearch(transform,"CardName").GetComponent<UILabel>();
		ribbonValueSprite=UTTools.DeepChildSearch(transform,"Ribbon").GetComponent<UISprite>();
		cardIconParent=UTTools.DeepChildSearch(transform,"CardIconParent");
		atkValueLabel=UTTools.DeepChildSearch(transform,"ATKValue").GetComponent<UILabel>();
		hpValueLabel=UTTools.DeepChildSearch(transform,"HPValue").GetComponent<UILabel>();
		waitValueLabel=UTTools.DeepChildSearch(transform,"WaitValue").GetComponent<UILabel>();
		starsValueSprite=UTTools.DeepChildSearch(transform,"StarsValue").GetComponent<UISprite>();
		
		skillsParent=UTTools.DeepChildSearch(transform,"Skills");

		backButton=UTTools.DeepChildSearch(transform,"BackButton").GetComponent<UIButton>();
		detailButton=UTTools.DeepChildSearch(transform,"DetailButton").GetComponent<UIButton>();
		switchButton=UTTools.DeepChildSearch(transform,"SwitchButton").GetComponent<UIButton>();
		upgradeButton=UTTools.DeepChildSearch(transform,"StrengthButton").GetComponent<UIButton>();
		sellButton=UTTools.DeepChildSearch(transform,"SellButton").GetComponent<UIButton>();
		
		skillCostArray = new Dictionary<int, int>[]{	skill1CostDic, skill2CostDic, skill3CostDic};
		InitButtons();

		// In the team page's guide mode, points the guide at this view and moves it to its next
		// step.
		TeamPageController0 currentController=(ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0);
		if (currentController!=null                     && currentController.guideMode)
		{
			currentController.guideButtonTransform=transform;
			currentController.EndThisGuide();
			currentController.DoGuide();
		}

		inited = true;
	}

	/// <summary>
	/// The detail button restores the info view and destroys this view. The other four buttons take
	/// the info view's buttons' onClick lists, so clicking them acts as if on the info view. With
	/// no info view, only the detail button is wired.
	/// </summary>
	private void InitButtons()
	{
		List<EventDelegate> dlgs = new List<EventDelegate> ();
		dlgs.Add (new EventDelegate (()=>{

			if(infoView!=null)
			{
				infoView.ToTopSide();
				infoView.currentSkillView = null;
				infoView.VisUpGradeBtnEff(true);
			}
			GameObject.Destroy(gameObject);

		}));
		detailButton.onClick = dlgs;

		if(infoView!=null)
		{
			backButton.onClick = infoView.backButton.onClick;
			switchButton.onClick = infoView.switchButton.onClick;
			upgradeButton.onClick = infoView.strengthButton.onClick;
			sellButton.onClick = infoView.sellButton.onClick;

			switch(openMode)
			{
			case CardInfoView.OpenMode.Team:
				switchButton.gameObject.SetActive(true);
				sellButton.gameObject.SetActive(false);
				
				// Copies the info view's switch-button caption so both buttons read the same.
				UILabel switchLab=infoView.switchButton.GetComponentInChildren<UILabel>();
				if(switchLab!=null)
				switchButton.GetComponentInChildren<UILabel>().text = switchLab.text;
				break;
			case CardInfoView.OpenMode.Bag:
				switchButton.gameObject.SetActive(false);
				sellButton.gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Loads the "CardInfo/SkillUpgrade" prefab under parent and sets its first child UIPanel to
	/// startDepth (default 36). It stores the arguments but does not call Init.
	/// </summary>
	public static CardSkillView CreateCardSkillView(Transform parent,CardInfoView parentView, CallBackWithObj onUpgrade,CardInfoView.OpenMode openMode, int startDepth = 36)
	{
		GameObject obj = ResourceSystem.AddLoadLocalToParent ("CardInfo/SkillUpgrade", typeof(GameObject), parent);

		UIPanel panel=obj.GetComponentInChildren<UIPanel>();
		panel.depth = startDepth;

		CardSkillView view = obj.GetComponent<CardSkillView> ();
		view.onUpgrade = onUpgrade;
		view.infoView = parentView;
		view.openMode = openMode;

		return view;
	}

	/// <summary>
	/// 更新界面
	/// </summary>
	/// <param name="card">Card.</param>
	public void RefreshWithData(SUserCardData card)
	{
		Init();

		// Plays the upgrade effect on the slot recorded by the last successful add click,
		// replacing any earlier effect, then clears the index so it plays once.
		if(m_selSkillEffIndex != 0)
		{
			if(m_skillEffObj != null)
			{
				GameObject.Destroy(m_skillEffObj);
			}

			m_skillEffObj = GameObject.Instantiate(Resources.Load("UIEffect/weaponplus")) as GameObject;
			Transform trans = UTTools.DeepChildSearch(transform, "Skill" + m_selSkillEffIndex.ToString());
			
			m_skillEffObj.transform.parent = UTTools.DeepChildSearch(trans, "SkillIconParent");
			m_skillEffObj.transform.localPosition = Vector3.zero;
			m_skillEffObj.transform.localScale = Vector3.one;
			
			ParticleSystem[] particleSyss = m_skillEffObj.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem particleSys in particleSyss)
			{
				// A high render queue makes the particles draw after lower-queue materials.
				particleSys.renderer.material.renderQueue = 8000;
			}
			
			m_selSkillEffIndex = 0;
		}

		SNewCardDefaultData cardData=DefaultDataManager.Instance.GetNewDefaultCard(card.CardID);

		cardNameValueLabel.text=cardData.CardName+gradeAdditionDic[card.quality];//需要加“+X”
		ribbonValueSprite.spriteName="ribbon"+ribbonColorDic[card.quality];//颜色由quality决定
		
		atkValueLabel.text=card.Atk.ToString();
		hpValueLabel.text=card.Hp.ToString();
		waitValueLabel.text=cardData.wait.ToString();
		// Integer arithmetic: an atlas sprite 40 wide with star 3 gives 40*3/2 = 60.
		starsValueSprite.width=starsValueSprite.GetAtlasSprite().width*cardData.star/2;

		// The card icon is created on the first refresh and reused afterwards.
		if(cardIcon==null)
		{
			cardIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 20, cardIconParent).GetComponent<ItemIconViewLogic>();
		}

		cardIcon.installUserCard(card);
		
		maxLevel=skillLevelDic[card.quality];//根据不同品质更改
		
		int[] cardSkillArray=card.skillArray;
		int[] cardDefaultSkillArray=cardData.skillArray;


		int[] skillArray=new int[3];
		
		// Owned item counts by item ID; slot i reads its book count under ID i+1.
		List<SUserGameItemData>  itemList = PlayerController.GetInstance ().GetSplayer ().GetPlayerGameItems ();
		Dictionary<int, int> itemsDic = new Dictionary<int, int> ();
		foreach(SUserGameItemData icnData in itemList)
		{
			itemsDic.Add (icnData.itemID, icnData.itemNum);
		}

		for (int i = 0; i < 3; i++) 
		{
			//skills
			Transform skillTrans=skillsParent.FindChild("Skill"+(i+1));
			UILabel skillDescLabel=skillTrans.FindChild("SkillDesc").GetComponent<UILabel>();
			UILabel skillNameLabel=skillTrans.FindChild("SkillName").GetComponent<UILabel>();
			PressEventButton addButton=skillTrans.FindChild("AddButton").GetComponent<PressEventButton>();
			Transform skillIconParent=skillTrans.FindChild("SkillIconParent");
			Transform unlockGrade=skillTrans.FindChild("UnlockGrade");
			Transform upgradeToAdd = skillTrans.FindChild("UpgradeToAdd");
			
			//判断是否是锁的图标
			bool isLocked=false;
			
			// A per-iteration copy, because every closure would otherwise share the loop variable
			// i.
			int index = i + 1;
			
			// A skill ID above 0 means the slot is unlocked. Otherwise the card template's default
			// skill is shown grayed, with the unlock hint.
			if(cardSkillArray[i]>0)
			{
				skillArray[i]=cardSkillArray[i];
				if(unlockGrade!=null)
				{
					unlockGrade.gameObject.SetActive(false);
				}
			}
			else//从未解锁->显示需求级别
			{
				isLocked=true;;
				skillArray[i]=cardDefaultSkillArray[i];
				
				if(unlockGrade!=null)
				{
					unlockGrade.gameObject.SetActive(true);
				}
			}
			
			
			SCardSkillDefaultData skillData=DefaultDataManager.Instance.GetDefaultCardSkillData(skillArray[i]);
			skillNameLabel.text=skillData.SkillName;
			skillDescLabel.text=skillData.Description;
			
			
			// Later refreshes only reinstall the existing icon. The first refresh also creates it
			// and wires the add button's press down/up to show and hide its first child.
			if(skillIconParent.childCount>0)
			{
				skillIconParent.GetChild(0).GetComponent<ItemIconViewLogic>().installSkillDefaultData(skillArray[i]);
				skillIconParent.GetChild(0).GetComponent<ItemIconViewLogic>().setPicGray(isLocked);
			}
			else
			{
				ItemIconViewLogic skillIcnLogic = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 30, skillIconParent).GetComponent<ItemIconViewLogic>();
				skillIcnLogic.installSkillDefaultData(skillArray[i]);
				skillIcnLogic.setPicGray(isLocked);
				
				List<EventDelegate> clickHandle = new List<EventDelegate>();

				clickHandle.Add(new EventDelegate(()=>{
					addButton.transform.GetChild(0).gameObject.SetActive(true);
				}));

				List<EventDelegate> clickUpHandle = new List<EventDelegate>{	
					new EventDelegate(()=>{
					addButton.transform.GetChild(0).gameObject.SetActive(false);
				})}; 
				addButton.onPressDown = clickHandle;
				addButton.onPressUp = clickUpHandle;
				List<EventDelegate> addBtnDlgs = new List<EventDelegate>();

				// An empty list that the unlocked-slot branch later clears and refills.
				addButton.onClick = addBtnDlgs;
			}

			UILabel bookCountLabel=skillTrans.FindChild("BookCount").GetComponent<UILabel>();
			GameObject bookTex= skillTrans.FindChild("skillbook").gameObject;
			if(!isLocked)
			{
				addButton.gameObject.SetActive(true);
				
				// A missing book entry counts as 0 owned.
				if(!itemsDic.ContainsKey(i+1))
				{
					itemsDic.Add(i+1,0);
				}
				int count = itemsDic[i+1];
				// Cost at the current level: a slot-1 skill at level 3 needs 3 books.
				int needCount=skillCostArray[i][skillData.skillLevel];//需要技能书数量
				
				// Three outcomes. If a cost is due and the quality cap is reached (quality 4,
				// level 6, cost 10), UpgradeToAdd is shown. If a cost is due below the cap, the
				// colored count is shown. If the cost is 0, everything is hidden.
				if(needCount>0)
				{
					if(skillLevelDic[card.quality]<=skillData.skillLevel)
					{
						bookCountLabel.text=string.Empty;
						upgradeToAdd.gameObject.SetActive(true);
						addButton.gameObject.SetActive(false);
						bookTex.SetActive(false);
					}
					else
					{
						if(count>=needCount)
						{
							addButton.gameObject.SetActive(true);
							bookCountLabel.text=string.Format(ENOUGHITEM,count,needCount);
						}
						else
						{
							addButton.gameObject.SetActive(false);
							bookCountLabel.text=string.Format(NOTENOUGHITEM,count,needCount);
						}
						
						upgradeToAdd.gameObject.SetActive(false);
						bookTex.SetActive(true);
					}
				}
				else
				{
					addButton.gameObject.SetActive(false);
					skillTrans.FindChild("grayAdd").gameObject.SetActive(false);
					
					bookCountLabel.text=string.Empty;
					upgradeToAdd.gameObject.SetActive(false);
					bookTex.SetActive(false);
				}
				
				// Cleared first so repeated refreshes don't stack handlers. The click re-checks
				// the count and need captured at this refresh and shows a tip when books are
				// short.
				addButton.onClick.Clear();
				addButton.onClick.Add(new EventDelegate(()=>
				                                        {
					if(count>=needCount)
					{
						if(onUpgrade!=null)
						{
							onUpgrade(index);
							m_selSkillEffIndex = index;
						}
					}
					else
					{
						UTTools.CreatTips(ConfigStrings.SKILL_NO_NEEDCOUNT);
					}
				}));
				
				TeamPageController0 guideConrtoller=(ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0);

				if (guideConrtoller!=null && guideConrtoller.guideMode)
				{
					// In guide mode, an extra handler retargets the guide and clears it after the
					// upgrade handler.
					addButton.onClick.Add(new EventDelegate(()=>
					                                        {
						guideConrtoller.guideButtonTransform = transform;
                        GuiderLesson.GetInstance().ClearGuider();
                        GuiderLesson.GetInstance().SetEmpty();
                    }));
				}
			}
			else
			{
				// A locked slot hides the count, book image and add button.
				bookCountLabel.text=string.Empty;
				
				bookTex.SetActive(false);
				addButton.gameObject.SetActive(false);
			}
		}
	}
}
