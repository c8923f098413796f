/*
 * Controls one stage step icon on a map. It switches between normal, middle-boss and boss visuals,
 * toggles the open mark and the highlight object, and plays the unlock sequence. Init stores the
 * step index and purchase callback that OnLockOffStep and Purchase use later. The New* methods
 * show the highlight and start the rotation animator, Seal* show the open mark without the
 * highlight, and Open* show neither. Unlocking plays a lock animation and waits two seconds. It
 * then hides the lock and, if the account's cleared stage reaches this step, bumps the icon colour
 * and replays the matching New* sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StepControl : MonoBehaviour 
{
    public enum STEPTYPE
    {
        NONE,
        NORMAL,
        MIDDLE,
        BOSS
    }

    [System.Serializable]
    public class StepState
    {
        public GameObject step;
        public Animator rotation;
        public Animator flash;
        public GameObject openMark;
    }

    public GameObject stageIconBump = null;
    public GameObject animControl = null;
    public NumUI stageText = null;
    public GameObject locked = null;
    public GameObject boss = null;
    public GameObject[] starAction = null;


    public StepState normalStep = null;
    public StepState middleStep = null;
    public StepState bossStep = null;

    public Animation lockDefault = null;

    public GameObject lockObj1 = null;
    public GameObject lockObj2 = null;

    public tk2dTextMesh lockText = null;

    /// <summary>
    /// Stage row for this step. It is set by Init, used to read st_stage_info, and handed to the
    /// purchase handler.
    /// </summary>
    private int stepIndex = 0;

    public delegate void OnPurchaseHandler(int index);
    private OnPurchaseHandler onPurchaseHandler;

    /// <summary>
    /// Call this before unlocking or purchasing. Otherwise stepIndex stays 0 and Purchase has no
    /// handler to invoke.
    /// </summary>
    public void Init(int index, OnPurchaseHandler handler)
    {
        stepIndex = index;
        onPurchaseHandler = handler;
    }

    public void NewBossStep()
    {
        BossStep(false, true);
        bossStep.rotation.SetTrigger("Start");
    }

    public void NewMiddleBossStep()
    {
        MiddleBossStep(false, true);
        middleStep.rotation.SetTrigger("Start");
    }

    public void NewNormalStep()
    {
        NormalStep(false, true);
        normalStep.rotation.SetTrigger("Start");
    }

    /// <summary>
    /// Seal variants turn the open mark on and hide the highlight. Open variants turn both off.
    /// </summary>
    public void SealBossStep()
    {
        BossStep(true, false);
    }

    public void SealNormalStep()
    {
        NormalStep(true, false);
    }

    public void SealMiddleBossStep()
    {
        MiddleBossStep(true, false);
    }

    public void OpenBossStep()
    {
        BossStep(false, false);
    }

    public void OpenNormalStep()
    {
        NormalStep(false, false);
    }

    public void OpenMiddleBossStep()
    {
        MiddleBossStep(false, false);
    }

    /// <summary>
    /// Each of the three variants activates only its own visual and deactivates the other two, so
    /// one call fully replaces the previous state.
    /// </summary>
    void BossStep(bool openMark, bool showAnim)
    {
        normalStep.step.SetActive(false);
        boss.SetActive(true);
        middleStep.step.SetActive(false);

        bossStep.openMark.SetActive(openMark);
        AnimShow(showAnim, STEPTYPE.BOSS);
    }

    void MiddleBossStep(bool openMark, bool showAnim)
    {
        normalStep.step.SetActive(false);
        boss.SetActive(false);
        middleStep.step.SetActive(true);

        middleStep.openMark.SetActive(openMark);
        AnimShow(showAnim, STEPTYPE.MIDDLE);
    }

    /// <summary>
    /// type defaults to NONE, so AnimShow treats a normal step like any non-boss step and places
    /// the highlight at y 0.
    /// </summary>
    void NormalStep(bool openMark, bool showAnim, STEPTYPE type = STEPTYPE.NONE)
    {
        normalStep.step.SetActive(true);
        boss.SetActive(false);
        middleStep.step.SetActive(false);

        normalStep.openMark.SetActive(openMark);
        AnimShow(showAnim, type);
    }

    /// <summary>
    /// Only BOSS lifts animControl to local y 15, and every other type puts it at y 0. The current
    /// z coordinate is kept in both cases.
    /// </summary>
    public void AnimShow(bool show, STEPTYPE type)
    {
        if (type == STEPTYPE.BOSS)
        {
            animControl.transform.localPosition = new Vector3(0, 15.0f, animControl.transform.localPosition.z);
            animControl.SetActive(show);
        }
        else
        {
            animControl.transform.localPosition = new Vector3(0, 0, animControl.transform.localPosition.z);
            animControl.SetActive(show);
        }
    }

    /// <summary>
    /// index must be a valid position in starAction.
    /// </summary>
    public void StarAction(int index, bool show)
    {
        starAction[index].SetActive(show);
    }

    /// <summary>
    /// buyState takes precedence: a bought step hides the lock at once, with no animation.
    /// Otherwise, hiding animates only while the main menu step is INSTAGE and the lock is
    /// currently visible. In any other case the call does nothing.
    /// </summary>
    public void LockedActive(bool show, bool buyState = false)
    {
        if (buyState)
        {
            locked.SetActive(false);
            return;
        }

        if (show)
        {
            locked.SetActive(true);
        }
        else
        {
            if (DataManager.Instance.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE && locked.activeSelf)
            {
                lockDefault.Stop();
                lockObj1.SetActive(false);
                lockObj2.SetActive(false);

                locked.GetComponent<Animator>().SetTrigger("Start");

                StartCoroutine(OnLockOffStep());
            }
        }

    }

    /// <summary>
    /// When both flags are set, the boss flag wins over the middle-boss flag.
    /// </summary>
    IEnumerator OnLockOffStep()
    {
        yield return new WaitForSeconds(2.0f);
        locked.gameObject.SetActive(false);

        // The reveal replays only when the cleared stage index is at least this step's index.
        // Cleared 5 with stepIndex 5 qualifies, and stepIndex 6 does not.
        if ((uint)(DataManager.Instance.GetAccountData.clearStageIndex.Value) >= stepIndex)
        {
            if (DataManager.Instance.dataTable.st_stage_info[stepIndex].BossIconOn)
            {
                BumpIcon(STEPTYPE.BOSS);
                NewBossStep();
            }
            else if (DataManager.Instance.dataTable.st_stage_info[stepIndex].MiddleBossOn)
            {
                BumpIcon(STEPTYPE.MIDDLE);
                NewMiddleBossStep();
            }
            else
            {
                BumpIcon(STEPTYPE.NORMAL);
                NewNormalStep();
            }
        }
    }

    /// <summary>
    /// Activates the bump object and sets a colour trigger: Blue for normal, Yellow for middle and
    /// Red for boss. NONE sets no trigger but still shows the object.
    /// </summary>
    public void BumpIcon(STEPTYPE type)
    {
        stageIconBump.SetActive(true);
        Animator anim = stageIconBump.GetComponent<Animator>();

        switch (type)
        {
            case STEPTYPE.NORMAL:
                anim.SetTrigger("Blue");
                break;
            case STEPTYPE.MIDDLE:
                anim.SetTrigger("Yellow");
                break;
            case STEPTYPE.BOSS:
                anim.SetTrigger("Red");
                break;
        }
    }

    /// <summary>
    /// StageOpenPrice is divided by 100 and cast to int for the popup, so 500 becomes 5.0 and is
    /// passed as 5.
    /// </summary>
    void OnPurchase()
    {
        MainMenuScene mainMenuScene = MainMenuScene.Instance;
        mainMenuScene.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        float price = DataManager.Instance.dataTable.st_constant_value[0].StageOpenPrice / 100.0f;
        PopupManager.Instance.OpenPopup("PuchaseByCash", 0, Purchase, null, "ST_PURCHASE_0000008", "ST_PURCHASE_0000009" ,(int)price);
    }

    /// <summary>
    /// Confirm callback given to the purchase popup. It plays the purchase sound and reports this
    /// step's index to the handler stored by Init.
    /// </summary>
    void Purchase()
    {
        MainMenuScene mainMenuScene = MainMenuScene.Instance;
        mainMenuScene.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);

        if (onPurchaseHandler != null)
        {
            onPurchaseHandler(stepIndex);
        }
    }
}
