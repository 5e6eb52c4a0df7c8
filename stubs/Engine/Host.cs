// Stand-in for the Unity engine (not Unity): the host that plays Unity's part. It lists the
// build's scenes, loads them, runs frames (Start, FixedUpdate, Update, coroutines, invokes,
// collisions, destroys, level loads), holds keys and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invoker { public MonoBehaviour owner; public string method; public float due, rate; }
		class Scene { public int index; public string name; public Action build; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoker> invokes = new List<Invoker>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly List<KeyValuePair<float, Object>> doomed = new List<KeyValuePair<float, Object>>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static List<Action> later = new List<Action>();
		static Scene pending;
		static float fixedTime;
		static int frameCount;
		internal static bool building;
		internal static event Action Resetting;

		/// <summary>The frame step the host runs at, in real seconds.</summary>
		public const float FrameStep = 0.02f;

		public static void AddScene(int index, string name, Action build) { scenes.Add(new Scene { index = index, name = name, build = build }); }
		public static IEnumerable<string> SceneNames { get { return scenes.OrderBy(s => s.index).Select(s => s.index + " " + s.name); } }

		/// <summary>Loads a scene at once, as a load at the end of a frame would.</summary>
		public static void Load(string name) { RequestLoad(name, -1); LoadPending(); }

		/// <summary>Runs frames of FrameStep real seconds for the given time.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameStep); n > 0; n--) Frame();
		}

		public static void HoldKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }

		/// <summary>Makes a game object (and its children) a prefab: out of the scene, with no life, for Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			behaviours.RemoveAll(b => b.gameObject == (object)g);
			foreach (Transform c in g.transform.children) Prefab(c.gameObject);
			return g;
		}

		/// <summary>The live game objects of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.Live).ToList(); } }

		/// <summary>Clears the scene's objects, the prefs, time, keys and the SDKs' state. Objects kept by
		/// DontDestroyOnLoad live on, as they do for the whole run of a game.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.kept).ToList()) Kill(g);
			doomed.Clear(); touching.Clear(); later.Clear(); keys.Clear(); pending = null;
			PlayerPrefs.prefs.Clear();
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = fixedTime = 0;
			Time.timeScale = 1;
			Random.rng = new System.Random(1);
			Application.loadedLevelName = "";
			Resetting?.Invoke();
		}

		internal static void NextFrame(Action a) { later.Add(a); }

		internal static void RequestLoad(string name, int index)
		{
			pending = scenes.FirstOrDefault(s => s.name == name || s.index == index);
			if (pending == null) Debug.Log("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded: it is not in the build.");
		}

		static void LoadPending()
		{
			Scene s = pending;
			pending = null;
			if (s == null) return;
			foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.kept).ToList()) Kill(g);
			int first = objects.Count;
			building = true;
			try { s.build(); } finally { building = false; }
			Application.loadedLevelName = s.name;
			Time.timeSinceLevelLoad = 0;
			foreach (GameObject g in objects.Skip(first).ToList())
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
					if (g.Live) Wake(b);
		}

		public static void Frame()
		{
			frameCount++;
			// Each frame adds exactly FrameStep times timeScale to the clocks, whatever real time
			// passed, whereas Unity's deltaTime follows measured frame time; at timeScale 0.5 a
			// frame adds 0.01.
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<Action> now = later;
			later = new List<Action>();
			foreach (Action a in now) a();
			Sweep();
			foreach (Behaviour b in behaviours.ToList())
				if (!b.started && b.enabled && b.gameObject.Live) { b.started = true; Call(b, "Start"); }
			float dt = Time.deltaTime;
			// FixedUpdate runs once for each whole 0.02 of scaled time gathered, with the leftover
			// carried to the next frame; the step is this literal, Unity's default fixed step, so
			// this loop never follows a changed fixed timestep.
			for (fixedTime += dt; fixedTime >= 0.02f; fixedTime -= 0.02f)
			{
				Time.deltaTime = 0.02f;
				Each("FixedUpdate");
			}
			Time.deltaTime = dt;
			Each("Update");
			foreach (Behaviour b in behaviours.ToList())
				if (b is NavMeshAgent a && a.enabled && a.gameObject.Live) a.Move();
			foreach (Invoker i in invokes.ToList())
			{
				if (Time.time < i.due || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
				Call(i.owner, i.method);
			}
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && frameCount > c.frame && Time.time >= c.until) Step(c);
			coroutines.RemoveAll(c => c.done);
			// Contacts are checked once a frame, after Update and coroutines, not in a physics
			// step after FixedUpdate as in Unity.
			Collide();
			Sweep();
			LoadPending();
		}

		static void Sweep()
		{
			foreach (var d in doomed.ToList())
				if (Time.time >= d.Key) { doomed.Remove(d); Remove(d.Value); }
		}

		static void Each(string method)
		{
			foreach (Behaviour b in behaviours.ToList())
				if (b.started && b.enabled && b.gameObject.Live) Call(b, method);
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.Log(x); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				c.frame = frameCount;
				return;
			}
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.Live) Switch(b, true);
		}

		internal static void Switch(Behaviour b, bool on)
		{
			if (b.on == on) return;
			b.on = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Runs OnEnable/OnDisable (and Awake the first time) for what an activation or a move changed.</summary>
		internal static void Changed(GameObject g, bool was)
		{
			if (g.prefab || g.destroyed || building || was == g.activeInHierarchy) return;
			Propagate(g, !was);
		}

		static void Propagate(GameObject g, bool on)
		{
			if (!g.activeSelf) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
			{
				if (on) Wake(b);
				else Switch(b, false);
			}
			foreach (Transform c in g.transform.children.ToList()) Propagate(c.gameObject, on);
		}

		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static void Call(Behaviour b, string name, object arg = null)
		{
			var key = Tuple.Create(b.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException x) { Debug.Log(x.InnerException); }
		}

		internal static IEnumerable<Object> Found(Type type)
		{
			foreach (GameObject g in objects.ToList())
			{
				if (!g.Live) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static void Destroy(Object o, float t)
		{
			if (!ReferenceEquals(o, null)) doomed.Add(new KeyValuePair<float, Object>(Time.time + t, o));
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g) Kill(g);
			else if (o is Component c)
			{
				if (c is Behaviour b) Switch(b, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as Behaviour);
			}
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			if (g.Live) Propagate(g, false);
			g.transform.parent?.children.Remove(g.transform);
			Destroyed(g);
		}

		static void Destroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) { c.destroyed = true; behaviours.Remove(c as Behaviour); }
			foreach (Transform c in g.transform.children.ToList()) Destroyed(c.gameObject);
		}

		static void Collide()
		{
			List<Collider> all = Found(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair) || touching.Contains(Tuple.Create(b, a))) continue;
					// Any two overlapping enabled colliders on different objects get the messages,
					// with no Rigidbody needed as Unity requires, and a pair that stops touching
					// sends no exit message, unlike Unity's OnTriggerExit and OnCollisionExit.
					if (a.isTrigger || b.isTrigger) { a.gameObject.SendMessage("OnTriggerEnter", b); b.gameObject.SendMessage("OnTriggerEnter", a); }
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
