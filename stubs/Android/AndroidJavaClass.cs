// Stands in for the engine's Java bridge class handle (UnityEngine.AndroidJavaClass): it binds to the two Java classes
// the game names, com.unity.util.AndroidUtil and com.daqu.sdk.control.SDKControl; any other class is not found.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, Find(className))
		{
		}

		private static Func<string, object[], object> Find(string className)
		{
			switch (className)
			{
			case "com.unity.util.AndroidUtil":
				return AndroidUtilJava.Invoke;
			case "com.daqu.sdk.control.SDKControl":
				return SDKControlJava.Invoke;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}
	}
}
