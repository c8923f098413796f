/*
 * Controller of the game scene ("GameScene"), the sibling of TutorialGameSceneManager for normal
 * stages and the boss raid. Start marks the scene INGAME_SCENE, takes the pilots and parts from the
 * account, builds the units, stage and sound, waits until every prefab has loaded (LoadingStep) and
 * plays the stage. When the main character dies RespawnUI offers a revive; closing it is game
 * over. Game over and stage clear end in ResultUI, whose buttons come back here: retry or next
 * stage reload this scene, the other exits go to the lobby ("MainMenu") with StepData's step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneManager : MonoBehaviour
{
	public const string SCENE_NAME = "GameScene";
	const string MAINMENU_SCENE_NAME = "MainMenu";

	public StageManager stageManager;
	public UnitManager unitManager;
	public UnitControlManager unitControlManager;
	public InputManager inputManager;
	public HFEffectManager effectManager;
	public SoundManager soundManager;
	public GameSound gameSound;

	public ResultUI resultUI;
	public RespawnUI respawnUI;
	public PhaseResultUI phaseResultUI;
	public GamePropertyStoreUI gamePropertyStoreUI;
	public GameStoreUI gameStoreUI;
	public RewardPopupUI rewardPopupUI;

	public GameObject dieBack;
	public GameObject storeBtn;

	public bool isClear;

	public float startDelay = 0.5f;
	public tk2dSprite countImage = null;

	// item index -> the text effect shown when that item is picked up
	static readonly Dictionary<int, string> itemTextFxName = new Dictionary<int, string>()
	{
		{ 1, "FX_Laser" }, { 3, "FX_Fuel" }, { 7, "FX_MaxPower" }, { 8, "FX_Magnetic" }, { 9, "FX_1LvUp" }
	};
	const int ITEM_TEXT_FX_COUNT = 5;
	Dictionary<int, List<Projectile>> itemTextFx = new Dictionary<int, List<Projectile>>();

	private static GameSceneManager instance;
	public static GameSceneManager Instance { get { return instance; } }

	private DataManager dataManager;

	// prefabs still loading (stage groups, enemy projectiles); play starts at 0
	public int LoadingStep { get; set; }

	private int currentRespawnCount = 0;
	public int CurrentRespawnCount { get { return currentRespawnCount; } }

	// set by the tutorial StopStep while it holds the game; Escape does not pause then
	public bool TutorialStopStep { get; set; }

	private bool stageEnd = false;
	private bool appearance = false;
	private bool rewardOpened = false;
	private bool clearMove = false;
	private bool clearMoveUp = false;
	private float clearMoveUpTime = 0f;
	private bool isCounting = false;
	private int currentTime = 0;

	void Awake()
	{
		instance = this;
		unitControlManager.onCharacterDie = new UnitControlManager.OnGameOverHandler(OnCharacterDie);
	}

	void OnDestroy()
	{
		instance = null;
	}

	IEnumerator Start()
	{
		dataManager = DataManager.Instance;
		dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.INGAME_SCENE;
		stageManager.onStageClear = new StageManager.OnClearDelegate(OnStageClear);
		SetGameData();
		CameraManager.Instance.SetLoadingPercent(10);

		yield return 0;

		Init();
		CameraManager.Instance.SetLoadingPercent(50);

		while (LoadingStep > 0)
		{
			yield return 0;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		CameraManager.Instance.SetLoadingPercent(100);
		CameraManager.Instance.ShowLoading(false, true);

		StartCoroutine(GameStartCoroutine());
	}

	// The pilots and wingman parts equipped on the account fly this stage.
	void SetGameData()
	{
		GlobalData.InGameData inGameData = dataManager.GetInGameData;
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		inGameData.mainCharIndex = (int)account.mainCharacterIndex.Value;
		inGameData.subCharIndex = (int)account.subCharacterIndex.Value;
		inGameData.mainWeaponPartsIndex = (int)account.mainWeaponParts.Value;
		inGameData.subWeaponPartsIndex = (int)account.subWeaponParts.Value;
	}

	void Init()
	{
		GlobalData.InGameData inGameData = dataManager.GetInGameData;

		currentRespawnCount = 0;
		effectManager.Init();
		StartCoroutine(effectManager.PrepareParticleEffect("Hit", 200));
		StartCoroutine(effectManager.PrepareParticleEffect("Explosion", 100));

		unitManager.CreateAllCharacter(inGameData.mainCharIndex, inGameData.subCharIndex,
			dataManager.GetAccountData.GetFindCharacterStarCount(inGameData.mainCharIndex),
			dataManager.GetAccountData.GetFindCharacterStarCount(inGameData.subCharIndex));
		unitControlManager.SetShowAllCharacter(false);

		stageManager.Init();
		inputManager.Init();
		unitControlManager.Init();
		unitControlManager.ShowUI(false);
		soundManager.InstanceInit();
		gameSound.Init();
		gameSound.ResumeAll();
		gameStoreUI.Init();

		isClear = false;
		stageEnd = false;
		rewardOpened = false;
		clearMove = clearMoveUp = false;
		dieBack.SetActive(false);
		resultUI.gameObject.SetActive(false);
		respawnUI.gameObject.SetActive(false);
		rewardPopupUI.gameObject.SetActive(false);

		phaseResultUI.onComboChange = new System.Action(OnComboChange);
		phaseResultUI.Init(true);

		if (unitControlManager.MainCharacter == null)
		{
			return;
		}
		PreCreateUnit();
	}

	void PreCreateUnit()
	{
		Character[] characters = { unitControlManager.MainCharacter, unitControlManager.SubCharacter };
		foreach (Character character in characters)
		{
			if (character != null)
				StartCoroutine(character.PreCreateProjectile());
		}
		if (unitControlManager.AddWeapon != null)
		{
			StartCoroutine(unitControlManager.AddWeapon.PreCreateProjectile());
		}

		// the cross missiles of the clear and the score item effect
		Projectile.InitData initData = new Projectile.InitData();
		initData.prefabName = "CrossMissile";
		initData.moveSpeed = 1000f;
		unitManager.PreCreateProjectile(initData);
		initData.prefabName = "FX_ScoreItem";
		initData.moveSpeed = 0f;
		unitManager.PreCreateProjectile(initData);

		// a few of each item text effect, fired by ShowItemTextEffect
		itemTextFx.Clear();
		foreach (KeyValuePair<int, string> pair in itemTextFxName)
		{
			List<Projectile> list = new List<Projectile>();
			initData.prefabName = pair.Value;
			for (int i = 0; i < ITEM_TEXT_FX_COUNT; ++i)
			{
				Projectile fx = unitManager.CreateProjectile(initData, false, false);
				if (fx == null)
					continue;
				fx.projectileCreateType = eProjectileCreateType.FX_EFFECT;
				fx.FxShowTime = 1.1f;
				list.Add(fx);
			}
			itemTextFx[pair.Key] = list;
		}
	}

	IEnumerator GameStartCoroutine()
	{
		Character main = unitControlManager.MainCharacter;
		if (main == null)
		{
			yield break;
		}

		// the pilot rushes in
		appearance = true;
		main.Show(true);
		main.AppearanceRushEffect = effectManager.PlayEffect("Rush_Barrier_Big", false, main.rushEffectSlot,
			main.rushEffectSlot.position, Vector3.zero, Vector3.one, false);
		unitControlManager.SetShowAllCharacter(true);
		gameSound.PlayOneShotAudio("UI_Naration1", eSoundType.FX);

		stageManager.PlayBackground();
		OnComboChange();
		gameSound.PlayAudio(dataManager.GetGlobalGameData.IsBossRaid ? "BGM_Boss" : "BGM_InGame", true, eSoundType.BGM);

		yield return new WaitForSeconds(startDelay);

		effectManager.StopEffect(main.AppearanceRushEffect);
		stageManager.PlayStage();

		unitControlManager.ShowUI(true);
		appearance = false;
		inputManager.IsHold = false;
		unitControlManager.SetAttackAllCharacter(true);
		unitControlManager.ActBuyItemListBuff();
	}

	void OnComboChange()
	{
		stageManager.SetBackgroundSpeed(phaseResultUI.CurrentMapScrolSpeed, 1f);
		stageManager.SetBackgroundMask(phaseResultUI.CurrentMapAlpha);
	}

	#region Death, respawn, game over

	// UnitControlManager.onCharacterDie: the main character has lost its last life.
	public void OnCharacterDie()
	{
		if (stageEnd)
		{
			return;
		}

		dieBack.SetActive(true);
		respawnUI.onRespawn = OnRespawn;
		respawnUI.onGameOver = GameOver;
		StartCoroutine(respawnUI.Open());
	}

	// RespawnUI paid for a revive: the same pilot comes back with full life.
	void OnRespawn()
	{
		currentRespawnCount++;
		respawnUI.gameObject.SetActive(false);
		GameTimer.Pause = false;

		Character main = unitControlManager.MainCharacter;
		GlobalData.InGameData inGameData = dataManager.GetInGameData;
		main.Respawn(dataManager.GetAccountData.GetFindCharacterStarCount(inGameData.mainCharIndex));

		int maxLife = inGameData.MaxLife();
		unitControlManager.lifeUI.Init(maxLife);
		unitControlManager.lifeUI.SetGauge(maxLife);
		unitControlManager.CurrentCharacterFaceUIMissionFail(false);
		unitControlManager.CharacterFaceUIHitBackShow(false);
		unitControlManager.PilotFaceGlassInit();
	}

	// Respawn refused, or the run quit from the pause popup: the stage is failed.
	public void GameOver()
	{
		if (stageEnd)
		{
			return;
		}

		respawnUI.gameObject.SetActive(false);
		StartCoroutine(ShowResultUI(false));
	}

	#endregion

	#region Stage clear and result

	void OnStageClear()
	{
		StartCoroutine(ShowResultUI(true));
	}

	IEnumerator ShowResultUI(bool clear)
	{
		GameTimer.Pause = false;
		isClear = clear;
		stageEnd = true;
		unitControlManager.TagAble = false;
		inputManager.IsHold = true;

		Character main = unitControlManager.MainCharacter;
		if (!clear || main == null)
		{
			stageManager.missionFail.SetTrigger("Start");
		}
		else
		{
			yield return new WaitForSeconds(1.5f);

			// the pilot glides to the centre, then flies off the top
			unitControlManager.ChangeMainCharacterMove(eCharacterMoveType.IDLE, Vector3.zero);
			gameSound.PlayOneShotAudio("UI_Naration2", eSoundType.FX);
			gameSound.PlayOneShotAudio("UI_Speedup", eSoundType.FX);
			main.ReduceLifePause = true;
			main.SetAttack(false);
			if (unitControlManager.AddWeapon != null)
			{
				unitControlManager.AddWeapon.SetAttack(false);
			}
			main.SetClearMode();
			clearMove = true;

			yield return new WaitForSeconds(2.5f);

			clearMoveUp = true;
			clearMoveUpTime = 0f;
			gameSound.PlayAudio("Booster", false, eSoundType.FX);

			yield return new WaitForSeconds(1f);

			gameSound.PlayOneShotAudio("UI_MissionSuccess", eSoundType.FX);
			stageManager.missionClear.SetTrigger("Start");
		}

		yield return new WaitForSeconds(2f);

		stageManager.SetBackgroundSpeed(150f, 0.2f);
		stageManager.SetBackgroundMask(0f);
		unitControlManager.ShowUI(false);
		if (unitControlManager.MainCharacter != null)
		{
			unitControlManager.MainCharacter.ForceDie();
		}

		PopupManager.Instance.ShowBlockBox(false);
		resultUI.onExit = ExitToMainMenu;
		resultUI.gameObject.SetActive(true);
	}

	void ClearMoveAct()
	{
		if (!isClear || !clearMove)
			return;

		Character main = unitControlManager.MainCharacter;
		if (main == null)
			return;

		float step = GameTimer.smoothDeltaTime * main.moveSpeed;
		Vector3 pos = main.transform.position;
		if (!clearMoveUp)
		{
			pos.x = Approach(pos.x, 240f, step);
			pos.y = Approach(pos.y, 250f, step * 2f);
		}
		else if (clearMoveUpTime < 3f)
		{
			clearMoveUpTime += GameTimer.smoothDeltaTime;
			pos.y += step * 3f;
		}
		main.transform.position = pos;

		WeaponParts addWeapon = unitControlManager.AddWeapon;
		if (addWeapon != null && !addWeapon.attatchedToCharacter)
		{
			addWeapon.transform.position = main.addWeaponSlot.position;
		}
	}

	static float Approach(float value, float target, float step)
	{
		if (value < target)
			return value + step > target ? target : value + step;
		return value - step < target ? target : value - step;
	}

	public void ShowPhaseResultUI(GlobalData.eStageClearGrade grade, int killCount, int totalCount, bool showFont = true)
	{
		if (unitControlManager.MainCharacter == null)
		{
			return;
		}

		// a boss phase is over: its music gives way to the stage music
		if (!showFont && !dataManager.GetGlobalGameData.IsBossRaid)
		{
			gameSound.FadeOut("BGM_Boss", 3f, eSoundPlayType.PLAYAUDIO, eSoundType.BGM);
			gameSound.FadeIn("BGM_InGame", 3f, eSoundPlayType.PLAYAUDIO, eSoundType.BGM);
		}
		StartCoroutine(DelayPhaseResult(grade, killCount, totalCount, showFont));
	}

	IEnumerator DelayPhaseResult(GlobalData.eStageClearGrade grade, int killCount, int totalCount, bool showFont)
	{
		yield return new WaitForSeconds(0.5f);
		phaseResultUI.Show(grade, killCount, totalCount, showFont);
	}

	// First clear of a stage: its reward (jewel, materials or a pilot) is granted and shown once, only when cleared.
	public void OpenRewardPopup()
	{
		DataTable.ST_STAGE_INFO stageInfo = dataManager.GetStageTable(dataManager.GetInGameData.stageSelectIndex);
		if (!isClear || rewardOpened || stageInfo == null)
		{
			return;
		}

		rewardOpened = true;
		rewardPopupUI.gameObject.SetActive(true);
		rewardPopupUI.Init(stageInfo.RewardType, stageInfo.RewardIndex, stageInfo.RewardAmount);
	}

	// Retry or next stage: items are bought in the "ItemShop" popup, whose start reloads the scene.
	public void OpenItemStorePopup()
	{
		GameObject popup = PopupManager.Instance.OpenPopup("ItemShop", 0, null, null, "ST_LAUNCH_READY_SCENE_000006", "ST_LAUNCH_READY_SCENE_000001");
		popup.GetComponent<ItemControl>().ShowSprite(true, true, false);
	}

	public void OpenBossRaidPopup()
	{
		PopupManager.Instance.OpenPopup("BossRaidPopup");
	}

	#endregion

	#region Scene exits

	// ItemControl / StageInfoPopup start the next run here: the scene is loaded again.
	public void OnReadyBtnDown()
	{
		LoadScene(SCENE_NAME);
	}

	// Result buttons that lead to a lobby screen (upgrade, package store).
	public void ClickedAction(GlobalData.MAINMENU_STEP step)
	{
		dataManager.GetStepData.SaveMainMenuStep(step);
		ExitToMainMenu();
	}

	// ResultUI.onExit
	void ExitToMainMenu()
	{
		LoadScene(MAINMENU_SCENE_NAME);
	}

	void LoadScene(string sceneName)
	{
		CameraManager.Instance.ShowLoading(true, true);
		GameTimer.Pause = false;
		gameSound.StopAll();
		Release();
		Application.LoadLevel(sceneName);
	}

	void Release()
	{
		foreach (List<Projectile> list in itemTextFx.Values)
		{
			foreach (Projectile fx in list)
			{
				if (fx != null)
					fx.Release();
			}
		}
		itemTextFx.Clear();

		if (stageManager.CurrentGroup != null && stageManager.CurrentGroup.nodeList != null)
		{
			foreach (StageNode node in stageManager.CurrentGroup.nodeList)
			{
				if (node != null)
					node.Release();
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

	#region Pause

	public void Pause()
	{
		if (isCounting || stageEnd)
		{
			return;
		}

		inputManager.TouchUI = true;
		gameSound.PauseAllByType(eSoundType.FX);
		PopupManager.Instance.OpenPopup("Pause", 0, GameExitConfirm, Resume);
	}

	public void GameExitConfirm()
	{
		PopupManager.Instance.OpenPopup("GameExitConfirm", 0, GameOver, null, "ST_MAINSCENE_EXIT_0000001", "ST_MAINSCENE_EXIT_0000002");
	}

	// The pause popup closed: play resumes after a 3-2-1 count (counted in real time, the game clock is stopped).
	public void Resume()
	{
		inputManager.TouchUI = false;
		if (GameTimer.Pause)
		{
			StartCoroutine(CountDown());
		}
	}

	IEnumerator CountDown()
	{
		unitControlManager.ShopUIBtnEnable(true);
		isCounting = true;
		countImage.gameObject.SetActive(true);
		for (currentTime = 3; currentTime > 0; --currentTime)
		{
			countImage.SetSprite("d" + currentTime);
			System.DateTime end = System.DateTime.Now.AddSeconds(0.5);
			while (System.DateTime.Now < end)
			{
				yield return 0;
			}
		}

		countImage.gameObject.SetActive(false);
		isCounting = false;
		GameTimer.Pause = false;
		if (!isClear)
		{
			inputManager.IsHold = false;
		}
		gameSound.ResumeAll();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (PopupManager.Instance == null || CameraManager.Instance.loading.activeSelf)
		{
			return;
		}

		if (isCounting)
		{
			currentTime = 3;
		}
		else if (pauseStatus)
		{
			Pause();
		}
	}

	#endregion

	#region In-game shops

	// storeBtn: the in-game item store, bought items take effect after its count-down.
	public void OnStoreBtn()
	{
		if (isCounting || stageEnd || appearance)
		{
			return;
		}

		GameTimer.Pause = true;
		inputManager.IsHold = true;
		dieBack.SetActive(true);
		gameStoreUI.ShowSprite(false);
	}

	// RespawnUI short of jewels (tab 0) or Ray (tab 1).
	public void OpenGamePropertyStoreUI(int tab)
	{
		gamePropertyStoreUI.gameObject.SetActive(true);
		gamePropertyStoreUI.SetLevel((int)dataManager.GetAccountData.level.Value);
		if (tab == 0)
		{
			gamePropertyStoreUI.OnAccountJewel();
		}
		else
		{
			gamePropertyStoreUI.myOnAccountRay();
		}
	}

	// Ray was bought in the Ray shop popup.
	public void myUpdateRayText()
	{
		gamePropertyStoreUI.SetRatText();
	}

	#endregion

	public void ShowItemTextEffect(int itemIndex)
	{
		List<Projectile> list;
		if (unitControlManager.MainCharacter == null || !itemTextFx.TryGetValue(itemIndex, out list))
		{
			return;
		}

		Vector3 pos = unitControlManager.MainCharacter.unitObject.transform.position;
		pos.y += 50;
		pos.z -= 50;

		Projectile fx = list.Find(item => item != null && !item.BFire);
		if (fx != null)
		{
			fx.transform.parent = null;
			fx.transform.position = pos;
			fx.SetFire(true);
		}
	}

	public void PlayMultyAudio(string name, float time)
	{
		if (gameSound != null)
			gameSound.PlayMultyAudio(name, time, eSoundType.FX);
	}

	public void StopMultyAudio(string name)
	{
		if (gameSound != null)
			gameSound.Stop(name);
	}

	void Update()
	{
		if (PopupManager.Instance == null)
		{
			return;
		}

		ClearMoveAct();

		if (Input.GetKeyDown(KeyCode.Escape) && !appearance && !TutorialStopStep && !CameraManager.Instance.loading.activeSelf)
		{
			Pause();
		}
	}
}
