// Stand-in for UnityEngine.CharacterController: Move shifts the transform (nothing to collide with).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion) { transform.position = transform.position + motion; return CollisionFlags.None; }
	}
}
