/*
 * Runs the character shop buttons for the pilot at currentIndex: it chooses between the start
 * button and the buy button, wires the equip button's callbacks, and performs the purchase. Init
 * stores the compare callback, sets the compare flag from the account's main and sub characters,
 * and hands OnPurchaseNowEquip, MainSelectButton and SubSelectButton to equipButton before calling
 * Render. Render reads ownership and picks which of main or sub selection remain offered.
 * CharacterStore adds the character, charges a currency, refreshes counters, saves, and brightens
 * the pilot in the PilotManager carousel.
 */
using System;
using UnityEngine;

public class PropertyButton : MonoBehaviour
{
    public GameObject nowEquipBtn;
    public tk2dTextMesh compareText;
    public tk2dTextMesh nowEquipText;

    public CharacterEquipButton equipButton;

    public GameObject StartGameBtn;

    private int myindex;
    public UpgradeSlotMgr mRender;
    public GameObject      myUpgradeSlotMgr;

    private int currentIndex;
    private bool compareBool;

    private bool nowEquip;

    public GameObject[] HavePrice;

    /// <summary>
    /// tag receives compareBool: false when mainCharacterIndex is 0, otherwise true, since the
    /// else-if condition holds for any sub value once main is non-zero.
    /// </summary>
    public void Init(int index, Action action, ref bool tag)
    {
        onCompareAction = action;

        var dataManager = DataManager.Instance;

        if (dataManager.GetAccountData.mainCharacterIndex.Value == 0)
        {
            compareBool = false;
        }

        else if (dataManager.GetAccountData.subCharacterIndex.Value == 0 ||

                 dataManager.GetAccountData.mainCharacterIndex.Value != 0 &&
                 dataManager.GetAccountData.subCharacterIndex.Value != 0)
        {
            compareBool = true;
        }

        tag = compareBool;
        nowEquipText.text = dataManager.GetString("ST_CHARACTERS_SHOP_000012", 0);
        // The equip animation is off only when tutorialComplete equals exactly 4.
        if (DataManager.Instance.GetAccountData.tutorialComplete.Value == 4)
        {
            equipButton.equipAnim.enabled = false;
        }
        else
        {
            equipButton.equipAnim.enabled = true;
        }

        equipButton.Init(OnPurchaseNowEquip, MainSelectButton, SubSelectButton);
        Render(index);
    }

    public void Render(int index)
    {
        currentIndex = index;

        DataManager dataManager = DataManager.Instance;
        DataTable   dataTable   = dataManager.dataTable;

        int characterIndex = dataTable.st_character[index].Index;

        // For an owned character, the SelectBtn arguments are the selections still offered: the
        // current main can only become sub, the current sub only main, and any other both.
        if (dataManager.GetAccountData.FindCharacterFromList(characterIndex))
        {
            if (characterIndex == dataManager.GetAccountData.mainCharacterIndex.Value)
            {
                SelectBtn(false, true);
            }

            else if (characterIndex == dataManager.GetAccountData.subCharacterIndex.Value)
            {
                SelectBtn(true, false);
            }

            else
            {
                SelectBtn(true, true);
            }

            nowEquipBtn.SetActive(false);
            StartGameBtn.SetActive(true);
        }
        else
        {
            SelectBtn(false, false);

            // An unowned character with Index 2 still gets the start button, overriding the buy
            // button that SelectBtn may have just shown.
            if (characterIndex == 2)
            {
                StartGameBtn.SetActive(true);
                nowEquipBtn.SetActive(false);
            }
        }

        equipButton.EquipButtonClose();
        equipButton.CurrentIndex = index;
    }

    private void SelectBtn(bool main, bool sub)
    {
        // Buttons swap only when mRender is assigned; equipButton is updated either way.
        if (mRender != null)
        {
            if (main == false && sub == false)
            {
                StartGameBtn.SetActive(false);
                nowEquipBtn.SetActive(true);
            }
            else
            {
                nowEquipBtn.SetActive(false);
                StartGameBtn.SetActive(true);
            }
        }

        equipButton.SelectButton(main, sub);
    }

    private void MainSelectButton()
    {
        var dataManager   = DataManager.Instance;
        var mainMenuScene = MainMenuScene.Instance;

        // Stores the shop row, not the table Index, as the main character and sets CharBuy before
        // the upper view applies the selection.
        mainMenuScene.lowerViewManager.MainChar = currentIndex;
        MainMenuScene.Instance.lowerViewManager.CharBuy = true;
        mainMenuScene.upperViewManager.OnMainCharacterSelectBtn();

        SelectBtn(false, true);
    }

    private void SubSelectButton()
    {
        DataManager     dataManager   = DataManager.Instance;
        MainMenuScene   MainMenuScene = MainMenuScene.Instance;
        int             characterIndex = dataManager.dataTable.st_character[currentIndex].Index;
        MainMenuScene.lowerViewManager.SubChar = currentIndex;
        MainMenuScene.Instance.lowerViewManager.CharBuy = true;
        MainMenuScene.upperViewManager.OnSubCharacterSelectBtn();

        SelectBtn(true, false);
    }

