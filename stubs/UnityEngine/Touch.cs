// Stand-in for UnityEngine.Touch: one finger on the screen (set through EngineHost.SetTouches).
namespace UnityEngine
{
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }

		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}
}
