/*
 * Runs the lobby's upper view and its switch to and from the stage map, using the shared main-menu
 * step in GlobalData. From INLOBBY, OnAnimStart creates stages and fires Start on this view's and
 * the lower view's animators. From INSTAGE, it fires Back and restores the main button later. Each
 * transition sets the step to NONE, so OnAnimStart does nothing until OnStart (after GoLobbyTime
 * seconds) or OnBack sets a step again. OnSpriteShowControl toggles lobby widgets, and OnStart
 * shows them again.
 */
using UnityEngine;
using System.Collections;

public class UpperViewManager : MonoBehaviour
{
    public Account account;                     
	public PropertyStore property;              //通过商店买钻石或者高级硬币显示
	/// <summary>
	/// Seconds StartOn waits before marking the lobby as entered; set by CallOnAnimStart.
	/// </summary>
	public float GoLobbyTime												//時間を格納する
	{
		get; // getter
		set; // setter
	}
	
	public BackGroundSpriteMove backGroundMove; 
	public GameObject inputBox;
	
	public LineEffect lineEffect;

	public CharacterEquipButton equipBtn;
    public PackageStoreButton packageStoreBtn;

	public GameObject everyDayBtn;     										//每日充值图标                                    //에브리 데이충전 아이콘
	public GameObject indigator;											//叹号图标                                                //느낌표 아이콘

	public GameObject mBigFrame;
	public GameObject mMainBtn;
	public GameObject mChooseBtn;
	public GameObject mSprite;

    public GameObject myPilotManager;
    
    /// <summary>
    /// Flipped on every OnSpriteShowControl call; true while that method has the lobby widgets
    /// hidden.
    /// </summary>
    private bool SpriteShow = false;
	
	private Animator animSet;

	public myPropertyStore myPropertyStore;

	/// <summary>
	/// Caches this object's Animator, which OnAnimStart triggers.
	/// </summary>
	void Awake()
	{
		if( animSet == null )
			animSet = gameObject.GetComponent<Animator>();
	}

	 /// <summary>
	 /// Fills the account and both currency displays, and gives the equip button two select
	 /// callbacks that forward to the lower view.
	 /// </summary>
	 public void Init()
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = DataManager.Instance.dataTable;
        AccountData.AccountDataInfo myAccountData = dataManager.GetAccountData;
        MainMenuScene mainMenuScene = MainMenuScene.Instance;


        account.Init();
		property.SetJewelCoinText();		//storeのjewel、coinセット  　下半分

		this.myPropertyStore.SetRatText();

