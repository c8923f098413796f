// Stands in for the Java-to-engine message (UnitySendMessage) of the Android SDKs: it delivers one message to a named
// game object on the next frame, then goes away.
namespace UnityEngine
{
	public class AndroidCallback : MonoBehaviour
	{
		public string objectName;
		public string methodName;
		public string message;

		void Update()
		{
			EngineHost.SendMessage(objectName, methodName, message);
			Destroy(gameObject);
		}
	}
}
