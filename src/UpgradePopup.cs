/*
 * Upgrade popup that initialises its UpgradeMgr, passes Render calls to it and then to one
 * optional listener, and on close slides the lower menu view back to the current pilot.
 */
using UnityEngine;

public class UpgradePopup : BasePopup
{
    #region Member Variable
    //업그레이드 매니저
    public UpgradeMgr upgradeMgr;
    public PackageGoods packageGoods;
    #endregion

    #region Override Function
    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);
        upgradeMgr.Init();
    }
    #endregion //Override Function

    #region Delegate
    public delegate void Onhandler(int index);
    Onhandler onHandler;

    /// <summary>
    /// Replaces any earlier handler, so only one listener is kept.
    /// </summary>
    public void DelegateDescription(Onhandler handler)
    {
        this.onHandler = handler;
    }
    #endregion

    #region Public Function
    public override void OnCancel()
    {
        base.OnCancel();
        if (MainMenuScene.Instance != null)
        {
            int index = MainMenuScene.Instance.pilotManager.CurrentPilot;
            MainMenuScene.Instance.lowerViewManager.PilotSlideMove(index);
        }
    }

    //index = 일러스트가 나올 부분, 
    public void Render(int index)
    {
        upgradeMgr.Render(index);

        // The listener is called only after upgradeMgr has rendered the index.
        if (onHandler != null)
        {
            onHandler(index);
        }
    }
    #endregion
}
