// Stand-in for UnityEngine.ScriptableObject: data asset base (loaded from JSON by Resources).
namespace UnityEngine
{
	public class ScriptableObject : Object { }
}
