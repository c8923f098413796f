/*
 * Hosts a store cover popup that wraps the character info, pilot upgrade and weapon parts screens,
 * chosen by the POPUPTYPE passed as the first Init argument. Each mode opens or shows its child
 * views, then sets the input's index and count and the page indicator. Each mode also builds
 * onHandler as a multicast delegate of its views' render methods. StoreCoverInput calls Render on
 * every swipe, and Render routes the index through onHandler. In upgrade mode the index is first
 * translated through pilotIndexList, and in character modes the pilot slider moves first. OnCancel
 * tears down the active mode and restores the main character indicator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreCoverPopup : BasePopup
{
    /// <summary>
    /// Values arrive through arg[0] of Init. NONE and STORE select no setup in SetPopupType.
    /// </summary>
    public enum POPUPTYPE
    {
        NONE,
        CHARACTER,
        PARTS,
        UPGRADE,
        MAINCHARACTER,
        SUBCHARACTER,
        STORE,
    }

    /// <summary>
    /// Signature shared by the render callbacks chained into onHandler.
    /// </summary>
    public delegate void OnHandler(int index);

    public CoverStateMgr stateMgr = null;
    public StoreCoverInput input = null;

    public tk2dTextMesh titleText = null;

    public tk2dSprite mytitleText = null;

    public POPUPTYPE PopupType { get; set; }

    public WeaponPartsStateMgr weaponPartsState = null;
    public WeaponPartsDetail weaponPartsDetail = null;

    public Transform indigator = null;
    public tk2dTextMesh description;

    private CharacterInfoPopup characterInfoPopup = null;
    private UpgradePopup upgradePopup = null;

    /// <summary>
    /// Multicast delegate. Each mode assigns its first target with =, which drops any handlers left
    /// from a previous mode, then adds the second target with +=.
    /// </summary>
    private OnHandler onHandler;
    /// <summary>
    /// st_character rows in upgrade order, built by CharIndexCreate: the main character, then the
    /// sub character if set, then other owned characters. In upgrade mode, input positions map
    /// through this list.
    /// </summary>
    private List<int> pilotIndexList = null;

    /// <summary>
    /// arg[0] must be a POPUPTYPE. The state manager and both parts views start hidden, so the
    /// chosen mode re-enables only what it uses. The description button is then routed to the state
    /// manager's star-state popup.
    /// </summary>
    public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
    {
        base.Init(onOkHandler, onCloseHandler, arg);

        stateMgr.gameObject.SetActive(false);

        weaponPartsState.gameObject.SetActive(false);
        weaponPartsDetail.gameObject.SetActive(false);

        SetPopupType((POPUPTYPE)arg[0]);

        input.Init(stateMgr.OnStarStatePopupActive);
    }

    /// <summary>
    /// index is a row in st_character, and the input count spans every character row. The indicator
    /// reads input.CurrentIndex, so that value is assigned first.
    /// </summary>
    private void SetMainIndex(int index)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        stateMgr.Init(index, POPUPTYPE.NONE, null);

        input.CurrentIndex = index;
        SetIndigator(dataTable.st_character.Count);
        input.Count = dataTable.st_character.Count;
    }

    private void SetPopupType(POPUPTYPE type)
    {
        PopupType = type;

        switch (PopupType)
        {
            case POPUPTYPE.CHARACTER:
                Character();
                break;
            case POPUPTYPE.PARTS:
                Parts();
                break;
            case POPUPTYPE.UPGRADE:
                Upgrade();
                break;
            case POPUPTYPE.MAINCHARACTER:
                MainCharacter();
                break;
            case POPUPTYPE.SUBCHARACTER:
                SubCharacter();
                break;
        }
    }

    /// <summary>
    /// Registers this popup's indicator transform with the main menu indicator and renders it at
    /// input.CurrentIndex for count entries. CurrentIndex must therefore be set before this call.
    /// </summary>
    private void SetIndigator(int count)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        MainMenuScene mainMenu = MainMenuScene.Instance;
        if (mainMenu != null)
        {
            mainMenu.indigator.indigatorList.Add(indigator);
        }
        mainMenu.indigator.Render(input.CurrentIndex, count, UnitIndigator.INDI.STORECOVER);
    }

    #region 캐릭터 인포

    /// <summary>
    /// Starts at the pilot manager's current pilot. The CharacterInfo component is cached on the
    /// first call and reused afterwards. onHandler updates the info popup and the state manager
    /// together.
    /// </summary>
    private void Character()
    {
        titleText.text = DataManager.Instance.GetString("ST_CHARACTER_INFO_0000001");
        Debug.Log("titleText.text111..." + titleText.text);

        // OpenPopup receives the index held before SetMainIndex runs. The explicit Render call
        // further down brings the info view to the current pilot.
        GameObject obj = PopupManager.Instance.OpenPopup("CharacterInfo", 0, null, null, input.CurrentIndex);
        if (characterInfoPopup == null)
        {
            characterInfoPopup = obj.GetComponent<CharacterInfoPopup>();
        }

        stateMgr.gameObject.SetActive(true);

        characterInfoPopup.DelegateDescription(input.DescriptionRender);

        onHandler = characterInfoPopup.Render;
        onHandler += stateMgr.Render;

        SetMainIndex(MainMenuScene.Instance.pilotManager.CurrentPilot);

        characterInfoPopup.Render(input.CurrentIndex);

        description.gameObject.SetActive(true);
        input.DescriptionButtonShow(true);

        // Package offers come from CharacterPresent in the first constants row, with QuickPackage
        // as the callback that opens the package store.
        List<int> indexs = DataManager.Instance.dataTable.st_constant_value[0].CharacterPresent;
        characterInfoPopup.infoManager.packageGoods.SetPackage(0, 0, indexs, QuickPackage);
    }

    /// <summary>
    /// Finds the st_character row whose Index equals the account's main character, and the last
    /// match wins. With no match it returns before any view is set up.
    /// </summary>
    public void MainCharacter()
    {
        int index = -1;

        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        for (int i = 0; i < dataTable.st_character.Count; ++i)
        {
            if (dataTable.st_character[i].Index == (int)dataManager.GetAccountData.mainCharacterIndex.Value)
            {
                index = i;
            }
        }

        if (index < 0)
            return;



        titleText.text = dataManager.GetString("ST_CHARACTER_INFO_0000001");
        Debug.Log("titleText.text222..." + titleText.text);

        GameObject obj = PopupManager.Instance.OpenPopup("CharacterInfo", 0, null, null, index);
        if (characterInfoPopup == null)
        {
            characterInfoPopup = obj.GetComponent<CharacterInfoPopup>();
        }

        stateMgr.gameObject.SetActive(true);

        characterInfoPopup.DelegateDescription(input.DescriptionRender);

        onHandler = characterInfoPopup.Render;
        onHandler += stateMgr.Render;

        SetMainIndex(index);

        characterInfoPopup.Render(index);

        description.gameObject.SetActive(true);
        input.DescriptionButtonShow(true);

        List<int> indexs = DataManager.Instance.dataTable.st_constant_value[0].CharacterPresent;
        characterInfoPopup.infoManager.packageGoods.SetPackage(0, 0, indexs, QuickPackage);
    }

    /// <summary>
    /// Same steps as MainCharacter, but starting at the account's sub character row.
    /// </summary>
    private void SubCharacter()
    {
        int index = -1;

        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        for (int i = 0; i < dataTable.st_character.Count; ++i)
        {
            if (dataTable.st_character[i].Index == (int)dataManager.GetAccountData.subCharacterIndex.Value)
            {
                index = i;
            }
        }

        if (index < 0)
            return;



        titleText.text = dataManager.GetString("ST_CHARACTER_INFO_0000001");
        Debug.Log("titleText.text333..." + titleText.text);

        GameObject obj = PopupManager.Instance.OpenPopup("CharacterInfo", 0, null, null, index);
        if (characterInfoPopup == null)
        {
            characterInfoPopup = obj.GetComponent<CharacterInfoPopup>();
        }

        stateMgr.gameObject.SetActive(true);

        characterInfoPopup.DelegateDescription(input.DescriptionRender);

        onHandler = characterInfoPopup.Render;
        onHandler += stateMgr.Render;

        SetMainIndex(index);

        characterInfoPopup.Render(index);

        description.gameObject.SetActive(true);
        input.DescriptionButtonShow(true);

        List<int> indexs = DataManager.Instance.dataTable.st_constant_value[0].CharacterPresent;
        characterInfoPopup.infoManager.packageGoods.SetPackage(0, 0, indexs, QuickPackage);
    }
    #endregion

    /// <summary>
    /// A sub character value of 0 is treated as none. Example: main 3, sub 0, and
    /// FindCharacterFromList true for 1 and 3, with table Index values 1, 2, 3 at rows 0 to 2. The
    /// result is [2, 0]. The list needs at least one entry, because the state manager is
    /// initialised with its first element.
    /// </summary>
    private void CharIndexCreate()
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        int firstIndex = (int)dataManager.GetAccountData.mainCharacterIndex.Value;
        int secondIndex = (int)dataManager.GetAccountData.subCharacterIndex.Value;

        if(pilotIndexList == null)
            pilotIndexList = new List<int>();

        pilotIndexList.Clear();

        AddIndex(firstIndex);

        if (secondIndex != 0)
        {
            AddIndex(secondIndex);
        }

        for (int i = 0; i < dataTable.st_character.Count; ++i)
        {
            int index = dataTable.st_character[i].Index;

            if(firstIndex != index && secondIndex != index)
            {
                if(dataManager.GetAccountData.FindCharacterFromList(index))
                    pilotIndexList.Add(i);
            }
        }

        // From here the input position indexes pilotIndexList, starting at 0, and is not a table
        // row.
        stateMgr.Init(pilotIndexList[0], PopupType, pilotIndexList);

        input.CurrentIndex = 0;
        input.Count = pilotIndexList.Count;
        input.DescriptionButtonShow(true);
        SetIndigator(pilotIndexList.Count);
    }

    /// <summary>
    /// Appends every row whose Index matches. If no row matches, nothing is added.
    /// </summary>
    private void AddIndex(int index)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        for (int i = 0; i < dataTable.st_character.Count; ++i)
        {
            int m = dataTable.st_character[i].Index;

            if(index == m)
            {
                pilotIndexList.Add(i);
            }
        }
    }

    #region 부품
    /// <summary>
    /// Parts mode uses the weapon parts views instead of the state manager and hides the
    /// description. The starting index is the row of the equipped main weapon part, or 0 if no row
    /// matches.
    /// </summary>
    private void Parts()
    {
        titleText.text = DataManager.Instance.GetString("ST_WEAPON_PARTS_SHOP_000001");

        mytitleText.SetSprite("liaojishangdian");

        weaponPartsDetail.gameObject.SetActive(true);
       
        weaponPartsState.gameObject.SetActive(true);

		weaponPartsState.SetTableIndex((int)DataManager.Instance.GetAccountData.mainWeaponParts.Value);

        weaponPartsDetail.Init();
        weaponPartsState.Init();
   
        weaponPartsDetail.SetCurrentTableIndex((int)DataManager.Instance.GetAccountData.mainWeaponParts.Value);

        onHandler = weaponPartsState.SetIndex;
        onHandler += weaponPartsDetail.SetCurrentIndex;

        int currentIndex = 0;

        int cnt = 0;
        // cnt counts only parts on sale and sizes the indicator. input.Count, by contrast, covers
        // every row of st_weapon_parts.
        for(int i = 0; i < DataManager.Instance.dataTable.st_weapon_parts.Count; ++i)
        {
            if (DataManager.Instance.dataTable.st_weapon_parts[i].Sale)
                cnt++;

            if(DataManager.Instance.dataTable.st_weapon_parts[i].Index == (int)DataManager.Instance.GetAccountData.mainWeaponParts.Value)
            {
                currentIndex = i;
            }
        }

        input.CurrentIndex = currentIndex;
        input.Count = DataManager.Instance.dataTable.st_weapon_parts.Count;

        input.DescriptionButtonShow(false);
        SetIndigator(cnt);

        description.gameObject.SetActive(false);

        List<int> indexs = DataManager.Instance.dataTable.st_constant_value[0].PartsPresent;
        weaponPartsDetail.packageGoods.SetPackage(0, 0, indexs, QuickPackage);
    }
    #endregion

    /// <summary>
    /// pilotIndexList is built first, because the initial render and every later swipe convert the
    /// input position through it. UpgradeBeginnerPresent and UpgradeStrongPresent feed the package
    /// offers in place of an index list.
    /// </summary>
    private void Upgrade()
    {
        titleText.text = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_000001");

        mytitleText.SetSprite("jueseqianghua");

        GameObject obj = PopupManager.Instance.OpenPopup("Upgrade", 0, null, null);
        if (upgradePopup == null)
        {
            upgradePopup = obj.GetComponent<UpgradePopup>();
        }

        stateMgr.gameObject.SetActive(true);

        CharIndexCreate();

        upgradePopup.DelegateDescription(input.DescriptionRender);

        onHandler =  upgradePopup.Render;
        onHandler += stateMgr.Render;

        upgradePopup.Render(pilotIndexList[input.CurrentIndex]);

        description.gameObject.SetActive(true);

        int beginner = DataManager.Instance.dataTable.st_constant_value[0].UpgradeBeginnerPresent;
        int strong   = DataManager.Instance.dataTable.st_constant_value[0].UpgradeStrongPresent;

        upgradePopup.packageGoods.SetPackage(beginner, strong, null, QuickPackage);

    }

    /// <summary>
    /// Called by StoreCoverInput after the index is wrapped. In parts mode the handlers get the raw
    /// index, then the input adopts weaponPartsDetail.currentIndex as the final position. In
    /// upgrade mode the position maps through pilotIndexList, so position 1 in [2, 0] renders row
    /// 0. In character modes the pilot slider moves in the swipe direction before the handlers run.
    /// </summary>
    public void Render(int index, bool left)
    {
        if (PopupType == POPUPTYPE.PARTS)
        {
            if (onHandler != null)
            {
                onHandler(index);
            }

            input.CurrentIndex = weaponPartsDetail.currentIndex;
        }
        else if(PopupType == POPUPTYPE.UPGRADE)
        {
            if (pilotIndexList != null)
            {
                if (onHandler != null)
                {
                    onHandler(pilotIndexList[index]);
                }
            }
        }
        else
        {
            if (left)
            {
                MainMenuScene.Instance.pilotManager.PilotSlideMove(UITouchSlide.Direction.LEFT);
            }
            else
            {
                MainMenuScene.Instance.pilotManager.PilotSlideMove(UITouchSlide.Direction.RIGHT);
            }
            
            if (onHandler != null)
            {
                onHandler(index);
            }
        }
    }

    /// <summary>
    /// Character modes drop pilotIndexList. The base cancel runs before onHandler is cleared and
    /// before the child popups are cancelled. Parts mode re-renders the main menu character. The
    /// indicator is then rebuilt in CHARACTER mode at the main character's row. If no row matches,
    /// the raw Index value is used as the position.
    /// </summary>
    public override void OnCancel()
    {
        if (PopupType == POPUPTYPE.CHARACTER || PopupType == POPUPTYPE.MAINCHARACTER || PopupType == POPUPTYPE.SUBCHARACTER)
        {
            if (pilotIndexList != null)
            {
                pilotIndexList.Clear();
                pilotIndexList = null;
            }
        }

        base.OnCancel();
        onHandler = null;

        if (PopupType == POPUPTYPE.CHARACTER || PopupType == POPUPTYPE.MAINCHARACTER || PopupType == POPUPTYPE.SUBCHARACTER)
        {
            if (characterInfoPopup != null)
                characterInfoPopup.OnCancel();
        }
        else if (PopupType == POPUPTYPE.UPGRADE)
        {
            upgradePopup.OnCancel();
        }

        if (PopupType == POPUPTYPE.PARTS)
        {
            MainMenuScene.Instance.characterInfoMgr.ShowmyTagEffect = false;
            MainMenuScene.Instance.CharacterRender();
        }

        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;
        int count = dataTable.st_character.Count;

        int index = (int)dataManager.GetAccountData.mainCharacterIndex.Value;

        for (int i = 0; i < count; ++i)
        {
            if (index == dataTable.st_character[i].Index)
            {
                index = i;
                break;
            }
        }

        MainMenuScene mainMenu = MainMenuScene.Instance;

        mainMenu.indigator.RemoveIndigator();
        mainMenu.indigator.Render(index, count, UnitIndigator.INDI.CHARACTER);
    }

    /// <summary>
    /// In upgrade mode this is a position in pilotIndexList, not a table row.
    /// </summary>
    public int GetCurrentIndex()
    {
        int index = input.GetCurrentIndex();

        return index;
    }

    /// <summary>
    /// Opens the package store in SOLO state, forwarding the index and list it was given.
    /// </summary>
    void QuickPackage(int index, List<int> indexList)
    {
        Debug.Log("弹出礼包44");
        PopupManager.Instance.OpenPopup("PackageStore", 0, null, null, global::PackageStorePopup.PACKAGE_STATE.SOLO, index, indexList);
    }

    /// <summary>
    /// Refreshes the package goods of the view the current mode uses. UPGRADE, NONE and STORE
    /// refresh nothing here.
    /// </summary>
    public void PresentUpdate()
    {
        switch (PopupType)
        {
            case POPUPTYPE.CHARACTER:
            case POPUPTYPE.MAINCHARACTER:
            case POPUPTYPE.SUBCHARACTER:
                characterInfoPopup.infoManager.packageGoods.PresentUpdate();
                break;
            case POPUPTYPE.PARTS:
                weaponPartsDetail.packageGoods.PresentUpdate();
                break;
        }
    }

}
