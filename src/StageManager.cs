/*
 * Singleton that builds the stage for the current game and moves play through it. Init replaces
 * any existing groups with one StageGroup prefab, picked from the stage index or the boss raid
 * prefab name. It then loads that group's background and gives each group OnStageNodeClear as its
 * clear callback. PlayStage starts the current group; each node clear counts a stage and, two
 * seconds later, either advances the group to its next node or, at the last node, speeds up the
 * background and raises onStageClear. Backgrounds are cached by name and swapped through
 * SetChangeBackground, and OnEventStageClear cycles groups through the in/out animator callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageManager : MonoBehaviour 
{
	public delegate void OnClearDelegate();
	public OnClearDelegate onStageClear;

	public FSM.StateGroup[] clearCondition;

    public tk2dCamera camera;

    public InOutAnimator inOutAnimator;

    /// <summary>
    /// Keyed by the name from StageGroup.backGround; LoadBackGround adds only the loaded group's
    /// entry.
    /// </summary>
    private Dictionary<string, GameBackground> backGround = new Dictionary<string, GameBackground>();
    private GameBackground currentBG;
    public GameBackground CurrentBG { get { return currentBG; } }

    public StageGroup[] groupList;
    /// <summary>
    /// Index into groupList for currentGroup; wraps to 0 in OnEventStageClear.
    /// </summary>
    private int currentGroupIndex;

    public Animator stageStart;
    public Animator stageClear;
    public Animator missionFail;
    public Animator missionClear;

    public Animator tagText;

    public GameObject ReadyGo;

    private StageGroup currentGroup;
    public StageGroup CurrentGroup
    {
        get { return currentGroup; }
    }

    private int stageCount;
    public int StageCount
    {
        get { return stageCount; }
    }

	private static StageManager instance;
	public static StageManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
        // The last Awake wins; OnDestroy clears the reference, so Instance is null once this
        // object is gone.
        instance = this;
	}
    void OnDestroy()
    {
        instance = null;
    }

	public void Init()
	{
		// LoadStageGroup must run first, since LoadBackGround reads groupList[0].
		LoadStageGroup();
        LoadBackGround();

		for (int i = 0; i < groupList.Length; ++i)
		{
			groupList[i].Init(OnStageNodeClear);
		}

		currentGroupIndex = 0;
		currentGroup = groupList[currentGroupIndex];
		stageCount = 0;
	}

	public void LoadStageGroup()
	{
		// Without DataManager the inspector-assigned groupList is kept as is.
		if (DataManager.Instance == null)
		{
			return;
		}
		
		for (int i = 0; i < groupList.Length; ++i)
		{
			// DestroyImmediate removes the old groups at once, before the single replacement is
			// created.
			Object.DestroyImmediate(groupList[i].gameObject);
		}
		
		groupList = new StageGroup[1];
		
		string loadStagePath = "prefabs/Stage/Stage" + DataManager.Instance.GetInGameData.stageSelectIndex.ToString();

		// Boss raids load the prefab named in the in-game data instead of Stage plus the selected
		// index, where index 3 gives prefabs/Stage/Stage3.
		if ( DataManager.Instance.GetInGameData.isBossRaid )
		{
			loadStagePath = "prefabs/Stage/" + DataManager.Instance.GetInGameData.bossRaidStagePrefabName;
		}

		GameObject prefab = (GameObject)Resources.Load( loadStagePath );
		
		GameObject clone = (GameObject)Object.Instantiate(prefab);
		clone.name = prefab.name;
		clone.transform.parent = transform;
		
		groupList[0] = clone.GetComponent<StageGroup>();
	}

    void LoadBackGround()
    {
        string path = "prefabs/StageBackGround/" + groupList[0].backGround;
        GameObject prefab = (GameObject)Resources.Load(path);

        GameObject clone = (GameObject)Object.Instantiate(prefab);
        backGround[groupList[0].backGround] = clone.GetComponent<GameBackground>();
        // Stays hidden until PlayBackground or SetChangeBackground turns it on.
        clone.SetActive(false);
    }

	public void PlayStage()
	{
		if (stageStart != null)
		{
			stageStart.SetTrigger("Start");
			// The gift bag prompt is scheduled only when a start animator is assigned.
			StartCoroutine(ShowGiftBag());
		}
		currentGroup.gameObject.SetActive(true);
		currentGroup.StartStage();

    }

	IEnumerator ShowGiftBag()
	{
		yield return new WaitForSeconds(1.5f);
		DataManager dataManager = DataManager.Instance;
		int tutorialComplete = (int)(dataManager.GetAccountData.tutorialComplete.Value);

		//弹礼包逻辑
		Debug.Log("弹礼包战斗开始; 34");

		// Shared by both callbacks passed to StarGiftBab, so either outcome resumes the game timer
		// and releases the input held below.
		System.Action closeGift = delegate {
			GameTimer.Pause = false;
			

			if (GameSceneManager.Instance != null)
                GameSceneManager.Instance.inputManager.IsHold = false;
		};

		GameTimer.Pause = true;

		if (GameSceneManager.Instance != null)
		    GameSceneManager.Instance.inputManager.IsHold = true;

		dataManager.StarGiftBab(33, false, closeGift, closeGift);
		DataManager.Instance.SaveToPlayerPrefabs();
	}

	public void PlayEventStage()
	{
    }

    public void PlayBackground()
    {
        // Requires the current group's background name to be a key added by LoadBackGround.
        currentBG = backGround[currentGroup.backGround];
        currentBG.gameObject.SetActive(true);
        currentBG.Init(camera);
        currentBG.StartScroll(0);
    }

	private void OnStageNodeClear()
	{
		// stageCount goes up once per cleared node of any group, since every group gets this
		// callback.
		stageCount++;
		StartCoroutine(OnStageClearAnim());
	}

	private void OnEventStageClear()
	{
		currentGroupIndex++;
		if (currentGroupIndex >= groupList.Length)
		{
			// Wraps around: with a single group the index goes from 0 to 1 and back to 0,
			// reselecting the same group.
			currentGroupIndex = 0;
		}
		currentGroup = groupList[currentGroupIndex];
        
        // Passes the group as the StageGroup argument with no event stage, so the in/out handlers
        // take their stage branch.
        inOutAnimator.BackgroundAnimation(backGround[currentGroup.backGround].animatorIndex,currentGroup, null, OnInAnimation, OnOutAnimation);
    }

    IEnumerator OnStageClearAnim()
    {
        yield return new WaitForSeconds(2.0f);

        // next stage : in same stage in scene.
        if (currentGroup.IsStageFinish() == false)
        {
            // The start animation plays here only while CurrentStep is still 0, that is before
            // StartStage has been called on the group.
            if (stageStart != null && currentGroup.CurrentStep == 0)
            {
				stageStart.SetTrigger("Start");
				Debug.Log( "这里222");
            }
            currentGroup.NextStage();
        }
        // go to next stage
        else
        {
            // Exits without touching the background when nothing listens for the clear or there is
            // no main character.
            if (onStageClear == null || UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null)
            {
                yield break;
            }
            // currentBG must already be set by PlayBackground or SetChangeBackground.
            currentBG.SetSpeed(currentBG.maxSpeed, 2.0f);
            onStageClear();
        }
    }

    /// <summary>
    /// This and the two setters below act on currentBG, so they need a background to have been
    /// started first.
    /// </summary>
    public void SetBackgroundSpeed(float speed, float time = 1)
    {
        currentBG.SetSpeed(speed, time);
    }

    public void SetBackgroundMask(float alpha)
    {
        currentBG.SetBlackMaskAlpha(alpha);
    }

    public void SetChangeLoopIndex(int index)
    {
        currentBG.SetLoopIndex(index);
    }

    public void SetChangeBackground(string name)
    {
        // Unknown names are ignored and the current background keeps playing.
        if (backGround.ContainsKey(name) == false)
        {
            return;
        }
        if (currentBG != null)
        {
            currentBG.gameObject.SetActive(false);
        }
        // Each switch calls Init with the camera and StartScroll(0) on the new background before
        // making it current.
        backGround[name].gameObject.SetActive(true);
        backGround[name].Init(camera);
        backGround[name].StartScroll(0);
        currentBG = backGround[name];
    }

    private void OnInAnimation(StageGroup stage, EventStageGroup eventStage)
    {
        if (stage != null)
        {
            // A normal stage turns rush mode off and switches to its own background; an event
            // stage turns rush mode on.
            UnitControlManager.Instance.SetRushMode(false);
            SetChangeBackground(stage.backGround);
        }
        else if (eventStage != null)
        {
			UnitControlManager.Instance.SetRushMode(true);
        }
    }

    private void OnOutAnimation(StageGroup stage, EventStageGroup eventStage)
    {
        if (stage != null)
        {
			if (stageStart != null)
			{
				Debug.Log("这里33333");
				stageStart.SetTrigger("Start");
            }
            stage.gameObject.SetActive(true);
            stage.StartStage();
        }
        else if (eventStage != null)
        {
            // The regular group is hidden while the event stage plays.
            currentGroup.gameObject.SetActive(false);
            eventStage.gameObject.SetActive(true);
            eventStage.StartStage();
        }
    }
}
