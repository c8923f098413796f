// Stand-in for UnityEngine.CircleCollider2D: circle of the given radius around centre + offset, scaled by the lossy scale.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 HalfSize { get { return new Vector2(WorldRadius, WorldRadius); } }
		internal override bool Overlaps(Collider2D other)
		{
			Vector2 c = Center, o = other.Center, h = other.HalfSize;
			float r = WorldRadius;
			if (other is CircleCollider2D oc) { float rr = r + oc.WorldRadius; return (c - o).x * (c - o).x + (c - o).y * (c - o).y <= rr * rr; }
			float dx = System.Math.Max(System.Math.Abs(c.x - o.x) - h.x, 0f), dy = System.Math.Max(System.Math.Abs(c.y - o.y) - h.y, 0f);
			return dx * dx + dy * dy <= r * r;
		}
	}
}
