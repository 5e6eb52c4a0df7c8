using System;
using System.Collections;
using System.Collections.Generic;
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
			case "look": Look(w[1].Replace('_', ' ')); break;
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
		Console.WriteLine("[screen] " + Application.loadedLevelName + (Time.timeScale != 1 ? " (time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ")" : ""));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && t.alpha > 0))
			Console.WriteLine("  " + t.name + ": " + t.text);
	}

	/// <summary>Prints an object of the scene, active or not, and what each of its components holds: its
	/// public bools, numbers, strings, enums, vectors and objects (by name), and an animator's values.</summary>
	static void Look(string name)
	{
		var all = (List<GameObject>)typeof(Host).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		GameObject g = all.Where(x => x.name == name).OrderBy(x => !x.activeInHierarchy).FirstOrDefault();
		if (g == null) throw new ArgumentException("no object " + name);
		Console.WriteLine("[look] " + g.name + " active=" + g.activeInHierarchy + " position=" + g.transform.position);
		foreach (Component c in g.GetComponents<Component>())
		{
			string line = "  " + c.GetType().Name;
			foreach (MemberInfo m in c.GetType().GetMembers().Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object)).OrderBy(m => m.Name != "enabled"))
			{
				PropertyInfo p = m as PropertyInfo;
				Type t = m is FieldInfo f ? f.FieldType : p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.PropertyType : null;
				if (t == null) continue;
				object v;
				try { v = p != null ? p.GetValue(c) : ((FieldInfo)m).GetValue(c); } catch (Exception) { continue; }
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3)) line += " " + m.Name + "=" + System.Convert.ToString(v, CultureInfo.InvariantCulture);
				else if (typeof(UnityEngine.Object).IsAssignableFrom(t)) line += " " + m.Name + "=" + (v is UnityEngine.Object o && o ? o.name : "null");
			}
			if (c is Animator a)
				line += " values:" + string.Concat(((Dictionary<string, bool>)typeof(Animator).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a)).Select(kv => " " + kv.Key + "=" + kv.Value));
			Console.WriteLine(line);
		}
	}
}
