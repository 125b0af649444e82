using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player does through the start: the start's scenes, typed commands, frames.
/// </summary>
static class Play
{
	/// <summary>
	/// A fresh engine with these saved prefs ("key=value"), in the menu with its input unlocked.
	/// </summary>
	public static void Start(params string[] prefs)
	{
		Host.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllLines(PlayerPrefs.path, prefs);
		Scenes.Register();
		Application.LoadLevel("Menu");
		Program.Run(0.6f);
	}

	/// <summary>
	/// Opens a level from the menu and waits for the zoom to end.
	/// </summary>
	public static void Level(int world, int level, params string[] prefs)
	{
		List<string> all = new List<string>(prefs) { "currentWorld=" + world, world + "_" + level + "=1" };
		Start(all.ToArray());
		Do("click LevelSelector_" + level, 1.6f);
	}

	public static void Do(string command, float seconds = 0.5f)
	{
		Assert.Null(Program.Command(command));
		Program.Run(seconds);
	}

	/// <summary>
	/// One key a letter (w a s d z p r), each followed by its frames.
	/// </summary>
	public static void Keys(string keys, float seconds = 0.5f)
	{
		foreach (char key in keys) Do(key.ToString(), seconds);
	}

	public static string View { get { return Program.View(); } }
	public static GameController Game { get { return GameObject.Find("GameManager").GetComponent<GameController>(); } }
	public static Player Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<Player>(); } }
	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
