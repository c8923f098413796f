/*
 * Lobby currency panel: shows the jewel count, opens the currency shop or a gift offer, and gates
 * stages by the cleared-stage index.
 */
using UnityEngine;
/// <summary>
/// Property store.
/// </summary>

public class PropertyStore : MonoBehaviour {
    public tk2dTextMesh myJewel;

    public void SetJewelCoinText()
    {
        myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
    }
    
    

    public void SetJewelText(string jewel)
    {
        myJewel.text = jewel;
    }

    /// <summary>
    /// Opens the shop directly, without the quickPay check that OnAccountJewel makes.
    /// </summary>
    public void mOnAccountJewel()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        PopupManager.Instance.OpenPopup("PropertyShop", 0, null, null).GetComponent<PropertyStorePopup>();
    }

    public void OnAccountJewel()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        
        Debug.Log("这里444");
        // With quickPay on, gift id 41 is started with false and saved instead of opening the
        // shop.
        if (GlobalData.GiftConfig.Instance.quickPay)
        {
            Debug.Log("缺乏钻石;41");
        DataManager.Instance.StarGiftBab(41, false);
        DataManager.Instance.SaveToPlayerPrefabs();
        }
        else{
            PopupManager.Instance.OpenPopup("PropertyShop", 0, null, null).GetComponent<PropertyStorePopup>();
        
        }
    } 

    /// <summary>
    /// Returns true when clearStageIndex is at least index; a cleared index of 5 allows 5 but
    /// blocks 6 with a notice popup.
    /// </summary>
    public bool SetStageSeal(int index) {
        var accountData = DataManager.Instance.GetAccountData;

        if (accountData.clearStageIndex.Value < index) {
            PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000001", "ST_SHOP_EVENT_000002");

          

            return false;
        } 
        return true;
    }

    public void SimplePurchaseOpen(string type,int lackPrice)
    {
        // type and lackPrice are forwarded as the popup's arguments.
        PopupManager.Instance.OpenPopup("SimplePurchase", 0, null, null,type,lackPrice);
    }
}
