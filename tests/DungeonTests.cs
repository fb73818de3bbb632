using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

public class DungeonTests
{
	// The existing character at level 8, where the dungeon opens (GetUserLevelStatic's levelunclock), with the dungeon
	// coins it earned and the floor it reached before: the main page, then by the button the dungeon's area overview.
	static Play Dungeon(int coins) { return Dungeon(coins, 1, "Button807"); }
	static Play Dungeon(int coins, int floor, string button)
	{
		Play play = new Play();
		play.Server.DefaultAccount.Character.Level = 8;
		play.Kept("user/GetUser")["dungeoncoins"] = coins;
		play.Kept("dungeon/GetDungeonInfo")["curr_dungeonid"] = floor;
		play.MainPage();
		play.Do("click " + button);
		play.UntilShown("Items/Icon1_3", 10);
		return play;
	}


	static void OpenFloor(Play play, int floor)
	{
		play.Do("click Icon1_3");
		play.UntilShown("Dungeon_" + floor + "/Icons/Current", 5);
		play.Do("click Dungeon_" + floor);
		play.UntilShown("DungeonFloorDetailView(Clone)/Sprite_changle", 10);
	}

	[Fact]
	public void AnAreaOpensItsFloorsAndAFloorShowsItsRewardsDecksAndItems() { Play.Run(Floors); }
	static void Floors()
	{
		using (Play play = Dungeon(0))
		{
			OpenFloor(play, 1);
			play.Shown("Dungeon_2/Icons/Lock");
			Assert.Equal("地下城 [00ff00]1[-] 层", play.Text("Label_title"));
			Assert.Equal("type12", play.Shown("Sprite_reward0").GetComponent<UISprite>().spriteName);
			Assert.Equal("30", play.Text("Sprite_reward0/Label_reward"));
			Assert.Equal("卡组1", play.Text("Sprite_currentCardGroup/Label"));
			play.Do("click Sprite_currentCardGroup");
			Assert.Equal("卡组2", play.Text("cardGroup/Label#1"));  // rows go up
			play.Do("click cardGroup#1");
			Assert.Null(Engine.FindActive("Sprite_popList"));
			Assert.Equal("卡组2", play.Text("Sprite_currentCardGroup/Label"));
			play.Do("click Sprite_itemBack");
			Assert.Equal("恢复300点生命。", play.Text("Sprite_itemRender(Clone)/Label_desc#1"));
			Assert.Equal("攻击提高50点。", play.Text("Sprite_itemRender(Clone)/Label_desc#2"));
		}
	}

	// Item 1 (300 hp) taken into floor 1's battle (5 energy), won: its dungeon coins; then the next floor is the current one.
	[Fact]
	public void AFloorWonWithAnItemGivesItsCoinsAndOpensTheNextFloor() { Play.Run(Challenge); }
	static void Challenge()
	{
		using (Play play = Dungeon(0))
		{
			OpenFloor(play, 1);
			play.Do("click Sprite_itemBack");
			play.Do("click Sprite_select#1");
			Assert.Equal("1", play.Shown("Sprite_icon").GetComponent<UISprite>().spriteName);
			play.Do("click Sprite_changle");
			play.UntilShown("BottomBtns(Clone)/Button2", 30);
			Assert.Contains("form: module=dungeon&dungeonid=1&npcid=201&itemid=1", play.Log.ToString());
			Assert.EndsWith("/2700[-]", play.Text("AnchorBottom(Clone)/Side/HpValue"));
			Assert.Equal("40/60", play.Text("BPLabel"));
			play.Do("click BottomBtns(Clone)/Button2");
			play.UntilShown("WinPanelDown/ItemBG1/ItemNumLabel", 30);
			Assert.Equal("X30", play.Text("WinPanelDown/ItemBG1/ItemNumLabel"));
			play.Do("click BackBG");
			play.UntilShown("Dungeon_2/Icons/Current", 10);
			play.Shown("Dungeon_1/Icons/Pass");
			Assert.Contains("dungeon.php?do=GetTargetList", play.Log.ToString());
			Assert.Equal(30, PlayerController.GetInstance().GetSplayer().GetUserData().DungeonPoint);
			Assert.Equal(30, (int)play.Kept("user/GetUser")["dungeoncoins"]);
			Assert.Equal(1, (int)play.Kept("dungeon/ShowFloorInfo")["ypc_itempack"]["1"]);
			Assert.Equal(1, (int)play.Kept("dungeon/GetTargetList")["list"]["2"]["curr_progress"]);
		}
	}

