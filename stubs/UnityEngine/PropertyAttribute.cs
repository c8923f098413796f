// Stand-in for UnityEngine.PropertyAttribute: base of inspector attributes.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : System.Attribute { }
}
