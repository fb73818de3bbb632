// Stand-in for the game server's battles (battlefight.php; the real server is not here; see README): the server decides
// each turn and answers it as orders the client replays (the "opp" codes of src/enumOPCode.cs).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		const int OpCall = 1001, OpCommand = 1002, OpToCemetery = 1003, OpEnergy = 1007, OpTidy = 1009, OpAttack = 1012,
			OpEndAttack = 1013, OpSummon = 1014, OpEndSummon = 1015, OpReduceWait = 1021, OpHeroHP = 1022, OpHit = 1030, OpCardHP = 1040;

		// What a mode does on the server when one of its battles ends (win 1 or 2): by the module FirstFight was posted with;
		// the battle holds "form", the fields FirstFight was posted with. It runs once the currencies of the reply's extdata
		// are granted, so it may add its own.
		public delegate void BattleEnd(Call c, JsonData battle, int win);
		public static Dictionary<string, BattleEnd> BattleEnds = new Dictionary<string, BattleEnd>();

		static partial void RegisterBattle(Server s)
		{
			s.Operations["battlefight/FirstFight"] = FirstFight;
			s.Operations["battlefight/Battle"] = Turn;
		}

		// The character's default deck (and its NPC skill) against the NPC of the posted ids: the cards come to hand and wait
		// two rounds, the NPC's first card comes on and strikes the hero, the skill's energy fills; then the player's turn.
		static void FirstFight(Call c)
		{
			Character ch = Need(c);
			if (ch == null) return;
			JsonData pack = null, packs = c.Kept("card/GetCardPack");
			for (int i = 0; i < packs["cardpacks"].Count; i++)
				if ((int)packs["cardpacks"][i]["packid"] == (int)packs["defaultpackid"]) pack = packs["cardpacks"][i];
			JsonData npc = Npc(c);
			JsonData b = new JsonData();
			b["round"] = 2;
			b["hand"] = new JsonData();
			b["hand"].SetJsonType(JsonType.Array);
			b["field"] = "def_1";
			JsonData atk = Side(ch.Uid, ch.Nickname, ch.Avatar, ch.Level, 1000 + (ch.Level - 1) * 200);
			if (ch.Picture100 != null) { atk["picture40"] = ch.Picture40; atk["picture100"] = ch.Picture100; }
			JsonData cards = c.Server.Template("card/GetAllCard")["data"]["cards"];
			for (int i = 0; i < pack["usercards"].Count; i++)
			{
				JsonData u = pack["usercards"][i];
				JsonData card = Card("atk_" + (i + 1), u, (int)Find(cards, "cardid", (int)u["cardid"])["wait"]);
				card["usercardid"] = u["usercardid"];
				atk["cards"].Add(card);
				b["hand"].Add("atk_" + (i + 1));
			}
			int maxEnergy = 0;
			if (pack["npcskill"] != null)
			{
				int id = (int)pack["npcskill"]["npcskillid"];
				maxEnergy = (int)Find(c.Server.Template("card/GetAllNpcSkill")["data"]["npcskills"], "npcskillid", id)["energy"];
				atk["npcskill"] = new JsonData();
				atk["npcskill"]["npcskillid"] = 10000 + id;
				atk["npcskill"]["level"] = pack["npcskill"]["level"];
				atk["npcskill"]["maxEnergy"] = maxEnergy;
				atk["npcskill"]["energy"] = 0;
			}
			b["skill"] = maxEnergy > 0 ? 10000 + (int)pack["npcskill"]["npcskillid"] : 0;
			JsonData def = Side(0, npc["npcname"].ToString(), (int)npc["avatar"], (int)npc["level"], (int)npc["hp"]);
			JsonData monsters = c.Server.Template("section/GetAllMonster")["data"];
			for (int i = 0; i < npc["monsterids"].Count; i++)
			{
				JsonData m = Find(monsters, "monsterid", (int)npc["monsterids"][i]);
				JsonData card = Card("def_" + (i + 1), m, (int)m["wait"]);
				card["monsterid"] = m["monsterid"];
				def["cards"].Add(card);
			}
			b["athp"] = (int)atk["hp"];
			b["defhp"] = (int)def["hp"];
			JsonData first = def["cards"][0];

			JsonData ops = new JsonData();
			ops.SetJsonType(JsonType.Array);
			Bracket(ops, "atk", OpAttack, OpEndAttack, Orders(atk["cards"], OpCall));
			Bracket(ops, "def", OpAttack, OpEndAttack, Orders(def["cards"], OpCall));
			ops.Add(O(null, OpReduceWait, null, -1));
			JsonData round2 = new JsonData();
			round2.SetJsonType(JsonType.Array);
			round2.Add(O(null, OpReduceWait, null, -1));
			List<JsonData> strike = new List<JsonData>();
			strike.Add(O("def_1", OpCommand, null, 0));
			strike.Add(O("def_1", OpHit, "atk", (int)first["attack"]));
			strike.Add(O("def_1", OpHeroHP, "atk", -(int)first["attack"]));
			if (maxEnergy > 0) strike.Add(O("atk", OpEnergy, "atk", maxEnergy));
			Bracket(round2, "def", OpAttack, OpEndAttack, strike);
			b["athp"] = (int)b["athp"] - (int)first["attack"];

			JsonData d = c.Data;
			d["battleid"] = "b" + ch.Uid + "_" + System.Environment.TickCount;
			d["attackplayer"] = atk;
			d["defendplayer"] = def;
			d["battle"].Add(Round(1, ops));
			d["battle"].Add(Round(2, round2));
			if (maxEnergy > 0) d["prepare"].Add("npcskill");
			b["battleid"] = d["battleid"];
			b["attackplayer"] = atk;
			b["defendplayer"] = def;
			b["form"] = new JsonData();
			foreach (KeyValuePair<string, string> f in c.Form) b["form"][f.Key] = f.Value;
			ch.Kept["battle"] = b;
		}

		// The player's turn: the NPC skill (isskill 1) burns the NPC's card on the field; the cards posted in "stage"
		// ("atk_1|3,..." card|grid), or with manual 0 every card in hand, come on and strike the NPC hero down: a win. A turn
		// that does nothing lets the NPC's card strike the hero down: a loss.
		static void Turn(Call c)
		{
			Character ch = Need(c);
			if (ch == null) return;
			JsonData b;
			if (!ch.Kept.TryGetValue("battle", out b) || c.Posted("battleid") != b["battleid"].ToString()) { c.Refuse(1, "战斗已结束"); return; }
			List<string> placed = new List<string>();
			List<int> grids = new List<int>();
			foreach (string one in c.Posted("stage").Split(','))
			{
				string[] p = one.Split('|');
				int grid;
				if (p.Length == 2 && int.TryParse(p[1], out grid) && InHand(b, p[0])) { placed.Add(p[0]); grids.Add(grid); }
			}
			if (c.Posted("manual") == "0")
				for (int i = 0; i < b["hand"].Count; i++)
					if (!placed.Contains(b["hand"][i].ToString())) { placed.Add(b["hand"][i].ToString()); grids.Add(Free(grids)); }
			bool skill = c.Posted("isskill") == "1" && (int)b["skill"] > 0;

			JsonData ops = new JsonData();
			ops.SetJsonType(JsonType.Array);
			if (skill)
			{
				List<JsonData> burn = new List<JsonData>();
				string field = b["field"].ToString();
				if (field.Length > 0)
				{
					burn.Add(O("atk", (int)b["skill"], field, 0));
					burn.Add(O("atk", OpCardHP, field, -(int)Find(b["defendplayer"]["cards"], "uuid", field)["hp"]));
					burn.Add(O(field, OpToCemetery, null, 0));
				}
				else burn.Add(O("atk", (int)b["skill"], "def", 0));
				burn.Add(O("atk", OpEnergy, "atk", 0));
				Bracket(ops, "atk", OpSummon, OpEndSummon, burn);
				if (field.Length > 0) ops.Add(O(null, OpTidy, null, 0));
				b["skill"] = 0;
				b["field"] = "";
			}
			int hp = (int)b["defhp"];
			for (int i = 0; i < placed.Count; i++)
			{
				int damage = i < placed.Count - 1 ? hp / placed.Count : hp - hp / placed.Count * i;
				List<JsonData> strike = new List<JsonData>();
				strike.Add(O(placed[i], OpCommand, null, grids[i]));
				strike.Add(O(placed[i], OpHit, "def", damage));
				strike.Add(O(placed[i], OpHeroHP, "def", -damage));
				Bracket(ops, "atk", OpAttack, OpEndAttack, strike);
				b["defhp"] = (int)b["defhp"] - damage;
			}
			JsonData hand = new JsonData();
			hand.SetJsonType(JsonType.Array);
			for (int i = 0; i < b["hand"].Count; i++) if (!placed.Contains(b["hand"][i].ToString())) hand.Add(b["hand"][i]);
			b["hand"] = hand;
			int win = (int)b["defhp"] <= 0 ? 1 : 0;
			if (placed.Count == 0 && !skill)
			{
				string field = b["field"].ToString().Length > 0 ? b["field"].ToString() : "def";
				List<JsonData> strike = new List<JsonData>();
				if (field != "def") strike.Add(O(field, OpHit, "atk", (int)b["athp"]));
				strike.Add(O(field, OpHeroHP, "atk", -(int)b["athp"]));
				Bracket(ops, "def", OpAttack, OpEndAttack, strike);
				win = 2;
			}

			JsonData d = c.Data;
			b["round"] = (int)b["round"] + 1;
			d["attackplayer"] = b["attackplayer"];
			d["defendplayer"] = b["defendplayer"];
			d["battle"].Add(Round((int)b["round"], ops));
			d["win"] = win;
			JsonData rewards = c.Reply["rewards"];
			((System.Collections.IDictionary)c.Reply).Remove("rewards");
			if (win == 0) return;
			ch.Kept.Remove("battle");
			JsonData r = rewards[win.ToString()], listed = win == 1 ? Listed(c, b["form"]) : null;
			if (listed != null) d["extdata"] = Rewards(c, listed, 1);
			else
			{
				d["extdata"] = r;
				foreach (string key in r.Keys)
				{
					foreach (KeyValuePair<int, string> f in c.Server.State.RewardFields)
						if (f.Value == key) Grant(c, f.Key, (int)r[key]);
				}
				if (r.ContainsKey("chip"))
					for (int i = 0; i < r["chip"].Count; i++) AddChip(c, (int)r["chip"][i]["chipid"], (int)r["chip"][i]["num"]);
			}
			BattleEnd end;
			if (BattleEnds.TryGetValue(b["form"].ContainsKey("module") ? b["form"]["module"].ToString() : "", out end)) end(c, b, win);
		}

		// The NPC of the posted npcid or challenge (specialid), else of the section's or elite chapter's number (npc 200 + chapter),
		// else the first.
		static JsonData Npc(Call c)
		{
			JsonData npcs = c.Server.Template("section/GetAllNpcInfo")["data"];
			int id, n;
			if (!int.TryParse(c.Posted("npcid"), out id))
				id = int.TryParse(c.Posted("sectionid"), out n) ? 200 + n / 100 : int.TryParse(c.Posted("chapterid"), out n) ? 200 + n : 0;
			JsonData special = Special(c, c.Posted("specialid"));
			if (special != null) id = (int)special["npcid"];
			JsonData npc = Find(npcs, "npcid", id);
			return npc != null ? npc : npcs[0];
		}

		// A challenge's entry in the challenge list (null for another id).
		static JsonData Special(Call c, string specialid)
		{
			JsonData specials = c.Server.Template("special/getStatic")["data"]["specialList"];
			return specials.ContainsKey(specialid) ? specials[specialid] : null;
		}

		static JsonData Side(int uid, string nickname, int avatar, int level, int hp)
		{
			JsonData p = new JsonData();
			p["uid"] = uid;
			p["nickname"] = nickname;
			p["avatar"] = avatar;
			p["level"] = level;
			p["hp"] = hp;
			p["maxhp"] = hp;
			p["cards"] = new JsonData();
			p["cards"].SetJsonType(JsonType.Array);
			p["npcskill"] = null;
			return p;
		}

		// A card in the heap (pack 0) from a user card or a monster (both carry cardid, level or not, atk and hp).
		static JsonData Card(string uuid, JsonData from, int wait)
		{
			JsonData card = new JsonData();
			card["uuid"] = uuid;
			card["cardid"] = from["cardid"];
			card["usercardid"] = 0;
			card["attack"] = from["atk"];
			card["hp"] = from["hp"];
			card["wait"] = wait;
			card["level"] = from.ContainsKey("level") ? from["level"] : new JsonData(1);
			card["pack"] = 0;
			card["position"] = -1;
			card["maxhp"] = from["hp"];
			card["extrahp"] = 0;
			return card;
		}

		static List<JsonData> Orders(JsonData cards, int opp)
		{
			List<JsonData> list = new List<JsonData>();
			for (int i = 0; i < cards.Count; i++) list.Add(O(cards[i]["uuid"].ToString(), opp, null, 0));
			return list;
		}

		// The client plays an actor's orders as one group between a start and an end order of the same sender.
		static void Bracket(JsonData ops, string sender, int start, int end, List<JsonData> inside)
		{
			ops.Add(O(sender, start, null, 0));
			foreach (JsonData o in inside) ops.Add(o);
			ops.Add(O(sender, end, null, 0));
		}

		static JsonData O(string uuid, int opp, string target, int value)
		{
			JsonData o = new JsonData();
			o["uuid"] = uuid;
			o["opp"] = opp;
			o["target"] = null;
			if (target != null) { o["target"] = new JsonData(); o["target"].Add(target); }
			o["value"] = value;
			return o;
		}

		static JsonData Round(int n, JsonData ops)
		{
			JsonData r = new JsonData();
			r["round"] = n;
			r["opps"] = ops;
			return r;
		}

		static bool InHand(JsonData b, string uuid)
		{
			for (int i = 0; i < b["hand"].Count; i++) if (b["hand"][i].ToString() == uuid) return true;
			return false;
		}

		// The first left grid no card of this turn takes.
		static int Free(List<int> taken)
		{
			int g = 0;
			while (taken.Contains(g)) g++;
			return g;
		}
	}
}
