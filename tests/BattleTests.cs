using UnityEngine;
using Xunit;

public class BattleTests
{
	// A character at tutorial step 0 meets tutorial battle 0 on the main page: its hints, the summon the hint asks
	// for, the enemy beaten, story 55; the next step is kept by the server and read back after a restart.
	[Fact]
	public void TutorialBattleZeroEndsInTheStoryAndSavesTheNextStep()
	{
		Play.OnServer(delegate(GameServer.Server server)
		{
			server.DefaultAccount.Character.FreshStep = 0;
			Play.Run(TutorialZero, server.Root);
			Assert.Equal(1, server.DefaultAccount.Character.FreshStep);
			Play.Run(TutorialOneAfterRestart, server.Root);
		});
	}
	static void TutorialZero()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			play.UntilText("TutorialDialog/Say", "魔族的先锋冲上来了！小心！", 20);
			play.Do("click ClickBG");
			play.Do("click ClickBG");
			play.UntilText("TutorialDialog/Say", "我的召唤兽已经蓄满能量了！", 20);
			play.Do("click ClickBG");
			play.UntilText("GuiderDescribe/Content", "点击你的头像", 30, true);
			play.Do("click SummonSelect");
			play.UntilText("TutorialDialog/Say", "区区召唤兽，能奈我何？", 20);
			play.Do("click ClickBG");
			play.Do("click ClickBG");
			play.UntilText("TutorialDialog/Say", "山贼被打退了，我们赢了！", 20);
			Assert.StartsWith("[ff0000]0[-]", play.Text("AnchorTop(Clone)/Side/HpValue"));
			play.Do("click ClickBG");
			play.UntilShown("Story(Clone)/dialogword", 10);
			play.Do("click dialogObject");
			play.Do("click dialogObject");
			Assert.Null(Engine.FindActive("Story(Clone)"));
		}
	}
	// The game started again meets the saved step's tutorial battle (step 1).
	static void TutorialOneAfterRestart()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			play.UntilText("GuiderDescribe/Content", "欢迎来到战场", 30, true);
		}
	}

	// A story stage's battle (stage 201), won by setting a card: the result panel shows the rewards the stage lists, which
	// the server grants and the client adds; back on the stage list, a battle lost: the loss panel with its two buttons,
	// the second of which leads to the store (the first to the demon page, the section's "moshen" page, whose data is not
	// served yet).
	[Fact]
	public void SectionBattleWinAddsTheRewardsAndTheLossButtonsLeadOn() { Play.Run(SectionBattle); }
	static void SectionBattle()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button802");
			StartSectionBattle(play);
			GameServer.Character ch = play.Server.DefaultAccount.Character;
			int coins = ch.Coins, exp = ch.Exp, chips = Chips401();
			play.Do("drag atk_1/IconParent/ItemIcon104x104(Clone) LSprite1");
			play.Do("click BottomBtns(Clone)/Button0");
			play.UntilShown("WinPanelDown/Reward1", 20);
			Assert.Equal("100", play.Text("WinPanelDown/Reward1"));
			Assert.Equal("40", play.Text("WinPanelDown/Reward2"));
			Assert.Equal(coins + 100, ch.Coins);
			Assert.Equal(exp + 40, ch.Exp);
			Assert.Equal(chips, Chips401());
			play.Do("click BackBG");
			Assert.Equal((coins + 100).ToString(), play.Text("CoreMenuView/CoinLabel"));

			StartSectionBattle(play);
			play.Do("click BottomBtns(Clone)/Button0");
			play.UntilShown("LosePanelDown/Button1", 20);
			play.Shown("LosePanelDown/Button0");
			play.Do("click LosePanelDown/Button1");
			play.UntilShown("Store_View0_main", 10);
		}
	}

	// The player's turn: the NPC skill is sent with isskill 1 and its reply replayed (the enemy's card burns), then a card
	// set on a grid goes with auto, which sends manual 0 and lets the server set the other cards: the battle is won.
	[Fact]
	public void PlayerTurnSendsTheSkillThenTheSetCardWithAuto() { Play.Run(PlayerTurn); }
	static void PlayerTurn()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click Button802");
			StartSectionBattle(play);
			play.Do("click SummonSelect");
			SBattleController battle = SNormalBattleController.GetInstance().GetBattleController();
			play.Until(delegate() { return battle.GetCurrentActorManager().GetBattleActor("def_1").GetPackPos() == (enumPackPos)3; }, 20, "the enemy card burnt");
			play.Until(delegate() { return battle.GetCurrentState() == SBattleState.SBS_WaitPlayerChoose; }, 10, "the next turn");
			Assert.Contains("isskill=1&stage=&manual=1", play.Log.ToString());
			play.Do("drag atk_1/IconParent/ItemIcon104x104(Clone) LSprite1");
			play.Do("click BottomBtns(Clone)/Button2");
			play.UntilShown("WinPanelDown/Reward1", 30);
			Assert.Contains("isskill=0&stage=atk_1%7C1&manual=0", play.Log.ToString());
			Assert.Equal(3, battle.GetCurrentActorManager().GetPlayerActor(enumBSide.B_Left).GetCardActorListByLocation(enumPackPos.PP_InBattle).Count);
		}
	}

	// From the chapter map (or the stage list): the second chapter's first stage's window, its battle, until the player's turn.
	static void StartSectionBattle(Play play)
	{
		play.Until(delegate() { return Engine.FindActive("chapter_2") != null || Engine.FindActive("0000/SectionDetail_000201_3_3/Right Button") != null; }, 10, "the chapter map or the stages");
		if (Engine.FindActive("chapter_2") != null) play.Do("click chapter_2");
		play.UntilShown("0000/SectionDetail_000201_3_3/Right Button", 10);
		play.Do("click 0000/SectionDetail_000201_3_3/Right Button");
		play.Do("click BattleButton");
		play.Until(delegate() { return Engine.FindActive("BottomBtns(Clone)/Button0") != null; }, 30, "the player's turn");
	}

	static int Chips401()
	{
		foreach (SUserChipData c in PlayerController.GetInstance().GetSplayer().GetPlayerChips()) if (c.chipID == 401) return c.chipNum;
		return 0;
	}


}
