/*
 * Pause popup that freezes play while it is open. It pauses the game timer, idles the main
 * character, holds input and disables the shop button. It also opens a hidden "Support" popup,
 * raised to y 150, which is cancelled together with it.
 */
using UnityEngine;
using System;

public class PausePopup : BasePopup
{
    private SupportPopup supportPopup;

    #region BasePopup Override
    // 초기화
    public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);

        //일시정지상태에서 버튼 클릭시 쉴드 랜덤 출현 방지
        if (UnitControlManager.Instance != null)
        {
            UnitControlManager.Instance.ShopUIBtnEnable(false);

            // The timer is only paused when time is running, so a game already frozen by timeScale
            // is left as it is.
            if (Time.timeScale != 0)
            {
                GameTimer.Pause = true;
            }
            UnitControlManager.Instance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, new Vector3(0, 0, 0));

            InputManager.Instance.IsHold = true;               
        }
        
        GameObject go = PopupManager.Instance.OpenPopup("Support", 0);

        supportPopup = go.GetComponent<SupportPopup>();
        Vector3 vec = go.transform.localPosition;
        go.transform.localPosition = new Vector3(vec.x, 150, vec.z);

        go.SetActive(false);
    }

    public override void OnOkNotClose()
    {
        base.OnOkNotClose();
    }
    
    public override void OnCancel()
    {
        base.OnCancel();
        // Cancels the support popup opened in Init; supportPopup is only set once Init has run.
        supportPopup.OnCancel();
    }
    #endregion
}
