/*
 * Drives the card combine screens end to end: enhancing a card with cards from a ten-card draw,
 * and exchanging chips for a card after a sign-in raises the level. Each test sets the server
 * character's data before the main page loads. It then checks the labels against what the server
 * keeps.
 */
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

public class CombineTests
{
	/// <summary>
	/// Reads the server's kept card list, so the asserts see what the server holds after a reply.
	/// </summary>
	static JsonData Cards(Play play)
	{
		return play.Server.DefaultAccount.Character.Kept["card/GetAllUserCards"]["usercards"];
	}

	[Fact]
	public void EnhanceFeedsUpToSixCardsAndShowsTheNewLevel() { Play.Run(Enhance); }
	static void Enhance()
	{
		using (Play play = new Play().MainPage())
		{
			// ten spare cards (1005-1014, level 1) from the store's ten-card draw
			play.Do("click Button4");
			play.UntilShown("Card1/TenBtn", 10);
			play.Do("wait 1");
			play.Do("click Card1/TenBtn");
			play.UntilShown("SkipBtn", 10);
			play.Do("click SkipBtn");
			play.Do("click CloseBtn");
			play.Do("click Button3");
			play.UntilShown("CardIcon1005", 10);
			// Clicks eight icons, past the six-material limit, so the limit's tip is what Tips
			// shows afterwards.
			foreach (string id in new string[] { "1005", "1006", "1007", "1008", "1010", "1011", "1012", "1014" }) play.Do("click CardIcon" + id);
			Assert.Equal("材料不能多于六张", play.Text("Tips"));
			Assert.Equal("1344", play.Text("Combine_View1/Coins"));
			play.Do("click buttons/button411");
			play.UntilText("middlelv/nowlv", "6", 30);
			Assert.Equal("170", play.Text("middleatk/addatk"));
			Assert.Equal("Lv.6", play.Text("CardIcon1005/HeadIcon/Level"));
			Assert.Equal(8, Cards(play).Count);
			// The shown cost of 1344 is what the server took from the starting 8988 coins.
			Assert.Equal(8988 - 1344, play.Server.DefaultAccount.Character.Coins);
		}
	}

	[Fact]
	public void ChipExchangeFromTheLevelUpIconMakesTheCard() { Play.Run(ChipExchange); }
	static void ChipExchange()
	{
		using (Play play = new Play())
		{
			// level 3 a little short of 4: the day's sign-in (day 2, 100 exp) brings level 4, which opens chip exchange
			Character ch = play.Server.DefaultAccount.Character;
			ch.Level = 3;
			ch.Exp = 550;
			ch.SignDays = 1;
			// The template is changed and kept before MainPage, so the client's first chip fetch
			// already sees 12 of the second chip.
			JsonData chips = play.Server.Template("combine/GetUserChip")["data"];
			chips["userchips"][1]["num"] = 12;
			ch.Kept["combine/GetUserChip"] = chips;
			play.MainPage();
			play.UntilShown("NewModuleRender/Sprite", 10);
			play.Do("click NewModuleRender/Sprite");
			play.UntilShown("ChipIcon402/exchangeButton", 10);
			Assert.Equal("3", play.Text("ChipIcon401/ProgressBar/currentNum"));
			Assert.Equal("兑换 x1", play.Text("ChipIcon402/exchangeButton/Label"));
			play.Do("click ChipIcon402/exchangeButton");
			play.Until(delegate() { return Engine.FindActive("ChipIcon402/ProgressBar/currentNum") != null; }, 10, "chip 402 counting again");
			Assert.Equal("2", play.Text("ChipIcon402/ProgressBar/currentNum"));
			Assert.Equal("兑换成功", play.Text("Tips"));
			Assert.Equal(2, (int)Cards(play)[4]["cardid"]);
			// This is the same JsonData object the server keeps, so its count falls from 12 to 2:
			// the exchange took ten.
			Assert.Equal(2, (int)chips["userchips"][1]["num"]);
		}
	}
}
