// Stand-in for UnityEngine.RangeAttribute (inspector slider; no effect here).
namespace UnityEngine
{
	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
