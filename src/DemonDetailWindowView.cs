/*
 * Detail popup for one demon. RefreshData fills the header labels and HP bar, wires the battle or
 * assist button, and clones one row per participating player into a grid. Init runs inside
 * RefreshData, so RefreshData is the single entry point and must be called before any label is
 * used. The escape countdown is not computed here: a timer re-reads demon.remainTime, which the
 * list view's own timer keeps updating. The back button destroys the whole window.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemonDetailWindowView : MonoBehaviour
{
	private UILabel demonNameLabel;
	private UILabel demonLevelLabel;
	private UILabel escapeTime;
	private UILabel founderLabel;
	private UILabel hpLabel;
	private UILabel maxHpLabel;
	private UISlider hpRate;
	private GameObject playerCopyOrigin;
	private Transform gridT;

	private void Init()
	{
		demonNameLabel = UTTools.DeepChildSearch(transform, "DemonName").GetComponent<UILabel>();
		demonLevelLabel = UTTools.DeepChildSearch(transform, "DemonLevel").GetComponent<UILabel>();
		escapeTime = UTTools.DeepChildSearch(transform, "EscapeTime").GetComponent<UILabel>();
		founderLabel = UTTools.DeepChildSearch(transform, "Founder").GetComponent<UILabel>();
		hpLabel = UTTools.DeepChildSearch(transform, "HPValue").GetComponent<UILabel>();
		maxHpLabel = UTTools.DeepChildSearch(transform, "HPMax").GetComponent<UILabel>();
		hpRate = UTTools.DeepChildSearch(transform, "HPSlider").GetComponent<UISlider>();
		playerCopyOrigin = UTTools.DeepChildSearch(transform, "PlayerCopyOrigin").gameObject;
		gridT = UTTools.DeepChildSearch(transform, "Grid");
		UIButton backButton = UTTools.DeepChildSearch(transform, "BackButton").GetComponent<UIButton>();
		List<EventDelegate> btnEvent = new List<EventDelegate>();
		btnEvent.Add(new EventDelegate(() => 
		{
			if (gameObject != null)
			{
				// Destroys this popup's root, which the page view creates under itself with the
				// name "DetailBox".
				GameObject.Destroy(gameObject);
			}
		}));
		backButton.onClick = btnEvent;
	}

	public void RefreshData(DemonData demon, CallBackWithObj onBattleClick, CallBackWithObj onApplyClick)
	{
		Init();
		demonNameLabel.text = demon.demonname;
		// Each tick shows the remaining time that the page list timer has already clamped and
		// stored, so both views stay in step.
		TimeTask task = new TimeTask(gameObject, (second) =>
		{
			escapeTime.text = GetRemainTime(demon.remainTime);
		});

		founderLabel.text = demon.finder;
		hpLabel.text = demon.hp.ToString();
		maxHpLabel.text = "/" + demon.maxhp.ToString();
		// Float division: hp 750 of maxhp 1000 gives 0.75. A maxhp of 0 gives NaN or infinity
		// rather than an exception.
		hpRate.value = demon.hp * 1f / demon.maxhp;

		UIButton battleButton = UTTools.DeepChildSearch(transform, "BattleButton").GetComponent<UIButton>();
		UIButton assistButton = UTTools.DeepChildSearch(transform, "AssistButton").GetComponent<UIButton>();
		// One delegate list is shared by both buttons, so battle and assist do the same thing:
		// hand this demon to onBattleClick.
		List<EventDelegate> btnEvent = new List<EventDelegate>();
		btnEvent.Add(new EventDelegate(() => 
		{
			onBattleClick(demon);
		}));
		battleButton.onClick = btnEvent;
		assistButton.onClick = btnEvent;

		// The finder sees the battle button and everyone else sees the assist button, compared by
		// nickname string.
		if (demon.finder == PlayerController.GetInstance().GetSplayer().GetUserNickName())
		{
			battleButton.gameObject.SetActive(true);
			assistButton.gameObject.SetActive(false);
		}
		else
		{
			battleButton.gameObject.SetActive(false);
			assistButton.gameObject.SetActive(true);
		}

		List<DemonPlayerData> players = demon.demonPlayers;
		int playerCount = players.Count;
		for (int i = 0; i < playerCount; i++)
		{
			DemonPlayerData player = players[i];
			// The player variable is declared inside the loop, so each apply-button closure
			// captures its own player.
			GameObject go = ResourceSystem.CopyGameObjToParent(playerCopyOrigin, gridT);
			Transform tDemon = go.transform;
			// Zero padding keeps the names in index order when compared as text; for example,
			// index 7 becomes "player_007".
			go.name = "player_" + i.ToString().PadLeft(3, '0');
			UILabel damageLabel = UTTools.DeepChildSearch(tDemon, "DamageValue").GetComponent<UILabel>();
			damageLabel.text = player.damage.ToString();
			UILabel fightTimeLabel = UTTools.DeepChildSearch(tDemon, "FightTime").GetComponent<UILabel>();
			fightTimeLabel.text = player.fightTimes.ToString();
			UISprite headIcon = UTTools.DeepChildSearch(tDemon, "PlayerIcon").GetComponent<UISprite>();
			// userIcon holds a number as text. It is parsed to choose the atlas and also used
			// unchanged as the sprite name, and non-numeric text throws FormatException.
			headIcon.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0, int.Parse(player.userIcon));
			headIcon.spriteName = player.userIcon;
			UILabel playerLevelLabel = UTTools.DeepChildSearch(tDemon, "PlayerLevel").GetComponent<UILabel>();
			playerLevelLabel.text = "lv." + player.userLevel;
			UILabel playerNameLabel = UTTools.DeepChildSearch(tDemon, "PlayerName").GetComponent<UILabel>();
			playerNameLabel.text = player.userName;
			UIButton applyBtn = UTTools.DeepChildSearch(tDemon, "AddFriendButton").GetComponent<UIButton>();
			// Friends get no button. Others get one that passes this row's player to onApplyClick.
			if(!player.isFriend)
			{
				applyBtn.gameObject.SetActive(true);
				List<EventDelegate> applyBtnEvent = new List<EventDelegate>();
				applyBtnEvent.Add(new EventDelegate(() =>
				{
					onApplyClick(player);
				}));
				applyBtn.onClick = applyBtnEvent;
			}
			else
			{
				applyBtn.gameObject.SetActive(false);
			}
		}
		UIGrid grid = gridT.GetComponent<UIGrid>();
		grid.Reposition();
		// Requires the grid's parent to carry a UIScrollView. ResetPosition after Reposition
		// scrolls back to the start of the newly laid out rows.
		gridT.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	private string GetRemainTime(int seconds)
	{
		string format = "{0}:{1:00}:{2:00}";
		// Hours are neither padded nor wrapped: 3725 seconds gives "1:02:05" and 90000 gives
		// "25:00:00".
		return string.Format(format, seconds / 3600, (seconds % 3600) / 60, seconds % 60);
	}
}
