// Stand-in for the game server's tower, demon invasion and challenge operations (tower.php, demon.php, special.php; the
// real server is not here; see README): each character's progress is kept per character (Call.Kept).
using System;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterModes(Server s)
		{
			// tower: the list is the character's kept towers, each with its map and progress
			s.Operations["tower/SelectTower"] = delegate(Call c)
			{
				JsonData t = Find(c.Kept("tower/GetTowerList"), "towerid", c.Posted("towerid"));
				if (t == null || (int)t["open"] != 1) { c.Refuse(1, "该塔尚未开放"); return; }
				c.Data["tower"] = t;
			};
			s.Operations["tower/ResetTower"] = delegate(Call c)
			{
				JsonData list = c.Kept("tower/GetTowerList");
				JsonData t = Find(list, "towerid", c.Posted("towerid"));
				if (t == null) { c.Refuse(1, "该塔不存在"); return; }
				for (int i = 0; i < list.Count; i++)
					if (list[i] == t) list[i] = Find(c.Server.Template("tower/GetTowerList")["data"], "towerid", c.Posted("towerid"));
			};
			// a won tile: its npc passed, a monster's or treasure's tile empty, an up stair cleared (the player walks on up);
			// the tower's floor is the highest reached
			BattleEnds["tower"] = delegate(Call c, JsonData battle, int win)
			{
				JsonData form = battle["form"], t = Find(c.Kept("tower/GetTowerList"), "towerid", form["towerid"]);
				if (win != 1 || t == null || !t["map"].ContainsKey(form["floor"].ToString())) return;
				JsonData floor = t["map"][form["floor"].ToString()];
				int pos = int.Parse(form["pos"].ToString()), reached = int.Parse(form["floor"].ToString()) + ((int)floor["items"][pos] == 5 ? 1 : 0);
				floor["npc_pass"].Add(pos);
				floor["items"][pos] = (int)floor["items"][pos] == 5 ? 6 : 0;
				t["floor"] = Math.Max((int)t["floor"], reached);
			};

			// demon invasion: on the first look the end times become times; the character's own demon (no finder in the
			// template) has the character's nickname as it is at each look; a fight counts for the character's row of the
			// demon (and takes one assist when another player found it); a win kills the demon
			s.Operations["demon/GetUserDemons"] = delegate(Call c)
			{
				JsonData d = c.Kept("demon/GetUserDemons"), list = d["demon_list"];
				JsonData template = c.Server.Template("demon/GetUserDemons")["data"]["demon_list"];
				int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
				for (int i = 0; i < list.Count; i++)
				{
					if ((int)d["curr_time"] == 0) list[i]["endtime"] = now + (int)list[i]["endtime"];
					if (c.Character != null && Find(template, "autodemonid", list[i]["autodemonid"])["demonfinder"].ToString() == "")
						list[i]["demonfinder"] = c.Character.Nickname;
				}
				d["curr_time"] = now;
				c.Reply["data"] = d;
			};
			BattleEnds["demon"] = delegate(Call c, JsonData battle, int win)
			{
				JsonData d = c.Kept("demon/GetUserDemons"), demon = Find(d["demon_list"], "autodemonid", battle["form"]["autodemonid"]);
				Character ch = c.Character;
				if (demon == null) return;
				JsonData me = Find(demon["demonplayers"], "userid", ch.Uid);
				if (me == null)
				{
					me = new JsonData();
					me["userid"] = ch.Uid; me["username"] = ch.Nickname; me["level"] = ch.Level; me["avatar"] = ch.Avatar;
					me["damage"] = 0; me["fighttimes"] = 0; me["isfriend"] = 1;  // no friend request to oneself
					demon["demonplayers"].Add(me);
				}
				me["fighttimes"] = (int)me["fighttimes"] + 1;
				if (demon["demonfinder"].ToString() != ch.Nickname) d["left_help_count"] = (int)d["left_help_count"] - 1;
				if (win != 1) return;
				me["damage"] = (int)me["damage"] + (int)demon["hp"];
				demon["hp"] = 0;
				demon["demonstatus"] = 2;
			};

			// challenges: a challenge battle needs one of the day's count left; a challenge fought takes one
			Operation first = s.Operations["battlefight/FirstFight"];
			s.Operations["battlefight/FirstFight"] = delegate(Call c)
			{
				if (c.Posted("module") == "special" && c.Character != null && (int)c.Kept("special/getSpecial")["count"] <= 0) c.Refuse(1, "今日挑战次数已用完");
				else first(c);
			};
			BattleEnds["special"] = delegate(Call c, JsonData battle, int win)
			{
				JsonData d = c.Kept("special/getSpecial");
				d["count"] = (int)d["count"] - 1;
			};
		}
	}
}
