// Stand-in for UnityEngine.SerializeField: marks a non-public field as serialized (copied by Instantiate, filled in scenes).
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }
}
