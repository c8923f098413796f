/*
 * Popup that runs a named tutorial, where each Tutorial entry owns a GameObject whose
 * BaseTutorialStep components run one after another in component order. Init publishes this popup
 * as BaseTutorialStep.gameTutorial before starting, because steps use it to reach the block box,
 * bubble, slide UI and touch input. Every step's end callback is Tutorial.NextStep, which records
 * progress in the account, leaves the current step and enters the next. After the last step the
 * popup closes through OnCancel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameTutorial : BasePopup
{
    #region Member Variable
    [Serializable]
    public class Tutorial
    {
        [SerializeField]
        public string tutorialName;
        [SerializeField]
        public GameObject stepObject;
        BaseTutorialStep[] step;
        int currentIndex;
        System.Action onEnd;

        /// <summary>
        /// stepObject must have at least one BaseTutorialStep, since step[0] is used without a
        /// check.
        /// </summary>
        public void StartTutorial(System.Action endDelegate)
        {
            onEnd = endDelegate;
            currentIndex = 0;
            stepObject.SetActive(true);
            step = stepObject.GetComponents<BaseTutorialStep>();

            for (int i = 0; i < step.Length; ++i)
            {
                step[i].enabled = false;
            }
            step[currentIndex].enabled = true;
            step[currentIndex].StepIn(NextStep);
        }

        /// <summary>
        /// Progress is counted and saved before StepOut, so each finished step adds one to
        /// tutorialComplete, the last step included.
        /// </summary>
        public void NextStep()
        {
            GameTutorial.NextStep();
            step[currentIndex].StepOut();
            currentIndex++;

            if (currentIndex < step.Length)
            {
                step[currentIndex].StepIn(NextStep);
            }
            else
            {
                onEnd();
            }
        }

    }



    public GameObject blockBox;
    public GameObject slideUI;
    public GameObject touchImg;
    public BubbleBoxUI bubbleUI;
    public tk2dUIItem input;
    public GameObject yindaoshou;
    public List<Tutorial> tutorialList;
    Tutorial currentTutorial;

    #endregion

    #region Unity
    #endregion

    #region Manage
    #endregion
    /// <summary>
    /// arg[0] is the tutorial name; the static reference is set before StartTutorial so that the
    /// first StepIn can already use it.
    /// </summary>
    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
    {
        CameraManager.Instance.ShowLoading(false);
        base.Init(onOkHandler, onCloseHandler, arg);
        BaseTutorialStep.gameTutorial = this;
        StartTutorial(arg[0] as string);
    }

    public void StartTutorial(string name)
    {
        PopupManager.Instance.OpenPopupState(PopupManager.POPUP_STATE.TUTORIAL);
        currentTutorial = FindTutorial(name);

        // With no matching name the popup stays open without a tutorial, and IsPlay reports false.
        if (currentTutorial == null)
        {
            return;
        }

        currentTutorial.StartTutorial(OnTutorialEnd);
    }

    void OnTutorialEnd()
    {
        OnCancel();
    }

    #region Public Function
    public static void NextStep()
    {
        // Without a DataManager nothing is counted or saved, but the step sequence still advances.
        if (DataManager.Instance != null)
        {
            uint tutorialStep = DataManager.Instance.GetAccountData.tutorialComplete.Value;

            DataManager.Instance.GetAccountData.tutorialComplete.Value = tutorialStep + 1;
            DataManager.Instance.SaveToPlayerPrefabs();
        }
    }
    #endregion
    #region Private Function
    Tutorial FindTutorial(string name)
    {
        // Returns the first entry with that name, or null.
        return tutorialList.Find(item => item.tutorialName == name);
    }


    public bool IsPlay()
    {
        if (currentTutorial == null)
        {
            return false;
        }

        return true;
    }
    #endregion
}
