/*
 * Shop popup for the ray items. Start fills each RayList entry's labels from the st_shop_money_ray
 * table. Buy_Ray sends the selected entry's pay code, price and count to PayControl, and the
 * SDKBuy callback shows a confirmation, adds the bought count to the account, saves it and
 * refreshes the visible counters. OnCancel also tidies up the game scene's store and respawn
 * screens when that scene is present.
 */
using System.Collections.Generic;
using UnityEngine;


public class PropertyShopPopup_Ray : BasePopup
{

    /// <summary>
    /// A struct, so Start edits a copy of each entry and writes it back into the list.
    /// </summary>
    [System.Serializable]
    public struct PropertyState_ray
    {
        public int shopIndex_ray;
        public tk2dTextMesh name_ray;
        public tk2dTextMesh jewel_ray;
        public tk2dTextMesh cash_ray;
    }
    public tk2dUIToggleButtonGroup RayToggle;
    public tk2dTextMesh titleText;
	
    tk2dTextMesh propertyStoreText;

    tk2dTextMesh myRayText2;

    public List<PropertyState_ray> RayList = new List<PropertyState_ray>();

    void Start()
    {
        DataManager Instance = DataManager.Instance;
        if (DataManager.Instance == null) return;

        // RayList needs at least as many entries as table rows; entry i pairs with row i and with
        // toggle position i.
        for (int i = 0, cnt = Instance.dataTable.st_shop_money_ray.Count; i < cnt; i++)
        {
            PropertyState_ray p = RayList[i];
            p.shopIndex_ray = Instance.dataTable.st_shop_money_ray[i].ShopIndex_Ray;
            p.name_ray.text = Instance.GetShopMoneyName_Ray(p.shopIndex_ray);
            p.jewel_ray.text = Instance.GetShopMoneyBuyCount_Ray(p.shopIndex_ray).ToString();
            // Prices are stored in hundredths, so 600 is shown as 6 followed by the ST_WON string.
            float moneyC = Instance.GetShopMoneyPrice_Ray(p.shopIndex_ray) / 100f;
            p.cash_ray.text = moneyC.ToString() + Instance.GetString("ST_WON");
            RayList[i] = p;
        }

    }
    public override void OnCancel()
    {
        base.OnCancel();
        if (GameSceneManager.Instance == null) return;

        #region
        // The in-game store UI is hidden only while the result screen is not showing.
        if (GameSceneManager.Instance.gamePropertyStoreUI.gameObject.activeSelf && !GameSceneManager.Instance.resultUI.gameObject.activeSelf)
        {

            GameSceneManager.Instance.gamePropertyStoreUI.gameObject.SetActive(false);
        }
        #endregion
        if (GameSceneManager.Instance.respawnUI != null && GameSceneManager.Instance.respawnUI.gameObject.activeSelf)
        {
            GameSceneManager.Instance.respawnUI.ResetCountDown();
        }

    }



    public void Buy_Ray()
    {
        // -1 means nothing is selected.
        if (RayToggle.SelectedIndex == -1)
        {
            return;
        }

        int shopIndex_ray = RayList[RayToggle.SelectedIndex].shopIndex_ray;

        string price = DataManager.Instance.GetShopMoneyPrice_Ray(shopIndex_ray).ToString();
        string count = DataManager.Instance.GetShopMoneyBuyCount_Ray(shopIndex_ray).ToString();
        string itemName = DataManager.Instance.GetShopMoneyName_Ray(shopIndex_ray);
        int payCode = DataManager.Instance.GetShopPayCode_Ray(shopIndex_ray);

        if (gameSound == null)
            SetSound();
        Debug.Log("shopIndex_rat.." + shopIndex_ray);
        Debug.Log("payCode.ToString()..." + payCode.ToString());
        Debug.Log("price..." + price);
        Debug.Log("name..." + itemName);
        Debug.Log("count..." + count);


        // SDKBuy reads RayToggle.SelectedIndex when it fires, so the selection must stay unchanged
        // until the callback arrives.
        PayControl.Instance.Pay(payCode.ToString(), price, "1", name,
            count, string.Empty, string.Empty, SDKBuy);


    }


    void SDKBuy(bool success, string ssid, string pbid)
    {

        Debug.Log("购买。。。");
        // On failure, the selection is cleared and nothing is granted.
        if (!success)
        {
            RayToggle.SelectedIndex = -1;

            return;
        }

        if (success)
        {
            int Count = DataManager.Instance.GetShopMoneyBuyCount_Ray(RayList[RayToggle.SelectedIndex].shopIndex_ray);
            // The icon name adds the 1-based position to the prefix, so SelectedIndex 1 gives
            // StoreIcon_012, and the count shows as "x 50" for 50.
            PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, null, new object[] { "StoreIcon_01" + (RayToggle.SelectedIndex + 1), "x " + Count });



            RayBuyCount(Count);
        }

        RayToggle.SelectedIndex = -1;
    }
    /// <summary>
    /// Adds the bought amount through SaveRatText, persists it, then refreshes whichever counter
    /// labels are active.
    /// </summary>
    void RayBuyCount(int cnt)
    {
        AccountData.AccountDataInfo Data = DataManager.Instance.GetAccountData;
        Debug.Log("充值前的雷元素。。。" + Data.RatText.Value.ToString());
        Data.SaveRatText(cnt);//充值数量
        DataManager.Instance.SaveToPlayerPrefabs();
        // MyRayText is looked up once and cached, while HaveNumber is searched for on every
        // purchase; GameObject.Find skips inactive objects.
        if (propertyStoreText == null)
        {
            GameObject myRayText2 = GameObject.Find("MyRayText");
            if (myRayText2 != null)
            {
                propertyStoreText = myRayText2.GetComponent<tk2dTextMesh>();
            }

        }
        if (propertyStoreText != null)
        {
            propertyStoreText.text = Data.RatText.Value.ToString();
        }

        GameObject ttt = GameObject.Find("HaveNumber");
        if (ttt != null) { ttt.GetComponent<tk2dTextMesh>().text = Data.RatText.Value.ToString(); }
        // Outside the game scene there is no in-game counter to update.
        if (GameSceneManager.Instance == null) return;

        GameSceneManager.Instance.myUpdateRayText();
    }
}
