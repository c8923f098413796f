// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: frames, fps and wrap mode.
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}
