// Stand-in for UnityEngine.AudioClip: a named sound asset (no samples).
namespace UnityEngine
{
	public class AudioClip : Object { }
}
