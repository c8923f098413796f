// Stands in for the device-side Java class com.unity.util.AndroidUtil (the game's Android plug-in: sign-in, exit,
// carrier billing, music setting, channel, operator and device id). Plain settings come from environment variables.
using System;

namespace UnityEngine
{
	public static class AndroidUtilJava
	{
		public static object Invoke(string method, object[] args)
		{
			switch (method)
			{
			case "mLogin":
				return null;
			case "Instance":
				// The game hands over the name of its object; billing results are sent back to it (UnitySendMessage).
				AndroidBilling.listenerObject = (string)args[0];
				return new AndroidJavaObject("com.unity.util.AndroidUtil", Invoke);
			case "ExitOther":
				return "false";
			case "ExitGame":
				Application.Quit();
				return null;
			case "Order":
				AndroidBilling.Order((string)args[0]);
				return null;
			case "OtherGame":
				Debug.Log("AndroidUtil.OtherGame: more games are not shown off the device");
				return null;
			case "GetMusicState":
				return "true";
			case "getChannelName":
				return Setting("ANDROID_CHANNEL", "default");
			case "getOPID":
				return Setting("ANDROID_OPID", "YD");
			case "getDeviceID":
				return Setting("ANDROID_DEVICE_ID", "device-0001");
			}
			Debug.Log("AndroidUtil." + method + ": unknown method");
			return null;
		}

		private static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}
}
