using UnityEngine;
using Xunit;

public class BattleTests
{
	// A character at tutorial step 0 meets tutorial battle 0 on the main page: its hints, the summon the hint asks
	// for, the enemy beaten, story 55; the next step is kept by the server and read back after a restart.
	[Fact]
	public void TutorialBattleZeroEndsInTheStoryAndSavesTheNextStep()
	{
		GameServer.Server server = new GameServer.Server();
		server.Start(0);
		try
		{
			server.DefaultAccount.Character.FreshStep = 0;
			Play.Run(TutorialZero, server.Root);
			Assert.Equal(1, server.DefaultAccount.Character.FreshStep);
			Play.Run(TutorialOneAfterRestart, server.Root);
		}
		finally { server.Stop(); }
	}
	static void TutorialZero()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			Say(play, "魔族的先锋冲上来了！小心！");
			play.Do("click ClickBG");
			play.Do("click ClickBG");
			Say(play, "我的召唤兽已经蓄满能量了！");
			play.Do("click ClickBG");
			Hint(play, "点击你的头像");
			play.Do("click SummonSelect");
			Say(play, "区区召唤兽，能奈我何？");
			play.Do("click ClickBG");
			play.Do("click ClickBG");
			Say(play, "山贼被打退了，我们赢了！");
			Assert.StartsWith("[ff0000]0[-]", play.Text("AnchorTop(Clone)/HpValue"));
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
			Hint(play, "欢迎来到战场");
		}
	}

	// A guider's describe box, whose text comes after its opening tween.
	static void Hint(Play play, string start)
	{
		play.Until(delegate() { return Engine.FindActive("GuiderDescribe/Content") != null && play.Text("GuiderDescribe/Content").StartsWith(start); }, 30, "hint " + start);
	}

	static void Say(Play play, string text)
	{
		play.Until(delegate() { return Engine.FindActive("TutorialDialog/Say") != null && play.Text("TutorialDialog/Say") == text; }, 20, "hint " + text);
	}
}
