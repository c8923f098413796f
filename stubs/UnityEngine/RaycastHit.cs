// Stand-in for UnityEngine.RaycastHit: result of a 3D ray cast (the stand-in's casts hit nothing).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}
}
