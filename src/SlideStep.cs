/*
 * Step that shows the slide hint and waits for a long enough drag, then marks the main menu slide
 * as moving left for a frame and ends.
 */
using UnityEngine;
using System.Collections;

public class SlideStep : BaseTutorialStep
{
    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        gameTutorial.slideUI.SetActive(true);
        StartCoroutine(slideCheck());
    }

    IEnumerator slideCheck()
    {
        Vector3 pos = Vector3.zero;
        // Waiting one frame before polling keeps a button press from the frame in which the step
        // began from being read.
        yield return 0;
        bool press = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                pos = Input.mousePosition;
                press = true;
            }
            else if (Input.GetMouseButton(0) && press)
            {
                float dist = (Input.mousePosition - pos).sqrMagnitude;
                // Squared distance is compared, so the drag must exceed 100 pixels in any
                // direction: 60 right and 90 up gives 3600 + 8100 = 11700, which passes.
                if (dist > (100 * 100))
                {
                    MainMenuScene.Instance.slide.SlideDirection = UITouchSlide.Direction.LEFT;
                    break;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                press = false;
            }
            yield return 0;
        }
        // LEFT is held for one frame before being reset to NONE and the step ends.
        yield return 0;
        MainMenuScene.Instance.slide.SlideDirection = UITouchSlide.Direction.NONE;
        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();        
        gameTutorial.slideUI.SetActive(false);   
    }
}
