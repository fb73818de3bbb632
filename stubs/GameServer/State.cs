// Stand-in for the login and game servers' stored accounts and characters (the real servers are not here; see README).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	// A login-server account: by name and password (account login, register) or by a QQ/WeChat openid.
	public class Account
	{
		public string Name;
		public string Password;
		public string OpenId;
		public string Puid;
		public Character Character;  // null until login.php?do=Create
	}

	// The game server's record of a character: what GetUser and the coded operations answer from.
	public class Character
	{
		public int Uid;
		public string Nickname;
		public int Avatar;
		public int FreshStep;
		public int Level;
		public int Exp;       // the total since level 1
		public int Coins;
		public int Cash;
		public int Energy;
		public int VipLevel;
		public string Picture100;
		public string Picture40;
		public int SignDays;   // days signed in (user.php?do=SignIn)
		public bool SignedToday;
		public Dictionary<string, JsonData> Kept = new Dictionary<string, JsonData>();  // see Call.Kept

		// Reads the fields from a GetUser-shaped object (missing keys keep 0 / null).
		public static Character From(JsonData j)
		{
			Character c = new Character();
			c.Uid = Int(j, "uid");
			c.Nickname = Str(j, "nickname");
			c.Avatar = Int(j, "avatar");
			c.FreshStep = Int(j, "freshstep");
			c.Level = Int(j, "level");
			c.Exp = Int(j, "exp");
			c.Coins = Int(j, "coins");
			c.Cash = Int(j, "cash");
			c.Energy = Int(j, "energy");
			c.VipLevel = Int(j, "viplevel");
			c.Picture100 = Str(j, "picture100");
			c.Picture40 = Str(j, "picture40");
			c.SignDays = Int(j, "signdays");
			return c;
		}

		public static int Int(JsonData j, string key)
		{
			return j.ContainsKey(key) && j[key] != null ? int.Parse(j[key].ToString()) : 0;
		}

		public static string Str(JsonData j, string key)
		{
			return j.ContainsKey(key) && j[key] != null ? j[key].ToString() : null;
		}
	}

	// The run's accounts, seeded from Replies/data.json; what a run adds stays in memory only.
	public class State
	{
		public List<Account> Accounts = new List<Account>();
		// Reward type numbers (the client's SItemType) of the currencies a reward can grant -> GetUser field.
		public Dictionary<int, string> RewardFields = new Dictionary<int, string>();
		int lastPuid = 1000;
		int lastUid = 10000;

		public void Load(JsonData seed)
		{
			foreach (string key in seed["rewardfields"].Keys) RewardFields[int.Parse(key)] = seed["rewardfields"][key].ToString();
			JsonData list = seed["accounts"];
			for (int i = 0; i < list.Count; i++)
			{
				JsonData a = list[i];
				Account acc = Add(Character.Str(a, "uname"), Character.Str(a, "upassword"), Character.Str(a, "openid"));
				if (a.ContainsKey("character") && a["character"] != null)
				{
					acc.Character = Character.From(a["character"]);
					if (acc.Character.Uid > lastUid) lastUid = acc.Character.Uid;
				}
			}
		}

		public Account Add(string name, string password, string openId)
		{
			Account a = new Account();
			a.Name = name;
			a.Password = password;
			a.OpenId = openId;
			a.Puid = (++lastPuid).ToString();
			Accounts.Add(a);
			return a;
		}

		public int NextUid()
		{
			return ++lastUid;
		}

		public Account ByName(string name)
		{
			foreach (Account a in Accounts) if (a.Name != null && a.Name == name) return a;
			return null;
		}

		public Account ByOpenId(string openId)
		{
			foreach (Account a in Accounts) if (!string.IsNullOrEmpty(a.OpenId) && a.OpenId == openId) return a;
			return null;
		}

		public Account ByPuid(string puid)
		{
			foreach (Account a in Accounts) if (a.Puid == puid) return a;
			return null;
		}
	}
}
