// Stand-in for 2D Toolkit's tk2dTextMesh: the text as a plain value (nothing is drawn).
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";

	public string text { get { return _text; } set { _text = value; } }
	public void ForceBuild() { }
}
