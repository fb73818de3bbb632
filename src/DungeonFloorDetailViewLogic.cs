/*
 * Shows the details of one dungeon floor and lets the player pick a card pack and an item before
 * starting a challenge. A caller loads the prefab with CreateDungeonFloorD, then calls
 * installData, which caches the child widgets, fills the title and rewards, and wires the buttons.
 * The chosen pack id and item id live in two fields that the pack popup and the item-select list
 * update. The challenge button hands both ids to the stored callback and then destroys the panel.
 */
using System;
using UnityEngine;


public sealed class DungeonFloorDetailViewLogic:MonoBehaviour
{
	//static
	public delegate void OnChallenge(int useCardGroupId,int useItemid);

	//object

	SDungeonOneFloorDetailVO _fd;
	/// <summary>
	/// Set by installData; the challenge button does nothing while it is null.
	/// </summary>
	OnChallenge _onChallenge;

	UIButton Sprite_closBtn;
	UIButton Sprite_changle;
	UIButton Sprite_blackBackground;
	UIButton Sprite_itemBack;
	UIButton Sprite_currentCardGroup;
	UISprite Sprite_getItem;
	UILabel Label_title;
	UILabel Label_selectItem;
	GameObject Sprite_reward0;
	GameObject Sprite_reward1;
	GameObject Sprite_popList;
	UIGrid Grid_items;

	/// <summary>
	/// Seeded from the floor data's current pack and replaced whenever a pack is picked in the
	/// popup.
	/// </summary>
	int currentCardGroupId;
	int currentUsedItem;

	static public GameObject CreateDungeonFloorD()
	{
		// Returns only the GameObject; the caller must fetch this component and call installData
		// before the panel is usable.
		GameObject ret=ResourceSystem.InitFromLoadLocal("Dungeon/DungeonFloorDetailView",typeof(GameObject))as GameObject;
		return ret;
	}

	public void installData(SDungeonOneFloorDetailVO fd, OnChallenge onchallenge)
	{
		// init must run first because every later step reads the widget fields it fills.
		init();
		_fd=fd;
		currentCardGroupId=_fd.currentPackId;
		_onChallenge=onchallenge;
		// The floor id is wrapped in an NGUI [00ff00]...[-] color tag so it renders green.
		Label_title.text=string.Format("地下城 [00ff00]{0}[-] 层",_fd.FloorId);
		installAward();
		initButtons();
		installCardGroup();
	}

	void installCardGroup()
	{
		Sprite_popList.SetActive(false);
		UILabel label=Sprite_currentCardGroup.transform.Find("Label").GetComponent<UILabel>();
		label.text=string.Format("卡组{0}",currentCardGroupId);
		// Clearing first keeps repeated calls, one per pack pick, from stacking click handlers;
		// the handler is bound by method name, so renaming showCardList breaks it.
		Sprite_currentCardGroup.onClick.Clear();
		Sprite_currentCardGroup.onClick.Add(new EventDelegate(this,"showCardList"));
	}

	void showCardList()
	{
		// Each old entry is detached before Destroy because Destroy only takes effect at the end
		// of the frame; left attached, Find would keep returning it and the loop would not end.
		while(Sprite_popList.transform.Find("cardGroup")!=null)
		{
			GameObject todel=Sprite_popList.transform.Find("cardGroup").gameObject;
			todel.transform.parent=null;
			UnityEngine.Object.Destroy(todel);
		}
		Sprite_popList.SetActive(true);
		GameObject template=Sprite_popList.transform.Find("Sprite0").gameObject;
		template.SetActive(false);
		for(int i=0;i<_fd.myPackList.Count;i++)
		{
			GameObject current=UnityEngine.Object.Instantiate(template)as GameObject;
			current.SetActive(true);
			current.transform.parent=Sprite_popList.transform;
			current.transform.localScale=Vector3.one;
			// Entries stack 80 units apart starting at y=28, so three packs sit at 28, 108 and
			// 188.
			current.transform.localPosition=new Vector3(0,28+i*80,0);
			UILabel label=current.transform.Find("Label").GetComponent<UILabel>();
			label.text=string.Format("卡组{0}",_fd.myPackList[i]);

			UIButton btn=current.GetComponent<UIButton>();
			// Copied per iteration so each button's closure keeps its own pack id rather than the
			// loop variable.
			int groupid=_fd.myPackList[i];
			btn.onClick.Clear();
			// Renamed so the cleanup loop at the top finds it next time, while the hidden Sprite0
			// template keeps its name and survives.
			current.name="cardGroup";
			btn.onClick.Add(new EventDelegate(()=>{
				currentCardGroupId=groupid;
				// Re-running installCardGroup updates the label and hides the popup again.
				installCardGroup();
			}));

		}
		//resize background
		UISprite background=Sprite_popList.GetComponent<UISprite>();
		// The background grows with the entries, e.g. three packs give a height of 240.
		background.height=_fd.myPackList.Count *80;
	}

