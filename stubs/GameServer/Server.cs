// Stand-in for the game's login, game and resource servers (the real ones are not here; see README):
// plain HTTP on 127.0.0.1 only, each operation answering from one reply file under Replies/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	// One request to an operation: the form the client posted, the session's account, the reply being built.
	public class Call
	{
		public Server Server;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Account Account;
		public JsonData Reply;
		public JsonData Data;  // Reply["data"] when it is an object

		public Character Character
		{
			get { return Account == null ? null : Account.Character; }
		}

		// The character's own copy of an operation's data ("card/GetCardPack"), made from its reply file on first use:
		// operations that change the player's data change it here, and that operation then answers from it.
		public JsonData Kept(string op)
		{
			if (Character == null) return Server.Template(op)["data"];
			if (!Character.Kept.ContainsKey(op)) Character.Kept[op] = Server.Template(op, Character.Uid)["data"];
			return Character.Kept[op];
		}

		public string Posted(string key)
		{
			string v;
			return Form.TryGetValue(key, out v) ? v : string.Empty;
		}

		// A refused action: retcode (login server) or status (game server) above 0 with its message, no data.
		public void Refuse(int code, string message)
		{
			JsonData r = new JsonData();
			r[Reply.ContainsKey("retcode") ? "retcode" : "status"] = code;
			r["message"] = message;
			Reply = r;
			Data = null;
		}
	}

	public delegate void Operation(Call call);

	public class Server
	{
		public string RepliesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Replies");
		public int ChatPort;  // what the server list gives as ServerChatPort: Start opens the chat there (0 = a free port)
		public Chat Chat = new Chat();
		public State State = new State();
		// Coded operations by "<name>/<op>" (for <name>.php?do=<op>); the others answer their reply file as it is.
		public Dictionary<string, Operation> Operations = new Dictionary<string, Operation>();
		Dictionary<string, Account> sessions = new Dictionary<string, Account>();
		HttpListener listener;
		int port;
		int lastSession;

		public Server()
		{
			Ops.Register(this);
		}

		public int Port
		{
			get { return port; }
		}

		public string Root
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		// The existing account of Replies/data.json: requests without a session cookie are served for it.
		public Account DefaultAccount
		{
			get { return State.Accounts[0]; }
		}

		// Listens on 127.0.0.1:port (0 = a free port) and serves requests on a background thread, one at a time
		// (lock the server to change its state meanwhile). Stop then Start on the same port keeps the state.
		public void Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			this.port = port;
			if (State.Accounts.Count == 0) State.Load(Template("data"));
			ChatPort = Chat.Start(ChatPort);
			listener = new HttpListener();
			listener.Prefixes.Add(Root);
			listener.Start();
			Thread t = new Thread(Serve);
			t.IsBackground = true;
			t.Start();
		}

		public void Stop()
		{
			if (listener != null) listener.Close();
			listener = null;
			Chat.Stop();
		}

		// A reply file (Replies/<path>.json, comments allowed) with {ROOT}, {CHAT_PORT} and {UID} filled in.
		public JsonData Template(string path, int uid = 0)
		{
			string text = File.ReadAllText(Path.Combine(RepliesFolder, path + ".json"));
			text = text.Replace("{ROOT}", Root).Replace("{CHAT_PORT}", ChatPort.ToString()).Replace("{UID}", uid.ToString());
			return JsonMapper.ToObject(text);
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				try
				{
					lock (this) Handle(ctx);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			string[] parts = path.Split('/');
			byte[] body = null;
			string type = "application/json; charset=utf-8";
			if (parts.Length == 1 && path.EndsWith(".php"))
			{
				body = Operation(ctx, path.Substring(0, path.Length - 4));
			}
			else if (parts.Length == 3 && parts[0] == "cdn" && IsName(parts[1]) && IsName(parts[2]))
			{
				// <root>cdn/<platform>/bundleInfo, then each bundle it lists (blank bytes)
				string info = File.ReadAllText(Path.Combine(RepliesFolder, "cdn/bundleInfo.json"));
				if (parts[2] == "bundleInfo") body = Encoding.UTF8.GetBytes(info);
				JsonData list = JsonMapper.ToObject(info);
				for (int i = 0; i < list.Count; i++)
				{
					if (body == null && list[i]["bundleName"].ToString() == parts[2]) { body = new byte[0]; type = "application/octet-stream"; }
				}
			}
			else if (parts.Length == 2 && parts[0] == "avatar" && IsName(parts[1]))
			{
				// the pictures GetUser's picture100/picture40 point at
				string file = Path.Combine(RepliesFolder, "avatar/" + parts[1]);
				if (File.Exists(file)) { body = File.ReadAllBytes(file); type = "image/" + Path.GetExtension(file).TrimStart('.'); }
			}
			HttpListenerResponse res = ctx.Response;
			if (body == null)
			{
				res.StatusCode = 404;
				body = Encoding.UTF8.GetBytes("not found");
				type = "text/plain";
			}
			res.ContentType = type;
			res.ContentLength64 = body.Length;
			res.OutputStream.Write(body, 0, body.Length);
			res.Close();
		}

		// <name>.php?do=<op>: Replies/<name>/<op>.json, posted values put where the data object has the same
		// field, then the coded operation if there is one. Every reply sets the session cookie.
		byte[] Operation(HttpListenerContext ctx, string name)
		{
			string op = ctx.Request.QueryString["do"];
			if (!IsName(name) || op == null || !IsName(op) || !File.Exists(Path.Combine(RepliesFolder, name + "/" + op + ".json"))) return null;

			Call c = new Call();
			c.Server = this;
			string sid = null;
			Cookie cookie = ctx.Request.Cookies["PHPSESSID"];
			if (cookie != null && sessions.ContainsKey(cookie.Value)) sid = cookie.Value;
			else sid = "s" + (++lastSession) + "x" + Environment.TickCount.ToString("x");
			c.Account = sessions.ContainsKey(sid) ? sessions[sid] : DefaultAccount;
			if (ctx.Request.HasEntityBody)
			{
				string form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				foreach (string pair in form.Split('&'))
				{
					if (pair.Length == 0) continue;
					int i = pair.IndexOf('=');
					c.Form[Unescape(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? string.Empty : Unescape(pair.Substring(i + 1));
				}
			}

			c.Reply = Template(name + "/" + op, c.Character == null ? 0 : c.Character.Uid);
			if (c.Character != null && c.Character.Kept.ContainsKey(name + "/" + op)) c.Reply["data"] = c.Kept(name + "/" + op);
			if (c.Reply.ContainsKey("data") && c.Reply["data"] != null && c.Reply["data"].IsObject)
			{
				c.Data = c.Reply["data"];
				foreach (KeyValuePair<string, string> kv in c.Form)
				{
					if (c.Data.ContainsKey(kv.Key)) c.Data[kv.Key] = Typed(c.Data[kv.Key], kv.Value);
				}
			}
			Operation coded;
			if (Operations.TryGetValue(name + "/" + op, out coded)) coded(c);

			sessions[sid] = c.Account;
			ctx.Response.AppendHeader("Set-Cookie", "PHPSESSID=" + sid + "; path=/");
			return Encoding.UTF8.GetBytes(c.Reply.ToJson());
		}

		// The posted text as the template value's JSON type (left as it is when it does not parse).
		static JsonData Typed(JsonData old, string s)
		{
			if (old == null) return new JsonData(s);
			int i; long l; double d;
			switch (old.GetJsonType())
			{
				case JsonType.Int: return int.TryParse(s, out i) ? new JsonData(i) : old;
				case JsonType.Long: return long.TryParse(s, out l) ? new JsonData(l) : old;
				case JsonType.Double: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? new JsonData(d) : old;
				case JsonType.Boolean: return new JsonData(s == "1" || s == "true");
				case JsonType.String: return new JsonData(s);
			}
			return old;
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		static bool IsName(string s)
		{
			if (s.Length == 0 || s[0] == '.') return false;
			foreach (char ch in s) if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '-' && ch != '.') return false;
			return true;
		}
	}
}
