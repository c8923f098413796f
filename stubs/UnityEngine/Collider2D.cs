// Stand-in for UnityEngine.Collider2D: a 2D trigger shape (world centre and half size); Engine checks overlaps
// each frame and sends OnTrigger*2D.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal Vector2 Center { get { Vector3 s = transform.lossyScale; Vector3 p = transform.position; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); } }
		internal virtual Vector2 HalfSize { get { return new Vector2(0f, 0f); } }
		public Bounds bounds { get { Vector2 h = HalfSize; return new Bounds(new Vector3(Center.x, Center.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f)); } }
	}
}
