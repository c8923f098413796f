// Stand-in for UnityEngine.HideInInspector (the field stays serialized).
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class HideInInspector : System.Attribute { }
}
