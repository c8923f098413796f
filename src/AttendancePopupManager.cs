/*
 * Shows the attendance reward popup. Init hides the loading screen without turning off the camera,
 * stores the handlers through BasePopup, and starts a coroutine that turns on the AddRewardPopup
 * after 0.2 seconds. Cancel goes straight to BasePopup.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0649

public class AttendancePopupManager : BasePopup
{
    public AddRewardPopup addRewardPopup;

    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object [] arg)
    {
        CameraManager.Instance.ShowLoading(false, false);

        base.Init(onOkHandler, onCloseHandler, arg);
        int cnt = (int)DataManager.Instance.GetAccountData.dateData.giftPresentIndex.Value - 1;

        StartCoroutine(OpenPopup());
    }

    private IEnumerator OpenPopup() {
        yield return new WaitForSeconds(0.2f);
        addRewardPopup.gameObject.SetActive(true);
    }

    public override void OnCancel()
    {
        base.OnCancel();
    }
} //end of class
