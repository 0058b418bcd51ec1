using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Plays the start as a player would: its own commands on the scenes it builds.
static class Play
{
	static int players;

	public static void Do(params string[] lines)
	{
		foreach (string line in lines) Assert.DoesNotContain("?", Program.Command(line).Split('\n').Select(l => l.Length > 0 ? l.Substring(0, 1) : ""));
	}

	// Runs frames until the condition holds, giving the master server real time to answer.
	public static void Until(Func<bool> condition, float seconds = 5)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	public static GameObject Find(string name) => Engine.All.First(g => g.name == name);
	public static bool Shown(string panel) => Find(panel).transform.localPosition.magnitude < 1000;

	// Starts the program and signs in under a name of its own.
	public static void SignIn()
	{
		Scenes.Start();
		Do("type Player" + (++players), "press Enter");
		Until(() => Shown("ServerList"));
	}

	// Signs in, lists the servers and joins the game server: the character creator.
	public static void Join()
	{
		SignIn();
		Do("press Refresh");
		Until(() => Find("Content").transform.childCount > 0);
		Do("press 1) GameServer", "frames 2");
		Assert.Equal(1, Application.loadedLevel);
	}

	// Signs in and hosts: the world as the server, with the hero in control.
	public static void Host()
	{
		SignIn();
		Do("press Host");
		Until(() => Application.loadedLevel == 2);
		Do("frames 2");
	}

	public static GameObject[] Units => GameFrame.ThisGameFrame.players.Where(u => u != null).ToArray();

	// Joins, makes the character and enters the world.
	public static void Enter()
	{
		Join();
		Do("press StartGame", "frames 3");
		Assert.Equal(2, Application.loadedLevel);
		Until(() => StaticNetInfo.id >= 0);
	}
}
