// Stand-in for UnityEngine.TextMesh: text and font size as plain values.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
	}
}
