// Stand-in for UnityEngine.Input: keys, mouse and touches as set by EngineHost; "down"/"up" are edges between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>(), lastKeys = new HashSet<string>();
		internal static bool mouse0, lastMouse0;
		internal static Vector3 mouse;
		internal static Touch[] touchList = new Touch[0];

		internal static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }
		internal static void EndFrame() { lastKeys = new HashSet<string>(keys); lastMouse0 = mouse0; }
		internal static void Clear() { keys.Clear(); lastKeys.Clear(); mouse0 = lastMouse0 = false; mouse = Vector3.zero; touchList = new Touch[0]; }

		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKey(string name) { return keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyDown(string name) { name = name.ToLowerInvariant(); return keys.Contains(name) && !lastKeys.Contains(name); }
		/// <summary>
		/// Only the left button is tracked, so buttons 1 and 2 always read false here, unlike
		/// Unity, which reports them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse0; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse0 && !lastMouse0; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse0 && lastMouse0; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	}
}
