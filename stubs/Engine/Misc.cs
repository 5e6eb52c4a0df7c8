// Stand-in for the Unity engine (not Unity): Time, PlayerPrefs (kept in memory), Debug, Input,
// Application and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) { return prefs.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public static string GetString(string key) { return Get(key, ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// This does nothing in this stub, unlike Unity, which draws the line in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>
	/// These number from 0 upward in this stub, unlike Unity, where Space is 32 and A is 97, so a
	/// stored key number will not match Unity's.
	/// </summary>
	public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string bundleIdentifier = "com.example.game";
		public static string productName = "Game";
		public static string version = "1.0";
		public static void LoadLevel(int index) { Host.RequestLoad(null, index); }
		public static void LoadLevel(string name) { Host.RequestLoad(name, -1); }
		/// <summary>
		/// This only logs the address in this stub, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Opening " + url); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class Screen { public static int sleepTimeout = SleepTimeout.SystemSetting; }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