	void hideCardList()
	{
		Sprite_popList.SetActive(false);
	}

	void initButtons()
	{
		Sprite_closBtn.onClick.Clear();
		Sprite_closBtn.onClick.Add(new EventDelegate(this,"closeThis"));
		Sprite_blackBackground.onClick.Clear();
		Sprite_blackBackground.onClick.Add(new EventDelegate(this,"closeThis"));

		Sprite_changle.onClick.Clear();
		Sprite_changle.onClick.Add(new EventDelegate(()=>{
			if(_onChallenge!=null)
			{
				// The callback runs before the panel is destroyed, so it can still read this
				// panel's state.
				_onChallenge(currentCardGroupId,currentUsedItem);
				closeThis();
			}
		}));

		Sprite_itemBack.onClick.Clear();
		Sprite_itemBack.onClick.Add(new EventDelegate(()=>{
			DungeonItemSelectList itemSelectList=DungeonItemSelectList.create();
			// The list is parented under this panel, so destroying the panel also removes a list
			// that is still open.
			ResourceSystem.MoveGameObjToParent(itemSelectList.gameObject,this.transform);

			itemSelectList.installData(_fd.items,(object itemid)=>{
				UnityEngine.Debug.Log("select item "+itemid.ToString());
				// The list passes a boxed int, so parsing its string form gives back the item id;
				// the same id is used as the icon's sprite name.
				currentUsedItem=int.Parse(itemid.ToString());
				UTTools.DeepChildSearch(this.transform,"Sprite_icon").GetComponent<UISprite>().spriteName=itemid.ToString();
				UTTools.DeepChildSearch(this.transform,"Sprite_icon").GetComponent<UISprite>().enabled=true;
			});
		}));
	}

	void  installAward()
	{
		int index=0;
		Sprite_reward0.SetActive(false);
		Sprite_reward1.SetActive(false);
		// Card, equipment, NPC skill and chip rewards become icons in Grid_items; every other type
		// fills one of two fixed reward slots with a sprite and an amount.
		foreach(SRewardData rd in _fd.reward)
		{

			//============
			//item icons
			//============
			switch(rd.rewardType)
			{
			case SItemType.CARD:
			case SItemType.EQUIPMENT:
			case SItemType.NPC_SKILL:
			case SItemType.CHIP:
				{
					GameObject icon=RewardIconCreateLogic.CreateRewardIcon(rd,ItemIconViewLogic.IconSize.size76,Sprite_getItem.depth,Grid_items.transform);
					break;
				}
			default://常规奖励
				{
					GameObject reward=Sprite_reward0;
					// Only index 1 selects Sprite_reward1; every other index uses Sprite_reward0.
					if(index==1)reward=Sprite_reward1;
					reward.SetActive(true);
					UISprite sp=reward.GetComponent<UISprite>();
					UILabel lab=reward.transform.Find("Label_reward").GetComponent<UILabel>();
					// The sprite name comes from the enum's integer value, so a reward type of
					// value 3 shows sprite "type3".
					sp.spriteName="type"+((int)rd.rewardType).ToString();
					lab.text=rd.num.ToString();
					index++;
					break;
				}
			}
		}
		// Lays out the icons added in the loop.
		Grid_items.Reposition();
	}

	void init()
	{
		Sprite_closBtn=UTTools.DeepChildSearch(this.transform,"Sprite_closBtn").GetComponent<UIButton>();
		Sprite_changle=UTTools.DeepChildSearch(this.transform,"Sprite_changle").GetComponent<UIButton>();
		Sprite_blackBackground=UTTools.DeepChildSearch(this.transform,"Sprite_blackBackground").GetComponent<UIButton>();
		Sprite_itemBack=UTTools.DeepChildSearch(this.transform,"Sprite_itemBack").GetComponent<UIButton>();
		Sprite_currentCardGroup=UTTools.DeepChildSearch(this.transform,"Sprite_currentCardGroup").GetComponent<UIButton>();
		Sprite_getItem=UTTools.DeepChildSearch(this.transform,"Sprite_getItem").GetComponent<UISprite>();

		Label_title=UTTools.DeepChildSearch(this.transform,"Label_title").GetComponent<UILabel>();
		Label_selectItem=UTTools.DeepChildSearch(this.transform,"Label_selectItem").GetComponent<UILabel>();
		Sprite_reward0=UTTools.DeepChildSearch(this.transform,"Sprite_reward0").gameObject;
		Sprite_reward1=UTTools.DeepChildSearch(this.transform,"Sprite_reward1").gameObject;
		Sprite_popList=UTTools.DeepChildSearch(this.transform,"Sprite_popList").gameObject;
		Grid_items=UTTools.DeepChildSearch(this.transform,"Grid_items").GetComponent<UIGrid>();
	}

	public void closeThis()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}

}
