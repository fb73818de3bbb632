// The start: the host program's part of the Unity player (the engine and its scenes are not here; see README).
using System;
using System.Configuration;
using UnityEngine;

public static class Program
{
	// Points the game at the servers of this machine: the setting replaces the server roots the scripts use.
	public static void Configure(string loginServerRoot, string gameServerRoot, string resourceRoot)
	{
		ConfigStrings.SPP_SERVER_ROOT = loginServerRoot;
		ConfigStrings.SERVER_ROOT = gameServerRoot;
		ConfigStrings.RESOURCE_ROOT = resourceRoot;
	}

	public static void Main(string[] args)
	{
		Configure(ConfigurationManager.AppSettings["LoginServerRoot"], ConfigurationManager.AppSettings["GameServerRoot"],
			ConfigurationManager.AppSettings["ResourceRoot"]);
		SceneTable.Register();
		Engine.LoadScene("Login");
		Engine.Run(Console.In);
	}
}
