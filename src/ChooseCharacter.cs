/*
 * A popup for choosing characters lets the player swipe through six character previews and switch
 * between a main slot and a sub slot. Awake wires scene objects into CharacterEquipButton, whose
 * ShowMain flag decides which slot's buttons, highlight planes and upgrade panel each refresh
 * updates. OnEnable finds the equipped main character's table row, then ShowInfo previews the
 * equipped characters. Update polls the swipe direction every frame, and SetPreView rebuilds the
 * preview and saves the chosen position. Account character indices are stored 1-based with 0
 * meaning none equipped, while preview positions are 0-based.
 */
using UnityEngine;

public class ChooseCharacter : BasePopup
{

	/// <summary>
	/// Found by name in Awake and initialised with tableIndex from both OnEnable and Start.
	/// </summary>
	private CharacterInfoManager mCharacterInfoManager;
    /// <summary>
    /// Shares the ShowMain flag with this class and receives the slot buttons and notices in Awake.
    /// </summary>
    public CharacterEquipButton mCharacterEquipButton;
    public System.Action OnMainSelectBtn;
    UnitManager unitManager;
    UnitControlManager unitControlManager;
	
    // character data table index
    int tableIndex = 0;
	
    public GameObject parent;
    public UITouchSlide mUITouchSlide;
    public System.Action onEquipMainAction;
    public GameObject mainBtn;
    public GameObject subBtn;
    public GameObject MainNotice;
    public GameObject SubNotice;
    public GameObject MainVisible_Black;
    public GameObject SubVisible_Black;
    /// <summary>
    /// One highlight per carousel position for the main slot; only the entry at the shown position
    /// is left active.
    /// </summary>
    public GameObject[] CurrentPlane;
    /// <summary>
    /// Same as CurrentPlane, but for the sub slot.
    /// </summary>
    public GameObject[] CurrentPlane2;
    /// <summary>
    /// Element 0 serves the main slot and element 1 the sub slot.
    /// </summary>
    public myUpgradeSlotMgr[] myUpgradeSlotMgr;
    public PropertyButton PropertyButton;

    /// <summary>
    /// Handed on to PropertyButton in Awake.
    /// </summary>
    public GameObject[] HavePrice;
    public GameObject myTagEffect;

    /// <summary>
    /// Last position previewed in each slot, restored by MainButton2 and SubButton2 when the player
    /// switches slots.
    /// </summary>
    private int BtnShowID_Sub = 0;
    private int BtnShowID_Main = 0;
    /// <summary>
    /// Carousel position from 0 to 5, also used to pick the highlight plane; the inspector default
    /// is overwritten with tableIndex in OnEnable.
    /// </summary>
    public int ShowCharacterNumber = 5;
    /// <summary>
    /// Last previewed position, used by Close when neither slot has a character equipped.
    /// </summary>
    private int ShowNewID = 0;
    /// <summary>
    /// Set in Awake, so the most recently awoken instance wins; the tutorial step
    /// HideUITouchSlideBox reaches the popup through it.
    /// </summary>
    public static ChooseCharacter Instance
    {
        get;
        private set;
    }


