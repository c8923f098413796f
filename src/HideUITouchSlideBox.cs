/*
 * Tutorial step that, on entry, turns off ChooseCharacter's swipe collider and ends itself,
 * provided Main or Sun is set.
 */
using UnityEngine;

public class HideUITouchSlideBox : BaseTutorialStep
{
    public bool Main = false;
    public bool Sun = false;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);

        Hide();
    }

    void Hide()
    {
        // If neither flag is set, the step is not ended here; both flags are cleared before onEnd
        // fires.
        if (Main == true || Sun == true)
        {
            ChooseCharacter.Instance.HideUITouchSlideBox();
            Main = false;
            Sun = false;
            onEnd.Invoke();
        }
    }
}
