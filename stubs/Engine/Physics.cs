// Stand-in for the Unity engine (not Unity): box colliders, Physics.Raycast and the contacts that
// call OnCollisionEnter / OnTriggerEnter (checked by Host each frame).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Ray(Vector3 origin, Vector3 direction, out float distance, out bool inside) { distance = 0; inside = false; return false; }
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	/// <summary>A box of the given size around center, turned with its transform.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Ray(Vector3 origin, Vector3 direction, out float distance, out bool inside)
		{
			Quaternion back = Quaternion.Inverse(transform.rotation);
			Vector3 o = back * (origin - transform.position) - center, d = back * direction.normalized;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-7f) { if (Math.Abs(os[i]) > hs[i]) { distance = 0; inside = false; return false; } continue; }
				float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			inside = near < 0 && far > 0;
			distance = near;
			return near <= far && near >= 0;
		}

		internal override bool Overlaps(Collider other)
		{
			BoxCollider b = other as BoxCollider;
			if (b == null) return false;
			Vector3 p = transform.position + transform.rotation * center, q = b.transform.position + b.transform.rotation * b.center;
			// The boxes are compared along world axes with no scale, so rotation moves each box's
			// center but never turns its extent, unlike Unity, whose box colliders are oriented
			// and scaled with their transform.
			return Math.Abs(p.x - q.x) * 2 < size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < size.y + b.size.y && Math.Abs(p.z - q.z) * 2 < size.z + b.size.z;
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest active, enabled collider along the ray, leaving out one the ray starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
				if (c.Ray(origin, direction, out float d, out bool inside) && !inside && d < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction.normalized * d };
			return hitInfo.collider != null;
		}
	}
}
