// Stand-in for 2D Toolkit's tk2dUIProgressBar: its value, kept within 0..1.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField] float percent;

	public float Value { get { return percent; } set { percent = Mathf.Clamp01(value); } }
}
