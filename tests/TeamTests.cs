/*
 * Drives the team and bag screens by clicking object paths through Play, then checks both the
 * labels on screen and the server's kept JSON replies (card packs, user cards, equipment, props),
 * so each change is proved to have reached the server and not only the display. Most tests start
 * from Team, which opens the main page and then the team page; Open clicks a card only after any
 * earlier card panel has closed. Card, Deck and Equips read the kept replies into values that are
 * simple to assert on. Server answers and page changes arrive later, so results are awaited with
 * Until and UntilShown rather than asserted at once.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

// The team (core menu button 8) and the bag (button 2), played from the main page of the server's existing character.
public class TeamTests
{
	[Fact]
	public void DecksShowTheirCardsTakeAndLeaveCardsAndOneIsChosen() { Play.Run(Decks); }
	/// <summary>
	/// Deck 1 starts with cards 1001 to 1003 and its fourth slot empty. Adding card 4 appends 1004,
	/// giving 1001_1002_1003_1004; removing card 1001 leaves 1002_1003_1004. Choosing the second
	/// tab sets defaultpackid to 2, and that deck has no card in slot 1.
	/// </summary>
	static void Decks()
	{
		using (Play play = Team(new Play()))
		{
			Assert.Equal("Lv.5", play.Text("0_card/IconDataObject/Level"));
			Assert.Equal("Lv.1", play.Text("2_card/IconDataObject/Level"));
			play.Shown("3_card/Add");
			// the card list below is sorted by stars, level, newest: its third card is card 4
			Open(play, "CardRender(Clone)#3");
			Assert.Equal("磐石卫士", play.Text("CardInfo(Clone)/CardName"));
			Assert.Equal("上场", play.Text("CardInfo(Clone)/SwitchButton/Label"));
			play.Do("click CardInfo(Clone)/SwitchButton");
			play.UntilShown("3_card/IconDataObject", 5);
			Assert.Equal("1001_1002_1003_1004", Deck(play, 0));
			Open(play, "0_card");
			Assert.Equal("下场", play.Text("CardInfo(Clone)/SwitchButton/Label"));
			play.Do("click CardInfo(Clone)/SwitchButton");
			// The kept reply changes only once the server answers, so this is polled rather than
			// asserted right after the click.
			play.Until(delegate() { return Deck(play, 0) == "1002_1003_1004"; }, 5, "card 1001 leaves deck 1");
			play.Do("click PackTab1");
			play.Until(delegate() { return (int)play.Kept("card/GetCardPack")["defaultpackid"] == 2; }, 5, "deck 2 chosen");
			play.Until(delegate() { return Engine.FindActive("1_card/IconDataObject") == null; }, 5, "deck 2 shown");
			Assert.Equal("Lv.1", play.Text("0_card/IconDataObject/Level"));
		}
	}

	[Fact]
	public void CardDetailsAdvanceWithAllEquipmentLevelASkillAndOpenTheEnhancePage() { Play.Run(CardDetails); }
	/// <summary>
	/// Card 1001 first shows atk 160, hp 1000, wait 2, level 5. Advancing is refused until every
	/// slot is filled, then gives atk 180, hp 1100 and quality 2. Raising skill 1 takes one of the
	/// five skill books, leaving 4.
	/// </summary>
	static void CardDetails()
	{
		using (Play play = Team(new Play()))
		{
			Open(play, "0_card");
			Assert.Equal("青锋剑客|160|1000|2|5", play.Text("CardName") + "|" + play.Text("AtkValue") + "|" + play.Text("HpValue")
				+ "|" + play.Text("WaitValue") + "|" + play.Text("LevelValue"));
			play.Shown("CardInfo(Clone)/StarsValue");
			play.Do("click UpgradeButton");
			Assert.Equal("穿戴所有装备后才能进阶", play.Text("TipsPanel(Clone)/Tips"));
			// Slot 1 is already filled, so only slots 2 and 3 are equipped; a slot counts as
			// filled once its CanEquip marker disappears.
			foreach (string slot in new string[] { "Equip2", "Equip3" })
			{
				play.Do("click " + slot);
				play.UntilShown("EquipBtn", 5);
				play.Do("click EquipBtn");
				play.Until(delegate() { return Engine.FindActive(slot + "/CanEquip") == null; }, 5, slot + " filled");
			}
			play.Do("click UpgradeButton");
			play.Until(delegate() { return play.Text("CardInfo(Clone)/AtkValue") == "180"; }, 5, "advanced");
			Assert.Equal("1100", play.Text("CardInfo(Clone)/HpValue"));
			Assert.Equal(2, (int)Card(play, "1001")["quality"]);
			play.Do("click SkillButton");
			play.UntilShown("Skill1/AddButton", 5);
			Assert.Equal("破空斩", play.Text("Skill1/SkillName"));
			Assert.Equal("[61cc1c]5[-]/1", play.Text("Skill1/BookCount"));
			play.Do("click Skill1/AddButton");
			play.Until(delegate() { return play.Text("Skill1/SkillIconParent/ItemIcon104x104(Clone)/Level") == "Lv.2"; }, 5, "skill 2");
			Assert.Equal(10111, (int)Card(play, "1001")["skill1"]);
			Assert.Equal(4, (int)play.Kept("prop/GetUserPropList")["userprops"][0]["num"]);
			play.Do("click CardInfo(Clone)/StrengthButton");
			// The enhance page is detected by the type of the current page controller, and the log
			// line confirms that the page was entered.
			play.Until(delegate() { return ControllerManager.GetInstance().GetCurrentPageController() is Combine_Page1; }, 10, "enhance page");
			Assert.Contains("卡牌强化 1", play.Log.ToString());
		}
	}

	[Fact]
	public void EquipmentIsEquippedCraftedFromPartsAndItsDropSectionOpens() { Play.Run(Equipment); }
	static void Equipment()
	{
		using (Play play = new Play().MainPage())
		{
			// the section screen, opened once, keeps on this device the farthest stage opened, which the drop links read
			play.Do("click Button802");
			play.UntilShown("chapter_1", 10);
			play.Do("click Button200");
			play.UntilShown("Button8", 10);
			play.Do("click Button8");
			play.UntilShown("2_card/IconDataObject", 10);
			play.Do("wait 1");
			Open(play, "0_card");
			play.Do("click Equip2");
			play.UntilShown("EquipCompound(Clone)/Content0/EquipBtn", 5);
			Assert.Equal("皮甲", play.Text("Content0/Name"));
			play.Do("click EquipBtn");
			// Equipping slot 2 of card 1001 stores equipment 302 in that card's equipment2 field
			// on the server.
			play.Until(delegate() { return (int)Card(play, "1001")["equipment2"] == 302; }, 5, "302 equipped");
			play.Do("click CardInfo(Clone)/BackButton");
			// card 4 (quality 2) needs 306 in slot 3, made of two 303
			Open(play, "CardRender(Clone)#3");
			play.Shown("Equip3/CanBuild");
			play.Do("click Equip3");
			play.UntilShown("GetBtn", 5);
			play.Do("click GetBtn");
			// Two of the two 303 parts needed are held, so crafting can go ahead.
			Assert.Equal("[00ff00]2[ffffff]/2", play.Text("Material1/MatIcon1/Num"));
			int coins = play.Server.DefaultAccount.Character.Coins;
			play.Do("click CompoundBtn");
			play.Until(delegate() { return Engine.FindActive("Content0/HaveCount") != null; }, 5, "crafted");
			Assert.Equal("[00ff00]1", play.Text("Content0/HaveCount"));
			// After crafting, the kept equipment list holds a single entry, one 306, and 200 coins
			// have been spent.
			Assert.Equal("306:1", Equips(play));
			Assert.Equal(coins - 200, play.Server.DefaultAccount.Character.Coins);
			play.Until(delegate() { return play.Text("CoinLabel") == (coins - 200).ToString(); }, 5, "coins shown");
			play.Do("click CloseBtn");
			play.Do("click CardInfo(Clone)/BackButton");
			// card 2 needs 301 in slot 1: not owned, no parts, dropped by section 101
			Open(play, "1_card");
			play.Do("click Equip1");
			play.UntilShown("GetBtn", 5);
			play.Do("click GetBtn");
			// The drop link names chapter and stage; it is usable because the farthest stage was
			// recorded when the section screen was opened at the start of this test.
			Assert.Equal("初入江湖 - 山道", play.Text("From1/Layer"));
			play.Do("click From1");
			play.UntilShown("SectionWindow(Clone)", 5);
			Assert.Equal("山道", play.Text("SectionWindow(Clone)/TitleLabel"));
		}
	}

	[Fact]
	public void TheChosenNpcSkillIsSavedWithTheDeck() { Play.Run(NpcSkill); }
	/// <summary>
	/// Choosing the second NPC skill and backing out saves skill id 18 into deck 1 and leaves its
	/// cards unchanged; the head icon then shows that skill's sprite.
	/// </summary>
	static void NpcSkill()
	{
		using (Play play = Team(new Play()))
		{
			play.Do("click skillObject");
			play.UntilShown("Skill_001_2", 5);
			Assert.Equal("火海", play.Text("Skill_000_1/SkillName"));
			Assert.Equal("冰河世纪", play.Text("Skill_001_2/SkillName"));
			play.Shown("Skill_000_1/Selected");
			play.Do("click Skill_001_2");
			play.Do("click SkillWindow(Clone)/BackButton");
			play.Until(delegate() { return (int)play.Kept("card/GetCardPack")["cardpacks"][0]["npcskill"]["npcskillid"] == 18; }, 5, "skill saved");
			Assert.Equal("1001_1002_1003", Deck(play, 0));
			play.Until(delegate() { return play.Shown("skillObject/HeadIcon").GetComponent<UISprite>().spriteName == "1714"; }, 5, "skill shown");
		}
	}

	[Fact]
	public void TheBagListsCardsEquipmentAndItemsWithTheirDetails() { Play.Run(Bag); }
	static void Bag()
	{
		using (Play play = new Play().MainPage())
		{
			// The card, equipment and item grids share this path under different parents; the #n
			// suffix picks the nth of the same-named cells, as with CardRender(Clone)#3 above.
			string list = "KnapsackImageTplteNewList(Clone)/list/dataGrid/ItemIcon104x104(Clone)(Clone)#";
			play.Do("click Button2");
			play.UntilShown("ScrollParentItem/" + list + "1", 10);
			// The first card shows Lv.5, the second equipment shows a count of x2, and the first
			// item shows a count of x5.
			Assert.Equal("Lv.5 x2 x5", Level(play, "ScrollParentCd/" + list + "1") + " " + Level(play, "ScrollParentEp/" + list + "2")
				+ " " + Level(play, "ScrollParentItem/" + list + "1"));
			play.Do("click ScrollParentCd/" + list + "1");
			play.UntilShown("CardInfo(Clone)/SellButton", 5);
			Assert.Equal("青锋剑客", play.Text("CardInfo(Clone)/CardName"));
			play.Do("click CardInfo(Clone)/BackButton");
			play.Do("click ScrollParentEp/" + list + "2");
			play.UntilShown("EquipCompound(Clone)/Content0/ReturnBtn", 5);
			Assert.Equal("护符", play.Text("Content0/Name"));
			play.Do("click ReturnBtn");
			play.Do("click ScrollParentItem/" + list + "1");
			play.UntilShown("Backpackbounced(Clone)", 5);
			Assert.Equal("一技能书|5", play.Text("IconName") + "|" + play.Text("number"));
			// Closing the item popup and pressing return brings back the main page, which is
			// recognised by Button801.
			play.Do("click Backpackbounced(Clone)/Button2");
			play.Do("click ButtonReturn");
			play.UntilShown("Button801", 10);
		}
	}

	// The main page, then the team page with deck 1's cards.
	static Play Team(Play play)
	{
		// MainPage is called for its effect. The same Play is returned, so the caller's using
		// block disposes it.
		play.MainPage();
		play.Do("click Button8");
		play.UntilShown("2_card/IconDataObject", 10);
		play.Do("wait 1");  // the page slides in, then its deck tabs take clicks
		return play;
	}

	// Opens a card's panel (waiting for an earlier one to close first).
	static void Open(Play play, string card)
	{
		// A click made while the previous panel is still closing could land on that panel, so the
		// panel must be gone before the next card is clicked.
		play.Until(delegate() { return Engine.FindActive("CardInfo(Clone)") == null; }, 5, "card panel closed");
		play.Do("click " + card);
		play.UntilShown("CardInfo(Clone)/EquipIcons", 5);
	}

	static string Level(Play play, string cell)
	{
		// Reads the text of the cell's child label named Level, which holds a level such as Lv.5
		// or a count such as x2.
		return play.Shown(cell).transform.FindChild("Level").GetComponent<UILabel>().text;
	}

	static JsonData Card(Play play, string userCardId)
	{
		JsonData cards = play.Kept("card/GetAllUserCards")["usercards"];
		// Returns the first card whose usercardid matches, or null if none does.
		for (int i = 0; i < cards.Count; i++) if (cards[i]["usercardid"].ToString() == userCardId) return cards[i];
		return null;
	}

	static string Deck(Play play, int index)
	{
		JsonData cards = play.Kept("card/GetCardPack")["cardpacks"][index]["usercards"];
		string s = "";
		// Joins the deck's card ids with underscores in stored order; for example 1001, 1002, 1003
		// gives "1001_1002_1003", and an empty deck gives "".
		for (int i = 0; i < cards.Count; i++) s += (i > 0 ? "_" : "") + cards[i]["usercardid"];
		return s;
	}

	static string Equips(Play play)
	{
		JsonData list = play.Kept("card/GetAllUserEquipments")["userequipments"];
		string s = "";
		// Each entry becomes id:count, with entries separated by spaces; for example one 306 gives
		// "306:1".
		for (int i = 0; i < list.Count; i++) s += (i > 0 ? " " : "") + list[i]["equipmentid"] + ":" + list[i]["num"];
		return s;
	}
}
