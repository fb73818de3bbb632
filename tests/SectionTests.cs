using LitJson;
using UnityEngine;
using Xunit;

public class SectionTests
{
	// The chapter map shows each open chapter with its stars; a chapter's stages show theirs; a stage opens its window.
	[Fact]
	public void ChapterMapShowsTheStarsAndAStageOpensItsWindow() { Play.Run(ChapterMap); }
	static void ChapterMap()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button802");
			play.UntilShown("chapter_2/labelStar", 10);
			Assert.Equal("9/9", play.Text("chapter_1/labelStar"));
			Assert.Equal("3/9", play.Text("chapter_2/labelStar"));
			Assert.Equal("烈焰谷", play.Text("chapter_2/labelChapterName"));
			Chapter(play, "chapter_2");
			play.Shown("SectionDetail_000201_3_3/Stars/Star_3");
			play.Shown("SectionDetail_000202_1_0/New");
			Assert.Null(Engine.FindActive("SectionDetail_000202_1_0/Stars/Star_1"));
			play.Do("click SectionDetail_000202_1_0/Right Button");
			Assert.Equal("熔岩河", play.Text("SectionWindow(Clone)/TitleLabel"));
			Assert.Equal("5", play.Text("SectionWindow(Clone)/CostLabel"));
			play.Shown("SectionWindow(Clone)/BattleButton");
		}
	}

	// A stage not seen yet: its story, the battle, the story after; the win gives it a star in the list and opens the
	// next stage, which the server keeps and answers on the chapter map.
	[Fact]
	public void StoryStageWinPlaysBothStoriesAndRaisesItsStars() { Play.Run(StoryStage); }
	static void StoryStage()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button802");
			Chapter(play, "chapter_2");
			play.Do("click SectionDetail_000202_1_0/Right Button");
			play.Do("click BattleButton");
			play.UntilShown("Story(Clone)/dialogword", 5);
			Assert.Contains("熔岩河对岸", play.Text("Story(Clone)/dialogword"));
			play.Do("click dialogObject");
			Assert.Equal("那就从桥头打过去！", play.Text("Story(Clone)/dialogword"));
			Assert.Null(Engine.FindActive("BottomBtns(Clone)"));
			play.Do("click dialogObject");
			play.WinBattle();
			play.UntilShown("Story(Clone)/dialogword", 5);
			Assert.Equal("桥头守住了，火神殿的大门就在眼前。", play.Text("Story(Clone)/dialogword"));
			play.Do("click dialogObject");
			play.UntilShown("SectionDetail_000202_2_1/Stars/Star_1", 5);
			play.Shown("SectionDetail_000203_1_0/New");
			JsonData chapter = play.Server.DefaultAccount.Character.Kept["section/GetUserSection"]["maps"][0]["chapters"][1];
			Assert.Equal("{\"usersectionid\":5,\"sectionid\":202,\"star\":1,\"story\":0}", chapter["sections"][1].ToJson());
			play.Do("click Button200");
			play.UntilText("chapter_2/labelStar", "4/9", 10);
			Assert.Contains("\"sectionid\":203,\"star\":0,\"story\":0", play.Log.ToString());
		}
	}

	// Sweeps: none for a stage without a star; one sweep of a starred stage costs its energy and adds its rewards;
	// five need a VIP level: refused at VIP 0, five times the rewards at VIP 1.
	[Fact]
	public void SweepsNeedAStarAndFiveNeedTheVipLevel()
	{
		Play.Run(SweepOne);
		Play.Run(SweepFive);
	}
	static void SweepOne()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button802");
			Chapter(play, "chapter_2");
			play.Do("click SectionDetail_000202_1_0/Right Button");
			Assert.Null(Engine.FindActive("Sweep1"));
			Assert.Null(Engine.FindActive("Sweep5"));
			play.Do("click SectionWindow(Clone)/BackButton");
			play.Do("click SectionDetail_000201_3_3/Right Button");
			GameServer.Character ch = play.Server.DefaultAccount.Character;
			int coins = ch.Coins, exp = ch.Exp, energy = ch.Energy;
			play.Do("click Sweep1");
			play.UntilShown("SearchRewardBox(Clone)/1_1_Coin/Label", 5);
			Assert.Equal("100", play.Text("1_1_Coin/Label"));
			Assert.Equal("40", play.Text("1_2_Exp/Label"));
			Assert.Null(Engine.FindActive("DemonWarning"));
			Assert.Equal(coins + 100, ch.Coins);
			Assert.Equal(exp + 40, ch.Exp);
			Assert.Equal(energy - 5, ch.Energy);
			play.Until(delegate() { return play.Text("CoinLabel") == (coins + 100).ToString(); }, 5, "coins shown");
			Assert.Equal((energy - 5) + "/60", play.Text("BPLabel"));
			play.Do("click Sweep5");
			Assert.Equal("VIP等级不够,请继续努力", play.Text("Tips"));
			Assert.Equal(coins + 100, ch.Coins);
		}
	}
	static void SweepFive()
	{
		Play play = new Play();
		play.Server.DefaultAccount.Character.VipLevel = 1;
		using (play.MainPage())
		{
			play.Do("click Button802");
			Chapter(play, "chapter_2");
			play.Do("click SectionDetail_000201_3_3/Right Button");
			GameServer.Character ch = play.Server.DefaultAccount.Character;
			int coins = ch.Coins, energy = ch.Energy;
			play.Do("click Sweep5");
			play.UntilShown("SearchRewardBox(Clone)/1_1_Coin/Label", 5);
			Assert.Equal("500", play.Text("1_1_Coin/Label"));
			Assert.Equal(coins + 500, ch.Coins);
			Assert.Equal(energy - 25, ch.Energy);
		}
	}

	// With the chapter's 6 stars its second chest (6 stars) is claimable: its reward in the chest window, which closes,
	// then shown opened; the next (9 stars) is not reached.
	[Fact]
	public void ChapterChestIsClaimedOnceItsStarsAreReached() { Play.Run(Chest); }
	static void Chest()
	{
		Play play = new Play();
		play.Kept("section/GetUserSection")["maps"][0]["chapters"][1]["sections"][1]["star"] = 3;
		using (play.MainPage())
		{
			play.Do("click Button802");
			Chapter(play, "chapter_2");
			GameServer.Character ch = play.Server.DefaultAccount.Character;
			int exp = ch.Exp;
			Assert.Null(Engine.FindActive("Chest1/Opened"));
			play.Shown("Chest2/Information");
			play.Do("click Chest2/Box");
			play.Do("click Chest1/Box");
			play.UntilShown("ChapterRewardBox(Clone)/ValueLabel", 5);
			Assert.Equal("200", play.Text("ChapterRewardBox(Clone)/ValueLabel"));
			play.Do("click ChapterRewardBox(Clone)/BackButton");
			Assert.Null(Engine.FindActive("ChapterRewardBox(Clone)"));
			play.UntilShown("Chest1/Opened", 5);
			Assert.Null(Engine.FindActive("Chest1/Box"));
			Assert.Equal(exp + 200, ch.Exp);
			Assert.Contains("\"rewardreceive\":{\"3\":0,\"6\":1,\"9\":0}", play.Log.ToString());
		}
	}

	// Elite: only chapters whose elite is open show; one's box shows the tries left, its battle won uses one; with none
	// left the server refuses the battle.
	[Fact]
	public void EliteChapterBattleWonAddsToTheEliteCount() { Play.Run(Elite); }
	static void Elite()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button803");
			play.UntilShown("chapter_1/labelStar", 10);
			Assert.Equal("0/3", play.Text("chapter_1/labelStar"));
			Assert.Null(Engine.FindActive("chapter_2"));
			play.Do("click chapter_1");
			Assert.Equal("3", play.Text("EliteSectionBox(Clone)/remainLabel"));
			play.Do("click confirmButton");
			play.WinBattle();
			play.UntilText("chapter_1/labelStar", "1/3", 10);
			play.Do("click chapter_1");
			Assert.Equal("2", play.Text("EliteSectionBox(Clone)/remainLabel"));
			JsonData chapter = play.Server.DefaultAccount.Character.Kept["section/GetUserSection"]["maps"][0]["chapters"][0];
			Assert.Equal(1, (int)chapter["elitecount"]);
			// the chapter's tries used up meanwhile (the box still counts the ones it saw): the server refuses the battle
			lock (play.Server) chapter["elitecount"] = 3;
			play.Do("click confirmButton");
			play.UntilText("Tips", "今日挑战次数已用完", 5);
			play.Shown("EliteSectionBox(Clone)");
		}
	}

	// Tutorial step 6: the main page points at the sections, the map at the first chapter, the list at its third stage,
	// whose window starts tutorial battle 6 with its hints; won, the step is done and the main page guides step 7.
	[Fact]
	public void TutorialStepSixGuidesASectionRunToItsBattle() { Play.Run(StepSix); }
	static void StepSix()
	{
		Play play = new Play();
		play.Server.DefaultAccount.Character.FreshStep = 6;
		using (play.MainPage())
		{
			play.UntilText("GuiderDescribe/Content", "新的关卡开放", 30, true);
			play.Do("click Button802");
			play.UntilShown("chapter_1/labelStar", 10);
			play.UntilShown("GuiderSpriteTipUp", 5);
			play.Do("click chapter_1");
			play.UntilShown("SectionDetail_000103_3_3/Right Button", 10);
			play.Do("click SectionDetail_000103_3_3/Right Button");
			play.UntilText("GuiderDescribe/Content", "点击任意处", 30, true);
			play.Shown("T_0_2Circle(Clone)");
			play.Hint("把伙伴拖到");
			play.Do("drag atk_1/IconParent/ItemIcon104x104(Clone) LSprite0");
			play.UntilText("GuiderDescribe/Content", "点击出击", 30, true);
			play.Do("click BottomBtns(Clone)/Button0");
			play.Hint("把伙伴拖到");
			play.Do("drag atk_2/IconParent/ItemIcon104x104(Clone) LSprite2");
			play.Do("click BottomBtns(Clone)/Button0");
			play.UntilText("GuiderDescribe/Content", "点击队伍，强", 30, true);
			Assert.Equal(7, play.Server.DefaultAccount.Character.FreshStep);
		}
	}

	// Tutorial step 8: the main page points at elite, the elite map at the first chapter, its box at the confirm button;
	// the elite battle won ends the step, and the main page guides step 9 (the team's deck).
	[Fact]
	public void TutorialStepEightGuidesAnEliteBattleOnToStepNine() { Play.Run(StepEight); }
	static void StepEight()
	{
		Play play = new Play();
		play.Server.DefaultAccount.Character.FreshStep = 8;
		using (play.MainPage())
		{
			play.UntilText("GuiderDescribe/Content", "精英关卡开放", 30, true);
			play.Do("click Button803");
			play.UntilShown("chapter_1/labelStar", 10);
			play.UntilShown("GuiderSpriteTipUp", 5);
			play.Do("click chapter_1");
			play.Do("click confirmButton");
			play.WinBattle();
			play.UntilText("GuiderDescribe/Content", "点击队伍，查", 30, true);
			Assert.Equal(9, play.Server.DefaultAccount.Character.FreshStep);
		}
	}

	// Tutorial step 9: the main page points at the team, the team at its first card, the card at its skills, a skill is
	// raised, back: the step is done; the main page then finishes the tutorial (step 10).
	[Fact]
	public void TutorialStepNineGuidesTheDeckOnToTheTutorialsEnd() { Play.Run(StepNine); }
	static void StepNine()
	{
		Play play = new Play();
		GameServer.Character ch = play.Server.DefaultAccount.Character;
		ch.FreshStep = 9;
		using (play.MainPage())
		{
			play.UntilText("GuiderDescribe/Content", "点击队伍，查", 30, true);
			play.Do("click Button8");
			play.UntilText("GuiderDescribe/Content", "点击第一位", 30, true);
			play.Do("click 0_card");
			play.UntilText("GuiderDescribe/Content", "点击技能", 30, true);
			play.Do("click SkillButton");
			play.UntilText("GuiderDescribe/Content", "用技能书提", 30, true);
			play.Do("click Skill1/AddButton");
			play.UntilText("GuiderDescribe/Content", "点击返回", 30, true);
			play.Do("click CardInfo(Clone)/BackButton");
			play.UntilText("GuiderDescribe/Content", "点击主页", 30, true);
			Assert.Equal(10, ch.FreshStep);
			play.Do("click Button0");
			play.UntilText("GuiderDescribe/Content", "新手引导完", 30, true);
			play.Until(delegate() { return ch.FreshStep == 11; }, 5, "the tutorial finished");
		}
	}

	static void Chapter(Play play, string chapter)
	{
		play.UntilShown(chapter, 10);
		play.Do("click " + chapter);
		play.UntilShown("SectionPage(Clone)/ScrollViewtp(Clone)/TitleLabel", 10);
	}
}
