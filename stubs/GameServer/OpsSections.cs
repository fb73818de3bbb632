// Stand-in for the game server's story and elite sections (section.php; the real server is not here; see README): the
// character's stages, stars, chapter chests and elite tries live in its own copy of GetUserSection, which answers them.
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterSections(Server s)
		{
			s.Operations["section/Search"] = Sweep;
			s.Operations["section/ReceiveStarReward"] = StarReward;
			BattleEnds["section"] = SectionWon;
			BattleEnds["elite"] = EliteWon;
			// an elite battle needs the chapter's elite opened and a try left
			Operation first = s.Operations["battlefight/FirstFight"];
			s.Operations["battlefight/FirstFight"] = delegate(Call c)
			{
				if (c.Posted("module") != "elite" || c.Character == null) { first(c); return; }
				JsonData chapter = UserChapter(c, c.Posted("chapterid"));
				if (chapter == null || (int)chapter["eliteopen"] != 1) c.Refuse(1, "精英关卡尚未开启");
				else if ((int)chapter["elitecount"] >= (int)DefaultChapter(c, (int)chapter["chapterid"])["elitecount"]) c.Refuse(1, "今日挑战次数已用完");
				else first(c);
			};
		}

		// A won stage: its story is seen, it gains a star (up to its most); a first win opens the next stage of the
		// section table (in the next chapter, a new chapter); a chapter's stars reaching eliteopenstar open its elite.
		static void SectionWon(Call c, JsonData battle, int win)
		{
			JsonData own, chapter, section = UserSection(c, battle["form"]["sectionid"].ToString(), out own);
			if (win != 1 || section == null) return;
			JsonData all = Sections(c), def = Find(all, "sectionid", (int)section["sectionid"]);
			section["story"] = 0;
			int i = 0;
			while (all[i] != def) i++;
			if ((int)section["star"] == 0 && i + 1 < all.Count && UserSection(c, all[i + 1]["sectionid"].ToString(), out chapter) == null)
			{
				// the stage won first is the farthest open one: the next one follows it
				JsonData next = all[i + 1], add = new JsonData(), nextChapter = DefaultChapter(c, (int)next["chapterid"]);
				add["usersectionid"] = (int)section["usersectionid"] + 1;
				add["sectionid"] = next["sectionid"];
				add["star"] = 0;
				add["story"] = (int)next["prestoryids"] > 0 || (int)next["poststoryids"] > 0 ? 1 : 0;
				chapter = UserChapter(c, next["chapterid"].ToString());
				if (chapter == null)
				{
					JsonData maps = c.Kept("section/GetUserSection")["maps"], map = Find(maps, "mapid", (int)nextChapter["mapid"]);
					if (map == null)
					{
						map = new JsonData();
						map["mapid"] = nextChapter["mapid"];
						map["chapters"] = new JsonData();
						map["chapters"].SetJsonType(JsonType.Array);
						maps.Add(map);
					}
					chapter = new JsonData();
					chapter["chapterid"] = next["chapterid"];
					chapter["sections"] = new JsonData();
					chapter["sections"].SetJsonType(JsonType.Array);
					chapter["rewardreceive"] = new JsonData();
					foreach (string star in nextChapter["chapterrewards"].Keys) chapter["rewardreceive"][star] = 0;
					chapter["eliteopen"] = 0;
					chapter["elitecount"] = 0;
					map["chapters"].Add(chapter);
				}
				chapter["sections"].Add(add);
			}
			if ((int)section["star"] < (int)def["maxstar"]) section["star"] = (int)section["star"] + 1;
			if (Stars(own) >= (int)DefaultChapter(c, (int)own["chapterid"])["eliteopenstar"]) own["eliteopen"] = 1;
		}

		// A won elite battle uses one of the chapter's tries.
		static void EliteWon(Call c, JsonData battle, int win)
		{
			JsonData chapter = UserChapter(c, battle["form"]["chapterid"].ToString());
			if (win == 1 && chapter != null) chapter["elitecount"] = (int)chapter["elitecount"] + 1;
		}

		// What the stage window lists for a win: a section's rewards, an elite chapter's eliterewards, a challenge's
		// (specialid) rewards in the challenge list (null for other modes).
		static JsonData Listed(Call c, JsonData form)
		{
			string module = form.ContainsKey("module") ? form["module"].ToString() : "";
			JsonData def = module == "section" ? Find(Sections(c), "sectionid", form["sectionid"])
				: module == "elite" ? DefaultChapter(c, int.Parse(form["chapterid"].ToString()))
				: module == "special" ? Special(c, form["specialid"].ToString()) : null;
			return def == null ? null : def[module == "elite" ? "eliterewards" : "rewards"];
		}

		// A sweep (searchcount 1 or 5) of a stage won before: its energy times the count, its rewards times the count;
		// five at once needs a VIP level whose "search" is above 0.
		static void Sweep(Call c)
		{
			Character ch = Need(c);
			if (ch == null) return;
			JsonData chapter, section = UserSection(c, c.Posted("sectionid"), out chapter);
			int count;
			int.TryParse(c.Posted("searchcount"), out count);
			if (section == null || (int)section["star"] == 0) { c.Refuse(1, "通关后才能扫荡"); return; }
			if (count != 1 && count != 5) { c.Refuse(1, "扫荡次数不对"); return; }
			JsonData vip = Find(c.Server.Template("viptable/GetAllViptables")["data"]["viptables"], "viplevel", ch.VipLevel);
			if (count == 5 && (vip == null || (int)vip["search"] <= 0)) { c.Refuse(1, "VIP等级不够,请继续努力"); return; }
			JsonData def = Find(Sections(c), "sectionid", (int)section["sectionid"]);
			if (ch.Energy < (int)def["energy"] * count) { c.Refuse(1, "体力不足"); return; }
			ch.Energy -= (int)def["energy"] * count;
			c.Data["extdata"] = Rewards(c, def["rewards"], count);
			c.Data["autodemonid"] = 0;
		}

		// A chapter chest (posted star: one of its chapterrewards steps), once the chapter's stars reach it, once.
		static void StarReward(Call c)
		{
			if (Need(c) == null) return;
			JsonData chapter = UserChapter(c, c.Posted("chapterid"));
			string star = c.Posted("star");
			if (chapter == null || !chapter["rewardreceive"].ContainsKey(star)) { c.Refuse(1, "没有这个奖励"); return; }
			if (Stars(chapter) < int.Parse(star)) { c.Refuse(1, "星数不够"); return; }
			if (chapter["rewardreceive"][star].ToString() != "0") { c.Refuse(1, "奖励已领取"); return; }
			chapter["rewardreceive"][star] = 1;
			c.Reply["data"] = Rewards(c, DefaultChapter(c, (int)chapter["chapterid"])["chapterrewards"][star], 1);
		}

		// Grants the rewards ({"k":{type,typeid,num}}) count times: currencies by their reward type, chips to the
		// character's chips; returns them as a reward object (extdata).
		static JsonData Rewards(Call c, JsonData rewards, int count)
		{
			JsonData r = new JsonData();
			r.SetJsonType(JsonType.Object);
			foreach (string k in rewards.Keys)
			{
				int type = (int)rewards[k]["type"], num = (int)rewards[k]["num"] * count;
				string field;
				if (c.Server.State.RewardFields.TryGetValue(type, out field))
				{
					Grant(c, type, num);
					r[field] = (r.ContainsKey(field) ? (int)r[field] : 0) + num;
				}
				else if (type == 5)
				{
					JsonData chip = new JsonData();
					chip["chipid"] = rewards[k]["typeid"];
					chip["num"] = num;
					if (!r.ContainsKey("chip")) { r["chip"] = new JsonData(); r["chip"].SetJsonType(JsonType.Array); }
					r["chip"].Add(chip);
					AddChip(c, (int)chip["chipid"], num);
				}
			}
			if (!c.Reply.ContainsKey("system")) { c.Reply["system"] = new JsonData(); c.Reply["system"]["user"] = new JsonData(); }
			c.Reply["system"]["user"]["energy"] = c.Character.Energy;
			return r;
		}

		// Every stage of the section table, in order.
		static JsonData Sections(Call c)
		{
			JsonData all = new JsonData(), maps = c.Server.Template("section/GetAllSection")["data"]["maps"];
			all.SetJsonType(JsonType.Array);
			for (int m = 0; m < maps.Count; m++)
				for (int h = 0; h < maps[m]["chapters"].Count; h++)
					for (int s = 0; s < maps[m]["chapters"][h]["sections"].Count; s++) all.Add(maps[m]["chapters"][h]["sections"][s]);
			return all;
		}

		static JsonData DefaultChapter(Call c, int id)
		{
			JsonData maps = c.Server.Template("section/GetAllSection")["data"]["maps"];
			for (int m = 0; m < maps.Count; m++)
			{
				JsonData chapter = Find(maps[m]["chapters"], "chapterid", id);
				if (chapter != null) return chapter;
			}
			return null;
		}

		// The character's stage of that id and its chapter (null when not open).
		static JsonData UserSection(Call c, string id, out JsonData chapter)
		{
			JsonData maps = c.Kept("section/GetUserSection")["maps"];
			for (int m = 0; m < maps.Count; m++)
				for (int h = 0; h < maps[m]["chapters"].Count; h++)
				{
					chapter = maps[m]["chapters"][h];
					JsonData section = Find(chapter["sections"], "sectionid", id);
					if (section != null) return section;
				}
			chapter = null;
			return null;
		}

		static JsonData UserChapter(Call c, string id)
		{
			JsonData maps = c.Kept("section/GetUserSection")["maps"];
			for (int m = 0; m < maps.Count; m++)
			{
				JsonData chapter = Find(maps[m]["chapters"], "chapterid", id);
				if (chapter != null) return chapter;
			}
			return null;
		}

		static int Stars(JsonData chapter)
		{
			int n = 0;
			for (int i = 0; i < chapter["sections"].Count; i++) n += (int)chapter["sections"][i]["star"];
			return n;
		}
	}
}
