// Stand-in for the game's servers, run as a program (see README): GameServer.exe [--port N] [--chat-port N].
// Prints its root on one line and serves until standard input closes or it is killed.
using System;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			int port = 0;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--chat-port") server.ChatPort = int.Parse(args[++i]);
			}
			server.Start(port);
			Console.WriteLine(server.Root);
			while (Console.In.ReadLine() != null) { }
			server.Stop();
		}
	}
}
