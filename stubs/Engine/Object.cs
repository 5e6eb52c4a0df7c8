// Stand-in for the Unity engine (not Unity): objects, game objects, components and behaviours,
// with the life Unity gives them (Awake, OnEnable, Start, Update, OnDisable) driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This gives just the name in this stub, while Unity's Object.ToString adds the type in
		/// parentheses, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		public static void Destroy(Object o) { Host.Destroy(o, 0); }
		public static void Destroy(Object o, float t) { Host.Destroy(o, t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return Host.Found(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.Found(typeof(T)).Cast<T>().ToArray(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		internal bool kept, prefab;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !destroyed && !prefab && activeInHierarchy; } }

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && !prefab) Host.behaviours.Add(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (Live && !Host.building && c is Behaviour b) Host.Wake(b);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInParent<T>()
		{
			// This walks every object up the parent chain, active or not, unlike Unity's
			// GetComponentInParent, which by default skips inactive GameObjects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Host.Changed(this, was);
		}

		public void SendMessage(string method, object arg = null) { foreach (Behaviour b in components.OfType<Behaviour>().ToList()) Host.Call(b, method, arg); }
		public void BroadcastMessage(string method)
		{
			if (!activeInHierarchy) return;
			SendMessage(method);
			foreach (Transform c in transform.children.ToList()) c.gameObject.BroadcastMessage(method);
		}

		/// <summary>
		/// A tag that no object has gives null in this stub, unlike Unity, which throws for a tag
		/// not defined in its tag manager and returns null only for a defined tag with no active
		/// object.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.Live); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started, on;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.Live) Host.Switch(this, value);
			}
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}

		public void StopAllCoroutines() { foreach (Coroutine c in Host.coroutines.Where(c => c.owner == (object)this)) c.done = true; }
		public void Invoke(string method, float time) { Host.invokes.Add(new Host.Invoker { owner = this, method = method, due = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string method, float time, float rate) { Host.invokes.Add(new Host.Invoker { owner = this, method = method, due = Time.time + time, rate = rate }); }
		public void CancelInvoke(string method) { Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == method); }
		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == (object)this); }
		public bool IsInvoking(string method) { return Host.invokes.Any(i => i.owner == (object)this && i.method == method); }
	}
}
