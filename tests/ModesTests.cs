using LitJson;
using UnityEngine;
using Xunit;

// The tower, demon invasion and challenge modes, reached from the main page by a character of their unlock level.
public class ModesTests
{
	// The towers (the closed one has no entry); the first tower's map: a tap walks to an open tile and the fog lifts off a
	// monster, whose tile starts its battle; after the win the character steps on, the tile is cleared and counted, and the
	// server keeps it; back on the list, the reset (now allowed) puts the tower back.
	[Fact]
	public void TowerMapWalksFightsAndResets() { Play.Run(Tower); }
	static void Tower()
	{
		using (Play play = Reached(15))
		{
			play.Do("click Button809");
			play.UntilShown("Tower_1/Right Button", 10);
			Assert.Null(Engine.FindActive("Tower_2/Right Button"));
			EnterTower(play);
			Assert.Equal("试炼之塔 \n第1/2层", play.Text("towerNameLabel"));
			play.Do("click Floor_1_0");
			play.UntilShown("Item_0_2", 5);
			Assert.True(Vector3.Distance(Engine.FindActive("Floor_1_0").transform.position, Engine.FindActive("TowerPage(Clone)/character").transform.position) < 0.01f);
			play.Do("click Floor_0_0");  // the start tile: walked onto, and the next tap still moves
			play.Until(delegate() { return Vector3.Distance(Engine.FindActive("Floor_0_0").transform.position, Engine.FindActive("TowerPage(Clone)/character").transform.position) < 0.01f; }, 5, "the step onto the start tile");
			play.Do("click Floor_2_0");
			play.WinBattle();
			play.Until(delegate() { return Engine.FindActive("Shadow_0_3") == null; }, 5, "the step onto the won tile");
			Assert.Null(Engine.FindActive("Item_0_2"));
			Assert.Equal("1", play.Text("monsterCurrent"));
			Assert.Equal("[2]", Floor(play)["npc_pass"].ToJson());
			play.Do("click TowerPage(Clone)/Button200");
			play.UntilShown("Tower_1/Right Button", 10);
			play.Do("click Tower_1/Right Button");
			play.Do("click SweepButton");
			play.Do("click MessageBox/Buttons/Button0");
			play.UntilText("Tips", "重置完成", 5);
			Assert.Equal("[]", Floor(play)["npc_pass"].ToJson());
		}
	}

	// The demons with their HP and time left; the character's own demon (found under the character's own name): its battle
	// won shows the mail notice and the reloaded list shows it killed; another's demon: a friend request to one who fought
	// it, and its assist fight.
	[Fact]
	public void DemonBattleAssistAndFriendRequest() { Play.Run(Demon); }
	static void Demon()
	{
		using (Play play = Reached(12, "司马浩然"))
		{
			play.Do("click Button808");
			play.UntilShown("Demon_000_1/BattleButton", 10);
			Assert.Equal("司马浩然", play.Text("Demon_000_1/Founder"));
			Assert.Equal("900", play.Text("Demon_001_2/HPValue"));
			Assert.Equal("/1500", play.Text("Demon_001_2/HPMax"));
			play.Until(delegate() { return play.Text("Demon_001_2/EscapeTime").StartsWith("0:59:"); }, 5, "the time left");
			play.Shown("Demon_002_3/KilledSign");
			play.Do("click Demon_000_1/BattleButton");
			play.Do("click DetailBox/BattleButton");
			play.WinBattle();
			play.UntilText("Tips", "奖励已发至邮箱,请查收", 5);
			play.UntilShown("Demon_000_1/KilledSign", 10);
			Assert.Equal("0", play.Text("Demon_000_1/HPValue"));
			play.Do("click Demon_001_2/AssistButton");
			play.Do("click player_000/AddFriendButton");
			play.Until(delegate() { return play.Server.DefaultAccount.Character.Kept["friend/Apply"]["applied"].ToJson() == "[10004]"; }, 5, "the request kept");
			play.Do("click DetailBox/AssistButton");
			play.UntilShown("BottomBtns(Clone)/Button0", 30);
			Assert.Contains("form: autodemonid=2&npcid=202&module=demon", play.Log.ToString());
		}
	}

	// The challenge types: the closed one shows its box only; the open one its stages (a stage above the level locked);
	// a stage's battle won leads back to the types, with one challenge fewer; with none left the server refuses one.
	[Fact]
	public void ChallengeOpenTypeFightsAndClosedTypeIsRefused() { Play.Run(Challenge); }
	static void Challenge()
	{
		using (Play play = Reached(6))
		{
			play.Do("click Button804");
			play.UntilShown("type_2", 10);
			Assert.Equal("5", play.Text("CountValue"));
			play.Do("click type_2");
			Assert.Equal("周六、周日开放", play.Text("ChallengeBox(Clone)/Scaleable/OpenTimeLabel"));
			Assert.Null(Engine.FindActive("ChallengeType(Clone)"));
			play.Do("click Black");
			play.Do("click type_1");
			play.UntilShown("section_0601_201", 10);
			Assert.Equal("10级解锁", play.Text("section_0602_202/LockSprite/Label"));
			play.Do("click section_0601_201");
			play.WinBattle();
			play.Until(delegate() { return Engine.FindActive("ChallengeTop(Clone)/CountValue") != null && play.Text("ChallengeTop(Clone)/CountValue") == "4"; }, 10, "the types again");
			lock (play.Server) play.Kept("special/getSpecial")["count"] = 0;
			play.Do("click type_1");
			play.UntilShown("section_0601_201", 10);
			play.Do("click section_0601_201");
			play.UntilText("Tips", "今日挑战次数已用完", 5);
			play.Shown("section_0601_201");
		}
	}

	// A lost tower fight's first button leads to the card enhance page (31), a lost challenge's second to the store (38).
	[Fact]
	public void LossButtonsOfTowerAndChallengeLeadOn() { Play.Run(LossRoutes); }
	static void LossRoutes()
	{
		using (Play play = Reached(15))
		{
			play.Do("click Button809");
			EnterTower(play);
			play.Do("click Floor_0_1");
			Lose(play, "LosePanelDown/Button0");
			play.UntilShown("Combine_View1/buttons/button411", 10);
			play.Do("click CoreMenuView/Button0");
			play.UntilShown("Button804", 10);
			play.Do("click Button804");
			play.UntilShown("type_1", 10);
			play.Do("click type_1");
			play.UntilShown("section_0601_201", 10);
			play.Do("click section_0601_201");
			Lose(play, "LosePanelDown/Button1");
			play.UntilShown("Store_View0_main", 10);
		}
	}

	static Play Reached(int level, string nickname = null)
	{
		Play play = new Play();
		play.Server.DefaultAccount.Character.Level = level;
		if (nickname != null) play.Server.DefaultAccount.Character.Nickname = nickname;
		return play.MainPage();
	}

	static void EnterTower(Play play)
	{
		play.UntilShown("Tower_1/Right Button", 10);
		play.Do("wait 1");  // the list slides in
		play.Do("click Tower_1/Right Button");
		play.Do("click BattleButton");
		play.UntilShown("TowerPage(Clone)/objectsParent", 10);
	}

	static JsonData Floor(Play play)
	{
		return play.Server.DefaultAccount.Character.Kept["tower/GetTowerList"][0]["map"]["1"];
	}

	// A battle to the player's turn, lost by setting no card and left by a loss button.
	static void Lose(Play play, string button)
	{
		play.UntilShown("BottomBtns(Clone)/Button0", 30);
		play.Do("click BottomBtns(Clone)/Button0");
		play.UntilShown(button, 20);
		play.Do("click " + button);
	}

}
