// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (only named by the scripts).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }
