/*
 * Drives the store's card draws, coin and energy purchases and the recharge list, checking the
 * labels shown against the server character's coins, cash, energy and kept cards. OpenStore and
 * DrawnCard hold the waits that the draw screens need before a click lands.
 */
using GameServer;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static void OpenStore(Play play)
	{
		play.Do("click Button4");
		play.UntilShown("Card1/OneBtn", 10);
		// A second of frames before the first click on the store.
		play.Do("wait 1");
	}

	// The won card flies in (0.8 s) with its name on the belt; a tap then shows the result panel.
	static void DrawnCard(Play play, string name, string race)
	{
		play.UntilText("Belt", name, 15);
		// Covers the card's 0.8 s flight, so the tap lands on the card in place.
		play.Do("wait 1");
		play.Do("click Texture");
		play.UntilShown("Grid1/ItemIcon104x104(Clone)", 5);
		Assert.Equal(race, play.Shown("Grid1/ItemIcon104x104(Clone)/Race").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void DrawsOneAndTenCardsAndBuysCoins() { Play.Run(Draws); }
	static void Draws()
	{
		using (Play play = new Play().MainPage())
		{
			Character ch = play.Server.DefaultAccount.Character;
			OpenStore(play);
			Assert.Equal("至尊卡包", play.Text("Card1/TitleIcon/Label"));
			Assert.Equal("90", play.Text("Card1/TenCost/Background/Label"));
			play.Do("click Card1/OneBtn");
			DrawnCard(play, "青锋剑客", "race_1");
			play.Do("click AgainBtn");
			DrawnCard(play, "赤焰法师", "race_2");
			play.Do("click CloseBtn");
			play.Do("click Card1/TenBtn");
			play.UntilShown("SkipBtn", 10);
			play.Do("click SkipBtn");
			// The skip shows all ten drawn cards at once as Grid10's ten children.
			Assert.Equal(10, play.Shown("Grid10").transform.childCount);
			play.Do("click CloseBtn");
			// The 1 + 1 + 10 draws add 12 cards, so the server held 4 before this test.
			Assert.Equal(16, ch.Kept["card/GetAllUserCards"]["usercards"].Count);
			play.Do("click Card5/OneBtn");
			Assert.Equal("3000", play.Text("TiliBuy/numbg/numLabel"));
			play.Do("click TiliBuy/Confirm");
			play.Until(delegate() { return play.Text("Card5/TipNum") == "9/10"; }, 10, "coins bought");
			Assert.Equal("11988", play.Text("CoinLabel"));
			Assert.Equal(0, ch.Cash);
			play.Until(delegate() { return play.Text("CashLabel") == "0"; }, 10, "cash shown");
		}
	}

	[Fact]
	public void BuysEnergyFromTheTopBar() { Play.Run(Energy); }
	static void Energy()
	{
		using (Play play = new Play().MainPage())
		{
			play.Do("click AddEnergy");
			play.Until(delegate() { return Engine.FindActive("TiliBuy(Clone)/TipUp") != null && play.Text("TiliBuy(Clone)/TipUp") == "花费 20 晶钻 购买"; }, 10, "energy offer");
			// The log's length before the purchase; the search below starts there, so only
			// requests made after buying count.
			int bought = play.Log.ToString().Length;
			play.Do("click TiliBuy(Clone)/Confirm");
			play.Until(delegate() { return play.Text("BPLabel") == "95/60" && play.Text("CashLabel") == "100"; }, 10, "energy bought");
			Assert.Equal(95, play.Server.DefaultAccount.Character.Energy);
			// the tasks asked again for the missions page, which was never opened
			play.Until(delegate() { return play.Log.ToString().IndexOf("taskList", bought) >= 0; }, 10, "the tasks");
			Assert.DoesNotContain("NullReferenceException", play.Log.ToString());
			// a reply without the offer ends the loading view
			lock (play.Server) ((System.Collections.IDictionary)play.Kept("shop/GetEnergyinfo")).Remove("goodslist");
			play.Do("click AddEnergy");
			play.Until(delegate() { return Engine.FindActive("PageLoading_View") == null; }, 10, "the loading view gone");
		}
	}

	[Fact]
	public void RechargeListsTheOffersAndStaysClosed() { Play.Run(Recharge); }
	static void Recharge()
	{
		using (Play play = new Play().MainPage())
		{
			OpenStore(play);
			play.Do("click RechargeBtn");
			play.UntilShown("buyItem7/Btn", 10);
			Assert.Equal("￥998", play.Text("buyItem7/Btn/Label"));
			// Prices in buyItem order, from buyItem0 to buyItem7, matching the ￥998 label checked
			// on buyItem7.
			int[] cash = { 6, 12, 30, 50, 90, 198, 488, 998 };
			for (int i = 0; i < cash.Length; i++)
			{
				play.Do("click buyItem" + i + "/Btn");
				Assert.Contains("buy " + cash[i], play.Log.ToString());
				Assert.Equal("充值暂未开放", play.Text("Tips"));
			}
			play.Do("click AddCash");
			Assert.Equal("充值暂未开放", play.Text("Tips"));
			play.Do("wait 1");
			// The refused offers leave the character's 120 cash untouched, on the server and on
			// screen.
			Assert.Equal(120, play.Server.DefaultAccount.Character.Cash);
			Assert.Equal("120", play.Text("CashLabel"));
		}
	}
}
