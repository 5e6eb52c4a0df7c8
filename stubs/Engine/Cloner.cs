// Stand-in for the Unity engine (not Unity): Instantiate's copy of a whole hierarchy. Each
// component's serialized fields are copied, and a field that points at an object inside the
// original points at its copy in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool was = Host.building;
			Host.building = true;
			GameObject copy;
			try
			{
				copy = Copy(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) Fields(c, (Component)pair.Value, map);
			}
			finally { Host.building = was; }
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!was) Wake(copy);
			return map[original];
		}

		static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag };
			c.activeSelf = g.activeSelf;
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			foreach (Component k in g.components.Where(k => !(k is Transform)))
			{
				Component n = c.AddComponent(k.GetType());
				if (k is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[k] = n;
			}
			foreach (Transform child in g.transform.children) Copy(child.gameObject, map).transform.SetParent(c.transform, false);
			return c;
		}

		static void Fields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
						f.SetValue(to, Map(f.GetValue(from), map));
			}
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Map(e, map));
				return n;
			}
			// Dictionary entries are copied unmapped into a new dictionary; Unity does not
			// serialize dictionaries, so its clone gets whatever the field initializer makes.
			if (v is IDictionary d)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) n[e.Key] = e.Value;
				return n;
			}
			// Any other reference, such as an instance of a plain class, is shared with the
			// original, whereas Unity deep-copies a serializable class.
			return v;
		}

		static void Wake(GameObject g)
		{
			if (!g.Live) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Host.Wake(b);
			foreach (Transform c in g.transform.children.ToList()) Wake(c.gameObject);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
