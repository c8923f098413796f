// Stand-in for UnityEngine.Debug: log lines go to the console and to EngineHost.LogLines.
namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			EngineHost.LogLines.Add(line);
			System.Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context is ignored here; Unity links the message to that object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
	}
}
