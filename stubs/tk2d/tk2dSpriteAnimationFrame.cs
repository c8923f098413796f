// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame.
[System.Serializable]
public class tk2dSpriteAnimationFrame { }
