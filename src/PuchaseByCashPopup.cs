/*
 * Cash purchase confirmation popup: Init fills the title, button, content and price from its
 * arguments, and OnOk plays the purchase sound after the base handling.
 */
using UnityEngine;

public class PuchaseByCashPopup : BasePopup
{
    #region Member Variable  
    public tk2dTextMesh title;
    public tk2dTextMesh ok;
    public tk2dTextMesh content;
    public tk2dTextMesh priceText;
    public GameObject popup;
    #endregion

    #region Unity
    #endregion

    #region Manage
    #endregion

    #region Public Function
    /// <summary>
    /// arg needs three entries: arg[0] is the title string key, arg[1] the content string key and
    /// arg[2] the price, which is shown with the ST_WON string appended.
    /// </summary>
    public override void Init(System.Action onOkHandler,
                              System.Action onCloseHandler,
                              params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);

        DataManager dataManager = DataManager.Instance;
        title.text = dataManager.GetString(arg[0].ToString());
        ok.text = dataManager.GetString("ST_CHARACTERS_SHOP_000001");
        content.text = dataManager.GetString(arg[1] as string);
        priceText.text = arg[2].ToString() + dataManager.GetString("ST_WON");
    }

    public override void OnOk()
    {
        base.OnOk();
        // SetSound runs first so that gameSound is ready before it is used.
        SetSound();
        gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
    }
    #endregion

    #region Private Function
    #endregion
}
