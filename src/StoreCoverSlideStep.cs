/*
 * Step that shows the slide hint and ends after a drag of more than 100 pixels, using the same
 * gesture check as SlideStep. When Choose is false, the drag also moves the character selection
 * on. It goes through the saved StoreCover popup's input if one exists, or otherwise straight to
 * ChooseCharacter, which shows character 1 and hides the slide box. With Choose true the drag only
 * ends the step.
 */
using UnityEngine;
using System.Collections;

public class StoreCoverSlideStep : BaseTutorialStep
{
    public bool Choose;

    public override void StepIn(System.Action endDelegate)
    {
        base.StepIn(endDelegate);
        gameTutorial.slideUI.SetActive(true);
        StartCoroutine(slideCheck());
    }

    IEnumerator slideCheck()
    {
        Vector3 pos = Vector3.zero;
        // One frame is skipped before polling so that a press from the starting frame is ignored.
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
                if (dist > (100 * 100))
                {
                    if (Choose == false)
                    {
                        GameObject tmp = PopupManager.Instance.FindSavePrefab("StoreCover");
                        if (tmp != null)
                        {
                            Debug.Log("这里666666");
                            StoreCoverPopup scrpt = tmp.GetComponent<StoreCoverPopup>();
                            scrpt.input.ChangeInfo(true);
                        }
                        else
                        {
                            Debug.Log("这里77777");
                            MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Slide", eSoundType.FX);
                            ChooseCharacter.Instance.ShowCharacterNumber = 1;
                            ChooseCharacter.Instance.SetPreView(1);
                            ChooseCharacter.Instance.HideUITouchSlideBox();
                        }
                        
                    }
                    break;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                press = false;
            }
            yield return 0;
        }
        // The step ends one frame after the drag is handled.
        yield return 0;
        onEnd();
    }

    public override void StepOut()
    {
        base.StepOut();
        gameTutorial.slideUI.SetActive(false);
    }
}
