// Stand-in for UnityEngine.Physics: 3D ray casts; the stand-in has no 3D physics, so every cast hits nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
