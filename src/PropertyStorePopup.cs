/*
 * Jewel store popup: Start fills each row of jewelList from the shop money table, and OnJewelBuy
 * sends the selected row to the payment SDK with SDKBuy as the callback. On success SDKBuy opens a
 * purchase confirmation, credits jewels through JewelBuyCount, updates the jewel counts shown on
 * screen and saves. The toggle group's SelectedIndex links these steps: it picks the row to buy
 * and is reset to -1 after each payment result. OnCancel also hides the in-game store UI and lets
 * a running respawn countdown continue.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertyStorePopup : BasePopup
{
    #region Structure
    /// <summary>
    /// One store row: the shop table index plus the text meshes that show its name, jewel count and
    /// price.
    /// </summary>
    [System.Serializable]
    public struct PropertyState
    {
        public int shopIndex;
        public tk2dTextMesh name;
        public tk2dTextMesh jewel;
        public tk2dTextMesh cash;
    }
    #endregion

    #region Member Variable
    public tk2dUIToggleButtonGroup jewelToggle;
    public tk2dTextMesh titleText;
    public List<PropertyState> jewelList = new List<PropertyState>();

    /// <summary>
    /// Cached text mesh for the jewel total, looked up by object name on the first purchase.
    /// </summary>
    tk2dTextMesh propertyStoreText;
    #endregion

    #region Unity
    // Use this for initialization
    void Start()
    {
        DataManager dataManager = DataManager.Instance;
        if (DataManager.Instance == null)
        {
            return;
        }

        // jewelList must have at least as many rows as st_shop_money, since it is indexed by table
        // position without a check.
        int count = dataManager.dataTable.st_shop_money.Count;
        for (int i = 0; i < count; ++i)
        {
            // PropertyState is a struct, so the row is copied, changed and written back at the end
            // of the loop.
            PropertyState state = jewelList[i];
            state.shopIndex = dataManager.dataTable.st_shop_money[i].ShopIndex;
            // The name key is built from the row number: row 0 uses ST_SHOP_JEWEL_NAME_000001 and
            // row 2 uses ST_SHOP_JEWEL_NAME_000003.
            state.name.text = dataManager.GetString("ST_SHOP_JEWEL_NAME_00000" + (i + 1));
            state.jewel.text = dataManager.GetShopMoneyBuyCount(state.shopIndex).ToString();
            // The table price is divided by 100, so a value of 1200 is shown as 12, followed by
            // the ST_WON string.
            float myPrice = dataManager.GetShopMoneyPrice(state.shopIndex) / 100.0f;
            state.cash.text = myPrice.ToString() + dataManager.GetString("ST_WON");

            jewelList[i] = state;
        }
    }
    #endregion

    #region Manage
    #endregion

    #region Public Function
    public override void OnCancel()
    {
        base.OnCancel();

        if (GameSceneManager.Instance == null)
        {
            return;
        }

        // The in-game store UI is hidden only while the result screen is not showing.
        if (GameSceneManager.Instance.gamePropertyStoreUI.gameObject.activeSelf &&
            !GameSceneManager.Instance.resultUI.gameObject.activeSelf)
        {
            GameSceneManager.Instance.gamePropertyStoreUI.gameObject.SetActive(false);
        }

        if (GameSceneManager.Instance.respawnUI != null &&
            GameSceneManager.Instance.respawnUI.gameObject.activeSelf)
        { // 부활 카운트가 진행되도록.
            GameSceneManager.Instance.respawnUI.ResetCountDown();
        }
    }

    //선택한 버튼 보석 구매
    public void OnJewelBuy()
    {
        Debug.Log("点击购买按钮。。");
        // Does nothing when no row is selected or the index falls outside jewelList.
        if (jewelToggle.SelectedIndex < 0 || jewelToggle.SelectedIndex >= jewelList.Count)
        {
            return;
        }
        int shopIndex = jewelList[jewelToggle.SelectedIndex].shopIndex;
        string price = DataManager.Instance.GetShopMoneyPrice(shopIndex).ToString();
        string count = DataManager.Instance.GetShopMoneyBuyCount(shopIndex).ToString();
        string name = DataManager.Instance.GetShopMoneyName(shopIndex);
        int payCode = DataManager.Instance.GetShopPayCode(shopIndex);
        Debug.Log("payCode.ToString()..."+payCode.ToString());
        Debug.Log("price..."+price);
        Debug.Log("name..."+name);
        Debug.Log("count..."+count);
        // Price, count, name and pay code all come from the shop table for the selected row; the
        // payment result arrives in SDKBuy.
        PayControl.Instance.Pay(payCode.ToString(), price, "1", name, count, string.Empty, string.Empty, SDKBuy);
    }
    private void SDKBuy(bool success, string ssid, string pbid)
    {
        Debug.Log("SDK Buy");
        Debug.Log("success..."+success);
        // A cleared selection leaves no row to credit, so the result is ignored.
        if (jewelToggle.SelectedIndex == -1)
        {
            return;
        }

        if (success == false)
        {
            jewelToggle.SelectedIndex = -1;
            return;
        }

        // gameSound is set up on first use.
        if (gameSound == null)
        {
            SetSound();
        }

        gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
        if (success)
        {
            // Despite its name, this holds the jewel buy count of the selected row, which is both
            // shown in the confirmation and credited.
            int shopIndex = DataManager.Instance.GetShopMoneyBuyCount(jewelList[jewelToggle.SelectedIndex].shopIndex);
            // Row 0 uses the myIcon_021 icon; other rows use StoreIcon_01 followed by the row
            // number plus one, so row 2 shows StoreIcon_013.
            if (jewelToggle.SelectedIndex + 1 == 1)
            {
                Debug.Log("第几个。。" + jewelToggle.SelectedIndex + 1);
                PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, null,
                    "myIcon_021", "x " + shopIndex);
            }
            else
            {
                Debug.Log("第几个。。" + jewelToggle.SelectedIndex + 1);
                PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, null,
                    "StoreIcon_01" + (jewelToggle.SelectedIndex + 1), "x " + shopIndex);
            }
            JewelBuyCount(shopIndex);
        }

        // Clearing the selection makes the check above ignore any further callback for the same
        // purchase.
        jewelToggle.SelectedIndex = -1;
    }

    /// <summary>
    /// Passes the count to SaveJewel, then writes the new jewel total to the MyJewelText and
    /// HaveNumber text meshes when those objects are found, saves, and refreshes the item shop
    /// total.
    /// </summary>
    void JewelBuyCount(int cnt)
    {
        AccountData.AccountDataInfo accountInfo = DataManager.Instance.GetAccountData;
        accountInfo.SaveJewel(cnt);

        if (propertyStoreText == null)
        {
            GameObject obj = GameObject.Find("MyJewelText");
            if (obj != null)
            {
                propertyStoreText = obj.GetComponent<tk2dTextMesh>();
            }
        }

        if (propertyStoreText != null)
        {
            propertyStoreText.text = accountInfo.jewel.Value.ToString();
        }

        //아이템
        GameObject objItem = GameObject.Find("HaveNumber");
        if (objItem != null)
        {
            tk2dTextMesh itemText = objItem.GetComponent<tk2dTextMesh>();
            itemText.text = accountInfo.jewel.Value.ToString();
        }

        DataManager.Instance.SaveToPlayerPrefabs();
        if (PopupManager.Instance != null)
        {
            PopupManager.Instance.RefreshItemShopTotalMoney();
        }
    }
    #endregion
}
