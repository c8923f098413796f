// Stand-in for UnityEngine.BoxCollider2D: box of the given size around centre + offset, scaled by the lossy scale.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f); } }
	}
}
