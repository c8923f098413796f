// Stand-in for 2D Toolkit's tk2dBaseSprite: sprite name, id and colour as plain values (nothing is drawn).
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color _color = Color.white;
	[SerializeField] int _spriteId;
	[SerializeField] string spriteName = "";

	public Color color { get { return _color; } set { _color = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public bool SetSprite(string spriteName) { this.spriteName = spriteName; return true; }
	public Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
}
