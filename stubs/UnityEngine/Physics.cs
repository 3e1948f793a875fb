// A plain stand-in for the Unity engine's 2D physics: bodies move by their velocity, rest on solid
// colliders that have no body, and report when colliders start to touch. Nothing more.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public Vector2 velocity;
		internal Vector2 force;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if(mode == ForceMode2D.Impulse) velocity += force/mass;
			else this.force += force;
		}
	}

	public abstract class Collider2D : Component
	{
		public bool isTrigger;
		internal Vector2 center => transform.position;
		public abstract Bounds bounds { get; }
		// The point itself when it lies inside.
		internal abstract Vector2 ClosestPoint(Vector2 p);
		// Distance along the unit direction to where the ray enters, and the normal there.
		internal abstract bool Raycast(Vector2 origin, Vector2 dir, float distance, out float hit, out Vector2 normal);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float worldRadius => radius*Math.Max(transform.lossyScale.x, transform.lossyScale.y);
		public override Bounds bounds => new Bounds(center, new Vector3(2*worldRadius, 2*worldRadius));

		internal override Vector2 ClosestPoint(Vector2 p) =>
			(p - center).magnitude <= worldRadius ? p : center + (p - center).normalized*worldRadius;

		internal override bool Raycast(Vector2 origin, Vector2 dir, float distance, out float hit, out Vector2 normal)
		{
			Vector2 f = origin - center;
			float b = Vector2.Dot(f, dir), c = Vector2.Dot(f, f) - worldRadius*worldRadius, disc = b*b - c;
			hit = disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
			normal = (origin + dir*hit - center).normalized;
			return c > 0 && hit >= 0 && hit <= distance;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal Vector2 half => new Vector2(size.x*transform.lossyScale.x/2, size.y*transform.lossyScale.y/2);
		internal Vector2 Axis(int i) => transform.TransformDirection(i == 0 ? new Vector2(1, 0) : new Vector2(0, 1));
		internal float Reach(Vector2 along) => half.x*Math.Abs(Vector2.Dot(Axis(0), along)) + half.y*Math.Abs(Vector2.Dot(Axis(1), along));

		public override Bounds bounds => new Bounds(center, new Vector3(2*Reach(new Vector2(1, 0)), 2*Reach(new Vector2(0, 1))));

		internal override Vector2 ClosestPoint(Vector2 p)
		{
			Vector2 d = p - center;
			return center + Axis(0)*Math.Clamp(Vector2.Dot(d, Axis(0)), -half.x, half.x)
				+ Axis(1)*Math.Clamp(Vector2.Dot(d, Axis(1)), -half.y, half.y);
		}

		internal override bool Raycast(Vector2 origin, Vector2 dir, float distance, out float hit, out Vector2 normal)
		{
			hit = 0;
			normal = Vector2.zero;
			float exit = distance;
			for(int i = 0; i < 2; i++)
			{
				float o = Vector2.Dot(origin - center, Axis(i)), d = Vector2.Dot(dir, Axis(i)), h = i == 0 ? half.x : half.y;
				if(Math.Abs(d) < 1e-9f)
				{
					if(Math.Abs(o) > h) return false;
					continue;
				}
				float enter = (-Math.Sign(d)*h - o)/d;
				if(enter > hit)
				{
					hit = enter;
					normal = Axis(i)*-Math.Sign(d);
				}
				exit = Math.Min(exit, (Math.Sign(d)*h - o)/d);
			}
			return normal != Vector2.zero && hit <= exit;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Transform transform;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders() => Host.objects.SelectMany(g => g.components.OfType<Collider2D>()).ToList();

		// The nearest solid collider along the ray, skipping any that hold the origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach(Collider2D c in Colliders().Where(c => !c.isTrigger && c.ClosestPoint(origin) != origin))
				if(c.Raycast(origin, direction.normalized, distance, out float hit, out Vector2 normal) && hit < nearest)
				{
					nearest = hit;
					best = new RaycastHit2D { collider = c, normal = normal };
				}
			return best;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
			Colliders().Where(c => (c.ClosestPoint(point) - point).magnitude <= radius).ToArray();

		// How far a reaches into b, and the way out for a; below zero when apart.
		static float Depth(Collider2D a, Collider2D b, out Vector2 normal)
		{
			if(a is CircleCollider2D ca && b is CircleCollider2D cb)
			{
				normal = (ca.center - cb.center).normalized;
				return ca.worldRadius + cb.worldRadius - (ca.center - cb.center).magnitude;
			}
			if(a is CircleCollider2D circle)
			{
				Vector2 away = circle.center - b.ClosestPoint(circle.center);
				bool inside = away.magnitude < 1e-5f;
				normal = (inside ? circle.center - b.center : away).normalized;
				return circle.worldRadius - (inside ? 0 : away.magnitude);
			}
			if(b is CircleCollider2D)
			{
				float depth = Depth(b, a, out normal);
				normal = -normal;
				return depth;
			}
			// Two boxes: the least overlap over the four edge directions.
			BoxCollider2D ba = (BoxCollider2D)a, bb = (BoxCollider2D)b;
			float least = float.MaxValue;
			normal = Vector2.zero;
			foreach(Vector2 axis in new[] { ba.Axis(0), ba.Axis(1), bb.Axis(0), bb.Axis(1) })
			{
				float gap = Vector2.Dot(a.center - b.center, axis);
				float overlap = ba.Reach(axis) + bb.Reach(axis) - Math.Abs(gap);
				if(overlap < least)
				{
					least = overlap;
					normal = axis*(gap < 0 ? -1 : 1);
				}
			}
			return least;
		}

		// The physics step: moves the bodies, keeps them out of solid colliders without a body, and
		// sends OnTriggerEnter2D or OnCollisionEnter2D to both sides of each new contact.
		internal static void Step()
		{
			List<Collider2D> colliders = Colliders();
			List<Collider2D> solidStatic = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
			foreach(Rigidbody2D rb in Host.objects.Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
			{
				rb.velocity += rb.force/rb.mass*Time.deltaTime;
				rb.force = Vector2.zero;
				rb.transform.position += (Vector3)(rb.velocity*Time.deltaTime);
				foreach(Collider2D own in rb.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
					foreach(Collider2D ground in solidStatic)
					{
						float depth = Depth(own, ground, out Vector2 normal);
						if(depth <= 0) continue;
						rb.transform.position += (Vector3)(normal*depth);
						rb.velocity -= normal*Math.Min(0, Vector2.Dot(rb.velocity, normal));
					}
			}

			var now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++)
				for(int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if(a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
					if(Depth(a, b, out _) < -0.01f) continue;
					now.Add((a, b));
					if(touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					if(a.isTrigger || b.isTrigger)
					{
						a.SendMessage("OnTriggerEnter2D", b);
						b.SendMessage("OnTriggerEnter2D", a);
					}
					else
					{
						a.SendMessage("OnCollisionEnter2D", new Collision2D { transform = b.transform });
						b.SendMessage("OnCollisionEnter2D", new Collision2D { transform = a.transform });
					}
				}
			touching = now;
		}
	}
}
