// Stand-in for UnityEngine.GUILayout: immediate-mode debug buttons; nothing is drawn: the button the host presses by
// its label (EngineHost.PressButton) answers true once, in the next OnGUI pass.
namespace UnityEngine
{
	public static class GUILayout
	{
		internal static string pressed;

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			if (text != pressed) return false;
			pressed = null;
			return true;
		}
	}
}
