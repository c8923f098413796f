// Stand-in for UnityEngine.SpriteRenderer.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer { }
}
