// Stand-in for the login and game servers' operations that keep state (the real servers are not here; see README);
// every other operation answers its reply file as it is.
using System;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		// Each area's operations live in a file of their own (Ops<Area>.cs).
		static partial void RegisterBattle(Server s);
		static partial void RegisterSections(Server s);
		static partial void RegisterModes(Server s);
		static partial void RegisterDungeon(Server s);
		static partial void RegisterLadder(Server s);
		static partial void RegisterTeam(Server s);
		static partial void RegisterStore(Server s);
		static partial void RegisterSocial(Server s);
		static partial void RegisterOptions(Server s);

		public static void Register(Server s)
		{
			RegisterBattle(s); RegisterSections(s); RegisterModes(s); RegisterDungeon(s); RegisterLadder(s);
			RegisterTeam(s); RegisterStore(s); RegisterSocial(s); RegisterOptions(s);
			// login server (spp.php): accounts
			s.Operations["spp/reg"] = delegate(Call c)
			{
				if (c.Server.State.ByName(c.Posted("uname")) != null) { c.Refuse(2, "该账号已被注册"); return; }
				Puinfo(c, c.Server.State.Add(c.Posted("uname"), c.Posted("upassword"), null));
			};
			s.Operations["spp/login"] = delegate(Call c)
			{
				Account a = c.Server.State.ByName(c.Posted("uname"));
				if (a == null || a.Password != c.Posted("upassword")) { c.Refuse(1, "账号或密码错误"); return; }
				Puinfo(c, a);
			};
			Operation platform = delegate(Call c)
			{
				string openId = c.Posted("openid");
				if (openId.Length == 0) { c.Refuse(1, "登录失败，请重试"); return; }
				Account a = c.Server.State.ByOpenId(openId);
				Puinfo(c, a != null ? a : c.Server.State.Add(null, null, openId));
			};
			s.Operations["spp/QQSlogin"] = platform;
			s.Operations["spp/WeChatSlogin"] = platform;

			// game server: the session and the character
			s.Operations["login/SppLogin"] = delegate(Call c)
			{
				Account a = c.Server.State.ByPuid(c.Posted("PUID"));
				if (a == null) { c.Refuse(1, "登录已失效，请重新登录"); return; }
				c.Account = a;
				c.Data["newuser"] = a.Character == null ? 1 : 0;
			};
			s.Operations["login/Create"] = delegate(Call c)
			{
				if (c.Character != null) { c.Refuse(1, "该账号已有角色"); return; }
				if (c.Posted("nickname").Trim().Length == 0) { c.Refuse(1, "昵称不能为空"); return; }
				Character ch = Character.From(c.Server.Template("user/GetUser")["data"]);
				ch.Uid = c.Server.State.NextUid();
				ch.Nickname = c.Posted("nickname");
				int.TryParse(c.Posted("avatar"), out ch.Avatar);
				ch.FreshStep = 0;
				c.Account.Character = ch;
			};
			s.Operations["user/GetUser"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				JsonData d = c.Data;
				d["uid"] = ch.Uid;
				d["nickname"] = ch.Nickname;
				d["avatar"] = ch.Avatar;
				d["freshstep"] = ch.FreshStep;
				d["level"] = ch.Level;
				d["exp"] = ch.Exp;
				d["coins"] = ch.Coins;
				d["cash"] = ch.Cash;
				d["energy"] = ch.Energy;
				d["viplevel"] = ch.VipLevel;
				if (ch.Picture100 != null) d["picture100"] = ch.Picture100;
				if (ch.Picture40 != null) d["picture40"] = ch.Picture40;
			};
			s.Operations["card/GetCardPack"] = delegate(Call c)
			{
				// the deck size of the character's level (GetCardPackLimit's packlimit: level -> size)
				Character ch = Need(c);
				if (ch == null) return;
				JsonData limits = c.Server.Template("card/GetCardPackLimit")["data"]["packlimit"];
				int best = 0;
				foreach (string lv in limits.Keys) if (int.Parse(lv) <= ch.Level && int.Parse(lv) >= best) { best = int.Parse(lv); c.Data["packlimit"] = (int)limits[lv]; }
			};
			s.Operations["shop/GetTencentCoins"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch != null) c.Data["balance"] = ch.Cash;
			};
			// The client posts the tutorial step it finished and learns the next one from system.user.freshstep.
			s.Operations["freshguide/UpdateFreshStep"] = delegate(Call c)
			{
				Character ch = Need(c);
				int done;
				if (ch == null || !int.TryParse(c.Posted("freshstep"), out done)) return;
				c.Data["freshstep"] = ch.FreshStep = done + 1;
				c.Reply["system"] = new JsonData();
				c.Reply["system"]["user"] = new JsonData();
				c.Reply["system"]["user"]["freshstep"] = ch.FreshStep;
			};
			// newnotice: the character's unread notices
			s.Operations["user/Heartbeat"] = delegate(Call c)
			{
				if (c.Character == null) return;
				JsonData notices = Notices(c);
				int unread = 0;
				for (int i = 0; i < notices.Count; i++) if ((int)notices[i]["status"] == 0) unread++;
				c.Data["cache_status"]["newnotice"] = unread;
			};
			// Daily sign-in: the first call of the run signs the next of the 20 days in and grants its reward.
			s.Operations["user/SignIn"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				JsonData days = c.Data["rewardlist"];
				JsonData reward = null;
				if (!ch.SignedToday)
				{
					ch.SignedToday = true;
					ch.SignDays = ch.SignDays % days.Count + 1;
					JsonData info = days[ch.SignDays - 1]["rewardinfos"][0];
					reward = Grant(c, (int)info["type"], (int)info["num"]);
				}
				c.Data["current"] = ch.SignDays;
				c.Data["currReward"] = reward;
			};
		}

		// The account's login-server record in data.puinfo; the account becomes the session's.
		static void Puinfo(Call c, Account a)
		{
			c.Account = a;
			JsonData p = c.Data["puinfo"];
			p["PUID"] = a.Puid;
			p["Puname"] = a.Name != null ? a.Name : a.OpenId;
			p["PTime"] = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
			p["IsBind"] = a.Name != null ? 1 : 0;
		}

		// Adds num chips of a kind to the character's chips.
		static void AddChip(Call c, int chipId, int num)
		{
			JsonData chips = c.Kept("combine/GetUserChip")["userchips"], own = Find(chips, "chipid", chipId);
			if (own != null) { own["num"] = (int)own["num"] + num; return; }
			own = new JsonData();
			own["chipid"] = chipId;
			own["num"] = num;
			chips.Add(own);
		}

		static Character Need(Call c)
		{
			if (c.Character == null) c.Refuse(1, "请先创建角色");
			return c.Character;
		}

		// Adds a currency reward of a reward type (numbers: data.json "rewardfields") to the character; returns
		// the reward object the client reads and reports the new totals in "system.user", as the game server does.
		static JsonData Grant(Call c, int type, int num)
		{
			Character ch = c.Character;
			string field;
			JsonData r = new JsonData();
			r.SetJsonType(JsonType.Object);
			if (!c.Server.State.RewardFields.TryGetValue(type, out field)) return r;
			r[field] = num;
			if (field == "coins") ch.Coins += num;
			else if (field == "cash") ch.Cash += num;
			else if (field == "energy") ch.Energy += num;
			else if (field == "exp")
			{
				ch.Exp += num;
				JsonData table = c.Server.Template("user/GetUserLevelStatic")["data"]["levelexp"];
				while (table.ContainsKey((ch.Level + 1).ToString()) && ch.Exp >= ExpTo(table, ch.Level + 1)) ch.Level++;
			}
			JsonData user = new JsonData();
			user["coins"] = ch.Coins;
			user["energy"] = ch.Energy;
			user["level"] = ch.Level;
			user["exp"] = ch.Exp;
			c.Reply["system"] = new JsonData();
			c.Reply["system"]["user"] = user;
			return r;
		}

		// The total exp at which a character reaches the level (levelexp["n"] is what level n needs).
		static int ExpTo(JsonData table, int level)
		{
			int sum = 0;
			for (int l = 1; l < level; l++) sum += (int)table[l.ToString()];
			return sum;
		}

		// The item of a list whose field key reads value.
		internal static JsonData Find(JsonData list, string key, object value)
		{
			for (int i = 0; i < list.Count; i++) if (list[i][key] != null && list[i][key].ToString() == value.ToString()) return list[i];
			return null;
		}

		// The time now in unix seconds, as the client's time fields are.
		internal static int Now()
		{
			return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		}
	}
}