    void Awake()
    {
        Instance = this;
        // GameObject.Find only returns active objects, so both named objects must be active in the
        // scene when this popup wakes.
        mCharacterInfoManager = GameObject.Find("CharacterInfoManager").GetComponent<CharacterInfoManager>();
        mCharacterEquipButton = GameObject.Find("CharacterEquipButton").GetComponent<CharacterEquipButton>();
        // PropertyButton is read from the equip button's parent, so the equip button must sit
        // directly under the object that carries it.
        this.PropertyButton = mCharacterEquipButton.gameObject.transform.parent.gameObject.GetComponent<PropertyButton>();
        this.PropertyButton.HavePrice = HavePrice;
        mCharacterEquipButton.ChooseCharacter = this.gameObject.GetComponent<ChooseCharacter>();

        // The managers are only taken from MainMenuScene when it exists; SetPreView uses
        // unitControlManager, so it depends on this assignment.
        if (MainMenuScene.Instance != null)
        {
            if (unitManager == null)
            {
                unitManager = MainMenuScene.Instance.unitManager;
            }
            if (unitControlManager == null)
            {
                unitControlManager = MainMenuScene.Instance.unitControlManager;
            }
        }

        // transform.Find takes a path relative to this object, so UITouchSlide must be a direct
        // child.
        mUITouchSlide = transform.Find("UITouchSlide").GetComponent<UITouchSlide>();
        // MyCamera.mycamera is filled in MyCamera1.Start, and the slider keeps whatever value it
        // holds at this moment.
        mUITouchSlide.uiCamera = MyCamera.mycamera;
        mCharacterEquipButton.mainBtn = mainBtn;
        mCharacterEquipButton.subBtn = subBtn;
        mCharacterEquipButton.mainNotice2 = MainNotice;
        mCharacterEquipButton.msubNotice2 = SubNotice;
        mCharacterEquipButton.mMainVisible_Black = MainVisible_Black;
        mCharacterEquipButton.mSubVisible_Black = SubVisible_Black;
        // Clicks on both slot buttons are sent as messages to the equip button's object instead of
        // their own.
        mainBtn.GetComponent<tk2dUIItem>().sendMessageTarget = mCharacterEquipButton.gameObject;
        subBtn.GetComponent<tk2dUIItem>().sendMessageTarget = mCharacterEquipButton.gameObject;
    }

    public override void OnEnable()
    {      
        base.OnEnable();       

        // current character slot check         
        Show();

        // A stored sub index of 3 gives BtnShowID_Sub 2; when it is 0, the previous value is kept.
        if (DataManager.Instance.GetAccountData.subCharacterIndex.Value != 0)
        {
            BtnShowID_Sub = (int)DataManager.Instance.GetAccountData.subCharacterIndex.Value - 1;
        }
        // The carousel starts at the row that Show found for the equipped main character, or at
        // tableIndex's earlier value if no row matched.
        ShowCharacterNumber = tableIndex;
        mCharacterInfoManager.Init(tableIndex);
        

        // ShowInfo calls SetPreView, which sets the pilot, ShowNewID and the saved index.
        ShowInfo();
    }

    // Use this for initialization
    void Start()
    {
        // On the first activation OnEnable runs before Start, so Init is called twice with the
        // same tableIndex.
        mCharacterInfoManager.Init(tableIndex);


    }

    // Update is called once per frame
    void Update()
    {   
        // Runs every frame; a swipe is acted on in each frame in which SlideDirection reports LEFT
        // or RIGHT.
        ShowSliding();
    }
	
    public void ShowSliding()
    {
        // LEFT steps forward and wraps from 5 to 0; RIGHT steps back and wraps from 0 to 5. For
        // example, at 2 a LEFT swipe gives 3. The six positions are fixed and do not follow
        // st_character.Count.
        if(mUITouchSlide.SlideDirection == UITouchSlide.Direction.LEFT)
        {
            if (ShowCharacterNumber == 5)
            {
                ShowCharacterNumber = 0;
                SetPreView(0);
            }
            else
            {
                ShowCharacterNumber++;
                SetPreView(ShowCharacterNumber);
            }
        }
        else if(mUITouchSlide.SlideDirection == UITouchSlide.Direction.RIGHT)
        {
            if (ShowCharacterNumber == 0)
            {
                ShowCharacterNumber = 5;
                SetPreView(ShowCharacterNumber);
            }
            else
            {
                ShowCharacterNumber--;
                SetPreView(ShowCharacterNumber);
            }
        }
    }