	// Goods bought for dungeon coins until they run short (refused: nothing bought), the page refreshed for its fee.
	[Fact]
	public void TheShopSellsForDungeonCoinsAndRefreshesForItsFee() { Play.Run(Shop); }
	static void Shop()
	{
		using (Play play = Dungeon(90))
		{
			play.Do("click Reward");
			play.UntilShown("DungeonStoreItem(Clone)/Name#4", 10);
			Assert.Equal("铁剑", play.Text("DungeonStoreItem(Clone)/Name#1"));
			Assert.Equal("60", play.Text("DungeonStoreItem(Clone)/BuyBtn/LabelPrizeNum#4"));
			Assert.Equal("90", play.Text("CoinLeftNum"));
			play.Do("click DungeonStoreItem(Clone)/BuyBtn#4");
			play.Until(delegate() { return play.Text("CoinLeftNum") == "30"; }, 10, "bought");
			play.Shown("DungeonStoreItem(Clone)/SeldOut");
			play.Do("click DungeonStoreItem(Clone)/BuyBtn#4");
			play.UntilText("Tips", "已售罄", 10);
			Assert.Equal(1, (int)play.Kept("card/GetAllUserEquipments")["userequipments"][2]["num"]);
			play.Do("click DungeonStoreRefresh");
			Assert.Equal("10", play.Text("BuyPage/CostNum"));
			play.Do("click BuyPage/BuyBtn");
			play.Until(delegate() { return play.Text("CoinLeftNum") == "20"; }, 10, "refreshed");
			Assert.Equal("锁子甲", play.Text("DungeonStoreItem(Clone)/Name#1"));
			Assert.Null(Engine.FindActive("SeldOut"));
			play.Do("click DungeonStoreItem(Clone)/BuyBtn#1");
			play.UntilText("Tips", "龙币不足", 10);
			Assert.Equal("20", play.Text("CoinLeftNum"));
			Assert.Null(Engine.FindActive("SeldOut"));
		}
	}

	// No button opens the achievements (DungeonPageController.AchieveButtonClicked has no caller; after a battle they are
	// fetched but not shown): the test opens them as that button would, then refreshes them and claims a finished set.
	[Fact]
	public void AchievementsRefreshForCoinsAndAFinishedSetGivesItsItem() { Play.Run(Achievements); }
	static void Achievements()
	{
		using (Play play = Dungeon(50))
		{
			DungeonPageController page = (DungeonPageController)ControllerManager.GetInstance().GetCurrentUIController().GetCurrentPageController();
			page.AchieveButtonClicked();
			play.UntilShown("Prefab_OneTask2/Label", 10);
			Assert.Equal("通关地下城3层", play.Text("Prefab_OneTask2/Label"));
			Assert.Equal("[444444]0[-][00ff00]/3[-]", play.Text("Prefab_OneTask2/Label_progress"));
			Assert.Equal("回复药", play.Text("Sprite_ItemIcon/Label_AwardName"));
			Assert.Equal("刷新", play.Text("Btn_Reset/Label"));
			play.Do("click Btn_Reset");
			Assert.Equal("刷新需要消耗20个龙币，是否刷新", play.Text("MessageBox/Message"));
			play.Do("click MessageBox/Buttons/Button0");
			play.Until(delegate() { return play.Text("Prefab_OneTask0/Label") == "在地下城中使用道具2次"; }, 10, "the next targets");
			Assert.Equal("力量药剂", play.Text("Sprite_ItemIcon/Label_AwardName"));
			Assert.Equal(30, (int)play.Kept("user/GetUser")["dungeoncoins"]);

			// the set finished, as by a player who did it
			foreach (string k in play.Kept("dungeon/GetTargetList")["list"].Keys)
				play.Kept("dungeon/GetTargetList")["list"][k]["curr_progress"] = play.Kept("dungeon/GetTargetList")["list"][k]["full_progress"];
			play.Do("click Sprite_close");
			page.AchieveButtonClicked();
			play.UntilText("Btn_Reset/Label", "领取", 10);
			play.Shown("Prefab_OneTask0/Sprite_Finished");
			play.Do("click Btn_Reset");
			play.UntilText("Tips", "力量药剂 x1", 10);
			Assert.Equal("[444444]0[-][00ff00]/1[-]", play.Text("Prefab_OneTask0/Label_progress"));
			Assert.Equal(2, (int)play.Kept("dungeon/ShowFloorInfo")["ypc_itempack"]["2"]);
		}
	}

	// The reset (its button on the bottom bar) takes the character back to the area's first floor; the core menu's
	// button 9 opens the dungeon too.
	[Fact]
	public void ResetLeadsBackToTheFirstFloor() { Play.Run(Reset); }
	static void Reset()
	{
		using (Play play = Dungeon(0, 3, "Button9"))
		{
			play.Do("click Icon1_3");
			play.UntilShown("Dungeon_3/Icons/Current", 5);
			play.Do("click Reset");
			play.UntilShown("Items/Icon1_3", 10);
			play.Do("click Icon1_3");
			play.UntilShown("Dungeon_1/Icons/Current", 5);
			play.Shown("Dungeon_3/Icons/Lock");
			Assert.Equal(1, (int)play.Kept("dungeon/GetDungeonInfo")["curr_dungeonid"]);
		}
	}
}
