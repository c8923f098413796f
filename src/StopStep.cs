/*
 * Step that pauses or resumes the game according to stop, then ends at once.
 */
using UnityEngine;

public class StopStep : BaseTutorialStep
{
    public bool stop;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);

        if (stop)
        {
            GameTimer.Pause = true;
        }
        else
        {
            GameTimer.Pause = false;
        }

        // The main character is set to IDLE in both cases; player input is turned off while
        // stopped and back on otherwise.
        if (InputManager.Instance != null)
        {
            UnitControlManager.Instance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, Vector3.zero);
            InputManager.Instance.enabled = stop ? false : true;
        }

        if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.TutorialStopStep = stop;
        }

        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();
    }
}
