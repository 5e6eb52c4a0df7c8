using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. It lists the build's scenes, loads Main, then reads the player's
/// acts from standard input, one a line (see README.md), and runs frames between them.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Console.WriteLine("Scenes in the build: " + string.Join(", ", Host.SceneNames));
		Host.Load("Main");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Act(line.Split(' ')); }
			catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
		}
	}

	public static void Act(string[] w)
	{
		switch (w[0])
		{
			case "tap": Tap(w[1].Replace('_', ' '), w[2], w.Skip(3).ToArray()); Host.Frame(); break;
			case "key": Host.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down"); break;
			case "pref":
				if (w[1] == "int") PlayerPrefs.SetInt(w[2], int.Parse(w[3]));
				else if (w[1] == "float") PlayerPrefs.SetFloat(w[2], float.Parse(w[3], CultureInfo.InvariantCulture));
				else PlayerPrefs.SetString(w[2], string.Join(" ", w.Skip(3)));
				break;
			case "load": Application.LoadLevel(w[1]); Host.Frame(); break;
			case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "network": Network(w[1], w[2], w[3]); break;
			case "screen": Screen(); break;
			default: throw new ArgumentException("unknown act " + w[0]);
		}
	}

	/// <summary>Calls a public method of a component on a live object, as a UI button wired to it does.</summary>
	static void Tap(string obj, string method, string[] args)
	{
		GameObject g = Scenes.Find(obj);
		if (g == null) throw new ArgumentException("no live object " + obj);
		foreach (Component c in g.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			object r = m.Invoke(c, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
			if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			return;
		}
		throw new ArgumentException(obj + " has no method " + method);
	}

	static object Convert(string value, Type type)
	{
		return type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Says what an ad or offer network has, as its server would: network TYPE FIELD VALUE.</summary>
	static void Network(string type, string field, string value)
	{
		Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == type)).First(x => x != null);
		FieldInfo f = t.GetField(field);
		if (f.GetValue(null) is System.Collections.Generic.HashSet<string> set) set.Add(value);
		else f.SetValue(null, Convert(value, f.FieldType));
	}

	/// <summary>Prints the scene and its active texts.</summary>
	public static void Screen()
	{
		Console.WriteLine("[screen] " + Application.loadedLevelName);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && t.alpha > 0))
			Console.WriteLine("  " + t.name + ": " + t.text);
	}
}
