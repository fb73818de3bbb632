// Stand-in for the game server's ladder (tournament.php; the real server is not here; see README): the ladder, the
// character's place on it, its challenges left and its cooldown are kept per character (Call.Kept).
using System;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		const int LadderCooldown = 600;  // seconds after each ladder battle

		static partial void RegisterLadder(Server s)
		{
			s.Operations["tournament/RankCompetitors"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData ladder = Ladder(c), d = c.Reply["data"] = c.Kept("tournament/RankCompetitors");
				int rank = (int)d["rank"];
				d["competitors"] = new JsonData();
				d["competitors"].SetJsonType(JsonType.Array);
				for (int i = Math.Max(0, rank - 6); i < rank - 1; i++) d["competitors"].Add(ladder[i]);
				d["cd"] = Cooldown(c);
			};
			// num places from startRank, or without it from two places above the player's own.
			s.Operations["tournament/RankUsers"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData ladder = Ladder(c), list = new JsonData();
				list.SetJsonType(JsonType.Array);
				int num, start;
				if (!int.TryParse(c.Posted("num"), out num)) num = 10;
				if (!int.TryParse(c.Posted("startRank"), out start)) start = (int)c.Kept("tournament/RankCompetitors")["rank"] - 2;
				for (int i = Math.Max(0, start - 1); i < ladder.Count && list.Count < num; i++) list.Add(ladder[i]);
				c.Reply["data"] = new JsonData();
				c.Reply["data"]["competitors"] = list;
			};
			s.Operations["tournament/BuyCount"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData kept = c.Kept("tournament/RankCompetitors");
				if (!Pay(c, 2, (int)kept["payCountCash"])) return;
				kept["count"] = (int)kept["count"] + 1;
				c.Data["count"] = (int)kept["count"];
				Totals(c, true);
			};
			s.Operations["tournament/ClearCD"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				if (Cooldown(c) > 0 && !Pay(c, 2, (int)c.Kept("tournament/RankCompetitors")["clearCDCash"])) return;
				c.Character.Kept["ladder/cdend"] = new JsonData(0L);
				Totals(c, true);
			};
			// A ladder battle's end: a challenge used, the cooldown started, and on a win the player takes the place of the
			// one challenged when it was above its own.
			BattleEnds["tournament"] = delegate(Call c, JsonData battle, int win)
			{
				JsonData kept = c.Kept("tournament/RankCompetitors"), ladder = Ladder(c);
				int rank = (int)kept["rank"], other;
				JsonData me = ladder[rank - 1];
				kept["count"] = Math.Max(0, (int)kept["count"] - 1);
				c.Character.Kept["ladder/cdend"] = new JsonData(Now() + LadderCooldown);
				int wins = (int)Math.Round(double.Parse(me["winRate"].ToString().TrimEnd('%')) * (int)me["totalNum"] / 100) + (win == 1 ? 1 : 0);
				me["totalNum"] = (int)me["totalNum"] + 1;
				me["winRate"] = (wins * 100 / (int)me["totalNum"]) + "%";
				if (win != 1 || !int.TryParse(battle["form"]["competitorRank"].ToString(), out other) || other < 1 || other >= rank) return;
				ladder[rank - 1] = ladder[other - 1];
				ladder[rank - 1]["rank"] = rank;
				ladder[other - 1] = me;
				me["rank"] = other;
				kept["rank"] = other;
			};
		}

		// The ladder by place (RankUsers' list), the character's own entry brought up to date; the place kept in
		// RankCompetitors' data.
		static JsonData Ladder(Call c)
		{
			JsonData ladder = c.Kept("tournament/RankUsers")["competitors"], kept = c.Kept("tournament/RankCompetitors");
			Character ch = c.Character;
			if ((int)kept["rank"] == 0) kept["rank"] = (int)Find(ladder, "uid", ch.Uid)["rank"];
			JsonData me = ladder[(int)kept["rank"] - 1];
			me["nickname"] = ch.Nickname;
			me["avatar"] = ch.Avatar;
			me["level"] = ch.Level;
			return ladder;
		}

		static int Cooldown(Call c)
		{
			JsonData end;
			return c.Character.Kept.TryGetValue("ladder/cdend", out end) ? (int)Math.Max(0L, (long)end - Now()) : 0;
		}
	}
}
