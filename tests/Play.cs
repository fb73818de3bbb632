using System;
using System.IO;
using UnityEngine;
using Xunit;

// One run of the game for a test: its own AppDomain (the game's singletons and the engine start clean), the server
// stand-in in-process on a free loopback port, a fresh persistent data folder, and the console's routes.
public class Play : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	public readonly StringWriter Log = new StringWriter();
	public readonly string DataPath;

	// Runs the body in a fresh AppDomain; the body is a static method so that it crosses domains by name.
	public static void Run(CrossAppDomainDelegate body) { Run(body, null); }
	// With the root of a server of the calling domain, which outlives the game: the game runs against it (a restart
	// is a second run); the body's play.Server is then not started.
	public static void Run(CrossAppDomainDelegate body, string serverRoot)
	{
		AppDomainSetup setup = new AppDomainSetup();
		setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
		AppDomain domain = AppDomain.CreateDomain("game", null, setup);
		domain.SetData("ServerRoot", serverRoot);
		try { domain.DoCallBack(new Body(body).Call); }
		finally { AppDomain.Unload(domain); }
	}
	// Runs the steps with a server of the calling domain started for them and stopped after (games run against it with
	// Run(body, server.Root)).
	public static void OnServer(Action<GameServer.Server> steps)
	{
		GameServer.Server server = new GameServer.Server();
		server.Start(0);
		try { steps(server); }
		finally { server.Stop(); }
	}
	// Carries the body over and brings its failure back as a plain exception (xunit's own are not serializable).
	[Serializable]
	class Body
	{
		CrossAppDomainDelegate body;
		public Body(CrossAppDomainDelegate body) { this.body = body; }
		public void Call()
		{
			try { body(); }
			catch (Exception e) { throw new Exception(e.Message + "\n" + e.StackTrace); }
		}
	}

	public Play() : this(null) { }
	public Play(string dataPath)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "cardgame-test-" + Guid.NewGuid().ToString("N"));
		string root = (string)AppDomain.CurrentDomain.GetData("ServerRoot");
		if (root == null) { Server.Start(0); root = Server.Root; }
		Engine.Output = Log;
		Engine.PersistentDataPath = DataPath;
		SceneTable.Register();
		Program.Configure(root, root, root + "cdn/");
	}

	// Loads a scene of the start's table, as the start and Application.LoadLevel do.
	public Play Load(string scene)
	{
		Engine.LoadScene(scene);
		return this;
	}

	// The game scene straight away, for the server's existing character (past the tutorial): its main page.
	public Play MainPage()
	{
		Load("UIScene1");
		UntilShown("Button801", 30);
		return this;
	}

	public string Do(string command) { return Engine.Execute(command); }

	// Runs frames until the condition holds; fails with the end of the log when it does not within the time.
	public void Until(Func<bool> done, float seconds, string what)
	{
		if (!Engine.RunUntil(done, seconds))
			Assert.Fail("not reached within " + seconds + " s: " + what + "\n--- log tail ---\n" + Tail());
	}

	public void UntilShown(string name, float seconds)
	{
		Until(delegate() { return Engine.FindActive(name) != null; }, seconds, name + " shown");
	}

	// Runs frames until the label shows the text (or, with prefix, text is how it starts).
	public void UntilText(string name, string text, float seconds, bool prefix = false)
	{
		Until(delegate()
		{
			GameObject go = Engine.FindActive(name);
			string shown = go == null ? null : go.GetComponent<UILabel>().text;
			return shown != null && (prefix ? shown.StartsWith(text) : shown == text);
		}, seconds, name + " showing " + text);
	}

	// Taps through the shown hint's pages (not while one opens, blank) until a hint that starts so shows.
	public void Hint(string start)
	{
		Until(delegate()
		{
			if (Engine.FindActive("GuiderDescribe/Content") == null) return false;
			string shown = Text("GuiderDescribe/Content");
			if (shown.StartsWith(start)) return true;
			if (shown != "") Do("click DesBtn");
			Engine.RunFor(0.5f);
			return false;
		}, 30, "hint " + start);
	}

	// From the player's turn of a battle: a card set wins it; taps on the result panel (the first may only show it all)
	// end it.
	public void WinBattle()
	{
		UntilShown("BottomBtns(Clone)/Button0", 30);
		Do("drag atk_1/IconParent/ItemIcon104x104(Clone) LSprite1");
		Do("click BottomBtns(Clone)/Button0");
		UntilShown("WinPanelDown", 20);
		Until(delegate()
		{
			if (Engine.FindActive("BackBG") == null) return true;
			Do("click BackBG");
			Engine.RunFor(0.5f);
			return false;
		}, 30, "the result panel gone");
	}

	// The server character's own data of an operation (Call.Kept), made from its reply file on first use.
	public LitJson.JsonData Kept(string op)
	{
		lock (Server)
		{
			GameServer.Character ch = Server.DefaultAccount.Character;
			if (!ch.Kept.ContainsKey(op)) ch.Kept[op] = Server.Template(op, ch.Uid)["data"];
			return ch.Kept[op];
		}
	}

	public GameObject Shown(string name)
	{
		GameObject go = Engine.FindActive(name);
		Assert.True(go != null, name + " is not shown\n" + Tail());
		return go;
	}

	public string Text(string name) { return Shown(name).GetComponent<UILabel>().text; }

	public string Tail()
	{
		string s = Log.ToString();
		return s.Length > 4000 ? s.Substring(s.Length - 4000) : s;
	}

	public void Dispose()
	{
		Engine.Reset();
		Server.Stop();
	}
}
