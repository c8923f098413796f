// Stands in for the engine's Java bridge object (UnityEngine.AndroidJavaObject): a handle on a Java object whose
// methods the game calls by name. Here the "Java side" is a plain C# method table (see AndroidUtilJava, SDKControlJava).
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The Java object's methods: method name and arguments in, result (or null for void/unknown) out.
		private readonly Func<string, object[], object> methods;

		public AndroidJavaObject(string className, Func<string, object[], object> methods)
		{
			this.methods = methods;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(methods(methodName, args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(methods(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			methods(methodName, args);
		}

		// Java answers a string, int or boolean; the bridge hands it over as the type the caller asked for.
		private static T Convert<T>(object value)
		{
			if (value == null)
				return default(T);
			if (value is T same)
				return same;
			return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
