// Stand-in for the game server's friend operations (friend.php; the real server is not here; see README): the
// character's friends, friend requests and sent requests are kept per character (Call.Kept).
using System;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterSocial(Server s)
		{
			s.Operations["friend/GetAddFriends"] = delegate(Call c)
			{
				JsonData found = new JsonData();
				found.SetJsonType(JsonType.Array);
				JsonData all = c.Data["addFriends"];
				for (int i = 0; i < all.Count; i++)
					if (all[i]["nickname"].ToString().Contains(c.Posted("nickname"))) found.Add(all[i]);
				c.Data["addFriends"] = found;
			};
			s.Operations["friend/Apply"] = delegate(Call c)
			{
				JsonData applied = c.Kept("friend/Apply")["applied"];
				if (IndexOf(applied, Uid(c, "fuid")) < 0) applied.Add(Uid(c, "fuid"));
			};
			s.Operations["friend/DisposeFriendApply"] = delegate(Call c)
			{
				JsonData applys = c.Kept("friend/GetFriendApplys")["friendapplys"];
				int i = IndexOf(applys, Uid(c, "applyuid"));
				if (i < 0) { c.Refuse(1, "该申请已处理"); return; }
				JsonData person = applys[i];
				applys.Remove(person);
				if (c.Posted("type") == "agree") FriendsChanged(c, person, null);
			};
			s.Operations["friend/DelFriend"] = delegate(Call c)
			{
				JsonData friends = c.Kept("friend/GetFriends")["friends"];
				int i = IndexOf(friends, Uid(c, "fuid"));
				if (i < 0) { c.Refuse(1, "对方不是你的好友"); return; }
				FriendsChanged(c, null, friends[i]);
			};
		}

		// Adds or removes a person of the kept friend list and sets friendnum to the count (the client needs them equal).
		static void FriendsChanged(Call c, JsonData add, JsonData remove)
		{
			JsonData list = c.Kept("friend/GetFriends");
			if (add != null) list["friends"].Add(add);
			if (remove != null) list["friends"].Remove(remove);
			list["friendnum"] = list["friends"].Count;
		}

		static int Uid(Call c, string field)
		{
			int uid;
			return int.TryParse(c.Posted(field), out uid) ? uid : -1;
		}

		// The index of the uid in a list of persons ({uid,...}) or of uids; -1 when absent.
		static int IndexOf(JsonData list, int uid)
		{
			for (int i = 0; i < list.Count; i++)
			{
				JsonData e = list[i].IsObject ? list[i]["uid"] : list[i];
				if ((int)e == uid) return i;
			}
			return -1;
		}
	}
}
