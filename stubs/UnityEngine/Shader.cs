// Stand-in for UnityEngine.Shader: global shader LOD as a plain value.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
	}
}
