/*
 * Step that ends after time seconds; WaitForSeconds uses scaled time, so a lowered Time.timeScale
 * delays the end.
 */
using UnityEngine;
using System.Collections;

public class WaitTutorialStep : BaseTutorialStep
{
    public float time;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(time);

        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();
    }
}
