// Stand-in for the Unity engine's 2D physics queries: colliders are boxes in the x-y plane, placed by
// their transforms; Physics2D finds the enabled colliders of active objects that overlap an area or point.
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual Vector2 LocalSize => default;

		/// <summary>The box around the collider in world space, its z the object's.</summary>
		internal Bounds bounds
		{
			get
			{
				var t = transform;
				var s = t.lossyScale;
				var size = new Vector2(System.Math.Abs(LocalSize.x * s.x), System.Math.Abs(LocalSize.y * s.y));
				var c = t.position;
				float angle = t.eulerAngles.z * Mathf.Deg2Rad;
				float cos = System.Math.Abs((float)System.Math.Cos(angle)), sin = System.Math.Abs((float)System.Math.Sin(angle));
				return new Bounds(c, new Vector3(size.x * cos + size.y * sin, size.x * sin + size.y * cos, 0));
			}
		}

		internal bool OverlapPoint(Vector2 point)
		{
			var b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 LocalSize => size;
	}

	public class BoxCollider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics2D
	{
		static Collider2D[] Colliders() => Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToArray();

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			float minX = Mathf.Min(pointA.x, pointB.x), maxX = Mathf.Max(pointA.x, pointB.x);
			float minY = Mathf.Min(pointA.y, pointB.y), maxY = Mathf.Max(pointA.y, pointB.y);
			return Colliders().Where(c => { var b = c.bounds; return b.min.x <= maxX && b.max.x >= minX && b.min.y <= maxY && b.max.y >= minY; }).ToArray();
		}

		/// <summary>As in the engine, of several colliders at the point the one with the lowest z.</summary>
		public static Collider2D OverlapPoint(Vector2 point) =>
			Colliders().Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
	}
}
