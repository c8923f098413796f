// Stand-in for UnityEngine.HeaderAttribute (inspector label; no effect here).
namespace UnityEngine
{
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}
