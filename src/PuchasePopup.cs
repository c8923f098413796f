/*
 * Confirmation popup for buying with jewels or with the other balance read from RatText; the
 * account's MyIndex decides which, with 3 or below meaning jewels. OnEnable shows the matching
 * icon and Init sets the cost. OnButton either confirms through OnOk or, when the balance is below
 * the cost, sends the player to a top-up path.
 */
using UnityEngine;

public class PuchasePopup : BasePopup
{
    #region Member Variable
    public tk2dTextMesh title;
    public tk2dTextMesh ok;
    public tk2dTextMesh content;
    public tk2dTextMesh priceText;

    public GameObject popup;
    public int MyIndex;
    public GameObject RayImage;
    public GameObject JewelImage;

    private int buyJewel;
    #endregion

    #region Unity
    public override void OnEnable()
    {
        base.OnEnable();

        // The local MyIndex hides the public field of the same name, so only the account value is
        // used.
        int MyIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;

        if (MyIndex <= 3)
        {
            JewelImage.SetActive(true);
            RayImage.SetActive(false);
        }
        else
        {
            JewelImage.SetActive(false);
            RayImage.SetActive(true);
        }
    }
    #endregion
    #region Manage
    public override void Init(System.Action onOkHandler,
                              System.Action onCloseHandler,
                              params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);

        DataManager dataManager = DataManager.Instance;
        title.text = dataManager.GetString("ST_PURCHASE_0000006");
        ok.text = dataManager.GetString("ST_CHARACTERS_SHOP_000001");
        content.text = dataManager.GetString(arg[0] as string);
        // arg[1] must be a boxed int, because the unboxing cast throws for any other type; it
        // serves as both the cost and the shown price.
        buyJewel = (int)arg[1];
        priceText.text = arg[1].ToString();
    }

    void OnButton()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        int myJewel = (int)DataManager.Instance.GetAccountData.jewel.Value;
        int myRay = (int)DataManager.Instance.GetAccountData.RatText.Value;
        int MyIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;
        if (MyIndex <= 3)
        {
            // Short on jewels: with quickPay, StarGiftBab(41, false) is called and the data is
            // saved; otherwise the jewel shop opens with PopupActive as its close handler. In both
            // cases the popup is shown again at once.
            if (myJewel < buyJewel)
            {
                DataManager dataManager = DataManager.Instance;
                if (GlobalData.GiftConfig.Instance.quickPay)
                {
                    Debug.Log("缺乏钻石;41");
                    dataManager.StarGiftBab(41, false);
                    DataManager.Instance.SaveToPlayerPrefabs();
                }
                else
                {
                    PopupManager.Instance.OpenPopup("PropertyShop", 0, null, PopupActive);
                }
                PopupActive();
            }
            else
            {
                OnOk();
            }
        }
        else
        {
            // Short on the other balance: its shop opens and this popup stays hidden until that
            // shop's close handler calls PopupActive.
            if (myRay < buyJewel)
            {
                PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray", 0, null, PopupActive);
                popup.SetActive(false);
            }
            else
            {
                OnOk();
            }
        }
    }

    void PopupActive()
    {
        popup.SetActive(true);
    }
    #endregion
}
