// Stand-in for 2D Toolkit's tk2dUIScrollableArea: content length and scroll value (0..1) as plain values.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	[SerializeField] float contentLength, percent;

	public float ContentLength { get { return contentLength; } set { contentLength = value; } }
	public float Value { get { return percent; } set { percent = Mathf.Clamp01(value); } }
}
