// Stand-in for UnityEngine.BoxCollider: a box of size 1 around the object, scaled by the transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, Abs(s))); } }
		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}
}
