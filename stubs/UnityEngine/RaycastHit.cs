// Stand-in for UnityEngine.RaycastHit: result of a 3D ray cast (the collider hit).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}
}
