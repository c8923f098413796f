// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names; other names are unknown (-1).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName) { int i = System.Array.IndexOf(builtIn, layerName); return string.IsNullOrEmpty(layerName) ? -1 : i; }
	}
}
