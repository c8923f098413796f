// Stand-in for UnityEngine.Camera: plain values, no rendering.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float _aspect = -1f;

		public float aspect { get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; } set { _aspect = value; } }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
	}
}
