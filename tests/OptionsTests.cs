/*
 * Exercises the panels reached from the core menu: options, missions and activity. Each case
 * starts a fresh Play. Where it needs different data, it edits the server's Kept entries before
 * opening the panel, under a lock on play.Server. Tip and Button read the shown labels directly,
 * because the UI's own lookup by path cannot pick a row by its text. SoundOff and SoundBackOn
 * share the SoundData folder and must run in that order, so the second start reads the settings
 * the first one saved.
 */
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// The core menu's options panel (the avatar HeadBG), the missions (Button805) and the activity list (Button801).
public class OptionsTests
{
	/// <summary>
	/// True only while a Tips label is active and its text matches exactly; a missing tip counts as
	/// false.
	/// </summary>
	static bool Tip(string text)
	{
		GameObject tip = Engine.FindActive("Tips");
		return tip != null && tip.GetComponent<UILabel>().text == text;
	}

	[Fact]
	public void NicknameChangeShowsTheNewNameAndARefusedOneKeepsTheOld() { Play.Run(Nickname); }
	static void Nickname()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click HeadBG");
			play.Do("click Button700");
			play.Do("click ButtonSure");
			// An empty input is refused, and the name shown must stay the old one with its id.
			play.Until(delegate() { return Tip("昵称不能为空"); }, 5, "refusal tip");
			Assert.Equal("风云少侠(10001)", play.Text("nameLabel"));
			play.Do("click Button700");
			play.Do("type Input 江湖新客");
			play.Do("click ButtonSure");
			// After the change the label is expected to hold just the new name, without the id in
			// brackets.
			play.Until(delegate() { return play.Text("nameLabel") == "江湖新客"; }, 5, "new name");
			Assert.Equal("江湖新客", play.Server.DefaultAccount.Character.Nickname);
		}
	}

	[Fact]
	public void CardCollectionGreysUnownedCardsAndShowsACardsInfo() { Play.Run(Collection); }
	static void Collection()
	{
		using (Play play = new Play().MainPage())
		{
			// The template is a fresh copy, and removing index 3 drops the fourth card.
			JsonData cards = play.Server.Template("card/GetAllUserCards")["data"];
			((IList)cards["usercards"]).RemoveAt(3);  // the character lacks card 4
			// Storing it under the lock keeps the server from reading the entry while it is
			// replaced.
			lock (play.Server) play.Server.DefaultAccount.Character.Kept["card/GetAllUserCards"] = cards;
			play.Do("click HeadBG");
			play.Do("click Button702");
			play.UntilShown("02_0004", 5);
			// An owned card's icon stays in colour; the removed card's icon must be grey.
			Assert.False(play.Shown("02_0001/ItemIcon104x104(Clone)/IconPic").GetComponent<CustomAlphaSprite>().isGray);
			Assert.True(play.Shown("02_0004/ItemIcon104x104(Clone)/IconPic").GetComponent<CustomAlphaSprite>().isGray);
			play.Do("click 02_0004/ItemIcon104x104(Clone)");
			Assert.Equal("磐石卫士", play.Text("TitleNameLabel"));
		}
	}

	[Fact]
	public void NoticesAreMarkedReadWhenOpenedAndTheirRewardIsClaimedOnce() { Play.Run(Notices); }
	static void Notices()
	{
		using (Play play = new Play().MainPage())
		{
			JsonData kept = null;
			play.Do("click HeadBG");
			play.Do("click Buttons/Button703");
			play.UntilShown("Notice802/redPoint", 5);
			Assert.Null(Engine.FindActive("Notice803/redPoint"));
			play.Do("click Notice802");
			// The delegate also keeps a reference to the notices, for the later check that the
			// same entry reached status 2.
			play.Until(delegate() { kept = play.Server.DefaultAccount.Character.Kept["notices"]; return (int)kept[1]["status"] == 1; }, 5, "read");
			Assert.Null(Engine.FindActive("Notice802/redPoint"));
			int coins = play.Server.DefaultAccount.Character.Coins;
			play.Do("click Sprite_getAward");
			play.Until(delegate() { return play.Text("Label_getAward") == "关闭"; }, 5, "claimed");
			Assert.Null(Engine.FindActive("Notice802"));
			// Claiming the reward adds 500 coins, shown at once on the core menu.
			Assert.Equal((coins + 500).ToString(), play.Text("CoinLabel"));
			// The second tap on the button, now labelled as close, shuts the notice before the
			// panel is left.
			play.Do("click Sprite_getAward");
			play.Do("click Button707");
			play.Do("wait 0.2");
			play.Do("click Buttons/Button703");
			play.UntilShown("Notice801", 5);
			// The claimed notice is no longer listed when the notices are opened again.
			Assert.Null(Engine.FindActive("Notice802"));
			Assert.Equal(2, (int)kept[1]["status"]);
			// The server's coins match the label, so the 500 were added once.
			Assert.Equal(coins + 500, play.Server.DefaultAccount.Character.Coins);
			play.Do("click Notice801");  // no reward: its button closes it
			play.Do("click Sprite_getAward");
			Assert.Null(Engine.FindActive("Sprite_getAward"));
		}
	}

	/// <summary>
	/// This folder is emptied before the first run only; the second run must find the settings the
	/// first saved.
	/// </summary>
	static readonly string SoundData = Path.Combine(Path.GetTempPath(), "cardgame-test-sound");

	[Fact]
	public void MusicAndSoundTogglesSwitchAndAreRememberedForTheNextStart()
	{
		if (Directory.Exists(SoundData)) Directory.Delete(SoundData, true);
		Play.Run(SoundOff);
		Play.Run(SoundBackOn);
	}
	static void SoundOff()
	{
		using (Play play = new Play(SoundData).MainPage())
		{
			play.Do("click HeadBG");
			// Music starts on, so the first tap turns it off.
			Assert.True(play.Shown("Button705").GetComponent<UIToggle>().value);
			play.Do("click Button705");
			play.Do("click Button706");
			Assert.False(play.Shown("Button705").GetComponent<UIToggle>().value);
			Assert.False(play.Shown("Button706").GetComponent<UIToggle>().value);
			Assert.False(SoundManager.Instance.isMusicOn());
		}
	}
	static void SoundBackOn()
	{
		using (Play play = new Play(SoundData).MainPage())
		{
			play.Do("click HeadBG");
			Assert.False(play.Shown("Button705").GetComponent<UIToggle>().value);
			Assert.False(play.Shown("Button706").GetComponent<UIToggle>().value);
			// Only music is switched back on; sound effects must stay off, so the two settings are
			// kept apart.
			play.Do("click Button705");
			Assert.True(SoundManager.Instance.isMusicOn());
			Assert.False(SoundManager.Instance.isEffectOn());
		}
	}

	// The label of the button of the shown mission row with that name (rows are reused in any order).
	static string Button(string mission)
	{
		// All labels are searched because reused rows need not match the shown order. Null is
		// returned when no active row has that name.
		foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
			if (l.name == "Name" && l.text == mission && l.gameObject.activeInHierarchy) return l.transform.parent.Find("TurningBtn/Label").GetComponent<UILabel>().text;
		return null;
	}

	[Fact]
	public void MissionsListTheTabsTasksGrantAFinishedOneAndGoToATasksScreen() { Play.Run(Missions); }
	static void Missions()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button805");
			play.UntilShown("TurningBtn", 10);
			play.Do("wait 1");  // the panel slides in
			Assert.Equal("每日签到", play.Text("Name"));  // the daily tab's last row
			Assert.Equal("可领奖", play.Text("TurningBtn/Label"));
			int coins = play.Server.DefaultAccount.Character.Coins;
			play.Do("click TurningBtn");
			// The row is found by name each poll, since claiming may move it in the list.
			play.Until(delegate() { return Button("每日签到") == "已领奖"; }, 5, "reward taken");
			// The daily sign-in task pays 100 coins.
			Assert.Equal((coins + 100).ToString(), play.Text("CoinLabel"));
			play.Do("click mainMission");
			Assert.Equal("初入江湖", play.Text("Name"));
			play.Do("click TurningBtn");
			// The main mission's button leads away from the panel, to the chapter page.
			play.UntilShown("ChapterViewtpPage(Clone)", 10);
		}
	}

	// A daily task with its reward ready, listed before one whose reward is taken: the tasks button shows its red dot.
	[Fact]
	public void AnyTaskWithItsRewardReadyMarksTheTasksButton() { Play.Run(TasksMarked); }
	static void TasksMarked()
	{
		using (Play play = new Play())
		{
			// The task list is edited before MainPage, so the statuses are already in place when
			// the page loads.
			LitJson.JsonData list = play.Kept("task/GetTaskList")["taskList"];
			list[0]["status"] = 3;
			list[1]["status"] = 4;
			play.MainPage();
			play.UntilShown("Button805/redPoint", 10);
		}
	}

	[Fact]
	public void ActivityListsOneEntryThatReshowsTheDailySignIn() { Play.Run(Activity); }
	static void Activity()
	{
		using (Play play = new Play().MainPage())
		{
			play.UntilShown("Sign in(Clone)", 10);
			play.Do("click ButtonReward");
			// The sign-in reward is taken first, so the entry later only reshows it.
			play.Until(delegate() { return Engine.FindActive("Sign in(Clone)") == null; }, 5, "sign-in closed");
			string coins = play.Text("CoinLabel");
			play.Do("click Button801");
			play.UntilShown("SpriteOneActivity(Clone)", 10);
			Assert.Equal(1, play.Shown("ActivityGrid").transform.childCount);  // no seven-day entry
			play.Do("click SpriteOneActivity(Clone)");
			play.UntilShown("Sign in(Clone)", 5);
			// Reopened, the popup counts one signed day and marks the first reward as taken.
			Assert.Equal("1", play.Text("Label2"));
			play.Shown("Reward_0/Geted");
			// The coins are unchanged, so reopening the popup does not pay the reward again.
			Assert.Equal(coins, play.Text("CoinLabel"));
		}
	}
}
