/*
 * Runs the title scene as a single instance. Start checks the build with SDKControl.checkApk and
 * disables the main buttons if the check fails. Otherwise it loads saved data and shows the main
 * pilot. It plays the intro video and animation on first launch, skips them later, and goes
 * straight to the logo when coming back from play. The stage and boss buttons set playerMode, then
 * load the attendance scene or the main menu.
 */
using UnityEngine;
using System.Collections;

public class TitleScene : MonoBehaviour {
	
	public Shader fontShader;
	
	public SoundManager soundManager;
	public GameSound lobbySound;
	public GameSound titleSound;
	
	 public GameObject introObj;
	 public tk2dTextMesh introText;
  	 public Animator animator;
	 public GameObject introTouchBtn;
	 
	 public DataManager dataManager;
	 
	 public tk2dTextMesh bossText;
	 
	 public MediaPlayerCtrl scrMedia;
	 
	 /// <summary>
	 /// Set by the first instance in Awake and cleared in OnDestroy; later copies remove this
	 /// component.
	 /// </summary>
	 public static TitleScene Instance
    {
        get;
        private set;
    }
	
	public GameObject[] ShowCharacter;
	
	public UnityEngine.BoxCollider BossBtn;
	
	public UnityEngine.BoxCollider StageBtn;
	public UnityEngine.BoxCollider StoreBtn;
	public UnityEngine.BoxCollider Counsel;
	
	
	 
	void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void Start() {

        Debugger.Log(SDKControl.checkApk());

        // When the check fails, the boss, stage, store and counsel buttons stop taking input and
        // setup stops here.
        if (!(SDKControl.checkApk())) { 
                Debugger.Log("版本号不对。。。。。");
                BossBtn.enabled = false;
                StageBtn.enabled = false;
			    StoreBtn.enabled = false;
			    Counsel.enabled = false;
            
            return;
        }
		
		GlobalData.GiftConfig giftconfig =  GlobalData.GiftConfig.Instance;
		UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;

		Debug.Log ("这里1");
	
		
		
		Init();
		ShowPlayer();
		soundManager.InstanceInit();
		titleSound.Init();
		
		titleSound.ResumeAll();
		introText.text = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_CINOPSIS");
		introObj.SetActive(true);
		introTouchBtn.SetActive(false);
		// A playerMode other than None means a stage or boss session came before this. The mode is
		// reset and saved, and the animator goes to the logo with the intro off.
		if(DataManager.Instance.GetAccountData.playerMode != AccountData.PlayerMode.None)
		{
			Debug.Log("这里1");
			titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
			
			dataManager.GetAccountData.playerMode = AccountData.PlayerMode.None;

			animator.SetBool("Intro" , false);
			animator.SetBool("Logo" , true);
			DataManager.Instance.SaveToPlayerPrefabs();


		}
		else 
		{
			Debug.Log("这里2");

			// showIntro false means this is the first launch: the flag is saved as true and the
			// intro animation plays. On later launches OnScreenTapAtIntro skips the intro.
			if(DataManager.Instance.GetAccountData.showIntro)
			{
				OnScreenTapAtIntro();
				titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
				Debug.Log("这里3");

			}
			else 
			{
				DataManager.Instance.GetAccountData.showIntro = true;
				Debug.Log("这里4");
				DataManager.Instance.SaveToPlayerPrefabs();
				animator.SetBool("Intro" , true);
			}
			
		}

        if (soundManager.soundPlayerList != null)
        {
            // Sound player 0 is marked as BGM, and its volume is 1 or 0 depending on the saved BGM
            // setting.
            soundManager.soundPlayerList[0].type = eSoundType.BGM;
            Debug.Log("设置。。。");
            
            if (DataManager.Instance.GetAccountData.mBGMSound_On)
            {
                soundManager.soundPlayerList[0].audio.volume = 1.0f;
            }
            else
            {
                soundManager.soundPlayerList[0].audio.volume = 0.0f;
            }
        }
        

	}
	
	/// <summary>
	/// Stops the intro video, plays the action sound, turns off both the intro and logo animator
	/// flags and hides the intro objects.
	/// </summary>
	public void OnScreenTapAtIntro()
	{
		titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
		
		scrMedia.Stop();
		titleSound.PlayOneShotAudio("Main_action", eSoundType.FX);
		animator.SetBool("Intro" , false);
		animator.SetBool("Logo" , false);
		introObj.SetActive(false);
		introTouchBtn.SetActive(false);
		
	}
	
	public void OnScreenTap()
	{
	}
	