        equipBtn.Init(null,
                        new System.Action(this.OnMainCharacterSelectBtn),
                        new System.Action(this.OnSubCharacterSelectBtn));
    }

	/// <summary>
	/// Refreshes the same two currency displays that Init fills.
	/// </summary>
	public void RefrashJewelCoinTextByWeaponPartsStore()
	{
		property.SetJewelCoinText();
		this.myPropertyStore.SetRatText();
	}

    public void OpenPropertyStoreJewel()
    {
            property.OnAccountJewel();
        Debug.Log("缺乏钻石22。。");
    }
	public void CallOnAnimStart(float lobbyTime)												//表ボタン クリック
	{
		GoLobbyTime = lobbyTime;											//時間の格納
		OnAnimStart ();
	}

	public void OnMainCharacterSelectBtn()										//lowerView主要角色选择按钮0-1                  lowerView
    {
        MainMenuScene.Instance.lowerViewManager.MainCharacterSelectBtn();
    }

    public void OnSubCharacterSelectBtn()										//lowerView副角色选择按钮0-2                  lowerView
    {
        MainMenuScene.Instance.lowerViewManager.SubCharacterSelectBtn();
    }

    
	public void OnAnimStart()
	{
		DataManager dataManager = DataManager.Instance;
		MainMenuScene mainMenuScene = MainMenuScene.Instance;
		
		if(dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INLOBBY)
		{
			// Without a main character the stage map is not entered: a two-key Default popup opens
			// and the step stays INLOBBY.
			if(dataManager.GetAccountData.mainCharacterIndex.Value == 0) // 0 = isn,t Main TYPE
			{
				PopupManager.Instance.OpenPopup ("Default", 2, null, null, 
				                                 "ST_STGAE_VIEW_000001",
												 "ST_STGAE_VIEW_000002");
			}
			else
			{
				mBigFrame.SetActive (false);
				mainMenuScene.lobbySound.PlayOneShotAudio("UI_StageMapIn", eSoundType.FX);
				mainMenuScene.stageStepManager.StageCreate ();
				// Setting NONE makes repeated calls do nothing until another method sets the step.
				dataManager.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.NONE;
				
				animSet.SetTrigger ("Start");	//animatorのパラメータ
				mainMenuScene.lowerViewManager.AnimSet.SetTrigger("Start");
				mMainBtn.SetActive(false);
				mChooseBtn.SetActive(true);
			}
		}

		else if(dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
		{
			mainMenuScene.lobbySound.PlayOneShotAudio("UI_StageMapOut", eSoundType.FX);
			dataManager.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.NONE;

			animSet.SetTrigger("Back");
			mainMenuScene.lowerViewManager.AnimSet.SetTrigger("Back");
			mBigFrame.SetActive (true);

			// After 1.5 s, swaps the main and choose buttons back to undo the swap made when
			// leaving the lobby.
			StartCoroutine(ShowOrHide());
		}
	}

	IEnumerator ShowOrHide1()
	{
		yield return new WaitForSeconds(0.9f);
		mSprite.SetActive(false);
	}
	
	IEnumerator ShowOrHide()
	{
		yield return new WaitForSeconds(1.5f);
		mMainBtn.SetActive(true);
		mChooseBtn.SetActive(false);
	}						
	/// <summary>
	/// Shows the lobby widgets again at once, while StartOn sets INLOBBY only after GoLobbyTime
	/// seconds, so clicks stay ignored until then.
	/// </summary>
	void OnStart()
	{
		StartCoroutine(StartOn());
        myPilotManager.SetActive(true);
        MainMenuScene.Instance.pilotManager.gameObject.SetActive(true);
        everyDayBtn.SetActive(true);
        indigator.SetActive(true);
        equipBtn.gameObject.SetActive(true);
        MainMenuScene.Instance.lowerViewManager.Show_Once(true);
	}	
		
	private IEnumerator StartOn()
	{
		yield return new WaitForSeconds(GoLobbyTime);
		DataManager.Instance.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.INLOBBY;
	}
		
    void OnBack()
    {
		DataManager.Instance.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.INSTAGE;
		MainMenuScene.Instance.stageStepManager.SpriteShowControl(true);				
    }
	
    /// <summary>
    /// Showing hides the lobby widgets and pilot views. Hiding only turns off stage sprites and
    /// resets pilot sprites, and leaves the widgets to OnStart. inputBox, background and the lower
    /// view follow the new state either way.
    /// </summary>
    void OnSpriteShowControl()
    {
        MainMenuScene mainMenuScene = MainMenuScene.Instance;

        SpriteShow = !SpriteShow;
        if(SpriteShow)
        {
            everyDayBtn.SetActive(false);
            indigator.SetActive(false);

            myPilotManager.SetActive(false);
            mainMenuScene.pilotManager.gameObject.SetActive(false);
            equipBtn.gameObject.SetActive(false);
            mainMenuScene.lowerViewManager.Show_Once(false);
        }
        else
        {
            mainMenuScene.stageStepManager.SpriteShowControl(false);
            mainMenuScene.pilotManager.PilotSpriteInit();
        }

        inputBox.SetActive(!SpriteShow);
        backGroundMove.Refresh(SpriteShow);				//背景移動	
        mainMenuScene.lowerViewManager.Show_Every(SpriteShow);
    }

	public void EquipButton(int index)
	{
        equipBtn.Render(index);
	}

    public void PilotSlideMove()
    {
        equipBtn.equipAnim.gameObject.SetActive(false);
    }

}
