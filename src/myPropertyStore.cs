/*
 * Shows the account's ray count in a text label. Also opens the ray shop popup with a button
 * sound.
 */
using UnityEngine;

public class myPropertyStore : MonoBehaviour {

    public tk2dTextMesh myRayText;


    public void SetRatText()
    {
        myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
    }

    /// <summary>
    /// 点击打开光线商店界面
    /// </summary>
    public void ShowPropertyShopPopup_Ray()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
    // Opens with no callbacks and an empty argument array.
    PropertyShopPopup_Ray popup = PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray", 0, null, null, new object[0])
        .GetComponent<PropertyShopPopup_Ray>();
    }


}
