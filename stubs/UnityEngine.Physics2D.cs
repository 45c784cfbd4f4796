// Stand-in for UnityEngine's 2D physics (the engine itself is not here): circle and axis-aligned
// box colliders, trigger enter/stay/exit between objects where one has a simulated Rigidbody2D,
// and raycasts by layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public bool simulated = true;
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		/// <summary>
		/// Defaults to true here, whereas Unity's colliders start with isTrigger false.
		/// </summary>
		public bool isTrigger = true;

		/// <summary>
		/// Looks only on this collider's own object, whereas Unity's attachedRigidbody also finds a
		/// Rigidbody2D on a parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

		internal bool InWorld
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				var body = attachedRigidbody;
				return body == null || body.simulated;
			}
		}

		internal Vector2 Center
		{
			get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
		}

		/// <summary>Half size of the box that bounds the shape in world units.</summary>
		internal abstract Vector2 Extents { get; }

		/// <summary>Distance along the unit direction to the shape's edge, or -1 when missed.</summary>
		internal abstract float Cast(Vector2 origin, Vector2 direction);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}

		internal override Vector2 Extents { get { return new Vector2(WorldRadius, WorldRadius); } }

		internal override float Cast(Vector2 origin, Vector2 d)
		{
			Vector2 m = origin - Center;
			float r = WorldRadius, b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - r * r;
			if (c <= 0) return 0;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>
		/// Ignores the transform's rotation, so a turned box still tests as axis aligned, unlike
		/// Unity's BoxCollider2D.
		/// </summary>
		internal override Vector2 Extents
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
		}

		internal override float Cast(Vector2 origin, Vector2 d)
		{
			Vector2 min = Center - Extents, max = Center + Extents;
			float tMin = 0, tMax = float.MaxValue;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Math.Abs(dir) < 1e-7f)
				{
					if (o < lo || o > hi) return -1;
					continue;
				}
				float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return -1;
			}
			return tMin;
		}
	}

	public struct Ray2D
	{
		public Vector2 origin;
		private Vector2 _direction;
		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector2 direction { get { return _direction; } set { _direction = value.normalized; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

		private static List<Collider2D> Live()
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<Collider2D>().Where(c => c.InWorld).ToList();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			Vector2 d = direction.normalized;
			if (d.magnitude < 0.5f) return hit;
			float best = distance;
			foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float t = c.Cast(origin, d);
				if (t >= 0 && t <= best)
				{
					best = t;
					hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
				}
			}
			return hit;
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
				return Vector2.Distance(ca.Center, cb.Center) < ca.WorldRadius + cb.WorldRadius;
			if (a is BoxCollider2D && b is CircleCollider2D) return Overlap(b, a);
			Vector2 delta = a.Center - b.Center, ea = a.Extents, eb = b.Extents;
			if (a is CircleCollider2D circle)
			{
				float cx = Math.Max(-eb.x, Math.Min(eb.x, delta.x)), cy = Math.Max(-eb.y, Math.Min(eb.y, delta.y));
				return new Vector2(delta.x - cx, delta.y - cy).magnitude < circle.WorldRadius;
			}
			return Math.Abs(delta.x) < ea.x + eb.x && Math.Abs(delta.y) < ea.y + eb.y;
		}

		/// <summary>
		/// Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to the scripts of both
		/// objects of every pair where one collider is a trigger and one object has a Rigidbody2D.
		/// </summary>
		internal static void Step()
		{
			var live = Live();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					// Pairs where neither collider is a trigger are dropped, so no collision
					// messages are sent and no bodies are pushed apart, unlike Unity's physics.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (Overlap(a, b)) now.Add((a, b));
				}

			foreach (var pair in now)
				Send(pair, _contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in _contacts.Where(p => !now.Contains(p)).ToList())
				Send(pair, "OnTriggerExit2D");
			_contacts = now;
		}

		private static void Send((Collider2D a, Collider2D b) pair, string message)
		{
			Send(pair.a, pair.b, message);
			Send(pair.b, pair.a, message);
		}

		private static void Send(Collider2D to, Collider2D other, string message)
		{
			// A contact is over for a collider that an earlier call of this step took out of the
			// simulation: it gets no more enter or stay.
			if (message != "OnTriggerExit2D" && !(to.InWorld && other.InWorld)) return;
			if (to.gameObject.activeInHierarchy) to.gameObject.SendMessage(message, other);
		}

		internal static void Clear() { _contacts.Clear(); }
	}
}
