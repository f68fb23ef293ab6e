// Stand-in of Unity's physics parts that the game touches (colliders as touch areas, a 2D ray cast):
// colliders keep their settings; nothing simulates. A 2D ray cast hits the first active 2D box collider
// that holds its origin (a ray cast along no direction is a touch test at that point).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Whether the world point (x, y) lies in the collider's area; only box colliders have one here.</summary>
		internal virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		internal override bool OverlapPoint(Vector2 point)
		{
			var local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Math.Abs(local.x - offset.x) <= size.x / 2f && Math.Abs(local.y - offset.y) <= size.y / 2f;
		}
	}
	public class PolygonCollider2D : Collider2D { }

	public struct Ray2D
	{
		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector2 origin { get; set; }
		public Vector2 direction { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
				if (c.OverlapPoint(origin)) return new RaycastHit2D { collider = c };
			return default(RaycastHit2D);
		}
	}
}
