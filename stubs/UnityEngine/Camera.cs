// Stand-in for UnityEngine.Camera: plain values, no rendering; an orthographic view looking along +z whose lower left
// corner is the camera's position, one world unit per screen pixel (a tk2d camera's: per native-resolution pixel).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float _aspect = -1f;

		public float aspect { get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; } set { _aspect = value; } }
		public Ray ScreenPointToRay(Vector3 position)
		{
			tk2dCamera tk = GetComponent<tk2dCamera>();
			if (tk != null) position = new Vector3(position.x * tk.nativeResolutionWidth / Screen.width, position.y * tk.nativeResolutionHeight / Screen.height, 0f);
			return new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
		}
	}
}
