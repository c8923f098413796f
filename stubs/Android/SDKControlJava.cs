// Stands in for the device-side Java class com.daqu.sdk.control.SDKControl (the publisher SDK: package check,
// billing and operator configuration). The operator configuration is read from Android/SDKConfig.json beside the app.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class SDKControlJava
	{
		private static JsonElement config;
		private static bool loaded;

		public static object Invoke(string method, object[] args)
		{
			switch (method)
			{
			case "checkApkMd5":
				// The package check answers "tampered" everywhere but on the maker's own signed build.
				return false;
			case "pay":
				AndroidBilling.Order((string)args[0]);
				return null;
			case "getConfigEntity":
				return new AndroidJavaObject("com.daqu.sdk.entity.ConfigEntity", ConfigEntity);
			case "getPopupEntity":
				JsonElement data;
				if (!Config().GetProperty("Popups").TryGetProperty(args[0].ToString(), out data))
					return null;
				string text = data.GetString();
				return new AndroidJavaObject("com.daqu.sdk.entity.PopupEntity", (m, a) => m == "getData" ? text : Unknown(m));
			}
			return Unknown(method);
		}

		private static object ConfigEntity(string method, object[] args)
		{
			switch (method)
			{
			case "getQuickPay":
				return Config().GetProperty("QuickPay").GetInt32();
			case "getButtonType":
				return Config().GetProperty("ButtonType").GetInt32();
			}
			return Unknown(method);
		}

		private static object Unknown(string method)
		{
			Debug.Log("SDKControl." + method + ": unknown method");
			return null;
		}

		private static JsonElement Config()
		{
			if (!loaded)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Android", "SDKConfig.json");
				config = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
				loaded = true;
			}
			return config;
		}
	}
}
