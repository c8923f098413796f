/*
 * Runs a main menu action queued in the step data, such as opening the package store or the
 * upgrade popup, once the scene is ready. StepUpdate acts at once for GO_STAGESELECT and otherwise
 * checks every frame until the loading screen is hidden. Flag then dispatches the step and clears
 * it.
 */
using UnityEngine;
using System.Collections;
using GlobalData;

public class StepManager : MonoBehaviour
{
    #region Instance
    public static StepManager Instance
    {
        get;
        private set;
    }
    #endregion

    #region Member Variable
    #endregion

    void Awake()
    {
        Instance = this;
    }

    public void StepUpdate()
    {
        if (DataManager.Instance.GetStepData.mainMenuStep == GlobalData.MAINMENU_STEP.GO_STAGESELECT)
        {
            Flag();
        }
        else
        { 
            StartCoroutine(Step());
        }
    }

    IEnumerator Step()
    {
        while (true)
        {
            if (CameraManager.Instance.loading.activeSelf == false)
            {
                Flag();
                yield break;
            }

            yield return 0;
        }
    }

    private void Flag()
    {
        DataManager dataManager = DataManager.Instance;

        // A step runs only in the main UI scene, but StepClear always runs, so a queued step is
        // dropped when the scene is different.
        if (DataManager.Instance.GetStepData.mainMenuStep != GlobalData.MAINMENU_STEP.NONE)
        {
            if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
            {
                MainMenuStep(dataManager.GetStepData.mainMenuStep);
            }
        }

        dataManager.GetStepData.StepClear();
    }

    #region Logic
    private void MainMenuStep(GlobalData.MAINMENU_STEP step)
    {
        MainMenuScene mainMenu = MainMenuScene.Instance;

        switch (step)
        {
            // GO_STAGESELECT needs no action here, and steps not listed also do nothing.
            case GlobalData.MAINMENU_STEP.GO_STAGESELECT:
                break;
            case GlobalData.MAINMENU_STEP.OPEN_PACKAGEPOPUP:
                //패키지 샵 이동
                mainMenu.upperViewManager.packageStoreBtn.OnStoreButtonClick();
                break;
            case GlobalData.MAINMENU_STEP.OPEN_UPGRADEPOPUP:
                //팩 업그레이드
                mainMenu.upperViewManager.packageStoreBtn.OnUpgradeButtonClick();
                break;
        }
    }
    #endregion
}
