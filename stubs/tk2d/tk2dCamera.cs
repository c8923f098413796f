// Stand-in for 2D Toolkit's tk2dCamera: native resolution (world units) and the first live camera as Instance.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 480;
	public int nativeResolutionHeight = 854;

	public static tk2dCamera Instance { get { return EngineHost.Find<tk2dCamera>(); } }
}
