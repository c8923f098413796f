// Stand-in for UnityEngine.Application: level loading (at the end of the frame), paths, platform, Quit.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.sceneNames[index]; }
		public static int loadedLevel { get { return Engine.sceneNames.IndexOf(Engine.currentScene); } }
		/// <summary>
		/// Always LinuxPlayer in this stub; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