	public void OnStageBtn()
	{
		dataManager.GetAccountData.playerMode = AccountData.PlayerMode.StageMode;
		NextScene();
	}
	
	public void OnBossBtn()
	{
		DataManager dataMgr = DataManager.Instance;
		int tutotalComplete = (int)dataMgr.GetAccountData.tutorialComplete.Value;
		// Boss mode opens only when tutorialComplete is at least 8. Below that, bossText shows for
		// 2 seconds.
		if(tutotalComplete < 8)
		{
			bossText.gameObject.SetActive(true);
			StartCoroutine( BossTextSplash() );
		}
		else 
		{
			dataMgr.GetAccountData.playerMode = AccountData.PlayerMode.BossMode;
			NextScene();
		}
		
	}
	
	IEnumerator BossTextSplash()
	{
		yield return new WaitForSeconds( 2.0f );
		bossText.gameObject.SetActive(false);
	}
	
	public void OnStoreBtn()
	{
		GameObject go = PopupManager.Instance.OpenPopup("myPackageStore");
        myPackageStorePopup mTempPopup = go.GetComponent<myPackageStorePopup>();
	}
	
	void NextScene()
	{
		// Unused assets are unloaded and garbage is collected before the loading screen and scene
		// change.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		CameraManager.Instance.ShowLoading(true, true);

		if (!DataManager.Instance.GetAccountData.finishTutorialGame)
			Application.LoadLevel("TutorialGameScene");
		else
		// When DateTimeCheck is true, the attendance scene loads before the main menu.
		if (DataManager.Instance.GetAccountData.DateTimeCheck())
		{

			Application.LoadLevel("AttendanceScene");
		}
		else
		{
			Application.LoadLevel("MainMenu");
		}
	}
	
	public void PlayAnimation()
	{
		Application.LoadLevel("PlayAnimation");
	}
	
	public void OnIntroEnd()
	{
	}

	void Update () {
		// Escape calls PayControl.OnExit, but only while the loading screen is not showing.
		if (CameraManager.Instance.loading.activeSelf == false && Input.GetKeyDown (KeyCode.Escape)) {
			if(PayControl.Instance != null)
				PayControl.Instance.OnExit();
		}
	}

	void Init()
	{
		// The DataManager object is kept across scene loads, then saved data is loaded into it.
		DontDestroyOnLoad(this.dataManager.gameObject);
		dataManager.LoadToPlayerPrefabs();
		dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.INIT_SCENE;
		
		bossText.gameObject.SetActive(false);
		bool musicState = PayControl.Instance.GetMusicState();
        DataManager.Instance.GetGlobalGameData.packageStoreActive = false;
		
		//화면 비율이 다를 시 통일
		if (Screen.width > 720) {
			 
			// Widths over 720 are set to 720 wide at the camera's aspect: aspect 0.5625 gives 720
			// × 1280.
			Screen.SetResolution (720, (int)(720f / camera.aspect), true);
		}
		Application.targetFrameRate = 60;
	}
	
	void ShowPlayer()
	{
		//暂时的隐藏起来。
		for(int i = 0 ; i < ShowCharacter.Length; i ++)
		{
			ShowCharacter[i].SetActive(false);
		}
		
		int main_index = -1;
		UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
		
		
		// Finds the table row of the main character, or row 0 if none matches. The shown object is
		// that row's Index minus 1, so Index 1 shows ShowCharacter[0].
		for(int i = 0 ; i < dataTable.st_character.Count ; i++)
		{
			if(dataTable.st_character[i].Index != (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value)continue;
			main_index = i;
		}

		if(main_index < 0)main_index = 0; 
		
		int tableIndex = dataTable.st_character[main_index].Index;
		
		
		if(ShowCharacter == null)
		{	
			ShowCharacter[0].SetActive(true);
		}
		else 
		{	
			ShowCharacter[tableIndex - 1].SetActive(true);
		}
		
	}
	
	
	public void GiftBag()
	{
		// Runs the same build check as Start and disables the buttons if it fails. Otherwise it
		// calls StarGiftBab(31) and saves.
		int tutotalComplete = (int)dataManager.GetAccountData.tutorialComplete.Value;
		if(!(SDKControl.checkApk())) { 
                Debugger.Log("版本号不对。。。。。");
                BossBtn.enabled = false;
                StageBtn.enabled = false;
			    StoreBtn.enabled = false;
			    Counsel.enabled = false;
            return;
        }

		Debug.Log("弹礼包进入游戏;31");
		DataManager dataMgr = DataManager.Instance;
		dataMgr.StarGiftBab (31 );
		DataManager.Instance.SaveToPlayerPrefabs();
	}
}