    private void OnPurchase()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

        nowEquip = true;
        // The price is looked up by the table Index of the row at currentIndex.
        int index = DataManager.Instance.dataTable.st_character[currentIndex].Index;

        int price = DataManager.Instance.GetShopCharacterCashForBuy(index);


        int     MyIndex = (int) DataManager.Instance.GetAccountData.MyIndex.Value;
        string desc   = null;
        // The description key depends on the account's MyIndex: 3 or less picks one key, and
        // anything higher picks the other.
        if (MyIndex <= 3)
        {
            desc = "ST_PURCHASE_0000002";
        }
        else
        {
            desc = "ST_PURCHASE_0000002.1";
        }

        // CharacterStore is the OK handler, so buying happens only on confirm, and nowEquip = true
        // makes it also select the character as main.
        PopupManager.Instance.OpenPopup("Purchase", 0, CharacterStore, null, desc, price);
    }

    private void OnPurchaseNowEquip()
    {
        // Reached through equipButton; buys without selecting the character as main.
        nowEquip = false;
        CharacterStore();
    }

    /// <summary>
    /// 只有飞机的购买 start
    /// </summary>
    AccountData.AccountDataInfo.ChracterData mcharData = null;

    //玩家购买解锁角色时隐藏的属性
    private void CharacterStore()
    {
        DataManager dataManager = DataManager.Instance;
        DataTable   dataTable   = dataManager.dataTable;

        MainMenuScene   mainMenuScene = MainMenuScene.Instance;
        PilotManager pilotManager = mainMenuScene.pilotManager;

        int index = dataTable.st_character[currentIndex].Index;
        int price = dataManager.GetShopCharacterCashForBuy(index);
        int jewel = (int) dataManager.GetAccountData.jewel.Value;

        mainMenuScene.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);

        dataManager.GetAccountData.AddCharacterList(index);

        
        Debug.Log("飞机的ID。。" + index);
        // A character Index of 3 or less is paid with jewels through SaveJewel, and higher ones
        // through SaveRatText, both given the negated price.
        if (index <= 3)
        {
            dataManager.GetAccountData.SaveJewel(-price);
            Debug.Log("减的钻石的数量。。。" + price);
        }
        else
        {
            dataManager.GetAccountData.SaveRatText(-price);

            Debug.Log("减的雷元素的数量。。。" + price);
        }


        MainMenuScene.Instance.upperViewManager.property.SetJewelCoinText();
        MainMenuScene.Instance.upperViewManager.myPropertyStore.SetRatText();

        if (nowEquip)
        {
            MainSelectButton();
        }

        // Ownership and balances are persisted before the carousel and popups update.
        dataManager.SaveToPlayerPrefabs();

        pilotManager.PilotKeyUpdate(currentIndex);

        Debug.Log("这里77");
        mainMenuScene.upperViewManager.equipBtn.SelectButton(true, true);

        GameObject storeCover = PopupManager.Instance.FindSavePrefab("StoreCover");

        // Builds the name key by appending the index: index 4 gives ST_CHARACTERS_000004, and
        // index 12 gives ST_CHARACTERS_0000012.
        string keyName = "ST_CHARACTERS_00000" + index;
        PopupManager.Instance.OpenPurchaseConfirmPopup(DataManager.Instance.GetGlobalGameData.GetCharacterIconName(index),
                                                       DataManager.Instance.GetString(keyName));

        int mIndex = DataManager.Instance.dataTable.st_character[currentIndex].Index;

        mcharData = DataManager.Instance.GetAccountData.FindCharacter(mIndex);
        Debug.Log("mcharData.." + mcharData);
        Debug.Log("HavePrice.." + HavePrice);
        // Requires at least four entries and a character record found after the add; then the
        // first two price objects hide and the next two show.
        if (HavePrice.Length>3&&mcharData!=null) {
            
            HavePrice[0].SetActive (false);
        HavePrice[1].SetActive (false);
        HavePrice[2].SetActive (true);
        HavePrice[3].SetActive (true);
        
        Debug.Log("这里。。。");
        
        }
    }

    private void OnCompareBtn()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        
        DataManager dataManager = DataManager.Instance;
        
        // Comparing needs both a main and a sub character; otherwise the click only plays the
        // sound.
        if (dataManager.GetAccountData.subCharacterIndex.Value == 0 ||dataManager.GetAccountData.mainCharacterIndex.Value == 0)
            return;

        // Each valid click flips compareBool, swaps the label text, and then notifies the callback
        // given to Init.
        compareBool = !compareBool;

        if (compareBool)
        {
            compareText.text = dataManager.GetString("ST_CHARACTERS_SHOP_000009", 0);
        }

        else
        {
            compareText.text = dataManager.GetString("ST_CHARACTERS_SHOP_000010", 0);
        }

        if (onCompareAction != null)
            onCompareAction.Invoke();
    }

    private Action onCompareAction;
}
