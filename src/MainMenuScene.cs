/*
 * Runs the lobby scene ("MainMenu") as a single instance. Start marks the scene as MAINUI_SCENE,
 * starts the lobby sound, sets up the upper view, the stage map and the pilot slide, hides the
 * loading screen, hands the main-menu step left by the game scene to StepManager, opens the lobby
 * tutorial when the account stands at one of its steps, then sets up the lower view and the pilot on
 * show. Each frame a left or right slide brings the next pilot. OnReayBtnDown leaves for the chosen
 * stage.
 */
using UnityEngine;

public class MainMenuScene : MonoBehaviour
{
	public SoundManager soundManager;
	public GameSound lobbySound;

	public UpperViewManager upperViewManager;
	public LowerViewManager lowerViewManager;
	public StageStepManager stageStepManager;
	public StepManager stepManager;

	public PilotManager pilotManager;
	public SlideMove slideMove;
	public UITouchSlide slide;
	public UnitIndigator indigator;
	public CharacterInfoManager characterInfoMgr;

	public UnitManager unitManager;
	public UnitControlManager unitControlManager;

	const string GAME_SCENE_NAME = "GameScene";

	public static MainMenuScene Instance
	{
		get;
		private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Start()
	{
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo accountData = dataManager.GetAccountData;
		dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.MAINUI_SCENE;
		// A fresh in-game record for the next stage: the item shop adds the items bought here.
		dataManager.GetInGameData.Init();

		soundManager.InstanceInit();
		lobbySound.Init();
		lobbySound.PlayAudio("Main_BGM", true, eSoundType.BGM);
		// The saved sound settings (SupportPopup) mute the lobby from the start.
		if (!accountData.mBGMSound_On)
			lobbySound.OffSoundByType(eSoundType.BGM);
		if (!accountData.mFXSound_On)
			lobbySound.OffSoundByType(eSoundType.FX);

		upperViewManager.Init();
		stageStepManager.Init();
		pilotManager.Init();
		indigator.Render(pilotManager.CurrentPilot, dataManager.dataTable.st_character.Count, UnitIndigator.INDI.CHARACTER);

		CameraManager.Instance.ShowLoading(false);
		stepManager.StepUpdate();

		// The lobby tutorial starts at each TUTORIAL_STEP value of tutorialComplete (0, 3, 6, 8).
		if (System.Enum.IsDefined(typeof(GlobalData.TUTORIAL_STEP), (int)accountData.tutorialComplete.Value))
		{
			OpenPopupState(PopupManager.POPUP_STATE.TUTORIAL);
		}

		// The preview units come last: the equipped parts and the pilot on show.
		lowerViewManager.Init();
		characterInfoMgr.Init(pilotManager.CurrentPilot);
		CharacterRender();
	}

	void Update()
	{
		UITouchSlide.Direction direction = slide.SlideDirection;
		if (direction == UITouchSlide.Direction.LEFT || direction == UITouchSlide.Direction.RIGHT)
		{
			lobbySound.PlayOneShotAudio("UI_Slide", eSoundType.FX);
			pilotManager.PilotSlideMove(direction);
			CharacterRender();
		}

		slideMove.SlideMoveUpdate();
	}

	/// <summary>
	/// Shows the pilot that PilotManager has on show: its preview unit and information, and the
	/// main/sub equip marks.
	/// </summary>
	public void CharacterRender()
	{
		int index = pilotManager.CurrentPilot;

		characterInfoMgr.Render(index);
		upperViewManager.EquipButton(index);
	}

	/// <summary>
	/// TUTORIAL: the equip button stops its hint animation and the "Tutorial" popup opens for the
	/// account's tutorial step, unless it is already open (GameTutorial calls back here on start).
	/// </summary>
	public void OpenPopupState(PopupManager.POPUP_STATE state)
	{
		switch (state)
		{
		case PopupManager.POPUP_STATE.TUTORIAL:
			upperViewManager.equipBtn.TutorialOpen();

			if (!PopupManager.Instance.IsOpenPopup("Tutorial"))
			{
				GlobalData.TUTORIAL_STEP step = (GlobalData.TUTORIAL_STEP)DataManager.Instance.GetAccountData.tutorialComplete.Value;
				PopupManager.Instance.OpenPopup("Tutorial", 0, null, null, step.ToString());
			}
			break;
		}
	}

	/// <summary>
	/// Starts the stage chosen on the stage map (InGameData.stageSelectIndex, the items bought in
	/// the item shop): saves, shows the loading screen and loads the game scene.
	/// </summary>
	public void OnReayBtnDown()
	{
		DataManager.Instance.SaveToPlayerPrefabs();
		CameraManager.Instance.ShowLoading(true, true);
		lobbySound.StopAll();

		Application.LoadLevel(GAME_SCENE_NAME);
	}
}
