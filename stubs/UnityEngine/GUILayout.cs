// Stand-in for UnityEngine.GUILayout: immediate-mode debug buttons; nothing is drawn, so nothing is ever clicked.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}
}
