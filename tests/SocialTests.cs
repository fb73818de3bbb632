/*
 * Drives the game's social screen through Play and checks both sides: the labels the game shows
 * and what the in-process server records (chat logins, delivered lines, kept friend data). Social
 * opens the screen and returns only once the chat client is logged in and no screen switch is
 * pending, so each test's first click is not dropped. ChatLogin adds raw sockets as other players'
 * chat clients, and Names reads a table's rows for comparison.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using Assets.Scripts.model.Chatting.Protocols;
using Britenia.SGCard.Models.Chatting;
using Britenia.SGCard.Models.Chatting.Protocols;
using UnityEngine;
using Xunit;

// The social screen (controller TabName.OPTION, pages 47 chat and 48 friends). No button of the game leads there
// (the core menu wires no Button5, see README), so each test opens it as BTN_Social's case does.
public class SocialTests
{
	static Play Social()
	{
		Play play = new Play().MainPage();
		// as login does from the server list (these tests start from "UIScene1")
		ConfigStrings.CHAT_SERVER_ROOT = "127.0.0.1";
		ConfigStrings.CHAT_SERVER_PORT = play.Server.ChatPort.ToString();
		ControllerManager.GetInstance().ChangeToViewController((int)TabName.OPTION);
		play.Until(delegate() { return ChatModel.Instance.IsLogin && Idle(); }, 10, "chat login");
		return play;
	}

	// No screen switch under way (one asked for meanwhile would be dropped).
	static bool Idle()
	{
		return !ControllerManager.GetInstance().GetCurrentUIController().GetStateMachine().IsChangeLock();
	}

	[Fact]
	public void WorldChatSendsATypedLineThatComesBackInTheWorldList() { Play.Run(WorldChat); }
	static void WorldChat()
	{
		using (Play play = Social())
		{
			// Social waited for one login, so exactly one counted here shows the client did not
			// log in twice.
			Assert.Equal(1, play.Server.Chat.Logins);
			play.Do("click WorldTab");
			// With the input still empty, sending gives the empty-input tip instead of a line.
			play.Do("click Button600");
			Assert.Equal("请输入聊天内容", play.Text("Tips"));
			play.Do("type Chat Input 大家好");
			play.Do("click Button600");
			play.Until(delegate() { return play.Text("Chat Area") == "[风云少侠]:大家好"; }, 5, "line in the world list");
			// One delivery to the player alone; the world line reaches no other account.
			Assert.Equal(new string[] { "10001 112 10001 大家好" }, play.Server.Chat.Delivered);
		}
	}

	[Fact]
	public void WhisperGoesToTheFriendOnlyAndShowsInThePrivateTab() { Play.Run(Whisper); }
	static void Whisper()
	{
		using (Play play = Social())
		{
			// The second client, 10002, is a friend who must not receive the whisper; only 10003
			// and the sender appear in Delivered below.
			Socket friend = ChatLogin(play, "10003", "青衫客"), other = ChatLogin(play, "10002", "逍遥剑客");
			play.Do("click Button601");
			// Idle is also awaited because the friend rows appear while the page switch may still
			// hold the lock.
			play.Until(delegate() { return Engine.FindActive("Button605") != null && Idle(); }, 5, "friend rows");
			play.Do("click Button605");  // the last friend row: 青衫客
			play.UntilShown("Chat Input", 5);
			Assert.Equal("PrivateTab  [on]", play.Do("show PrivateTab").Trim());
			play.Do("type Chat Input 今晚组队");
			play.Do("click Button600");
			play.Until(delegate() { return play.Text("Chat Area") == "[风云少侠]:今晚组队"; }, 5, "line in the private list");
			Assert.Equal(new string[] { "10003 113 10001 今晚组队", "10001 113 10001 今晚组队" }, play.Server.Chat.Delivered);
			// Closed so the extra clients do not outlive the test's server.
			friend.Close();
			other.Close();
		}
	}

	// Another player's chat client: a socket that logs in with the client's own frames.
	static Socket ChatLogin(Play play, string uid, string name)
	{
		// Taken before connecting, so the wait below is met by this socket's login and not an
		// earlier one.
		int logins = play.Server.Chat.Logins;
		Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		s.Connect("127.0.0.1", play.Server.ChatPort);
		// The frame holds the login request, then the server key, uid and name, in the order the
		// client's own login sends them.
		Message m = new Message();
		m.AddObject(new Protocol.LoginReq(0));
		m.AddString("serverkey");
		m.AddString(uid);
		m.AddString(name);
		s.Send(m.ToBytes());
		play.Until(delegate() { return play.Server.Chat.Logins > logins; }, 5, uid + " chat login");
		return s;
	}

	[Fact]
	public void WithoutAHeartbeatReplyTheChatReconnects() { Play.Run(LostConnection); }
	static void LostConnection()
	{
		using (Play play = Social())
		{
			// With heartbeats unanswered the client drops and logs in again, which makes Logins 2
			// (the first came from Social).
			play.Server.Chat.AnswerHeartbeats = false;
			play.Until(delegate() { return play.Server.Chat.Logins == 2 && ChatModel.Instance.IsLogin; }, 20, "second chat login");
			// Turned back on before sending, so the new connection is not dropped again while the
			// line is sent.
			play.Server.Chat.AnswerHeartbeats = true;
			play.Do("click WorldTab");
			play.Do("type Chat Input 我回来了");
			play.Do("click Button600");
			play.Until(delegate() { return play.Text("Chat Area") == "[风云少侠]:我回来了"; }, 5, "line after the reconnect");
		}
	}

	[Fact]
	public void FriendsListSearchApplyAgreeRejectAndDelete() { Play.Run(Friends); }
	static void Friends()
	{
		using (Play play = Social())
		{
			GameServer.Character me = play.Server.DefaultAccount.Character;
			play.Do("click Button601");
			// Names joins the row names with single spaces in row order, so these strings also
			// check the order of the lists.
			play.Until(delegate() { return Names("FriendTable") == "逍遥剑客 青衫客" && Names("NewsGride") == "红尘刀客 月下独酌"; }, 5, "lists");
			play.Do("click Button608");  // agree to the last request: 月下独酌
			play.Until(delegate() { return Names("FriendTable") == "逍遥剑客 青衫客 月下独酌"; }, 5, "friend list reloaded");
			play.Do("click Button607");  // reject the other: 红尘刀客
			play.Until(delegate() { return Names("NewsGride") == "" && Names("FriendTable") == "逍遥剑客 青衫客 月下独酌"; }, 5, "reloaded");
			// Agree and reject both remove their request from the server's kept list.
			Assert.Equal(0, me.Kept["friend/GetFriendApplys"]["friendapplys"].Count);
			play.Do("click Button604");  // delete the last friend: 月下独酌
			play.Until(delegate() { return Names("FriendTable") == "逍遥剑客 青衫客"; }, 5, "friend row deleted");
			// friendnum drops from 3 back to 2 after the deletion.
			Assert.Equal("2", me.Kept["friend/GetFriends"]["friendnum"].ToString());
			play.Do("type SearchInput 剑舞");
			play.Do("click Button602");
			play.Until(delegate() { return Names("FriendTable") == "剑舞流云"; }, 5, "search result");
			play.Do("click Button606");
			// The searched row's label switching to the sent text shows the apply call returned.
			play.Until(delegate() { return play.Text("FriendTable/FriendScrollViewtp(Clone)/Log in1") == ConfigStrings.SOCIAL_DOADD; }, 5, "request sent");
			// The server kept the apply for uid 10005, the searched player.
			Assert.Equal("[10005]", me.Kept["friend/Apply"]["applied"].ToJson());
			// A second click of Button602 restores the friend list of before the search.
			play.Do("click Button602");
			play.Until(delegate() { return Names("FriendTable") == "逍遥剑客 青衫客"; }, 5, "friend list again");
		}
	}

	// The names on the shown rows under a table, in order.
	static string Names(string table)
	{
		// Null when the table is not shown, but an empty string for a shown table with no rows;
		// the check at 542 relies on that difference.
		GameObject t = Engine.FindActive(table);
		return t == null ? null : string.Join(" ", t.GetComponentsInChildren<UILabel>().Where(delegate(UILabel l) { return l.name == "Name"; })
			.Select(delegate(UILabel l) { return l.text; }).ToArray());
	}
}
