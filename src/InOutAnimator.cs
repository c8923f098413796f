/*
 * Screen transition between stage groups. It plays the "In" animation of the chosen background's
 * animator; once the screen is covered it calls onIn (StageManager changes the background), and
 * when the "Out" animation has uncovered it, onOut (StageManager starts the next group or event).
 */
using UnityEngine;
using System.Collections;

public class InOutAnimator : MonoBehaviour
{
	public delegate void OnAnimationDelegate(StageGroup stage, EventStageGroup eventStage);

	public Animator[] animators;

	public float inTime = 1f;
	public float outTime = 1f;

	public void BackgroundAnimation(int animatorIndex, StageGroup stage, EventStageGroup eventStage, OnAnimationDelegate onIn, OnAnimationDelegate onOut)
	{
		StartCoroutine(PlayAnimation(animatorIndex, stage, eventStage, onIn, onOut));
	}

	IEnumerator PlayAnimation(int animatorIndex, StageGroup stage, EventStageGroup eventStage, OnAnimationDelegate onIn, OnAnimationDelegate onOut)
	{
		Animator animator = null;
		if (animators != null && animatorIndex >= 0 && animatorIndex < animators.Length)
		{
			animator = animators[animatorIndex];
		}

		if (animator != null)
		{
			animator.gameObject.SetActive(true);
			animator.SetTrigger("In");
		}
		yield return new WaitForSeconds(inTime);

		if (onIn != null)
			onIn(stage, eventStage);

		if (animator != null)
			animator.SetTrigger("Out");
		yield return new WaitForSeconds(outTime);

		if (animator != null)
			animator.gameObject.SetActive(false);

		if (onOut != null)
			onOut(stage, eventStage);
	}
}
