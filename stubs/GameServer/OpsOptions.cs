// Stand-in for the game server's options, notice and task operations (the real server is not here; see README).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Ops
	{
		static partial void RegisterOptions(Server s)
		{
			// A new nickname, refused when blank; GetUser answers it from then on.
			s.Operations["user/ChangeNickName"] = delegate(Call c)
			{
				Character ch = Need(c);
				if (ch == null) return;
				string name = c.Posted("nickname").Trim();
				if (name.Length == 0) { c.Refuse(1, "昵称不能为空"); return; }
				ch.Nickname = name;
			};
			// The collection: every card of the static table, and those among them the character owns.
			s.Operations["user/GetCardIdentify"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData cards = c.Server.Template("card/GetAllCard")["data"]["cards"];
				JsonData owned = c.Kept("card/GetAllUserCards")["usercards"];
				List<int> own = new List<int>();
				for (int i = 0; i < owned.Count; i++) own.Add((int)owned[i]["cardid"]);
				for (int i = 0; i < cards.Count; i++)
				{
					int id = (int)cards[i]["cardid"];
					c.Data["allcardids"].Add(id);
					if (own.Contains(id)) c.Data["cardids"].Add(id);
				}
			};
			s.Operations["notice/GetNoticeList"] = delegate(Call c)
			{
				if (Need(c) != null) c.Reply["notice_list"] = Notices(c);
			};
			s.Operations["notice/UpdateNotice"] = delegate(Call c)
			{
				JsonData n = Notice(c);
				if (n != null && (int)n["status"] == 0) n["status"] = 1;
			};
			// A notice's reward, once: the notice is then claimed (status 2) and no longer listed.
			s.Operations["notice/ButtonEvent"] = delegate(Call c)
			{
				JsonData n = Notice(c);
				if (n == null) return;
				if ((int)n["status"] == 2 || n["data"].Count == 0) { c.Refuse(1, "没有可领取的奖励"); return; }
				n["status"] = 2;
				c.Data["res"] = Rewards(c, n["data"]);
			};
			// A finished task's reward (task/GetAllTask's taskReward), once: the task is then taken (status 4).
			s.Operations["task/GetReward"] = delegate(Call c)
			{
				if (Need(c) == null) return;
				JsonData list = c.Kept("task/GetTaskList")["taskList"];
				JsonData task = Find(list, "taskId", c.Posted("taskId"));
				if (task == null || (int)task["status"] != 3) { c.Refuse(1, "任务尚未完成"); return; }
				JsonData all = c.Server.Template("task/GetAllTask")["data"]["tasks"];
				task["status"] = 4;
				c.Data["taskList"] = list;
				c.Data["rewards"] = Rewards(c, Find(all, "taskId", c.Posted("taskId"))["taskReward"]);
			};
		}

		// The character's notices, made from the reply file on first use.
		static JsonData Notices(Call c)
		{
			if (!c.Character.Kept.ContainsKey("notices")) c.Character.Kept["notices"] = c.Server.Template("notice/GetNoticeList")["notice_list"];
			return c.Character.Kept["notices"];
		}

		// The posted autonoticeid's notice; refused when there is none.
		static JsonData Notice(Call c)
		{
			JsonData n = Need(c) == null ? null : Find(Notices(c), "autonoticeid", c.Posted("autonoticeid"));
			if (n == null && c.Character != null) c.Refuse(1, "公告不存在");
			return n;
		}

		// Grants a list of {type, typeid, num} (currencies only) and returns them as one reward object.
		static JsonData Rewards(Call c, JsonData items)
		{
			JsonData r = new JsonData();
			r.SetJsonType(JsonType.Object);
			for (int i = 0; i < items.Count; i++)
			{
				JsonData one = Grant(c, (int)items[i]["type"], (int)items[i]["num"]);
				foreach (string k in one.Keys) r[k] = one[k];
			}
			return r;
		}
	}
}