    public void Close()
    {
        // A stored value of 0 means no main character is equipped.
        int Type = (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value;//0脱下的时候调用到这里
        int ssss1 = (int)DataManager.Instance.GetAccountData.subCharacterIndex.Value;
       

        // With both slots empty, the last previewed character stays. With a main equipped, the
        // pilot is its 0-based position, so a stored 4 gives 3. With only a sub equipped, it falls
        // back to 0.
        if (Type == 0 && ssss1 == 0)
        {
            MainMenuScene.Instance.pilotManager.CurrentPilot = ShowNewID;            
        }
        else if (DataManager.Instance.GetAccountData.mainCharacterIndex.Value != 0)
        {
            MainMenuScene.Instance.pilotManager.CurrentPilot = Type - 1;
        }
        else
        {
            MainMenuScene.Instance.pilotManager.CurrentPilot = 0;
        }

        // The lobby character is re-rendered with the chosen pilot before BasePopup.OnCancel runs.
        MainMenuScene.Instance.CharacterRender();
        OnCancel();

    }

    /// <summary>
    /// Scans every row and keeps the last one whose Index equals the stored main index; without a
    /// match, tableIndex keeps its previous value.
    /// </summary>
    public void Show()
    {
        DataTable dataTable = DataManager.Instance.dataTable;
        for (int i = 0; i < dataTable.st_character.Count; i++)
        {
            if (dataTable.st_character[i].Index != (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value)
            {
                continue;
            }
            tableIndex = i;
        }

     
        if (tableIndex < 0)
        {
            return;
        }

        
    }

    /// <summary>
    /// index is a 0-based st_character row and must be below the row count; since ShowSliding
    /// reaches 5, the table needs at least six rows.
    /// </summary>
    public void SetPreView(int index)
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Slide", eSoundType.FX);
        #region 滑动显示左右箭头的动画
        // Turning the effect off and on again restarts it, so the arrow animation replays on every
        // slide.
        myTagEffect.SetActive(false);
        myTagEffect.SetActive(true);
        #endregion
        MainMenuScene.Instance.pilotManager.CurrentPilot = index;
        DataTable dataTable = DataManager.Instance.dataTable;
        
        int MaxNum = dataTable.st_character.Count;
        // After each SetPreViewCharacter call, the loop sets up whatever PreViewCharacter then
        // refers to: reparented, scaled, placed 200 units down and hidden.
        for (int i = 0; i < MaxNum; i ++ )
        {
            unitControlManager.SetPreViewCharacter(dataTable.st_character[i].Index);
            unitControlManager.PreViewCharacter.transform.parent = parent.transform.parent;
            unitControlManager.PreViewCharacter.transform.position = parent.transform.position;
            unitControlManager.PreViewCharacter.transform.localScale = new Vector3(1.3f, 1.3f, 0.8f);
            unitControlManager.PreViewCharacter.transform.localPosition = new Vector3(0, -200, 0);
            unitControlManager.PreViewCharacter.gameObject.SetActive(false);
            unitControlManager.PreViewCharacter.ShowFXStarWing(true);
            unitControlManager.PreViewCharacter.SubWeaponSetAttact(true);
            unitControlManager.PreViewCharacter.transform.FindChild("effectSlot").gameObject.SetActive(false);
            // Projectiles are drawn at the parent's z plus 256.
            unitControlManager.PreViewCharacter.MainWeapon.SetProjectileDepth(parent.transform.localPosition.z + 256f);
            
            
        }
        // Only the selected row becomes the final preview, and only its sub weapons get the
        // projectile depth.
        int PreviewCharacterIndex = dataTable.st_character[index].Index;
        unitControlManager.SetPreViewCharacter(PreviewCharacterIndex);
        for (int i = 0; i < unitControlManager.PreViewCharacter.SubWeapon.Length; i++)
        {
            unitControlManager.PreViewCharacter.SubWeapon[i].SetProjectileDepth(parent.transform.localPosition.z + 256f);
        }
        // The highlight loop below uses ShowCharacterNumber, not index, so callers that pass a
        // different index (MainButton2, SubButton2, ShowMainCurrentInfo and ShowSubCurrentInfo)
        // set the planes again afterwards.
        if (mCharacterEquipButton.ShowMain)
        {
            mainBtn.SetActive(true);
            subBtn.SetActive(false);
            MainVisible_Black.SetActive(false);
            SubVisible_Black.SetActive(true); 
            myUpgradeSlotMgr[0].ShowFPP(index);
            BtnShowID_Main = index;
            for (int i = 0; i < CurrentPlane.Length; i++)
            {
                if (i == ShowCharacterNumber)
                {
                    CurrentPlane[i].SetActive(true);
                }
                else
                {
                    CurrentPlane[i].SetActive(false);
                }
            }
        }
        else
        {
            mainBtn.SetActive(false);
            subBtn.SetActive(true);
            MainVisible_Black.SetActive(true);
            SubVisible_Black.SetActive(false);
            myUpgradeSlotMgr[1].ShowFPP(index);
            Debug.Log("ShowCharacterNumber.." + ShowCharacterNumber);
            for (int i = 0; i < CurrentPlane2.Length; i++)
            {
                if (i == ShowCharacterNumber)
                {
                    CurrentPlane2[i].SetActive(true);
                }
                else
                {
                    CurrentPlane2[i].SetActive(false);
                }
            }
            BtnShowID_Sub = index;
        }
        // Refreshes the property panel for the previewed position.
        this.PropertyButton.Render(index);

        ShowNewID = index;

        //更新本次选择角色的id
        AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;
        // Stored 1-based, so previewing position 2 saves 3.
        accountData.SaveMyIndex(index + 1);

    }



    /// <summary>
    /// Main runs first; the sub step calls SetPreView only when the sub slot is in view, so its
    /// preview then replaces the main one.
    /// </summary>
    void ShowInfo()
    {
        ShowMainCurrentInfo();
        ShowSubCurrentInfo();
    }
    //装备之前是谁的角色，武器在这里做出调用
    public void ShowMainCurrentInfo()
    {
        int oldCharacterTableIndex = -1;
        DataTable dataTable = DataManager.Instance.dataTable;
        for (int i = 0; i < dataTable.st_character.Count; i++)
        {
            if (dataTable.st_character[i].Index != (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value)
            {
                continue;
            }
            oldCharacterTableIndex = i;
        }

        if (oldCharacterTableIndex < 0)
        {
            oldCharacterTableIndex = 0;
        }
        int oldCharacterIndex = dataTable.st_character[oldCharacterTableIndex].Index;
        DataManager myInstance = DataManager.Instance;
        int index = 0;
        // An equipped main is previewed and highlighted at its 0-based position, so a stored 2
        // gives position 1; the notice shows it as equipped. Otherwise position 0 is shown and the
        // notice is hidden.
        if (myInstance.GetAccountData.mainCharacterIndex.Value != 0)
        {
            index = (int)myInstance.GetAccountData.mainCharacterIndex.Value - 1;
            SetPreView(index);
            for (int i = 0; i < CurrentPlane.Length; i++)
            {
                if (i == index)
                {
                    // index comes from the stored account value and must be within CurrentPlane's
                    // length.
                    CurrentPlane[index].SetActive(true);
                }
                else
                {
                    CurrentPlane[i].SetActive(false);
                }
            }
            myUpgradeSlotMgr[0].ShowFPP(index);
            MainNotice.SetActive(true);
        }
        else
        {
            SetPreView(0);
            for (int i = 0; i < CurrentPlane.Length; i++)
            {
                if (i == 0)
                {
                    CurrentPlane[0].SetActive(true);
                }
                else
                {
                    CurrentPlane[i].SetActive(false);
                }
            }
            myUpgradeSlotMgr[0].ShowFPP(0);
            MainNotice.SetActive(false);
        }


    }

    //副武器显示装备到每个角色上
    public void ShowSubCurrentInfo()
    {
        int oldCharacterTableIndex = -1;
        DataTable dataTable = DataManager.Instance.dataTable;
        for (int i = 0; i < dataTable.st_character.Count; i++)
        {
            if (dataTable.st_character[i].Index != (int)DataManager.Instance.GetAccountData.subCharacterIndex.Value)
            {
                continue;
            }
            oldCharacterTableIndex = i;
        }

        if (oldCharacterTableIndex < 0)
        {
            oldCharacterTableIndex = 0;
        }
        int oldCharacterIndex = dataTable.st_character[oldCharacterTableIndex].Index;
        DataManager myInstance = DataManager.Instance;
        int index = 0;
        // The sub slot's planes, upgrade panel and notice are always refreshed, but the preview
        // only changes while the sub slot is in view.
        if (myInstance.GetAccountData.subCharacterIndex.Value != 0)
        {
            index = (int)myInstance.GetAccountData.subCharacterIndex.Value - 1;
            if (!mCharacterEquipButton.ShowMain)
            {
                SetPreView(index);
            }
            for (int i = 0; i < CurrentPlane2.Length; i++)
            {
                if (i == index)
                {
                    CurrentPlane2[index].SetActive(true);
                }
                else
                {
                    CurrentPlane2[i].SetActive(false);
                }
            }
            myUpgradeSlotMgr[1].ShowFPP(index);
            SubNotice.SetActive(true);
        }
        else
        {
            for (int i = 0; i < CurrentPlane2.Length; i++)
            {
                if (i == 0)
                {
                    CurrentPlane2[0].SetActive(true);
                }
                else
                {
                    CurrentPlane2[i].SetActive(false);
                }
            }
            myUpgradeSlotMgr[1].ShowFPP(0);
            SubNotice.SetActive(false);
            if (!mCharacterEquipButton.ShowMain)
            {
                SetPreView(0);
            }
            
        }
        
    }

    /// <summary>
    /// Switches to the main slot and restores its last position. SetPreView runs before
    /// ShowCharacterNumber changes, so the loop below sets the highlight again.
    /// </summary>
    public void MainButton2()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        mCharacterEquipButton.ShowMain = true;
        MainVisible_Black.SetActive(false);
        SubVisible_Black.SetActive(true);
        mainBtn.SetActive(true);
        subBtn.SetActive(false);
        SetPreView(BtnShowID_Main);
        ShowCharacterNumber = BtnShowID_Main;
        for (int i = 0; i < CurrentPlane.Length; i++)
        {
            if (i == BtnShowID_Main)
            {
                CurrentPlane[i].SetActive(true);
            }
            else
            {
                CurrentPlane[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Mirror of MainButton2 for the sub slot, using BtnShowID_Sub and CurrentPlane2.
    /// </summary>
    public void SubButton2()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        mCharacterEquipButton.ShowMain = false;
        MainVisible_Black.SetActive(true);
        SubVisible_Black.SetActive(false);
        mainBtn.SetActive(false);
        subBtn.SetActive(true);
        SetPreView(BtnShowID_Sub);
        MainMenuScene.Instance.pilotManager.CurrentPilot = BtnShowID_Sub;
        ShowCharacterNumber = BtnShowID_Sub;
        for (int i = 0; i < CurrentPlane2.Length; i++)
        {
            if (i == BtnShowID_Sub)
            {
                CurrentPlane2[i].SetActive(true);
            }
            else
            {
                CurrentPlane2[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the popup registered as PropertyShop.
    /// </summary>
    public void OnAccountJewel()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
        //在选择键里面添加充值界面的打开和关闭
        GameObject popup = PopupManager.Instance.OpenPopup("PropertyShop");
        PropertyStorePopup storePopup = popup.GetComponent<PropertyStorePopup>();

        Debug.Log("这李666");

    }


    /// <summary>
    /// Disables the BoxCollider on the slider's object; the tutorial step HideUITouchSlideBox calls
    /// this.
    /// </summary>
    public void HideUITouchSlideBox()
    {
        if (mUITouchSlide != null)
        {
            mUITouchSlide.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
