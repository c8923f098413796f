// Stands in for the carrier billing of the Android SDKs (AndroidUtil.Order, SDKControl.pay): no payment is taken off
// the device, so every order answers "not paid" through the game's PayListener, one frame later as the SDK would.
namespace UnityEngine
{
	public static class AndroidBilling
	{
		// Only tests set this, to see what the game does with a paid order; nothing else can switch it.
		public static bool AnswerPaid;

		// The game object that asked for billing results (AndroidUtil.Instance(name)).
		internal static string listenerObject;

		internal static void Order(string propId)
		{
			string json = "{\"Code\":" + (AnswerPaid ? 0 : 1) + ",\"Result\":" + (AnswerPaid ? "true" : "false")
				+ ",\"SSID\":\"" + propId + "\",\"PBID\":\"\"}";
			GameObject go = new GameObject("AndroidBilling");
			Object.DontDestroyOnLoad(go);
			AndroidCallback callback = go.AddComponent<AndroidCallback>();
			callback.objectName = listenerObject;
			callback.methodName = "PayListener";
			callback.message = json;
		}
	}
}
