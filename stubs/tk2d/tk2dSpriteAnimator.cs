// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays nothing (no clip library), so CurrentClip stays null.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	string playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return null; } }
	public void Play() { }
	public void Play(string name) { playing = name; }
	public void Stop() { playing = null; }
	public void StopAndResetFrame() { playing = null; }
}
