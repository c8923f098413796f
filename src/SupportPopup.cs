/*
 * Runs the settings popup: it fills its labels from the string table, mirrors the account's FX and
 * BGM flags on two slide switches, and picks a GameSound source that depends on the current scene
 * type. The About and Counsel buttons hide the main panel and toggle a sub panel that holds their
 * text. The two sound buttons flip the stored flag, start or stop that sound, update the switch
 * and save. The shared gameSound must be set by Init before PlayOneShot runs; BarMove looks it up
 * again by object name if it is still null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SupportPopup : BasePopup
{  
    public tk2dTextMesh title;
    public tk2dTextMesh sound1;
    public tk2dTextMesh sound2;
    public tk2dTextMesh about;
    public tk2dTextMesh countsel;
    public tk2dTextMesh ok;
    public tk2dTextMesh subOk;
    public tk2dTextMesh subText;
    public GameObject mainPopup;
    public GameObject subPopup;
    public GameObject okBtn;
    public tk2dTextMesh subPopupText;
    /// <summary>
    /// Indexed by sound channel: entry 0 drives the FX switch and entry 1 the BGM switch, so the
    /// list needs at least two entries.
    /// </summary>
    public List<SlideState> slideStateList;
    public GameObject guanyu;
    public GameObject Help;
    /// <summary>
    /// Source of button clicks and sound on/off calls. Init chooses it by scene type, and BarMove
    /// finds it again by name if it is still null.
    /// </summary>
    private GameSound gameSound;
    
    private DataManager dataManagerInstance;
    public GameObject xuancai;
    
    [System.Serializable]
    public class SlideState
    {
        public GameObject on;
        public GameObject off;
    }
    
    public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
    {
        base.Init (onOkHandler, onCloseHandler, arg);
        
        dataManagerInstance = DataManager.Instance;
        
        title.text = dataManagerInstance.GetString(eStringTable.ST_SETTING_0000001);
        sound1.text = dataManagerInstance.GetString(eStringTable.ST_SETTING_0000002);
        sound2.text = dataManagerInstance.GetString(eStringTable.ST_SETTING_0000003);
        countsel.text = dataManagerInstance.GetString(eStringTable.ST_SETTING_0000005);
        about.text = dataManagerInstance.GetString(eStringTable.ST_SETTING_0000006);
        ok.text = dataManagerInstance.GetString(eStringTable.ST_PURCHASE_JEWEL_000003);
        subOk.text = ok.text;
        
        Debug.Log("FXSound_On..."+dataManagerInstance.GetGlobalGameData.FXSound_On);
        Debug.Log("BGMSound_On...."+dataManagerInstance.GetGlobalGameData.BGMSound_On);
            
        // The switches show the account flags, not the global data values logged above.
        OnOff(0,dataManagerInstance.GetAccountData.mFXSound_On);
        OnOff(1,dataManagerInstance.GetAccountData.mBGMSound_On);
        
            
    
        // Only the main UI scene shows the OK button; game and tutorial scenes hide it. If the
        // scene's singleton is missing, the sound component is found by object name and the button
        // is left as it was. Any other scene type leaves gameSound unset.
        if(DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
        {
            if(MainMenuScene.Instance!=null)
            {
                gameSound = MainMenuScene.Instance.lobbySound;
                okBtn.SetActive(true);
                
            }
            else
            {
                gameSound = GameObject.Find("GameSound").GetComponent<GameSound>();
            }
        }
        else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE) {
            if (GameSceneManager.Instance!=null) {
                gameSound = GameSceneManager.Instance.gameSound;
                okBtn.SetActive(false);
            }
            else {
                gameSound = GameObject.Find("GameSound").GetComponent<GameSound>();
            }
        }
        else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE) {
            if (TutorialGameSceneManager.Instance!=null) {
                gameSound = TutorialGameSceneManager.Instance.gameSound;
                okBtn.SetActive(false);
            }
            else {
                gameSound = GameObject.Find("GameSound").GetComponent<GameSound>();
            }
        }
    }
    
    public override void OnOk()
    {
        // The base handler runs before the click sound plays.
        base.OnOk ();
        
        PlayOneShot();
        
    }
     
    public override void OnCancel()
    {
        base.OnCancel ();
    } 

    public override void SetSound()
    {
        base.SetSound ();
    }

    
    /// <summary>
    /// Shows guanyu and hides Help and xuancai, then fills the sub text for the market code. YD and
    /// any unlisted code use the _JS text, and only DX also shows xuancai.
    /// </summary>
    private void OnAbout()
    {
        Help.SetActive(false);
        guanyu.SetActive(true);
        mainPopup.SetActive(false);
        xuancai.SetActive(false);
        
        DataManager.MarketCode marketCode = dataManagerInstance.GetMarketCode();
        
        subText.text = about.text;
        
        switch(marketCode){
            case DataManager.MarketCode.YD : 
                subPopupText.text = dataManagerInstance.GetString(eStringTable.ST_ABOUT_0000001_JS);
                break;
            case DataManager.MarketCode.DX :
                subPopupText.text = dataManagerInstance.GetString(eStringTable.ST_ABOUT_0000001_DX); 
                xuancai.SetActive(true);
                break;
            case DataManager.MarketCode.LT :
                subPopupText.text = dataManagerInstance.GetString(eStringTable.ST_ABOUT_0000001_LT);
                break;
            default :
                subPopupText.text = dataManagerInstance.GetString(eStringTable.ST_ABOUT_0000001_JS);
                break;
        }
        
        OnSubPopupActive();
    }
    
    /// <summary>
    /// Same swap as OnAbout, but it shows Help with the game instruction text.
    /// </summary>
    private void OnCounsel()
    {
        Help.SetActive(true);
        guanyu.SetActive(false);
        mainPopup.SetActive(false);
        xuancai.SetActive(false);
        
        subText.text = countsel.text ;   
        subPopupText.text = dataManagerInstance.GetString(eStringTable.ST_GAMEINSTRUCTION);   
            
        OnSubPopupActive();
    }
    
    /// <summary>
    /// Toggles the sub panel. Callers hide mainPopup first, so if the sub panel is already open the
    /// call closes it and brings mainPopup back. For example, OnAbout while the sub panel shows
    /// ends with mainPopup visible and subPopup hidden.
    /// </summary>
    private void OnSubPopupActive()
    {
        PlayOneShot();
        bool show = (subPopup.activeSelf == false);
            if(show == false){
    
                mainPopup.SetActive(true);
            }
        
            
            subPopup.SetActive(show);
    }
    
    /// <summary>
    /// Each sound button passes the opposite of the stored flag as the new state; index 0 is FX and
    /// 1 is BGM.
    /// </summary>
    private void OnSoundButton_1()
    {
        PlayOneShot();
        bool on = dataManagerInstance.GetAccountData.mFXSound_On == false;
        SoundBtn(0,on);
        
    }
    
    private void OnSoundButton_2()
    {
        PlayOneShot();
        bool on = dataManagerInstance.GetAccountData.mBGMSound_On == false;
        SoundBtn(1,on);
    }    
    
    private void SoundBtn(int index, bool show)
    {        
        BarMove(index, show);
    }
    
    /// <summary>
    /// Applies the new state to the sound component, the account flag and the switch, then saves.
    /// Turning on starts the sound before setting the flag. Turning off clears the flag and updates
    /// the switch before stopping the sound. Any index other than 0 is treated as BGM.
    /// </summary>
    private void BarMove(int index, bool show)
    {    
        
        // Covers scenes where Init assigned no sound component.
        if(gameSound==null){
            gameSound = GameObject.Find("GameSound").GetComponent<GameSound>();
        }
        
        Debug.Log("show,,,,"+show);
        
        if(show == true)
		{
			
            Debug.Log("index,,,,"+index);

			if(index == 0)
			{
                Debug.Log("按钮声音开。。。");
                gameSound.OnSoundByType(eSoundType.FX);
				
				dataManagerInstance.GetAccountData.mFXSound_On = true;
				
                OnOff(index,show);
			}
			else
			{
                Debug.Log("背景声音开。。。");
                gameSound.OnSoundByType(eSoundType.BGM);
				
				dataManagerInstance.GetAccountData.mBGMSound_On = true;
				
                OnOff(index,show);
			}

			
		}
		else
		{
            Debug.Log("index,,,,"+index);
            if(index == 0)
			{
                Debug.Log("按钮声音关。。。");
				dataManagerInstance.GetAccountData.mFXSound_On = false;
				
                OnOff(index,show);
                gameSound.OffSoundByType(eSoundType.FX);
			}
			else
			{
                Debug.Log("背景声音开。。。");
				dataManagerInstance.GetAccountData.mBGMSound_On = false;
				
                OnOff(index,show);
                gameSound.OffSoundByType(eSoundType.BGM);
                
			}
        }
        // OnOff has already saved inside either branch, so each toggle saves twice.
        DataManager.Instance.SaveToPlayerPrefabs();
    }
    
    
    /// <summary>
    /// Saves, then shows the on or off object of the given switch. Init calls this as well, so
    /// opening the popup also saves.
    /// </summary>
    private void OnOff(int index, bool show)
    {
        DataManager.Instance.SaveToPlayerPrefabs();
        slideStateList[index].on.SetActive(show);
        slideStateList[index].off.SetActive(!show);
    }
    
    /// <summary>
    /// Plays the click only in the main UI, game and tutorial scenes. In any other scene it stays
    /// silent, so it never uses a gameSound that Init left unset.
    /// </summary>
    private void PlayOneShot()
    {
        if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE) {
            gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        }
        else if(DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE || dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE) {
            
            gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        }
    }
    
}
