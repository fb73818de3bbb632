using Xunit;

public class TutorialTests
{
	// Tutorial steps 2, 3 and 7 as their hints lead: the store's pointed draw gives card 311, which step 7 feeds to the
	// first card; step 3 points at the first card's second equipment slot, as its slot 1 is filled; home again from
	// the combine screen, the main page keeps step 8's hint.
	[Fact]
	public void StepTwoDrawsTheCardThatStepSevenFeeds()
	{
		Play.OnServer(delegate(GameServer.Server server)
		{
			server.DefaultAccount.Character.FreshStep = 2;
			Play.Run(StepTwo, server.Root);
			Assert.Equal(3, server.DefaultAccount.Character.FreshStep);
			Play.Run(StepThree, server.Root);
			server.DefaultAccount.Character.FreshStep = 7;
			Play.Run(StepSeven, server.Root);
			Assert.Equal(8, server.DefaultAccount.Character.FreshStep);
		});
	}
	static void StepTwo()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			play.UntilText("GuiderDescribe/Content", "点击商店", 30, true);
			play.Do("click Button4");
			play.UntilShown("GuiderSpriteTipUp", 10);
			play.Do("click Card2/OneBtn");
			play.UntilText("Belt", "见习剑士", 15);
			play.Do("wait 1");
			play.Do("click Texture");
			play.UntilText("GuiderDescribe/Content", "获得了新", 10, true);
			play.Hint("点击队伍，把");
		}
	}
	static void StepThree()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			play.Hint("点击队伍，把");
			play.Do("click Button8");
			play.Hint("点击第一位");
			play.Do("click 0_card");
			play.Hint("点击第二个装");
		}
	}
	static void StepSeven()
	{
		using (Play play = new Play().Load("UIScene1"))
		{
			play.Hint("点击队伍，强");
			play.Do("click Button8");
			play.Hint("点击第一位");
			play.Do("click 0_card");
			play.Hint("点击强化");
			play.Do("click StrengthButton");
			play.Hint("选择这位");
			play.Do("click CardIcon1005");
			play.Do("click button411");
			play.UntilShown("Combine_Success(Clone)", 10);
			play.Do("click Combine_Success(Clone)");
			play.Hint("强化完成");
			play.Do("click Button0");
			play.Hint("精英关卡开放");
		}
	}
}
