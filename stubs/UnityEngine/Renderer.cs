// Stand-in for UnityEngine.Renderer: enabled flag, material and bounds as plain values (no drawing).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _material;

		public bool enabled { get; set; } = true;
		public Material material { get { return _material ?? (_material = new Material { name = name }); } set { _material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
