// Stand-in for UnityEngine.TrailRenderer: trail length in seconds as a plain value.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}
}
