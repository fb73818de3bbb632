// Stand-in for the game server's store, card enhance and chip combine operations (the real server is not here;
// see README). Prices come from the store's own goods list (shop/GetShop), never from what the client posts.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterStore(Server s)
		{
			s.Operations["shop/GetEnergyinfo"] = delegate(Call c)
			{
				JsonData g = c.Kept("shop/GetShop")["goodslist"]["2"];
				foreach (string k in new string[] { "goodsid", "desc", "packtype", "price", "pricetype", "buytype" }) c.Data["goodslist"][k] = g[k];
			};
			// goodsid 2: 50 energy, 3: 3000 coins (what the client's dialogs say), else a card pack: 1 or 10 (buytype 1) cards.
			s.Operations["shop/BuyGoods"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				JsonData shop = c.Kept("shop/GetShop"), coins = shop["coinsinfo"];
				if (!shop["goodslist"].ContainsKey(c.Posted("goodsid"))) { c.Refuse(1, "商品不存在"); return; }
				JsonData g = shop["goodslist"][c.Posted("goodsid")];
				int id = (int)g["goodsid"];
				bool ten = c.Posted("buytype") == "1" && id != 2 && id != 3;
				if (id == 3 && (int)coins["l_count"] <= 0) { c.Refuse(1, "今日购买次数已用完"); return; }
				if (!Pay(c, (int)g["pricetype"], (int)g[ten ? "gold_10_value" : "price"])) return;
				if (id == 2) ch.Energy += 50;
				else if (id == 3) { ch.Coins += 3000; coins["l_count"] = (int)coins["l_count"] - 1; }
				else
				{
					// the pack's cards (those of its least star up) in turn, from the character's card count
					JsonData all = c.Server.Template("card/GetAllCard")["data"]["cards"];
					List<int> pack = new List<int>();
					for (int i = 0; i < all.Count; i++) if ((int)all[i]["star"] >= Character.Int(g, "minstar")) pack.Add((int)all[i]["cardid"]);
					for (int i = 0; i < (ten ? 10 : 1); i++)
					{
						JsonData card = NewCard(c, pack[c.Kept("card/GetAllUserCards")["usercards"].Count % pack.Count]);
						c.Data["itemids"]["cardids"].Add((int)card["cardid"]);
						c.Data["itemids"]["cardlist"].Add(card);
					}
				}
				c.Data["coinsinfo"] = coins;
				Totals(c, (int)g["pricetype"] == 2);
			};
			// Feeds up to 6 cards outside the decks to the main card: the client's rules (UTTools.CardOutputExp,
			// CardTargetLevelNeedExp, CardNeedGold) give the exp, the level and the coins it costs. (A card's atk/hp
			// are its base values: the client adds the growth of its level.)
			s.Operations["enhance/Enhance"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				string mainId = c.Posted("mainitemid");
				List<string> feed = new List<string>(c.Posted("itemids").Split('_'));
				JsonData cards = c.Kept("card/GetAllUserCards")["usercards"], keep = new JsonData(), main = null;
				keep.SetJsonType(JsonType.Array);
				int exp = 0, fed = 0;
				for (int i = 0; i < cards.Count; i++)
				{
					string id = cards[i]["usercardid"].ToString();
					if (id == mainId) main = cards[i];
					if (feed.Contains(id) && !InDeck(c, id)) { fed++; exp += (int)((int)cards[i]["exp"] * 0.7f + 25 * (3 + Star(c, cards[i]) / 2.0f)); }
					else keep.Add(cards[i]);
				}
				if (main == null || feed.Contains(mainId) || fed != feed.Count || fed > 6) { c.Refuse(1, "强化失败"); return; }
				if (ch.Coins < exp * 2) { c.Refuse(1, "金币不足"); return; }
				ch.Coins -= exp * 2;
				float unit = 25 * (3 + Star(c, main) / 2.0f);
				int total = (int)main["exp"] + exp, level = (int)main["level"];
				for (int l = level + 1; l <= 60; l++)
				{
					int tens = (l + 9) / 10;
					if ((int)(unit * (tens * (l + 5 - 5 * tens) - 1)) <= total) level = l;
				}
				c.Kept("card/GetAllUserCards")["usercards"] = keep;
				// the card's copies in the decks change with it
				JsonData packs = c.Kept("card/GetCardPack")["cardpacks"];
				List<JsonData> copies = new List<JsonData>();
				copies.Add(main);
				for (int p = 0; p < packs.Count; p++)
					for (int i = 0; i < packs[p]["usercards"].Count; i++) if (packs[p]["usercards"][i]["usercardid"].ToString() == mainId) copies.Add(packs[p]["usercards"][i]);
				foreach (JsonData m in copies)
				{
					m["exp"] = total;
					m["level"] = level;
				}
				Totals(c, false);
			};
			// Whole sets of a chip (needcount each) make its target: a card (chiptype 1) or an equipment.
			s.Operations["combine/ChipCombine"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				int count;
				int.TryParse(c.Posted("item_count"), out count);
				JsonData chip = null, mine = null, all = c.Server.Template("combine/GetAllChip")["data"]["chiplist"], list = c.Kept("combine/GetUserChip")["userchips"];
				for (int i = 0; i < all.Count; i++) if (all[i]["chipid"].ToString() == c.Posted("chipid")) chip = all[i];
				for (int i = 0; i < list.Count; i++) if (list[i]["chipid"].ToString() == c.Posted("chipid")) mine = list[i];
				if (chip == null || mine == null || count < 1 || (int)mine["num"] < count * (int)chip["needcount"]) { c.Refuse(1, "碎片不足"); return; }
				mine["num"] = (int)mine["num"] - count * (int)chip["needcount"];
				int type = (int)chip["chiptype"], target = (int)chip["targetid"];
				for (int n = 0; n < count; n++)
				{
					if (type == 1) { c.Data["useritemlist"].Add(NewCard(c, target)); continue; }
					JsonData equips = c.Kept("card/GetAllUserEquipments")["userequipments"], e = null;
					for (int i = 0; i < equips.Count; i++) if ((int)equips[i]["equipmentid"] == target) e = equips[i];
					if (e == null) { e = new JsonData(); e["equipmentid"] = target; e["num"] = 0; equips.Add(e); }
					e["num"] = (int)e["num"] + 1;
				}
				c.Data["type"] = type;
				c.Data["num"] = (int)mine["num"];
			};
		}

		// Takes a price in the currency of a pricetype (1 coins, 2 cash, 3 tickets, 4 card tickets); refuses when short.
		static bool Pay(Call c, int pricetype, int price)
		{
			Character ch = c.Character;
			JsonData user = c.Kept("user/GetUser");
			string ticket = pricetype == 3 ? "ticket" : "cardticket";
			int have = pricetype == 1 ? ch.Coins : pricetype == 2 ? ch.Cash : (int)user[ticket];
			if (have < price) { c.Refuse(1, pricetype == 1 ? "金币不足" : pricetype == 2 ? "晶钻不足" : "券不足"); return false; }
			if (pricetype == 1) ch.Coins -= price;
			else if (pricetype == 2) ch.Cash -= price;
			else user[ticket] = have - price;
			return true;
		}

		// The new totals in "system.user" (and "cashChange", after which the client asks GetTencentCoins for the cash).
		static void Totals(Call c, bool cash)
		{
			JsonData user = new JsonData(), kept = c.Kept("user/GetUser");
			user["coins"] = c.Character.Coins;
			user["energy"] = c.Character.Energy;
			user["ticket"] = kept["ticket"];
			user["cardticket"] = kept["cardticket"];
			c.Reply["system"] = new JsonData();
			c.Reply["system"]["user"] = user;
			if (cash) c.Reply["system"]["cashChange"] = 1;
		}

		// A new level 1 card of the character (GetAllUserCards), with the next user card id.
		static JsonData NewCard(Call c, int cardId)
		{
			JsonData list = c.Kept("card/GetAllUserCards")["usercards"], def = StaticCard(c, cardId), card = new JsonData();
			int id = 1000;
			for (int i = 0; i < list.Count; i++) id = Math.Max(id, (int)list[i]["usercardid"]);
			card["usercardid"] = id + 1;
			card["cardid"] = cardId;
			card["level"] = 1;
			card["exp"] = 0;
			foreach (string k in new string[] { "skill2", "skill3", "equipment1", "equipment2", "equipment3" }) card[k] = 0;
			card["skill1"] = (int)def["skill1"];
			card["atk"] = (int)def["baseatk"];
			card["hp"] = (int)def["basehp"];
			card["quality"] = 1;
			list.Add(card);
			return card;
		}

		static JsonData StaticCard(Call c, int cardId)
		{
			JsonData all = c.Server.Template("card/GetAllCard")["data"]["cards"];
			for (int i = 0; i < all.Count; i++) if ((int)all[i]["cardid"] == cardId) return all[i];
			return null;
		}

		static int Star(Call c, JsonData card)
		{
			return (int)StaticCard(c, (int)card["cardid"])["star"];
		}

		static bool InDeck(Call c, string userCardId)
		{
			JsonData packs = c.Kept("card/GetCardPack")["cardpacks"];
			for (int p = 0; p < packs.Count; p++)
				for (int i = 0; i < packs[p]["usercards"].Count; i++) if (packs[p]["usercards"][i]["usercardid"].ToString() == userCardId) return true;
			return false;
		}
	}
}
