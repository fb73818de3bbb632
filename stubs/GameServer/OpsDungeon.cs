// Stand-in for the game server's dungeon (dungeon.php and its battles; the real server is not here; see README): the
// character's place, its dungeon items, achievements and shop, kept per character; dungeon coins are GetUser's "dungeoncoins".
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterDungeon(Server s)
		{
			// A dungeon battle is for the current floor; it takes the floor's energy and the item chosen (its effect on the hero).
			Operation first = s.Operations["battlefight/FirstFight"];
			s.Operations["battlefight/FirstFight"] = delegate(Call c)
			{
				if (c.Posted("module") != "dungeon") { first(c); return; }
				Character ch = Need(c);
				if (ch == null) return;
				JsonData floor = c.Server.Template("dungeon/ShowFloorInfo")["floors"], bag = c.Kept("dungeon/ShowFloorInfo")["ypc_itempack"];
				string item = c.Posted("itemid");
				if (c.Posted("dungeonid") != c.Kept("dungeon/GetDungeonInfo")["curr_dungeonid"].ToString() || !floor.ContainsKey(c.Posted("dungeonid"))) { c.Refuse(1, "该层尚未开放"); return; }
				floor = floor[c.Posted("dungeonid")];
				if (ch.Energy < (int)floor["energy"]) { c.Refuse(1, "体力不足"); return; }
				bool use = item.Length > 0 && item != "0";
				if (use && !bag.ContainsKey(item)) { c.Refuse(1, "道具不足"); return; }
				first(c);
				if (c.Data == null) return;
				ch.Energy -= (int)floor["energy"];
				SystemUser(c, "energy", ch.Energy);
				if (!use) return;
				if ((int)bag[item] > 1) bag[item] = (int)bag[item] - 1;
				else ((IDictionary)bag).Remove(item);
				Progress(c, "item");
				JsonData def = Find(c.Server.Template("dungeon/GetAllItems")["data"]["item_list"], "itemid", item), atk = c.Data["attackplayer"];
				int buff = (int)def["buffvalue"];
				if ((int)def["itemtype"] == 1) { atk["hp"] = (int)atk["hp"] + buff; atk["maxhp"] = (int)atk["maxhp"] + buff; ch.Kept["battle"]["athp"] = (int)ch.Kept["battle"]["athp"] + buff; }
				else for (int i = 0; i < atk["cards"].Count; i++) atk["cards"][i]["attack"] = (int)atk["cards"][i]["attack"] + buff;
			};
			// A floor won: its dungeon coins, the achievements' count and the next floor.
			BattleEnds["dungeon"] = delegate(Call c, JsonData battle, int win)
			{
				if (win != 1) return;
				string id = battle["form"]["dungeonid"].ToString();
				JsonData reward = c.Server.Template("dungeon/ShowFloorInfo")["floors"][id]["reward"];
				int coins = 0;
				for (int i = 0; i < reward.Count; i++) if ((int)reward[i]["type"] == 12) coins += (int)reward[i]["num"];
				c.Data["extdata"]["dungeoncoins"] = coins;
				DungeonCoins(c, coins);
				Progress(c, "floor");
				JsonData place = c.Kept("dungeon/GetDungeonInfo");
				List<string[]> floors = Floors(c);
				int at = floors.FindIndex(delegate(string[] f) { return f[1] == id; });
				if (at + 1 < floors.Count) { place["curr_areaid"] = int.Parse(floors[at + 1][0]); place["curr_dungeonid"] = int.Parse(floors[at + 1][1]); }
				else place["curr_dungeonid"] = int.Parse(id) + 1;  // the whole dungeon cleared: no floor is current
			};
			s.Operations["dungeon/ResetDungeon"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData place = c.Kept("dungeon/GetDungeonInfo");
				string area = place["curr_areaid"].ToString();
				place["curr_dungeonid"] = int.Parse(Floors(c).Find(delegate(string[] f) { return f[0] == area; })[1]);
				c.Reply["data"] = place;
			};
			s.Operations["dungeon/ShowFloorInfo"] = delegate(Call c)
			{
				JsonData floors = c.Reply["floors"], packs = c.Kept("card/GetCardPack");
				((IDictionary)c.Reply).Remove("floors");
				if (Need(c) == null) return;
				if (!floors.ContainsKey(c.Posted("dungeonid"))) { c.Refuse(1, "该层不存在"); return; }
				c.Data["energy"] = floors[c.Posted("dungeonid")]["energy"];
				c.Data["reward"] = floors[c.Posted("dungeonid")]["reward"];
				c.Data["ypc_cardpack"]["dungeon_pack_id"] = packs["defaultpackid"];
				c.Data["ypc_cardpack"]["pack_list"].Clear();
				for (int i = 0; i < packs["cardpacks"].Count; i++) c.Data["ypc_cardpack"]["pack_list"].Add(packs["cardpacks"][i]["packid"]);
			};

			// Achievements: claiming a finished set gives its item and brings the next set of the day; a refresh brings it for a fee.
			s.Operations["dungeon/GetTargetList"] = delegate(Call c)
			{
				((IDictionary)c.Reply).Remove("targets");
				if (Need(c) != null) c.Reply["data"] = Targets(c);
			};
			s.Operations["dungeon/RefreshTargetList"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData t = Targets(c);
				if ((int)t["refresh_count"] <= 0) { c.Refuse(1, "暂无新任务"); return; }
				if (!DungeonCoins(c, -(int)t["refresh_fee"])) return;
				NextTargets(c, t);
				c.Reply["data"] = t;
			};
			s.Operations["dungeon/GetDoneReward"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData t = Targets(c), bag = c.Kept("dungeon/ShowFloorInfo")["ypc_itempack"];
				bool done = t["list"].Count > 0;
				foreach (string k in t["list"].Keys) if ((int)t["list"][k]["curr_progress"] < (int)t["list"][k]["full_progress"]) done = false;
				if (!done) { c.Refuse(1, "任务尚未完成"); return; }
				string item = t["rewardid"].ToString();
				bag[item] = (bag.ContainsKey(item) ? (int)bag[item] : 0) + 1;
				t["refresh_count"] = (int)t["refresh_count"] - 1;
				if ((int)t["refresh_count"] > 0) NextTargets(c, t);
				else t["list"].Clear();
				c.Reply["data"] = JsonMapper.ToObject(t.ToJson());
				c.Reply["data"]["item_id"] = int.Parse(item);
			};

			// Shop: goods bought for dungeon coins (the price of the server's list), a page refreshed for its fee.
			s.Operations["dungeon/GetShopList"] = delegate(Call c)
			{
				((IDictionary)c.Reply).Remove("goods");
				if (Need(c) == null) return;
				JsonData shop = Shop(c);
				shop["curr_time"] = Now();
				shop["refresh_time"] = Now() / 86400 * 86400 + 86400;
				c.Reply["data"] = shop;
			};
			s.Operations["dungeon/ResetShopList"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData shop = Shop(c);
				string page = c.Posted("page");
				if (!shop["shop_list"].ContainsKey(page)) { c.Refuse(1, "商店不存在"); return; }
				if (!DungeonCoins(c, -(int)shop["refresh_fee"][page])) return;
				shop["refresh_count"][page] = (int)shop["refresh_count"][page] + 1;
				Restock(c, shop, page);
				for (int i = 0; i < shop["shop_list"][page].Count; i++) c.Data["shop_list"][i.ToString()] = shop["shop_list"][page][i];
				c.Data["refresh_fee"][page] = shop["refresh_fee"][page];
			};
			s.Operations["dungeon/BuySomething"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData shop = Shop(c), goods = null;
				if (shop["shop_list"].ContainsKey(c.Posted("page"))) goods = Find(shop["shop_list"][c.Posted("page")], "dungeonshopid", c.Posted("dungeonshopid"));
				if (goods == null || (int)goods["status"] == 0) { c.Refuse(1, "已售罄"); }
				else if (DungeonCoins(c, -(int)goods["price"]))
				{
					goods["status"] = 0;
					JsonData equips = c.Kept("card/GetAllUserEquipments")["userequipments"], own = Find(equips, "equipmentid", goods["typeid"]), got = new JsonData();
					if (own == null) { own = new JsonData(); own["equipmentid"] = goods["typeid"]; own["num"] = 0; equips.Add(own); }
					own["num"] = (int)own["num"] + (int)goods["num"];
					got["equipmentid"] = goods["typeid"];
					got["num"] = goods["num"];
					c.Data["res"] = new JsonData();
					c.Data["res"]["equipment"] = new JsonData();
					c.Data["res"]["equipment"].Add(got);
					return;
				}
				c.Reply["data"] = new JsonData();
				c.Reply["data"]["res"] = null;  // read even when refused
			};
		}

		// The dungeon's floors in order: {areaid, dungeonid} (dungeon/GetAllDungeonList).
		static List<string[]> Floors(Call c)
		{
			List<string[]> list = new List<string[]>();
			JsonData areas = c.Server.Template("dungeon/GetAllDungeonList")["data"]["dungeon_list"];
			foreach (string a in areas.Keys) foreach (string f in areas[a].Keys) list.Add(new string[] { a, f });
			return list;
		}

		// Adds (or, when there are enough, takes) dungeon coins and tells the client the total; refuses when short.
		static bool DungeonCoins(Call c, int add)
		{
			JsonData user = c.Kept("user/GetUser");
			if ((int)user["dungeoncoins"] + add < 0) { c.Refuse(1, "龙币不足"); return false; }
			user["dungeoncoins"] = (int)user["dungeoncoins"] + add;
			SystemUser(c, "dungeoncoins", (int)user["dungeoncoins"]);
			return true;
		}

		static void SystemUser(Call c, string key, int value)
		{
			if (!c.Reply.ContainsKey("system")) c.Reply["system"] = new JsonData();
			if (!c.Reply["system"].ContainsKey("user")) c.Reply["system"]["user"] = new JsonData();
			c.Reply["system"]["user"][key] = value;
		}

		// The kept achievements, the first set of the day put in when none is shown yet.
		static JsonData Targets(Call c)
		{
			JsonData t = c.Kept("dungeon/GetTargetList");
			t["refresh_time"] = Now() / 86400 * 86400 + 86400;
			if (t["list"].Count == 0 && (int)t["refresh_count"] > 0) NextTargets(c, t);
			return t;
		}

		// The next three targets of the list after the last one shown, each at 0; the reward item alternates (items 1-2).
		static void NextTargets(Call c, JsonData t)
		{
			JsonData pool = c.Server.Template("dungeon/GetTargetList")["targets"], list = new JsonData();
			int at = -1;
			foreach (string k in t["list"].Keys) at = Index(pool, "dungeontargetid", t["list"][k]["dungeontargetid"]);
			list.SetJsonType(JsonType.Object);
			for (int i = 1; i <= 3; i++)
			{
				JsonData p = pool[(at + i) % pool.Count], one = new JsonData();
				one["desc"] = p["desc"];
				one["dungeontargetid"] = p["dungeontargetid"];
				one["curr_progress"] = 0;
				one["full_progress"] = p["full_progress"];
				list[i.ToString()] = one;
			}
			if (at >= 0) t["rewardid"] = (int)t["rewardid"] % 2 + 1;
			t["list"] = list;
		}

		// One more of a kind ("floor" won, "item" used) for the shown targets that count it.
		static void Progress(Call c, string kind)
		{
			JsonData t = Targets(c), pool = c.Server.Template("dungeon/GetTargetList")["targets"];
			foreach (string k in t["list"].Keys)
			{
				JsonData one = t["list"][k];
				if (Find(pool, "dungeontargetid", one["dungeontargetid"])["kind"].ToString() == kind && (int)one["curr_progress"] < (int)one["full_progress"])
					one["curr_progress"] = (int)one["curr_progress"] + 1;
			}
		}

		// The kept shop, each empty page stocked.
		static JsonData Shop(Call c)
		{
			JsonData shop = c.Kept("dungeon/GetShopList");
			foreach (string page in new List<string>(shop["shop_list"].Keys)) if (shop["shop_list"][page].Count == 0) Restock(c, shop, page);
			return shop;
		}

		// A page's next four goods of its list, after the last one shown, all on sale.
		static void Restock(Call c, JsonData shop, string page)
		{
			JsonData pool = c.Server.Template("dungeon/GetShopList")["goods"][page], list = shop["shop_list"][page], next = new JsonData();
			int at = list.Count == 0 ? -1 : Index(pool, "dungeonshopid", list[list.Count - 1]["dungeonshopid"]);
			next.SetJsonType(JsonType.Array);
			for (int i = 1; i <= Math.Min(4, pool.Count); i++)
			{
				JsonData g = pool[(at + i) % pool.Count];
				g["status"] = 1;
				next.Add(g);
			}
			shop["shop_list"][page] = next;
		}

		static int Index(JsonData list, string key, object value)
		{
			for (int i = 0; i < list.Count; i++) if (list[i][key].ToString() == value.ToString()) return i;
			return -1;
		}
	}
}
