// Stand-in for UnityEngine.CircleCollider2D: circle of the given radius around centre + offset, scaled by the lossy scale.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 HalfSize { get { return new Vector2(WorldRadius, WorldRadius); } }
	}
}
