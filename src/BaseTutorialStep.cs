/*
 * Base for tutorial steps: StepIn stores the callback that ends the step, and StepOut hides the
 * shared bubble.
 */
using UnityEngine;
using System;

public class BaseTutorialStep : MonoBehaviour
{
    /// <summary>
    /// GameTutorial.Init sets this, and every step reaches the shared tutorial UI through it.
    /// </summary>
    public static GameTutorial gameTutorial;
    protected Action onEnd;

    public virtual void StepIn(Action endDelegate)
    {
        onEnd = endDelegate;
    }

    public virtual void StepOut()
    {
        gameTutorial.bubbleUI.gameObject.SetActive(false);
    }
}
