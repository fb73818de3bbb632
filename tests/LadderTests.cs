using System;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

public class LadderTests
{
	// The ladder opens at level 10 (GetUserLevelStatic's levelunclock "tournament"): the five places above the player's.
	static Play Open(Play play)
	{
		play.Server.DefaultAccount.Character.Level = 10;
		play.MainPage();
		play.Do("click Button806");
		play.UntilShown("Peer(Clone)/Name#5", 10);
		return play;
	}

	// The first digit sprite of the rank of the n-th row.
	static string Digit(Play play, int row)
	{
		return play.Shown("Rank/Digit0#" + row).GetComponent<UISprite>().spriteName;
	}

	// A competitor's row with its rank, win rate and challenges; challenged and beaten, the player takes its place and
	// the list reloads from the new place, with one challenge less and the cooldown running.
	[Fact]
	public void ChallengeWonTakesTheCompetitorsPlace() { Play.Run(Challenge); }
	static void Challenge()
	{
		using (Play play = Open(new Play()))
		{
			Assert.Equal("9", play.Text("MyRank/RankNum"));
			Assert.Equal("青衫客", play.Text("Peer(Clone)/Name#5"));
			Assert.Equal("50%", play.Text("Peer(Clone)/WinPercentage#5"));
			Assert.Equal("8", Digit(play, 5));
			play.Do("click ChallengeBtn#5");
			play.Until(delegate() { return Engine.FindActive("BottomBtns(Clone)/Button0") != null; }, 30, "the player's turn");
			Assert.Contains("module=tournament&competitorRank=8", play.Log.ToString());
			play.Do("drag atk_1/IconParent/ItemIcon104x104(Clone) LSprite1");
			play.Do("click BottomBtns(Clone)/Button0");
			play.UntilShown("WinPanelDown", 20);
			play.Do("wait 2");  // an arena win's panel closes after 1.5 s
			play.Do("click BackBG");
			play.UntilText("MyRank/RankNum", "8", 10);
			Assert.Equal("追风少年", play.Text("Peer(Clone)/Name#5"));
			Assert.Equal("4", play.Text("TimeNum/TimeNum"));
			Assert.NotEqual("00:00", play.Text("TimeLeft/Time"));
		}
	}

	// No challenges left: the buy panel, whose purchase adds one for its cash; then, the cooldown running, the clear
	// panel, whose purchase ends it.
	[Fact]
	public void BuysAChallengeThenClearsTheCooldown() { Play.Run(Limits); }
	static void Limits()
	{
		using (Play play = new Play())
		{
			Character ch = play.Server.DefaultAccount.Character;
			JsonData ladder = play.Server.Template("tournament/RankCompetitors")["data"];
			ladder["count"] = 0;
			ch.Kept["tournament/RankCompetitors"] = ladder;
			ch.Kept["ladder/cdend"] = new JsonData((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 300);
			Open(play);
			play.Do("click ChallengeBtn#1");
			Assert.Equal("购买挑战次数需要花费", play.Text("BuyPanel/BuyInform"));
			Assert.Equal("20", play.Text("BuyPanel/Cost/Label"));
			play.Do("click WinBuyBtn");
			Reload(play);
			play.Until(delegate() { return play.Text("TimeNum/TimeNum") == "1" && play.Text("CashLabel") == "100"; }, 10, "a challenge bought");
			play.Do("click ChallengeBtn#1");
			Assert.Equal("立即进行战斗需要花费", play.Text("BuyPanel/BuyInform"));
			Assert.Equal("10", play.Text("BuyPanel/Cost/Label"));
			play.Do("click WinClearBtn");
			Reload(play);
			play.Until(delegate() { return play.Text("TimeLeft/Time") == "00:00" && play.Text("CashLabel") == "90"; }, 10, "the cooldown cleared");
			Assert.Null(Engine.FindActive("BuyPanel"));
			Assert.Equal(90, ch.Cash);
		}
	}

	// The buy and clear buttons reload the list at once, alongside their own request, so the list may come back from
	// before the purchase: the player reloads it (the rules and back).
	static void Reload(Play play)
	{
		play.Do("wait 1");
		play.Do("click RewardsBtn");
		play.Do("click ReturnBtn");
		play.Do("wait 1");
	}

	// The ranks from two places above the player's own, then from the top; no challenge buttons there.
	[Fact]
	public void RanksAroundThePlayerAndFromTheTop() { Play.Run(Ranks); }
	static void Ranks()
	{
		using (Play play = Open(new Play()))
		{
			play.Do("click RankBtn");
			play.Until(delegate() { return play.Text("Title/TitleText") == "排名"; }, 10, "the ranks");
			Assert.Contains("form: num=50", play.Log.ToString());
			Assert.Equal("追风少年", play.Text("Peer(Clone)/Name#1"));
			Assert.Equal("风云少侠", play.Text("Peer(Clone)/Name#3"));
			Assert.Equal("9", Digit(play, 3));
			Assert.Null(Engine.FindActive("ChallengeBtn"));
			play.Do("click TopBtn");
			play.Until(delegate() { return play.Text("Peer(Clone)/Name#1") == "独孤求败"; }, 10, "the top ranks");
			Assert.Contains("form: startRank=1&num=50", play.Log.ToString());
			Assert.Equal("第一", Digit(play, 1));
		}
	}
}
