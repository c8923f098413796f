/*
 * Handles three lobby buttons (upgrade, store and support) by playing a click sound and opening
 * popups through PopupManager. It chooses what to open from DataManager's tutorial progress and
 * the current main-menu step. Upgrading requires a tutorialComplete value of at least 3; below
 * that, a default notice popup opens instead. In the lobby step, the upgrade popup and gift open
 * at once. In the stage step, a block box is shown and the call coroutine repeats the same check
 * after a short delay. mBigFrame is shown or hidden alongside the popups.
 */
#region 

using System.Collections;
using UnityEngine;

#endregion

public class PackageStoreButton : MonoBehaviour
{
    /// <summary>
    /// Only OnStoreButtonClick checks this frame for null, so the upgrade and support handlers need
    /// it assigned in the scene.
    /// </summary>
    public GameObject mBigFrame;

    public void OnUpgradeButtonClick()

    {
        var dataManager = DataManager.Instance;
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        Debug.Log("关卡数。。" + DataManager.Instance.GetAccountData.tutorialComplete.Value);
        // Values 0, 1 and 2 block the upgrade, and when blocked neither main-menu step branch
        // runs.
        if (DataManager.Instance.GetAccountData.tutorialComplete.Value < 3)
        {
            PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000006", "ST_SHOP_EVENT_000007");
            Debug.Log("这里5656");
        }

        else if (dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INLOBBY)
        {
            PopupManager.Instance.OpenPopup("StoreCover", 0, null, null, StoreCoverPopup.POPUPTYPE.UPGRADE);
            Debug.Log("这里44444");
            mBigFrame.SetActive(true);

            var tutorial = (int) dataManager.GetAccountData.tutorialComplete.Value;

            Debug.Log("强化;32弹礼包");
            // Gift id 32 with true is the same call the delayed stage path makes, so both routes
            // to the upgrade popup start it and then persist with SaveToPlayerPrefabs.
            dataManager.StarGiftBab(32, true);
            DataManager.Instance.SaveToPlayerPrefabs();
        }

        else if (dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
        {
            // In a stage, the block box is raised first and the popup work is deferred to call,
            // which waits 0.1 seconds and then re-reads tutorial progress.
            PopupManager.Instance.ShowBlockBox(true, PopupManager.POPUPTYPE.EXCEIPTION);
            StartCoroutine(call("Upgrade"));
            Debug.Log("这里777");
        }
    }

    public void OnStoreButtonClick()
    {
        var dataManager = DataManager.Instance;
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

        // If the step is neither lobby nor stage, only the click sound and the log line run.
        if (dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INLOBBY)
        {
            // The component is fetched but not kept; the two step branches differ only in whether
            // mBigFrame ends up shown or hidden.
            PopupManager.Instance.OpenPopup("myPackageStore", 0, null, null).GetComponent<myPackageStorePopup>();


            if (mBigFrame != null) mBigFrame.SetActive(true);
        }

        else if (dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
        {
            PopupManager.Instance.OpenPopup("myPackageStore", 0, null, null).GetComponent<myPackageStorePopup>();
            if (mBigFrame != null) mBigFrame.SetActive(false);
        }

        Debug.Log("这里1");
    }

    public void onSetButtonClick()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

        var popup = PopupManager.Instance.OpenPopup("Support", 0, null, null);
        var v = popup.transform.localPosition;
        // Keeps the popup's x and z but pins its local y to 60.
        popup.transform.localPosition = new Vector3(v.x, 60, v.z);
        mBigFrame.SetActive(true);
        Debug.Log("这里3");
    }

    /// <summary>
    /// Started from the stage branch; name selects the action, and a name matching no case does
    /// nothing after the wait.
    /// </summary>
    private IEnumerator call(string name)

    {
        var dataManager = DataManager.Instance;
        Debug.Log("关卡书。。" + DataManager.Instance.GetAccountData.tutorialComplete.Value);
        yield return new WaitForSeconds(0.1f);
        switch (name)
        {
            case "Upgrade":


                if (DataManager.Instance.GetAccountData.tutorialComplete.Value < 3)
                {
                    Debug.Log("不可以强化");
                    PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000006", "ST_SHOP_EVENT_000007");
                }
                else
                {
                    Debug.Log("可以强化");
                    // Unlike the lobby path, this one turns on the scene's indigator instead of
                    // mBigFrame.
                    MainMenuScene.Instance.indigator.gameObject.SetActive(true);
                    PopupManager.Instance.OpenPopup("StoreCover", 0, null, null, StoreCoverPopup.POPUPTYPE.UPGRADE);
                    Debug.Log("弹礼包");

                    dataManager.StarGiftBab(32, true);
                    DataManager.Instance.SaveToPlayerPrefabs();
                }
                break;
            case "myPackageStore":
                PopupManager.Instance.OpenPopup("myPackageStore", 0, null, null).GetComponent<myPackageStorePopup>();
                break;
        }
    }
}
