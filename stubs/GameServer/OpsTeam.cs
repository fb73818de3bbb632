// Stand-in for the game server's team operations: decks, card advance and skills, equipment (the real server is not
// here; see README). They change the character's kept cards, decks, equipment and skill books.
using System;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		// Skill books a level-up costs by the skill's level, and the highest skill level by card quality (the client's tables).
		static readonly int[] SkillBooks = { 0, 1, 1, 3, 5, 5, 10, 10, 15, 20 };
		static readonly int[] SkillCap = { 0, 2, 3, 4, 6, 7, 8, 10 };

		static partial void RegisterTeam(Server s)
		{
			// A deck: the owned cards in the order sent ("a_b_c", at most the level's deck size) and an owned NPC skill.
			s.Operations["card/SetCardPack"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData pack = Find(c.Kept("card/GetCardPack")["cardpacks"], "packid", c.Posted("packid"));
				JsonData npc = Find(c.Kept("card/GetAllUserNpcSkill")["usernpcskills"], "usernpcskillid", c.Posted("npcskillid"));
				if (pack == null || npc == null) { c.Refuse(1, "卡组不存在"); return; }
				JsonData cards = TeamData.List();
				foreach (string id in c.Posted("cards").Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
				{
					JsonData card = Find(c.Kept("card/GetAllUserCards")["usercards"], "usercardid", id);
					if (card == null || Find(cards, "usercardid", id) != null) { c.Refuse(1, "卡牌不存在"); return; }
					cards.Add(card);
				}
				if (cards.Count > TeamData.PackLimit(c)) { c.Refuse(1, "卡组已满"); return; }
				pack["usercards"] = cards;
				pack["npcskill"] = npc;
			};
			s.Operations["card/SetDefaultPack"] = delegate(Call c)
			{
				JsonData packs = c.Kept("card/GetCardPack");
				if (Find(packs["cardpacks"], "packid", c.Posted("packid")) == null) { c.Refuse(1, "卡组不存在"); return; }
				packs["defaultpackid"] = int.Parse(c.Posted("packid"));
			};
			// Advance: all three slots filled; the equipment goes into the card, which gains quality and the tier's stats.
			s.Operations["card/CardAdvance"] = delegate(Call c)
			{
				JsonData card = TeamData.UserCard(c);
				if (card == null) return;
				JsonData def = TeamData.CardDef(c, card);
				int q = (int)card["quality"];
				if ((int)card["equipment1"] == 0 || (int)card["equipment2"] == 0 || (int)card["equipment3"] == 0) { c.Refuse(1, "穿戴所有装备后才能进阶"); return; }
				// the client shows the next tier's equipment of a card, so the last tier has none after it
				if (q >= def["advance"].Count) { c.Refuse(1, "已进阶到最高品质"); return; }
				card["quality"] = q + 1;
				card["atk"] = (int)card["atk"] + (int)def["advanceATK"][q - 1];
				card["hp"] = (int)card["hp"] + (int)def["advanceHP"][q - 1];
				for (int i = 1; i <= 3; i++) card["equipment" + i] = 0;
				TeamData.Changed(c, card);
			};
			// Skill level-up (seq 1-3): the next level's skill (id + 100) for the skill books of that slot (prop seq).
			s.Operations["card/SkillLevelUp"] = delegate(Call c)
			{
				JsonData card = TeamData.UserCard(c);
				if (card == null) return;
				string slot = "skill" + c.Posted("seq");
				JsonData skills = c.Server.Template("card/GetAllSkill")["data"]["skills"];
				JsonData skill = card.ContainsKey(slot) ? Find(skills, "skillid", card[slot].ToString()) : null;
				if (skill == null) { c.Refuse(1, "技能未解锁"); return; }
				int level = (int)skill["level"];
				JsonData next = Find(skills, "skillid", ((int)skill["skillid"] + 100).ToString());
				if (next == null || level >= SkillCap[(int)card["quality"]]) { c.Refuse(1, "技能已达当前最高等级"); return; }
				JsonData props = c.Kept("prop/GetUserPropList")["userprops"];
				JsonData book = Find(props, "propid", c.Posted("seq"));
				if (book == null || (int)book["num"] < SkillBooks[level]) { c.Refuse(1, "技能书不足"); return; }
				book["num"] = (int)book["num"] - SkillBooks[level];
				card[slot] = next["skillid"];
				TeamData.Changed(c, card);
				c.Data["userprops"] = props;
			};
			// Equip (slot 1-3): the owned equipment the card's tier needs in that slot, from the card's level on.
			s.Operations["card/SetUserCardEquipment"] = delegate(Call c)
			{
				JsonData card = TeamData.UserCard(c);
				if (card == null) return;
				int pos;
				int.TryParse(c.Posted("equipmentposition"), out pos);
				JsonData tier = TeamData.CardDef(c, card)["advance"][(int)card["quality"] - 1];
				if (pos < 1 || pos > 3 || (int)card["equipment" + pos] != 0 || tier[pos - 1].ToString() != c.Posted("equipmentid"))
				{
					c.Refuse(1, "不能装备到这个位置"); return;
				}
				JsonData def = Find(c.Server.Template("card/GetAllEquipment")["data"]["equipments"], "equipmentid", c.Posted("equipmentid"));
				if ((int)card["level"] < (int)def["needlevel"]) { c.Refuse(1, "卡牌等级不足"); return; }
				if (!TeamData.Take(c, c.Posted("equipmentid"), 1)) { c.Refuse(1, "装备不足"); return; }
				card["equipment" + pos] = def["equipmentid"];
				TeamData.Changed(c, card);
				c.Data["usercardinfo"] = card;
				c.Data["userequipments"] = c.Kept("card/GetAllUserEquipments")["userequipments"];
			};
			// Craft: the equipment's parts (combinetarget: part id -> count) and its gold become one of it.
			s.Operations["combine/EquipmentCombine"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				JsonData def = Find(c.Server.Template("card/GetAllEquipment")["data"]["equipments"], "equipmentid", c.Posted("equipmentid"));
				if (def == null || def["combinetarget"].Count == 0) { c.Refuse(1, "该装备不能合成"); return; }
				if (ch.Coins < (int)def["gold"]) { c.Refuse(1, "金币不足"); return; }
				JsonData owned = c.Kept("card/GetAllUserEquipments")["userequipments"];
				foreach (string part in def["combinetarget"].Keys)
				{
					JsonData have = Find(owned, "equipmentid", part);
					if (have == null || (int)have["num"] < (int)def["combinetarget"][part]) { c.Refuse(1, "材料不足"); return; }
				}
				foreach (string part in def["combinetarget"].Keys) TeamData.Take(c, part, (int)def["combinetarget"][part]);
				TeamData.Take(c, def["equipmentid"].ToString(), -1);
				Grant(c, 0, -(int)def["gold"]);
			};
		}

		// The team operations' helpers (a class of their own, apart from other areas' helpers in Ops).
		static class TeamData
		{
			// The posted usercardid's card among the character's cards (refused when not owned).
			internal static JsonData UserCard(Call c)
			{
				if (Need(c) == null) return null;
				JsonData card = Find(c.Kept("card/GetAllUserCards")["usercards"], "usercardid", c.Posted("usercardid"));
				if (card == null) c.Refuse(1, "卡牌不存在");
				return card;
			}

			internal static JsonData CardDef(Call c, JsonData card)
			{
				return Find(c.Server.Template("card/GetAllCard")["data"]["cards"], "cardid", card["cardid"].ToString());
			}

			// A changed card is the reply's cardinfo and replaces its copies in the decks.
			internal static void Changed(Call c, JsonData card)
			{
				JsonData packs = c.Kept("card/GetCardPack")["cardpacks"];
				for (int p = 0; p < packs.Count; p++)
				{
					JsonData cards = packs[p]["usercards"];
					for (int i = 0; i < cards.Count; i++) if (cards[i]["usercardid"].ToString() == card["usercardid"].ToString()) cards[i] = card;
				}
				c.Data["cardinfo"] = card;
			}

			// Takes n of an owned equipment (a negative n adds); an emptied entry leaves the list. False when too few.
			internal static bool Take(Call c, string equipmentId, int n)
			{
				JsonData list = c.Kept("card/GetAllUserEquipments")["userequipments"], kept = List();
				JsonData have = Find(list, "equipmentid", equipmentId);
				if (have == null && n < 0)
				{
					have = new JsonData();
					have["equipmentid"] = int.Parse(equipmentId);
					have["num"] = 0;
					list.Add(have);
				}
				if (have == null || (int)have["num"] < n) return false;
				have["num"] = (int)have["num"] - n;
				for (int i = 0; i < list.Count; i++) if ((int)list[i]["num"] > 0) kept.Add(list[i]);
				c.Kept("card/GetAllUserEquipments")["userequipments"] = kept;
				return true;
			}

			// The deck size of the character's level (GetCardPackLimit's packlimit: level -> size).
			internal static int PackLimit(Call c)
			{
				JsonData limits = c.Server.Template("card/GetCardPackLimit")["data"]["packlimit"];
				int best = 0, size = 0;
				foreach (string lv in limits.Keys) if (int.Parse(lv) <= c.Character.Level && int.Parse(lv) >= best) { best = int.Parse(lv); size = (int)limits[lv]; }
				return size;
			}

			internal static JsonData List()
			{
				JsonData list = new JsonData();
				list.SetJsonType(JsonType.Array);
				return list;
			}
		}
	}
}
