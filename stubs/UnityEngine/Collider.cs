// Stand-in for UnityEngine.Collider (3D): enabled flag and a world box from the transform (no 3D physics runs).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
