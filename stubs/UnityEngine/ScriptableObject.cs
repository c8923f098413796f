// Stand-in for UnityEngine.ScriptableObject: data asset base (loaded from JSON by Resources).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}
}
