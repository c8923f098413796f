// Stand-in for UnityEngine.GL: native plug-in events (nothing to do without a renderer).
namespace UnityEngine
{
	public static class GL
	{
		public static void IssuePluginEvent(int eventID) { }
	}
}
