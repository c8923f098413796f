/*
 * Step that shows the bubble with the table string for tableID and ends when the bubble's display
 * finishes.
 */
using UnityEngine;

public class BubbleBoxTutorialStep : BaseTutorialStep
{
    public string tableID;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        gameTutorial.bubbleUI.gameObject.SetActive(true);
        gameTutorial.bubbleUI.Play(DataManager.Instance.GetString(tableID), endDelegate);
    }

    /// <summary>
    /// Does not call the base, so the bubble stays visible after this step ends.
    /// </summary>
    public override void StepOut()
    {
    }
}
