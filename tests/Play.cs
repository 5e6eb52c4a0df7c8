using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes as a player would, and reads what the game prints.</summary>
public static class Play
{
	/// <summary>A fresh run: everything reset, as a new start of the game would find it.</summary>
	public static void Start()
	{
		Scenes.Register();
		Host.Reset();
		GamePlayController.isOver = false;
		Animal.Alert = false;
	}

	public static void Menu()
	{
		Start();
		Host.Load("Main");
		Host.Frame();
	}

	/// <summary>The prefs a level choice stores, then the level scene.</summary>
	public static void Level(float time = 120, string target = "Terrorists", int count = 4, int level = 1, string series = "Primary")
	{
		Start();
		PlayerPrefs.SetString("Sounds", "True");
		PlayerPrefs.SetString("Musics", "True");
		PlayerPrefs.SetString("GPSeason", "Season1");
		PlayerPrefs.SetString("GPSeries", series);
		PlayerPrefs.SetInt("Season1" + series + "_Level", level);
		PlayerPrefs.SetInt("Season1" + series + "_LevelComp", level + 1);
		PlayerPrefs.SetFloat("GPTime", time);
		PlayerPrefs.SetString("GPTarget", target);
		PlayerPrefs.SetInt("GP" + target, count);
		PlayerPrefs.SetString("Rifle_CurrentGunName", "M 16");
		Host.Load("Train");
	}

	public static GameObject Find(string name) { return Scenes.Find(name); }
	public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>What the game prints (its log lines and sounds) while the action runs.</summary>
	public static string Out(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(was); }
		return w.ToString();
	}
}
