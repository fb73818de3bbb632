/*
 * Builds the scrolling demon list for the demon page. The controller's path is Init, then
 * CreateView(list). For each demon this clones the DemonCopyOrigin row into Grid, and AddDemon
 * fills its labels and HP bar, starts a countdown and sets the buttons by status. Refresh tears
 * the rows down and builds them again. A second path, CreateView(ctrl, list), fills a
 * ScrollView_template with DemonDetail prefabs and adds reward buttons; only that path uses
 * scroll, demonDic and buttonDic. Both paths show status 0 and 1 as live, 2 as killed and 3 as
 * escaped.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemonPageView : MonoBehaviour
{
	public DemonPageController controller;
	private List<DemonData> demonList;
	private ScrollView_template scroll;
	/// <summary>
	/// Keyed by userdemonid; filled only by CreateView(ctrl, list).
	/// </summary>
	private Dictionary<int, DemonData> demonDic;
	/// <summary>
	/// Button IDs from the scroll template, enumerated in ascending key order.
	/// </summary>
	private SortedDictionary<int, Transform> buttonDic;
	private DemonRecordView currentRecordView;
	private UILabel assistCountLabel;
	private GameObject demonCopyOrigin;
	private Transform gridT;

	public void Init(DemonPageController ctrl)
	{
		controller = ctrl;
		assistCountLabel = UTTools.DeepChildSearch(transform, "AssistCountLabel").GetComponent<UILabel>();
		demonCopyOrigin = UTTools.DeepChildSearch(transform, "DemonCopyOrigin").gameObject;
		gridT = UTTools.DeepChildSearch(transform, "Grid");
		UIButton backButton = UTTools.DeepChildSearch(transform, "Button200").GetComponent<UIButton>();
		List<EventDelegate> btnEvent = new List<EventDelegate>();
		btnEvent.Add(new EventDelegate(()=> 
		{
			// Sends the Button200 object so the controller can parse 200 from its name and go
			// back.
			controller.OnBtnClick(backButton.gameObject);
		}));
		backButton.onClick = btnEvent;
	}

	public void SetLeftHelpCount(int leftHelpCount)
	{
		assistCountLabel.text = leftHelpCount.ToString();
	}

	public void CreateView(List<DemonData> list)
	{
		// Keeps only the list reference. Rows work on the same DemonData objects, so the timers
		// write remainTime back into the shared objects.
		demonList = list;
		int count = demonList.Count;
		for (int i = 0; i < count; i++)
		{
			DemonData demon = list[i];
			GameObject go = ResourceSystem.CopyGameObjToParent(demonCopyOrigin, gridT);
			// Example: index 3 and userdemonid 12345 give "Demon_003_12345".
			go.name = "Demon_" + i.ToString().PadLeft(3, '0') + "_" + demon.userdemonid;
			go.SetActive(true);
			AddDemon(go, demon);
		}

		// Reposition lays out the new rows. The grid's parent must hold the UIScrollView, which is
		// then reset to the top.
		UIGrid grid = gridT.GetComponent<UIGrid>();
		grid.Reposition();
		UIScrollView scrollView = gridT.parent.GetComponent<UIScrollView>();
		scrollView.ResetPosition();
	}

	private void AddDemon(GameObject demonGO, DemonData demon)
	{
		Transform tDemon = demonGO.transform;
		UILabel uiLabel;
		UnityEngine.Transform tDemonName = UTTools.DeepChildSearch(tDemon, "DemonName");
		uiLabel = tDemonName.GetComponent<UILabel>();
		uiLabel.text = demon.demonname;
		UnityEngine.Transform tFounder = UTTools.DeepChildSearch(tDemon, "Founder");
		uiLabel = tFounder.GetComponent<UILabel>();
		uiLabel.text = demon.finder;
		UnityEngine.Transform tSlider = UTTools.DeepChildSearch(tDemon, "HPSlider");
		UISlider uiSlider = tSlider.GetComponent<UISlider>();
		uiSlider.value = demon.hp * 1f / demon.maxhp;
		UnityEngine.Transform tHpValue = UTTools.DeepChildSearch(tDemon, "HPValue");
		uiLabel = tHpValue.GetComponent<UILabel>();
		uiLabel.text = demon.hp.ToString();
		UnityEngine.Transform tHpMax = UTTools.DeepChildSearch(tDemon, "HPMax");
		uiLabel = tHpMax.GetComponent<UILabel>();
		uiLabel.text = "/" + demon.maxhp.ToString();
		UnityEngine.Transform tRemainTime = UTTools.DeepChildSearch(tDemon, "EscapeTime");
		UILabel timeLabel = tRemainTime.GetComponent<UILabel>();
		// Example: lefttime 600 and a tick value of 30 give remainTime 570 and the text "0:09:30".
		// Ticks past lefttime clamp to 0. The stored remainTime is what the detail window
		// displays.
		TimeTask task = new TimeTask(tDemon, (second) =>
		{
			demon.remainTime = demon.lefttime - second;
			if (demon.remainTime < 0)
			{
				demon.remainTime = 0;
			}
			timeLabel.text = GetRemainTime(demon.remainTime);
		});

		UIButton btnBattle = UTTools.DeepChildSearch(tDemon, "BattleButton").GetComponent<UIButton>();
		UIButton btnAssist = UTTools.DeepChildSearch(tDemon, "AssistButton").GetComponent<UIButton>();
		GameObject objStatusEscape = UTTools.DeepChildSearch(tDemon, "EscapedSign").gameObject;
		GameObject objStatusWin = UTTools.DeepChildSearch(tDemon, "KilledSign").gameObject;
		// Status values other than 0 to 3 match no case, leaving buttons, signs and timer as they
		// are in the template.
		switch (demon.status)
		{
			case 0:
			case 1:
			{
				// As in the detail window, only the finder, matched by nickname, sees the battle
				// button.
				if (demon.finder == PlayerController.GetInstance().GetSplayer().GetUserNickName())
				{
					btnBattle.gameObject.SetActive(true);
					btnAssist.gameObject.SetActive(false);
				}
				else
				{
					btnBattle.gameObject.SetActive(false);
					btnAssist.gameObject.SetActive(true);
				}
				List<EventDelegate> btnEvent = new List<EventDelegate>();
				btnEvent.Add(new EventDelegate(() => 
				{
					// Named "DetailBox" so Refresh can find and destroy it. Its battle callback
					// starts a fight, and its apply callback sends a friend request with no
					// callback.
					GameObject copyGO = ResourceSystem.AddLoadLocalToParent("Demon/DemonDetailBox", typeof(GameObject), transform) as GameObject;
					copyGO.name = "DetailBox";
					DemonDetailWindowView detailWnd = copyGO.GetComponent<DemonDetailWindowView>();
					detailWnd.RefreshData(demon, (obj1) =>
					{
						DemonData data = obj1 as DemonData;
						controller.StartDemonBattle(data.userdemonid, data.npcid);
					}, (obj2) =>
					{
						DemonPlayerData data = obj2 as DemonPlayerData;
						controller.ApplyFriend(data.userID, null);
					});
				}));
				// Both buttons share the handler that opens the detail window.
				btnBattle.onClick = btnEvent;
				btnAssist.onClick = btnEvent;
				objStatusEscape.SetActive(false);
				objStatusWin.SetActive(false);
			}
			break;
			case 2:
				objStatusEscape.SetActive(false);
				objStatusWin.SetActive(true);
				btnBattle.gameObject.SetActive(false);
				btnAssist.gameObject.SetActive(false);
				// Finished demons hide the countdown label, even though its timer was already
				// created above.
				timeLabel.gameObject.SetActive(false);
				break;
			case 3:
				objStatusEscape.SetActive(true);
				objStatusWin.SetActive(false);
				btnBattle.gameObject.SetActive(false);
				btnAssist.gameObject.SetActive(false);
				timeLabel.gameObject.SetActive(false);
				break;
		}
    }
 

	public void CreateView(DemonPageController ctrl, List<DemonData> list)
	{
		controller = ctrl;
		demonList = list;
		GameObject go1 = (GameObject)ResourceSystem.AddLoadLocalToParent("Templates/ScrollViewtp", typeof(GameObject), transform);
		scroll = go1.GetComponent<ScrollView_template>();
		scroll.InitAll(ScrollView_template.ButtonType.Wide);
		scroll.TitleLabel.text = ConfigStrings.INSTANCE_TAG_DEMON;

		scroll.ButtonReturn.gameObject.name = "Button200";
		UIButton returnBtn = scroll.ButtonReturn.GetComponent<UIButton>();
		List<EventDelegate> returnEvent = new List<EventDelegate>();
		
		returnEvent.Add(new EventDelegate(()=> {
			controller.OnBtnClick(returnBtn.gameObject);
		}));
		returnBtn.onClick = returnEvent;

		int count = demonList.Count;
		buttonDic = scroll.AddButton(count);
		demonDic = new Dictionary<int, DemonData>();
		foreach(DemonData demon in demonList)
		{
			// Dictionary.Add throws ArgumentException if two demons share a userdemonid.
			demonDic.Add(demon.userdemonid, demon);
		}

		int i = 0;
		// Pairs the button IDs, in ascending order, with demonList[i], so the list order decides
		// which button gets which demon.
		foreach (int buttonID in buttonDic.Keys)
		{
			AddDemon(buttonID, demonList[i++]);
		}
	}

	private void AddDemon(int buttonID, DemonData demon)
	{
		var go = Instantiate(Resources.Load("Instance/Demon/DemonDetail")) as GameObject;
		var tDemon = go.transform;
		scroll.AddContentToButton(buttonID, go);
		Transform tDemonName = tDemon.FindChild("DemonName");
		UILabel uiLabel = tDemonName.GetComponent<UILabel>();
		uiLabel.text = demon.demonname;
		Transform tFounder = tDemon.FindChild("Founder");
		uiLabel = tFounder.GetComponent<UILabel>();
		// DEMON_FINDER is used as a format string with the finder name as argument {0}.
		uiLabel.text = string.Format(ConfigStrings.DEMON_FINDER, demon.finder);
		Transform tSlider = tDemon.FindChild("Slider");
		Transform tHp = tSlider.FindChild("DemonHp");
		uiLabel = tHp.GetComponent<UILabel>();
		uiLabel.text = demon.hp + "/" + demon.maxhp;
		UISlider uiSlider = tSlider.GetComponent<UISlider>();
		uiSlider.value = demon.hp * 1f / demon.maxhp;
		Transform tRemainTime = tDemon.FindChild("RemainTime");
		UILabel timeLabel = tRemainTime.GetComponent<UILabel>();
		TimeTask task = new TimeTask(tDemon, (second) =>
		{
			// A local value only: unlike the grid path, this timer does not write
			// demon.remainTime.
			int remainTime = demon.lefttime - second;
			if(remainTime < 0)
			{
				remainTime = 0;
			}
			timeLabel.text = GetRemainTime(remainTime);
		});

		// Only statuses 0 and 1 set this flag; any other status hides the battle button.
		bool hasButton = false;
		Transform tStatus = tDemon.FindChild("Status");
		UILabel statusLabel = tStatus.GetComponent<UILabel>();
		switch (demon.status)
		{
			case 0:
			case 1:
				tSlider.gameObject.SetActive(true);
				tStatus.gameObject.SetActive(false);
				hasButton = true;
				break;
			case 2:
				tSlider.gameObject.SetActive(false);
				tStatus.gameObject.SetActive(true);
				statusLabel.text = ConfigStrings.DEMON_WIN;
				break;
			case 3:
				tSlider.gameObject.SetActive(false);
				tStatus.gameObject.SetActive(true);
				statusLabel.text = ConfigStrings.DEMON_ESCAPE;
				break;
		}
		Transform tBattleButton = tDemon.FindChild("BattleButton");
		if (hasButton)
		{
			UIButton buttonAttack = tBattleButton.GetComponent<UIButton>();
			List<EventDelegate> attackEvent = new List<EventDelegate>();
			attackEvent.Add(new EventDelegate(() => 
			{
				controller.StartDemonBattle(demon.userdemonid, demon.npcid);
			}));
			buttonAttack.onClick = attackEvent;
		}
		else
		{
			tBattleButton.gameObject.SetActive(false);
		}

		Transform tRewardButton = tDemon.FindChild("RewardButton");
		// Rewards apply only to killed (2) or escaped (3) demons.
		if (demon.status == 2 || demon.status == 3)
		{
			tRewardButton.gameObject.SetActive(true);
			UIButton rewardButton = tRewardButton.GetComponent<UIButton>();
			// 0 means unclaimed and gets a click handler, while -1 and 1 grey the button out. Any
			// other value leaves the button as it is in the prefab.
			if (demon.isRewarded == 0)
			{
				List<EventDelegate> attackEvent = new List<EventDelegate>();
				attackEvent.Add(new EventDelegate(() => 
				{
					controller.GetDemonReward(demon.userdemonid, demon.npcid);
				}));
				rewardButton.onClick = attackEvent;
			}
			else if (demon.isRewarded == -1 || demon.isRewarded == 1)
			{
				// Disabling the UIButton alone does not grey it. So each UIButtonColor also gets a
				// gray default and is disabled, and the child sprite is tinted as well.
				rewardButton.enabled = false;
				rewardButton.UpdateColor(false, true);
				UIButtonColor[] buttonColors = rewardButton.GetComponents<UIButtonColor>();
				foreach (UIButtonColor each in buttonColors)
				{
					each.defaultColor = Color.gray;
					each.enabled = false;
				}
				UISprite rewardButtonSprite = tRewardButton.FindChild("Sprite").GetComponent<UISprite>();
				rewardButtonSprite.color = Color.gray;
			}
		}
	}

	public void Refresh(List<DemonData> list)
	{
		// Removes an open detail window first, since it shows data from the old list.
		Transform t = transform.FindChild("DetailBox");
		if (t != null)
		{
			Destroy(t.gameObject);
		}
		UTTools.CleanChildren(gridT);
		CreateView(list);
	}

	public void Exit()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Same format as the detail window: 3725 seconds gives "1:02:05".
	/// </summary>
	private string GetRemainTime(int seconds)
	{
		string format = "{0}:{1:00}:{2:00}";
		return string.Format(format, seconds / 3600, (seconds % 3600) / 60, seconds % 60);
	}
}
