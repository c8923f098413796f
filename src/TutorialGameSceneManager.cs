/*
 * Runs the tutorial play scene as a singleton MonoBehaviour: it loads a fixed first character and
 * plays the stage, and when that character dies it offers and spawns a stronger second character.
 * Start chains GameStartStep, Init and GameStartCoroutine while reporting loading progress. Deaths
 * arrive through the UnitControlManager callback wired in Awake, and stage clears through the
 * StageManager callback wired in Start. Update drives the frame-by-frame moves (clear-time
 * centring and climb, second-character entry) from flags that the coroutines set. Both ending
 * paths, ResultUI and GameOver, go through LoadMainMainmenu, which marks the tutorial finished,
 * saves, releases pools and managers, and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class TutorialGameSceneManager : MonoBehaviour
{
	/// <summary>
	/// Character index loaded for the second run in SetSecondCharacterData; editable in the
	/// Inspector.
	/// </summary>
	public int secondCharacterIndex = 6;



	public StageManager stageManager;
	public UnitManager unitManager;
	public UnitControlManager unitControlManager;
	public InputManager inputManager;
	public HFEffectManager effectManager;
	public SoundManager soundManager;
	public GameSound gameSound;

	public GameObject dieBack;

	public PhaseResultUI phaseResultUI;

	public BubbleBoxUI bubbleBox;

	/// <summary>
	/// Set by ResultUI from its argument; while true, Update runs the clear-time movement and
	/// CountDown leaves input held.
	/// </summary>
	public bool isClear;
    bool isFirstClear = false;

	/// <summary>
	/// Pools of pre-made item pickup text effects, five per kind. CreateFXItemText fills them,
	/// ShowItemTextEffect fires them, and Release releases them and sets the lists to null.
	/// </summary>
	List<Projectile> fxFuelItemText = new List<Projectile>();
	List<Projectile> fxLaserItemText = new List<Projectile>();
	List<Projectile> fxMagneticItemText = new List<Projectile>();
	List<Projectile> fxMaxPowerItemText = new List<Projectile>();
	List<Projectile> fxOneLvUpItemText = new List<Projectile>();

	/// <summary>
	/// Seconds between the appearance effect starting and play, or the second character's attack,
	/// beginning.
	/// </summary>
	public float startDelay = 0.5f;
	/// <summary>
	/// Sprite that shows the resume countdown digits.
	/// </summary>
	public tk2dSprite countImage = null;

	/// <summary>
	/// Set when ResultUI starts; exposed read-only through StageEnd.
	/// </summary>
	private bool stageEnd = false;

	#region Property

	public bool StageEnd{ get{ return stageEnd; } }

	/// <summary>
	/// Singleton reference, set in Awake and cleared in OnDestroy.
	/// </summary>
	private static TutorialGameSceneManager instance;
	public static TutorialGameSceneManager Instance{ get{ return instance; } }

	private DataManager dataManager;
	public DataManager GetDatamanager{ get { return dataManager; } }

	/// <summary>
	/// Reset to zero in Init; this class never increments it.
	/// </summary>
	private int currentRespawnCount = 0;
	public int CurrentRespawnCount {
		get{ return currentRespawnCount; }
	}

	#endregion

	/// <summary>
	/// Working positions and step directions for the clear-time centring. ResultUI fills them, the
	/// Updata methods move toward x 240 and y 250, and each direction is zeroed on arrival.
	/// </summary>
	Vector3 characterPos = Vector3.zero;
	Vector3 addWeaponPos = Vector3.zero;
	int characterDirX = 0;
	int characterDirY = 0;
	int addWeaponDir = 0;
	/// <summary>
	/// Seconds accumulated by CharacterClearAct during the clear climb.
	/// </summary>
	float clearActTime = 0f;
	bool clearCharacterCenterMoveX = false;
	bool clearCharacterCenterMoveY = false;
	bool clearAddWeaponCenterMove = false;
	bool clearMoveUp = false;


	/// <summary>
	/// Lowers the global shader LOD for this scene (OnDestroy puts back 500), publishes the
	/// singleton and routes character deaths to OnCharacterDie before any Start runs.
	/// </summary>
	void Awake()
	{
		Shader.globalMaximumLOD = 400;

		instance = this;
		unitControlManager.onCharacterDie = new UnitControlManager.OnGameOverHandler( OnCharacterDie );
	}
	void OnDestroy()
	{
		Shader.globalMaximumLOD = 500;

		instance = null;
	}

	/// <summary>
	/// Hooks stage clear, then yield return 0 resumes on the next frame, so GameStartStep begins
	/// after this frame's other Start calls.
	/// </summary>
	IEnumerator Start()
	{
		dataManager = DataManager.Instance;
		stageManager.onStageClear = new StageManager.OnClearDelegate( OnStageClear );

		yield return 0;

		StartCoroutine(GameStartStep());
	}

	/// <summary>
	/// Loading sequence: tutorial data, then character and manager setup in Init, reporting 10, 50
	/// and 70 percent with 0.2 second pauses. It then unloads unused assets and forces a collection
	/// before the entrance effect and GameStartCoroutine, which reports 100.
	/// </summary>
	IEnumerator GameStartStep()
	{
		SetTutorialGameData();
		CameraManager.Instance.SetLoadingPercent(10);
		yield return new WaitForSeconds(0.2f);
		Init();
		CameraManager.Instance.SetLoadingPercent(50);
		yield return new WaitForSeconds(0.2f);
		CameraManager.Instance.SetLoadingPercent(70);

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		AppearanceAct();
		unitControlManager.ShowAppearanceFace(0);
		StartCoroutine(GameStartCoroutine());
	}

	/// <summary>
	/// Forces stage 0 and the tutorial scene type, then loads the first character setup.
	/// </summary>
	void SetTutorialGameData()
	{
		dataManager.GetInGameData.stageSelectIndex = 0;
		dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.TUTORIALGAME_SCENE;
        SetFirstCharacterData();
	}

    /// <summary>
    /// Resets the in-game data, then fixes main character 1 and weapon parts 1 with both sub slots
    /// at 0; Init reads these indices to build the characters.
    /// </summary>
    void SetFirstCharacterData()
    {
        dataManager.GetInGameData.Init(true);
        dataManager.GetInGameData.mainCharIndex = 1;
        dataManager.GetInGameData.subCharIndex = 0;
        dataManager.GetInGameData.mainWeaponPartsIndex = 1;
        dataManager.GetInGameData.subWeaponPartsIndex = 0;
    }

	/// <summary>
	/// Bubble box callback after the first character dies. It unpauses the timer that
	/// OpenBubbleBoxUI paused, swaps in secondCharacterIndex with weapon parts 5 and two fixed
	/// purchased items, and rebuilds the characters. The main character gets a star count of 5
	/// instead of the account value used in Init.
	/// </summary>
	void SetSecondCharacterData()
	{
		GameTimer.Pause = false;
		dataManager.GetInGameData.buyItemList.Clear();
		dataManager.GetInGameData.mainCharIndex = secondCharacterIndex;
		dataManager.GetInGameData.subCharIndex = 0;
		dataManager.GetInGameData.mainWeaponPartsIndex = 5;
		dataManager.GetInGameData.subWeaponPartsIndex = 0;
		dataManager.GetInGameData.buyItemList.Add(43);
		dataManager.GetInGameData.buyItemList.Add(66);

		unitManager.CreateAllCharacter(
			dataManager.GetInGameData.mainCharIndex,
			dataManager.GetInGameData.subCharIndex,
			5,
			dataManager.GetAccountData.GetFindCharacterStarCount(dataManager.GetInGameData.subCharIndex));

		unitControlManager.SetShowAllCharacter(true);

		// The new character starts at y -300 so SecondCharacterAppearanceMove can fly it up into
		// view; the bought-item buffs are applied once it exists.
		if (unitControlManager.MainCharacter != null)
		{
			Vector3 pos = unitControlManager.MainCharacter.transform.position;
			pos.y = -300;
			unitControlManager.MainCharacter.transform.position = pos;
			unitControlManager.ActBuyItemListBuff();
		}

		StartCoroutine(StartSecondCharacter());
	}

	/// <summary>
	/// Second entrance: attacks stay off and the life gauge is refilled but hidden while the
	/// character climbs for startDelay seconds. Then the gauge shows, the rush effect stops, attack
	/// power triples, the main skill fires and input is released.
	/// </summary>
	IEnumerator StartSecondCharacter()
	{
		unitControlManager.SetAttackAllCharacter(false);

		if(unitControlManager.lifeUI != null)
		{
            unitControlManager.lifeUI.Init(DataManager.Instance.GetInGameData.MaxLife());
            unitControlManager.lifeUI.SetGauge(DataManager.Instance.GetInGameData.MaxLife());
            unitControlManager.lifeUI.gameObject.SetActive(false);
		}

		unitControlManager.PilotFaceGlassInit();
		unitControlManager.CurrentCharacterFaceUIMissionFail(false);

		AppearanceAct();

		unitControlManager.ShowAppearanceFace(1);
		secondCharacterAppearanceMove = true;
		yield return new WaitForSeconds(startDelay);
		
		if (unitControlManager.lifeUI != null)
		{
			unitControlManager.lifeUI.gameObject.SetActive(true);
		}

		secondCharacterAppearanceMove = false;

		HFEffectManager.Instance.StopEffect(unitControlManager.MainCharacter.AppearanceRushEffect);

		bAppearanceAct = false;
		if (unitControlManager.MainCharacter != null)
		{
			// Example: attack power 10 becomes 30 for the rest of the run; the multiply runs once
			// per StartSecondCharacter call.
			unitControlManager.MainCharacter.GetGameInfo.attackPower *= 3f;
			unitControlManager.SetAttackAllCharacter(true);
			unitControlManager.MainCharacter.UseMainSkill();
		}
		inputManager.IsHold = false;
	}

	/// <summary>
	/// True only during the startDelay window of StartSecondCharacter.
	/// </summary>
	bool secondCharacterAppearanceMove = false;
	/// <summary>
	/// Called from Update; moves the main character up at moveSpeed per scaled second until its y
	/// reaches 170. Example: from y -300 at moveSpeed 400 the full climb takes about 1.2 seconds,
	/// so with the default startDelay of 0.5 it stops near y -100 when the flag turns off.
	/// </summary>
	void SecondCharacterAppearanceMove()
	{
		if(!secondCharacterAppearanceMove)					return;
		if (unitControlManager.MainCharacter == null)		return;
		if(unitControlManager.MainCharacter.transform.position.y >= 170)	return;
		characterPos = unitControlManager.MainCharacter.transform.position;
		float deltaPos = GameTimer.smoothDeltaTime * unitControlManager.MainCharacter.moveSpeed;
		characterPos.y += deltaPos;
		unitControlManager.MainCharacter.transform.position = characterPos;
	}

	/// <summary>
	/// Builds both characters from the in-game data with account star counts, then initialises the
	/// managers. If no main character was created, it returns before the projectile prewarm, the
	/// clear-state reset, the phase UI setup and the item text pools.
	/// </summary>
	void Init()
	{
		currentRespawnCount = 0;
		effectManager.Init();
		effectManager.PrepareParticleEffect("Hit", 200);
		effectManager.PrepareParticleEffect("Explosion", 100);

		unitManager.CreateAllCharacter(
			dataManager.GetInGameData.mainCharIndex,
			dataManager.GetInGameData.subCharIndex,
			dataManager.GetAccountData.GetFindCharacterStarCount(dataManager.GetInGameData.mainCharIndex),
			dataManager.GetAccountData.GetFindCharacterStarCount(dataManager.GetInGameData.subCharIndex));
		// Characters stay hidden until AppearanceAct shows them.
		unitControlManager.SetShowAllCharacter(false);

		stageManager.Init();
		inputManager.Init();
		unitControlManager.Init();
		unitControlManager.ShowUI(false);
		soundManager.InstanceInit();
		gameSound.Init();
		gameSound.ResumeAll();

		if (unitControlManager.MainCharacter == null)
		{
			return;
		}

		PreCreateUnit();

		dieBack.SetActive(false);
		isClear = false;
		isFirstClear = false;
		clearActTime = 0f;
		stageEnd = false;
		clearCharacterCenterMoveX = false;
		clearCharacterCenterMoveY = false;
		clearAddWeaponCenterMove = false;
		clearMoveUp = false;

		if (phaseResultUI != null)
		{
			// Combo changes retune background scroll speed and mask through OnComboChange.
			phaseResultUI.onComboChange = new System.Action(OnComboChange);
			phaseResultUI.Init(true);
		}

		CreateFXItemText();
	}


	/// <summary>
	/// Lists are recreated only if Release set them to null. The outer loop runs five times over
	/// five prefab kinds, so 25 effects are requested and each list gets up to five, fewer if
	/// CreateProjectile returns null.
	/// </summary>
	void CreateFXItemText()
	{
		if (fxFuelItemText == null)
			fxFuelItemText = new List<Projectile>();
		if (fxLaserItemText == null)
			fxLaserItemText = new List<Projectile>();
		if (fxMagneticItemText == null)
			fxMagneticItemText = new List<Projectile>();
		if (fxMaxPowerItemText == null)
			fxMaxPowerItemText = new List<Projectile>();
		if (fxOneLvUpItemText == null)
			fxOneLvUpItemText = new List<Projectile>();
		Projectile.InitData initData = new Projectile.InitData();
		for (int i = 0; i < 5; i++)
		{
			for (int index = 0; index < 5; index++)
			{
				if (index == 0)
				{
					initData.prefabName = "FX_Fuel";
				}
				else if (index == 1)
				{
					initData.prefabName = "FX_Laser";
				}
				else if (index == 2)
				{
					initData.prefabName = "FX_Magnetic";
				}
				else if (index == 3)
				{
					initData.prefabName = "FX_MaxPower";
				}
				else if (index == 4)
				{
					initData.prefabName = "FX_1LvUp";
				}

				Projectile fx = unitManager.CreateProjectile(initData, false, false);

				if (fx != null)
				{
					fx.projectileCreateType = eProjectileCreateType.FX_EFFECT;
					// Each text effect stays visible for 1.1 seconds once fired.
					fx.FxShowTime = 1.1f;

					if (index == 0)
					{
						fxFuelItemText.Add(fx);
					}
					else if (index == 1)
					{
						fxLaserItemText.Add(fx);
					}
					else if (index == 2)
					{
						fxMagneticItemText.Add(fx);
					}
					else if (index == 3)
					{
						fxMaxPowerItemText.Add(fx);
					}
					else if (index == 4)
					{
						fxOneLvUpItemText.Add(fx);
					}
				}
			}
		}
	}



	#region AppearanceAct

	/// <summary>
	/// Starts projectile prewarm coroutines for whichever of main, sub and add weapon exist. It
	/// then asks the unit manager to prewarm the same 25 item text effects, plus one CrossMissile
	/// and one FX_ScoreItem.
	/// </summary>
	void PreCreateUnit()
	{
		if (dataManager == null || unitManager == null)
		{
			return;
		}

		if (unitControlManager.MainCharacter != null)
		{
			StartCoroutine(unitControlManager.MainCharacter.PreCreateProjectile());
		}

		if (unitControlManager.SubCharacter != null)
		{
			StartCoroutine(unitControlManager.SubCharacter.PreCreateProjectile());
		}

		if (unitControlManager.AddWeapon != null)
		{
			StartCoroutine(unitControlManager.AddWeapon.PreCreateProjectile());
		}

		// 아이템 텍스트 Fx
		Projectile.InitData initData = new Projectile.InitData();
		for ( int i = 0 ; i < 5 ; ++i )
		{
			for (int index = 0; index < 5; index++)
			{
				if (index == 0)
				{
					initData.prefabName = "FX_Fuel";
				}
				else if (index == 1)
				{
					initData.prefabName = "FX_Laser";
				}
				else if (index == 2)
				{
					initData.prefabName = "FX_Magnetic";
				}
				else if (index == 3)
				{
					initData.prefabName = "FX_MaxPower";
				}
				else if (index == 4)
				{
					initData.prefabName = "FX_1LvUp";
				}
				unitManager.PreCreateProjectile(initData);
			}

		}

		// 클리어시 Cross Missile 만들기
		initData.prefabName = "CrossMissile";
		initData.moveSpeed = 1000f;
		initData.owner = null;
		initData.targetObj = null;
		unitManager.PreCreateProjectile(initData);


		initData.prefabName = "FX_ScoreItem";
		initData.moveSpeed = 0f;
		initData.owner = null;
		initData.targetObj = null;
		unitManager.PreCreateProjectile(initData);
	}

	/// <summary>
	/// Shows the main character and plays the spreading rush effect at its rushEffectSlot, keeping
	/// the handle on the character so GameStartCoroutine or StartSecondCharacter can stop it. Sets
	/// bAppearanceAct, which blocks the Escape pause in Update until those coroutines clear it.
	/// </summary>
	void AppearanceAct()
	{
		unitControlManager.MainCharacter.Show(true);

		// Rash 퍼져나가는 이펙트
		unitControlManager.MainCharacter.AppearanceRushEffect = HFEffectManager.Instance.PlayEffect("Rush_Barrier_Big", false, unitControlManager.MainCharacter.rushEffectSlot,
		    unitControlManager.MainCharacter.rushEffectSlot.position, Vector3.zero, Vector3.one, false);

		unitControlManager.SetShowAllCharacter(true);
		gameSound.PlayOneShotAudio("UI_Naration1", eSoundType.FX);
		bAppearanceAct = true;
	}

	/// <summary>
	/// True from AppearanceAct until the entrance finishes.
	/// </summary>
	bool bAppearanceAct = false;

	#endregion

	#region Game Play
	/// <summary>
	/// After 0.5 seconds, hides the loading screen, starts the background with the phase UI's
	/// current scroll speed and mask, and picks the boss or normal BGM. After another startDelay,
	/// it stops the rush effect and starts the stage, UI, attacks and bought-item buffs.
	/// </summary>
	IEnumerator GameStartCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		CameraManager.Instance.SetLoadingPercent(100);
		CameraManager.Instance.ShowLoading(false, true);


		stageManager.PlayBackground();
		stageManager.SetBackgroundSpeed(phaseResultUI.CurrentMapScrolSpeed, 5f);
		stageManager.SetBackgroundMask(phaseResultUI.CurrentMapAlpha);

		if (!dataManager.GetGlobalGameData.IsBossRaid)
		{
			gameSound.PlayAudio("BGM_InGame", true, eSoundType.BGM);
		}
		else if (dataManager.GetGlobalGameData.IsBossRaid)
		{
			gameSound.PlayAudio("BGM_Boss", true, eSoundType.BGM);
		}

		yield return new WaitForSeconds(startDelay);

		HFEffectManager.Instance.StopEffect(unitControlManager.MainCharacter.AppearanceRushEffect);

		stageManager.PlayStage();

		unitControlManager.ShowUI(true);
		bAppearanceAct = false;
		inputManager.IsHold = false;
		unitControlManager.SetShowAllCharacter(true);
		unitControlManager.SetAttackAllCharacter(true);
		unitControlManager.ActBuyItemListBuff();
	}

	/// <summary>
	/// Maps item index to a pool: 1 laser, 3 fuel, 7 max power, 8 magnetic, 9 one-level-up; other
	/// indices show nothing. Fires the first pooled effect that is not already firing, 50 units
	/// above the main character with z lowered by 50. If all five are busy, the text is skipped.
	/// </summary>
	public void ShowItemTextEffect(int itemIndex)
	{
		if (unitControlManager.MainCharacter == null)
		{
			return;
		}

		Vector3 pos = unitControlManager.MainCharacter.unitObject.transform.position;
		pos.y += 50;
		pos.z -= 50;

		if (itemIndex == 1)
		{
			if (fxLaserItemText == null)
				return;

			for (int i = 0; i < fxLaserItemText.Count; i++)
			{
				if (fxLaserItemText[i] == null)
					continue;

				if (fxLaserItemText[i].BFire == true)
					continue;

				// Detached from its parent so it stays where placed rather than moving with a
				// parent.
				fxLaserItemText[i].transform.parent = null;
				fxLaserItemText[i].transform.position = pos;
				fxLaserItemText[i].SetFire(true);
				break;
			}
		}
		else if (itemIndex == 3)
		{
			if (fxFuelItemText == null)
				return;

			for (int i = 0; i < fxFuelItemText.Count; i++)
			{
				if (fxFuelItemText[i] == null)
					continue;

				if (fxFuelItemText[i].BFire == true)
					continue;

				fxFuelItemText[i].transform.parent = null;
				fxFuelItemText[i].transform.position = pos;
				fxFuelItemText[i].SetFire(true);
				break;
			}
		}
		else if (itemIndex == 7)
		{
			if (fxMaxPowerItemText == null)
				return;

			for (int i = 0; i < fxMaxPowerItemText.Count; i++)
			{
				if (fxMaxPowerItemText[i] == null)
					continue;

				if (fxMaxPowerItemText[i].BFire == true)
					continue;

				fxMaxPowerItemText[i].transform.parent = null;
				fxMaxPowerItemText[i].transform.position = pos;
				fxMaxPowerItemText[i].SetFire(true);
				break;
			}
		}
		// 자석
		else if (itemIndex == 8)
		{
			if (fxMagneticItemText == null)
				return;

			for (int i = 0; i < fxMagneticItemText.Count; i++)
			{
				if (fxMagneticItemText[i] == null)
					continue;

				if (fxMagneticItemText[i].BFire == true)
					continue;

				fxMagneticItemText[i].transform.parent = null;
				fxMagneticItemText[i].transform.position = pos;
				fxMagneticItemText[i].SetFire(true);
				break;
			}
		}
		else if (itemIndex == 9)
		{
			if (fxOneLvUpItemText == null)
				return;

			for (int i = 0; i < fxOneLvUpItemText.Count; i++)
			{
				if (fxOneLvUpItemText[i] == null)
					continue;

				if (fxOneLvUpItemText[i].BFire == true)
					continue;

				fxOneLvUpItemText[i].transform.parent = null;
				fxOneLvUpItemText[i].transform.position = pos;
				fxOneLvUpItemText[i].SetFire(true);
				break;
			}
		}


	}

	/// <summary>
	/// Marks the tutorial finished and saves before showing loading, unpausing and releasing pools
	/// and managers. It then loads AttendanceScene when the account's DateTimeCheck passes,
	/// otherwise MainMenu.
	/// </summary>
	void LoadMainMainmenu()
    {
        dataManager.GetAccountData.finishTutorialGame = true;
        dataManager.SaveToPlayerPrefabs();
        CameraManager.Instance.ShowLoading(true, true);

        GameTimer.Pause = false;
        gameSound.StopAll();

        Release();

        // 출석체크 관련
        if(DataManager.Instance.GetAccountData.DateTimeCheck())
            Application.LoadLevel("AttendanceScene");
        else
        Application.LoadLevel("MainMenu");
    }

	/// <summary>
	/// Ignored during the resume countdown. Flags the input as touching UI, pauses FX sounds only
	/// and opens the Pause popup, whose two callbacks lead to the exit confirmation or Resume.
	/// </summary>
	public void Pause()
	{
		if (isCounting)
		{
			return;
		}

		if (inputManager != null)
		{
			inputManager.TouchUI = true;
		}
		gameSound.PauseAllByType(eSoundType.FX);

		PopupManager.Instance.OpenPopup(
			"Pause",
			0,
			GameExitConfirm,
			Resume);
	}

	void PauseBtnUp()
	{
		if (inputManager != null)
		{
			inputManager.TouchUI = false;
		}
	}

	/// <summary>
	/// Confirming exit calls GameOver, which leaves the tutorial through LoadMainMainmenu;
	/// declining passes no callback.
	/// </summary>
	public void GameExitConfirm()
    {
        PopupManager.Instance.OpenPopup("GameExitConfirm", 0, GameOver, null, "ST_MAINSCENE_EXIT_0000001", "ST_MAINSCENE_EXIT_0000002");
    }

	/// <summary>
	/// Clears the UI touch flag. The countdown runs only if GameTimer.Pause is already true, since
	/// this method does not set it.
	/// </summary>
	public void Resume()
	{
		if (inputManager != null)
		{
			inputManager.TouchUI = false;
		}

		if (GameTimer.Pause == true)
		{
			StartCoroutine(CountDown());
		}
	}

	/// <summary>
	/// Countdown state: isCounting blocks Pause, currentTime is the digit shown, and tick holds the
	/// time left on the current digit in DateTime ticks.
	/// </summary>
	bool isCounting = false;
	int currentTime = 0;
	long prevTick = 0L;
	/// <summary>
	/// 5000 * 1000 ticks of 100 nanoseconds each is 0.5 seconds per digit.
	/// </summary>
	long tick = 5000 * 1000L;
	/// <summary>
	/// Shows d3, d2 and d1 for half a second each, timed with wall-clock ticks rather than
	/// GameTimer, which stays paused until the end. Example: tick 5,000,000 drops by the elapsed
	/// ticks each frame; when it falls below zero it is reset and the digit drops. After three
	/// drops, about 1.5 seconds, the timer and sounds resume.
	/// </summary>
	IEnumerator CountDown()
	{
        unitControlManager.ShopUIBtnEnable(true);
        isCounting = true;
		countImage.gameObject.SetActive(true);
		currentTime = 3;
		countImage.SetSprite("d3");
		prevTick = System.DateTime.Now.Ticks;
		tick = 5000 * 1000L;
		while (currentTime > 0)
		{
			tick -= (System.DateTime.Now.Ticks - prevTick);
			prevTick = System.DateTime.Now.Ticks;

			if (tick < 0)
			{
				tick = 5000 * 1000L;
				currentTime--;
				if (currentTime > 0)
				{
					countImage.SetSprite('d' + currentTime.ToString());
				}
			}

			yield return 0;
		}

		// Always true after the loop. Input stays held when the stage was already cleared.
		if (currentTime <= 0)
		{
			countImage.gameObject.SetActive(false);
			isCounting = false;
			GameTimer.Pause = false;
			if (!isClear)
			{
				inputManager.IsHold = false;
			}
			gameSound.ResumeAll();
		}
	}

	/// <summary>
	/// Death callback from UnitControlManager, wired in Awake.
	/// </summary>
	public void OnCharacterDie()
	{
		StartCoroutine(CharacterDieByRespawnEndAct());

	}

	/// <summary>
	/// Blocks input and touches and plays the fail face and the pilot's line. After 1.6 seconds it
	/// explodes and force-kills the main character and add weapon; after another second it opens
	/// the bubble box that offers the second character.
	/// </summary>
	IEnumerator CharacterDieByRespawnEndAct()
	{
		inputManager.IsHold = true;
		PopupManager.Instance.ShowBlockBox(true);

		if (unitControlManager.AppearanceFaceHideByBossPhase)
		{
			unitControlManager.appearanceFace.gameObject.SetActive(true);
		}
		unitControlManager.appearanceFace.SetTrigger("FailMissionStart");
		yield return new WaitForSeconds(0.5f);

		gameSound.PlayOneShotAudio("UI_MissionFail", eSoundType.FX);
		unitControlManager.CurrentCharacterFaceUIMissionFail(false);
		unitControlManager.ShowAllPilotFaceGlass();
		unitControlManager.CharacterFaceUIHitBackShow(true);
		// Line key built from the current pilot face; for example, index 0 gives
		// ST_CHARACTERS_FAIL_MENT_000001.
		string key = "ST_CHARACTERS_FAIL_MENT_00000" + (unitControlManager.CurrentPilotFaceIndex + 1);
		dataManager.GetInGameData.SetTextPopup(unitControlManager.pilotPopup, unitControlManager.pilotText, dataManager.GetString(key));
		unitControlManager.appearanceFace.SetTrigger("FailMissionEnd");

		if (unitControlManager.pilotFace[unitControlManager.CurrentPilotFaceIndex].activeSelf)
		{
			Animator mouthAnimator = unitControlManager.pilotFace[unitControlManager.CurrentPilotFaceIndex].GetComponent<Animator>();
			if (mouthAnimator != null)
			{
				mouthAnimator.SetTrigger("MissionFail");
			}
		}

		yield return new WaitForSeconds(1.6f);

		Vector3 effectPos = unitControlManager.appearanceFace.transform.position;
		effectPos = unitControlManager.MainCharacter.transform.position;
		// The explosion takes x and y from the main character and a fixed z of 700.
		effectPos.z = 700f;


		effectManager.PlayEffect("BigEnemyExp", true, null, effectPos, Vector3.zero, Vector3.one, false);
		gameSound.PlayAudio("Die_BigMonster", false, eSoundType.FX);
		unitControlManager.MainCharacter.ForceDie();

		if (unitControlManager.AddWeapon != null)
		{
			unitControlManager.AddWeapon.ForceDie();
		}

		PopupManager.Instance.ShowBlockBox(false);

		yield return new WaitForSeconds(1f);

		OpenBubbleBoxUI();
	}


	/// <summary>
	/// Pauses GameTimer and plays the offer message; the bubble box is handed
	/// SetSecondCharacterData, which unpauses. Without a bubble box it only logs and returns, so
	/// the second character is never set up.
	/// </summary>
	void OpenBubbleBoxUI()
	{
		if (bubbleBox == null)
		{
			Debug.Log("bubbleBox == null");
			return;
		}

		GameTimer.Pause = true;
		bubbleBox.gameObject.SetActive(true);
		bubbleBox.Play(dataManager.GetString("ST_CHARACTERS_OFFER_MENT_000005"), SetSecondCharacterData);
	}

	/// <summary>
	/// Starts the failure ending, since ResultUI defaults clear to false.
	/// </summary>
	public void ShowResultUI()
	{
		StartCoroutine(ResultUI());
	}

	public void PlayMultyAudio(string name, float time)
	{
		if (gameSound == null)
			return;
		gameSound.PlayMultyAudio(name, time, eSoundType.FX);
	}


	public void StopMultyAudio(string name)
	{
		if (gameSound == null)
			return;

		gameSound.Stop(name);
	}

	/// <summary>
	/// Steps characterPos.x toward 240 at moveSpeed per scaled second and clamps on overshoot; the
	/// direction sign from ResultUI decides which side to test. Example: x 300 gives direction -1
	/// and stops at exactly 240.
	/// </summary>
	void UpdataCharacterPosX()
	{

		if (!clearCharacterCenterMoveX)								return;
		if (characterDirX == 0)										return;
		if (unitControlManager.MainCharacter == null)			return;

		float deltaPos = characterDirX * GameTimer.smoothDeltaTime * unitControlManager.MainCharacter.moveSpeed;
		characterPos.x += deltaPos;

		if (characterDirX == -1)
		{
			// 왼쪽이면
			if (characterPos.x < 240)
			{
				characterPos.x = 240f;
				characterDirX = 0;
				clearCharacterCenterMoveX = false;
			}
		}
		else if (characterDirX == 1)
		{
			// 우측이면
			if (characterPos.x > 240f)
			{
				characterPos.x = 240f;
				characterDirX = 0;
				clearCharacterCenterMoveX = false;
			}
		}
		unitControlManager.MainCharacter.transform.position = characterPos;

	}

	/// <summary>
	/// Same as the X step but toward y 250, at twice moveSpeed.
	/// </summary>
	void UpdataCharacterPosY()
	{

		if (!clearCharacterCenterMoveY)								return;
		if (characterDirY == 0)										return;
		if (unitControlManager.MainCharacter == null)			return;

		float deltaPos = characterDirY * GameTimer.smoothDeltaTime * unitControlManager.MainCharacter.moveSpeed;
		characterPos.y += (deltaPos * 2f);

		if (characterDirY == -1)
		{
			if (characterPos.y < 250)
			{
				characterPos.y = 250f;
				characterDirY = 0;
				clearCharacterCenterMoveY = false;
			}
		}
		else if (characterDirY == 1)
		{
			if (characterPos.y > 250f)
			{
				characterPos.y = 250f;
				characterDirY = 0;
				clearCharacterCenterMoveY = false;
			}
		}
		unitControlManager.MainCharacter.transform.position = characterPos;

	}

	/// <summary>
	/// Moves a detached add weapon toward x 240 at twice its Speed; an attached weapon is left to
	/// follow the character.
	/// </summary>
	void UpdataAddWeaponPos()
	{

		if (!clearAddWeaponCenterMove)								return;
		if (addWeaponDir == 0)										return;
		if (unitControlManager.AddWeapon == null)				return;
		if (unitControlManager.AddWeapon.attatchedToCharacter)	return;

		float deltaPos = addWeaponDir * GameTimer.smoothDeltaTime * unitControlManager.AddWeapon.Speed;
		addWeaponPos.x += (deltaPos * 2f);

		if (addWeaponDir == -1)
		{
			// 왼쪽이면
			if (addWeaponPos.x < 240)
			{
				addWeaponPos.x = 240f;
				addWeaponDir = 0;
				clearAddWeaponCenterMove = false;
			}
		}
		else if (addWeaponDir == 1)
		{
			// 우측이면
			if (addWeaponPos.x > 240f)
			{
				addWeaponPos.x = 240f;
				addWeaponDir = 0;
				clearAddWeaponCenterMove = false;
			}
		}
		unitControlManager.AddWeapon.transform.position = addWeaponPos;

	}

	/// <summary>
	/// Runs every frame while cleared. Once both character axes have arrived, the add weapon is
	/// snapped to the character's addWeaponSlot each frame, overriding its own centring.
	/// </summary>
	void CharacterClearToCenterAct()
	{

		if (!isClear)												return;
		if (unitControlManager == null)							return;
		if (unitControlManager.MainCharacter == null)				return;

		UpdataCharacterPosX();
		UpdataCharacterPosY();
		UpdataAddWeaponPos();

		if (characterDirX == 0 && characterDirY == 0)
		{
			if (unitControlManager.AddWeapon != null)
			{
				unitControlManager.AddWeapon.transform.position = unitControlManager.MainCharacter.addWeaponSlot.position;
			}
		}
	}

	/// <summary>
	/// After ResultUI sets clearMoveUp, holds input and, once centring is done, climbs the
	/// character at three times moveSpeed. When the timer reaches 3 seconds it resets to zero and
	/// skips that frame's move, so the climb continues until the scene loads.
	/// </summary>
	void CharacterClearAct()
	{
		if (!isClear)																		return;
		if (!clearMoveUp)																return;
		if (unitControlManager == null)													return;
		if (unitControlManager.MainCharacter == null)										return;

		inputManager.IsHold = true;
		clearActTime += GameTimer.smoothDeltaTime;
		if (clearActTime >= 3f)
		{
			clearActTime = 0f;
			return;
		}

		if (characterDirX == 0 && characterDirY == 0)
		{
			characterPos = unitControlManager.MainCharacter.transform.position;
			float deltaPos = GameTimer.smoothDeltaTime * unitControlManager.MainCharacter.moveSpeed;
			characterPos.y += (deltaPos * 3f);
			unitControlManager.MainCharacter.transform.position = characterPos;
		}
	}
	/// <summary>
	/// Shared ending. With clear false, it triggers the mission-fail animation. With clear true, it
	/// waits 1.5 seconds, idles the character and picks centring directions; after 2.5 seconds it
	/// starts the climb, and after 1 more second plays mission success. Both paths then wait 2
	/// seconds, speed the background, hide the UI, kill the character, clear bought items and load
	/// the menu.
	/// </summary>
	IEnumerator ResultUI(bool clear = false)
	{
		GameTimer.Pause = false;
		isClear = clear;
		stageEnd = true;
		unitControlManager.TagAble = false;

		if (!clear)
		{
			stageManager.missionFail.SetTrigger("Start");
		}
		else
		{
			if (unitControlManager.MainCharacter == null)
			{
				yield return null;
			}

			yield return new WaitForSeconds(1.5f);
			unitControlManager.ChangeMainCharacterMove(eCharacterMoveType.IDLE, Vector3.zero);

        inputManager.IsHold = true;
			clearCharacterCenterMoveX = true;
			clearCharacterCenterMoveY = true;
			clearAddWeaponCenterMove = true;
			unitControlManager.TagAble = false;
			gameSound.PlayOneShotAudio("UI_Naration2", eSoundType.FX);
			gameSound.PlayOneShotAudio("UI_Speedup", eSoundType.FX);
			unitControlManager.ClearMissionPilotFace(1);
			unitControlManager.MainCharacter.ReduceLifePause = true;
			unitControlManager.MainCharacter.SetAttack(false);
			if (unitControlManager.AddWeapon != null)
			{
				unitControlManager.AddWeapon.SetAttack(false);
			}
			unitControlManager.MainCharacter.SetClearMode();

			characterPos = unitControlManager.MainCharacter.transform.position;
			addWeaponPos = Vector3.zero;
			if (unitControlManager.AddWeapon != null)
			{
				addWeaponPos = unitControlManager.AddWeapon.transform.position;
			}

			characterDirX = 0;
			characterDirY = 0;
			addWeaponDir = 0;
			// Example: a character at (300, 100) gets characterDirX -1 and characterDirY 1. A
			// coordinate already at 240 or 250 leaves its direction 0, which the Updata methods
			// treat as arrived.
			if (characterPos.x > 240)
			{
				characterDirX = -1;
			}
			else if (characterPos.x < 240)
			{
				characterDirX = 1;
			}
			if (characterPos.y > 250)
			{
				characterDirY = -1;
			}
			else if (characterPos.y < 250)
			{
				characterDirY = 1;
			}
			if (addWeaponPos.x > 240)
			{
				addWeaponDir = -1;
			}
			else if (addWeaponPos.x < 240)
			{
				addWeaponDir = 1;
			}

			yield return new WaitForSeconds(2.5f);

			clearMoveUp = true;

			gameSound.PlayAudio("Booster", false, eSoundType.FX);

			yield return new WaitForSeconds(1f);

			gameSound.PlayOneShotAudio("UI_MissionSuccess", eSoundType.FX);
			stageManager.missionClear.SetTrigger("Start");
		}

		yield return new WaitForSeconds(2f);

		// Background scroll goes to 150 over 0.2 seconds and the mask to 0 before leaving.
		stageManager.SetBackgroundSpeed(150f, 0.2f);
		stageManager.SetBackgroundMask(0f);

		unitControlManager.ShowUI(false);
		unitControlManager.MainCharacter.ForceDie();

		dataManager.GetInGameData.buyItemList.Clear();

		LoadMainMainmenu();
	}

	/// <summary>
	/// Exit-confirmation callback; goes straight to the menu without the result sequence, and
	/// LoadMainMainmenu still marks the tutorial finished.
	/// </summary>
	public void GameOver()
	{
		LoadMainMainmenu();
	}

	/// <summary>
	/// Releases each pooled text effect and nulls the lists, so a later CreateFXItemText rebuilds
	/// them. Then it releases the current stage group's nodes, followed by the unit, input, sound,
	/// effect and popup managers.
	/// </summary>
	void Release()
	{
		if (fxFuelItemText != null)
		{
			for (int i = 0; i < fxFuelItemText.Count; i++)
			{
				if (fxFuelItemText[i] == null)
					continue;

				fxFuelItemText[i].Release();
			}
			fxFuelItemText = null;
		}
		if (fxLaserItemText != null)
		{
			for (int i = 0; i < fxLaserItemText.Count; i++)
			{
				if (fxLaserItemText[i] == null)
					continue;

				fxLaserItemText[i].Release();
			}
			fxLaserItemText = null;
		}
		if (fxMagneticItemText != null)
		{
			for (int i = 0; i < fxMagneticItemText.Count; i++)
			{
				if (fxMagneticItemText[i] == null)
					continue;

				fxMagneticItemText[i].Release();
			}
			fxMagneticItemText = null;
		}
		if (fxMaxPowerItemText != null)
		{
			for (int i = 0; i < fxMaxPowerItemText.Count; i++)
			{
				if (fxMaxPowerItemText[i] == null)
					continue;

				fxMaxPowerItemText[i].Release();
			}
			fxMaxPowerItemText = null;
		}
		if (fxOneLvUpItemText != null)
		{
			for (int i = 0; i < fxOneLvUpItemText.Count; i++)
			{
				if (fxOneLvUpItemText[i] == null)
					continue;

				fxOneLvUpItemText[i].Release();
			}
			fxOneLvUpItemText = null;
		}

		if (stageManager.CurrentGroup != null)
		{
			for (int i = 0; i < stageManager.CurrentGroup.nodeList.Length; i++)
			{
				if (stageManager.CurrentGroup.nodeList[i] == null)
					continue;

				stageManager.CurrentGroup.nodeList[i].Release();
			}
		}

		unitControlManager.Release();
		unitManager.Release();
		inputManager.Release();
		soundManager.Release();
		gameSound.Release();
		effectManager.ReleaseAll();
		PopupManager.Instance.Release();
	}
	#endregion

	#region StageClear

	/// <summary>
	/// Stage-clear callback wired in Start.
	/// </summary>
	void OnStageClear()
	{
		StartCoroutine(ResultUI(true));
	}

	/// <summary>
	/// Does nothing without the phase UI or a main character. When showFont is false outside a boss
	/// raid, it crossfades BGM_Boss out and BGM_InGame in over 3 seconds. The phase panel itself
	/// opens 0.5 seconds later through OpenPhaseResultUI.
	/// </summary>
	public void ShowPhaseResultUI(GlobalData.eStageClearGrade grade, int killCount, int totalCount, bool showFont = true)
	{
		if (phaseResultUI == null)
			return;
		if (unitControlManager.MainCharacter == null)
		{
			return;
		}

		if (!showFont)
		{
			if (!dataManager.GetGlobalGameData.IsBossRaid)
			{
				gameSound.FadeOut("BGM_Boss", 3f, eSoundPlayType.PLAYAUDIO, eSoundType.BGM);
				gameSound.FadeIn("BGM_InGame", 3f, eSoundPlayType.PLAYAUDIO, eSoundType.BGM);
			}
		}
		StartCoroutine(OpenPhaseResultUI(grade, killCount, totalCount, showFont));
	}

	IEnumerator OpenPhaseResultUI(GlobalData.eStageClearGrade grade, int killCount, int totalCount, bool showFont)
	{
		yield return new WaitForSeconds(0.5f);
		phaseResultUI.Show(grade, killCount, totalCount, showFont);
	}
	#endregion

	/// <summary>
	/// Nothing runs while PopupManager has no instance. Otherwise it runs the clear and entrance
	/// movers each frame, and Escape opens Pause only when the loading screen is hidden and no
	/// entrance is playing.
	/// </summary>
	void Update()
	{
		if (PopupManager.Instance == null)
		{
			return;
		}

		CharacterClearToCenterAct();
		CharacterClearAct();
		SecondCharacterAppearanceMove();

		if (!CameraManager.Instance.loading.activeSelf)
		{
			if (Input.GetKeyDown(KeyCode.Escape) && bAppearanceAct == false)
			{
				Pause();
			}
		}
	}

	/// <summary>
	/// Called by the phase UI on combo changes; eases the background speed over 1 second and sets
	/// the mask.
	/// </summary>
	private void OnComboChange()
	{
		stageManager.SetBackgroundSpeed(phaseResultUI.CurrentMapScrolSpeed, 1f);
		stageManager.SetBackgroundMask(phaseResultUI.CurrentMapAlpha);
	}

	/// <summary>
	/// When the app is paused, pauses the game unless loading is shown. During a countdown it
	/// restarts the count at 3 instead of opening another pause; the current digit's tick is not
	/// reset.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (PopupManager.Instance == null)
		{
			return;
		}

		if (CameraManager.Instance.loading.activeSelf)
		{
			return;
		}

		if (isCounting)
		{
			currentTime = 3;
			return;
		}
		if (pauseStatus)
		{
			Pause();
		}
	}



}
