/*
 * Plays the end-of-phase result sequence on a single clock, currentTime. Show records the grade
 * and updates the combo value along with the map alpha and scroll speed. It then resets per-show
 * state through Init and turns on the phase number, grade, kill count and multiplier widgets.
 * Update then paces everything from that clock: combo digits step after 0.15 s, the kill counter
 * runs after 0.5 s, and pooled score items burst after 1.1 s before a bonus score is counted out
 * in slices. FadeOut runs after 2 s and End hides the UI after 3.3 s. The combo value, alpha and
 * speed carry over between shows unless Init receives true.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhaseResultUI : MonoBehaviour
{
    /// <summary>
    /// Floor for the combo value, and also the value the kill counters reset to.
    /// </summary>
    private const int minComboNum = 0;

    public Animator phaseNumObj;
    public tk2dSprite phaseNumText01;
    public tk2dSprite phaseNumText10;

    public Animator[] gradeTextObj; //0이면 EXCELLENT, 1이면 NICE, 2이면 CLEAR, 3이면 MISS

    public Animator TimeBonus2;

    public Animator XObj;   //X2
    public tk2dSprite xNumText01;
    public tk2dSprite xNumText02;

    public Animator textAnimator;
    public tk2dTextMesh killCountText;  //죽인 몬스터 숫자
    public tk2dTextMesh defaultText;
    public tk2dTextMesh totalCountText; //전체 몬스터 숫자

    GlobalData.eStageClearGrade currentGrade = GlobalData.eStageClearGrade.NONE;

    /// <summary>
    /// Seconds since Show, advanced by GameTimer.smoothDeltaTime in Update; every stage of the
    /// sequence is gated on it.
    /// </summary>
    float currentTime = 0f;
    /// <summary>
    /// Counts down from 1.1 s in Update; score items start appearing only once it reaches zero.
    /// </summary>
    float makeScoreItemTime = 1.1f;
    /// <summary>
    /// Thresholds on currentTime: past fadeOutTime FadeOut runs on every frame, and past endTime
    /// End hides the UI.
    /// </summary>
    float fadeOutTime = 2f;
    float endTime = 3.3f;

    string startTriggerName = "Start";
    string endTriggerName = "End";

    /// <summary>
    /// Update does nothing while this is false; Show sets it and End clears it.
    /// </summary>
    bool showResultUI = false;

    //숫자 카운트
    bool startCountNum = false;         //숫자 카운트 시작
    bool makeItemStart = false;     //아이템 생성 시작
    int killNum = 0;
    int currentNum = 0;

    /// <summary>
    /// Pool of score item projectiles, built once in Init and reused on every show.
    /// </summary>
    List<Projectile> scoreItemList = new List<Projectile>();

    int showItemNum = 0;
    int currentShowItemNum = 0;
    /// <summary>
    /// Seconds between item activations; Show sets it to 0.05.
    /// </summary>
    float showItemTerm = 0f;
    float currentShowItemTime = 0f;
    /// <summary>
    /// Copied from the combo value in Show; the bonus handed out is PhaseScore times this rate.
    /// </summary>
    int bonusScoreRate = 0;

    bool addBonusScore = false;
    /// <summary>
    /// Countdown before bonus counting starts; MakeScoreItem re-arms it to 0.3 s on every frame it
    /// still runs.
    /// </summary>
    float scoreCountTime = 0f;

    bool startBonusScoreNumCount = false;   //점수 숫자 카운트 시작
    int currentBonusScoreCountNum = 0;      //점수 숫자 카운트 개수
    int currentScore = 0;
    int currentBonusScore = 0;

    /// <summary>
    /// Budgets in DateTime ticks of 100 ns each: 300000 is 30 ms per kill count step and 600000 is
    /// 60 ms per bonus slice, measured on wall-clock time rather than GameTimer.
    /// </summary>
    long tick;
    long prevTick;
    long tick02;
    long prevTick02;

    Vector3 orignFXScoreItemPos = new Vector3();
    /// <summary>
    /// The y value is replaced in Init when a game board exists; x and z stay as given.
    /// </summary>
    Vector3 fxScoreItemPos = new Vector3(240f, 490f, 60f);

    float aspectRate = 0f;
    /// <summary>
    /// Aspect ratio the layout offsets are authored for; Init scales them by aspect / 0.6.
    /// </summary>
    float standardAspectRate = 0.6f;
    float orignPosRate = 0f;
    float orignFXScoreItemPosRate = 0f;

    int clearPhaseNum = 0;

    /// <summary>
    /// Combo value currently drawn by the digits; ComboNumCount walks it toward currentComboNum one
    /// step at a time.
    /// </summary>
    int prevComboNum = 0;
    int currentComboNum = 0;
    float currentMapAlpha = 0f;
    /// <summary>
    /// SetCurrentComboNum keeps map alpha within minMapAlpha..maxMapAlpha.
    /// </summary>
    public float maxMapAlpha = 0.9f;
    public float minMapAlpha = 0f;
    public float alphaNice = 0.1f;
    public float alphaExcellent = 0.2f;

    int currentMapScrolSpeed = 100;
    /// <summary>
    /// SetCurrentComboNum keeps scroll speed within minMapScrolSpeed..maxMapScrolSpeed.
    /// </summary>
    public int minMapScrolSpeed = 100;
    public int maxMapScrolSpeed = 500;
    public int speedNice = 110;
    public int speedExcellent = 200;

    /// <summary>
    /// Invoked at the end of every SetCurrentComboNum call, after combo, alpha and speed are
    /// updated, even when the grade changed none of them.
    /// </summary>
    public System.Action onComboChange = null;

    /// <summary>
    /// Delay after Show before combo digits start stepping; comboNumCountTerm then paces each step
    /// at 0.15 s, and because it starts at 0 the first step is immediate.
    /// </summary>
    float comboNumCountStartTime = 0.15f;
    float comboNumCountTerm = 0.0f;

    GameSound gameSound = null;

   //연출 중간에 나갔는지 안나갔는지
    public bool isOut;

    public int CurrentComboNum
    {
        get
        {
            return currentComboNum;
        }
    }

    public float CurrentMapAlpha
    {
        get
        {
            return currentMapAlpha;
        }
    }

    public int CurrentMapScrolSpeed
    {
        get
        {
            return currentMapScrolSpeed;
        }
    }

    /// <summary>
    /// Show calls this with no argument, so timers, counters and widgets reset but combo, alpha and
    /// speed survive; passing true also drops those three to their minima. It reads the phase
    /// number as CurrentIndex + 1 and takes PhaseScore as the bonus base. It deactivates this
    /// object, and Show reactivates it right after.
    /// </summary>
    public void Init(bool init = false)
    {
        clearPhaseNum = StageManager.Instance.CurrentGroup.CurrentIndex + 1;

        if (phaseNumObj != null)
        {
            phaseNumObj.gameObject.SetActive(false);
        }

        if (phaseNumText01 != null)
        {
            phaseNumText01.gameObject.SetActive(false);
        }

        if (phaseNumText10 != null)
        {
            phaseNumText10.gameObject.SetActive(false);
        }

        if (gradeTextObj != null)
        {
            for (int i = 0; i < gradeTextObj.Length; i++)
            {
                if (gradeTextObj[i] == null)
                {
                    continue;
                }

                gradeTextObj[i].gameObject.SetActive(false);
            }
        }

        if (TimeBonus2)
        {
            TimeBonus2.gameObject.SetActive(false);
        }

        if (XObj != null)
        {
            XObj.gameObject.SetActive(false);
        }

        if (xNumText01 != null)
        {
            xNumText01.gameObject.SetActive(false);
        }

        if (xNumText02 != null)
        {
            xNumText02.gameObject.SetActive(false);
        }

        if (textAnimator != null)
        {
            textAnimator.gameObject.SetActive(false);
        }

        currentGrade = GlobalData.eStageClearGrade.NONE;

        currentTime = 0f;
        makeScoreItemTime = 1.1f;
        fadeOutTime = 2f;
        endTime = 3.3f;

        startTriggerName = "Start";
        endTriggerName = "End";

        showResultUI = false;

        //숫자 카운트
        startCountNum = false;         //숫자 카운트 시작
        makeItemStart = false;     //아이템 생성 시작
        killNum = 0;
        currentNum = 0;

        aspectRate = UnitControlManager.Instance.gameCamera.camera.aspect;

        //아이템 카운트
        if (UnitControlManager.Instance.gameBoard != null)
        {
            orignFXScoreItemPos = gameObject.transform.position;
            // Example: an aspect of 0.5625 gives 240 * 0.5625 / 0.6 = 225 units below the board
            // for this UI, and 110 * 0.9375 = 103.125 further down for the score items.
            orignPosRate = 240f * aspectRate / standardAspectRate;
            orignFXScoreItemPosRate = 110f * aspectRate / standardAspectRate;
            orignFXScoreItemPos.y = UnitControlManager.Instance.gameBoard.transform.position.y - orignPosRate;
            fxScoreItemPos.y = orignFXScoreItemPos.y - orignFXScoreItemPosRate;
            gameObject.transform.position = orignFXScoreItemPos;
        }

        gameObject.SetActive(false);

        if (scoreItemList == null)
        {
            scoreItemList = new List<Projectile>();
        }

        // The pool is built only when empty, so repeated Init calls reuse the same items; a failed
        // creation is skipped rather than added.
        if (scoreItemList.Count <= 0)
        {
            scoreItemList.Clear();

            Projectile.InitData info = new Projectile.InitData();
            info.prefabName = "FX_ScoreItem";
            info.moveSpeed = 0f;
            info.owner = null;
            info.targetObj = null;

            for (int i = 0; i < 12; i++)
            {
                Projectile itemTemp = UnitManager.Instance.CreateProjectile(info);

                if (itemTemp != null)
                {
                    itemTemp.gameObject.transform.position = fxScoreItemPos;

                    itemTemp.gameObject.SetActive(false);
                    scoreItemList.Add(itemTemp);
                }
            }
        }

        showItemNum = 0;
        currentShowItemNum = 0;
        showItemTerm = 0f;
        currentShowItemTime = 0f;
        bonusScoreRate = 0;

        addBonusScore = false;
        scoreCountTime = 0f;

        startBonusScoreNumCount = false;   //점수 숫자 카운트 시작
        currentBonusScoreCountNum = 0;      //점수 숫자 카운트 개수
        // Captured per show as the base that BonusScoreNumCount multiplies by bonusScoreRate.
        currentScore = StageManager.Instance.CurrentGroup.CurrentNode.PhaseScore;
        currentBonusScore = 0;

        // Both timers restart from a full budget at the current wall-clock time, so each counter's
        // first step waits a full interval.
        tick = 300000;
        prevTick = System.DateTime.Now.Ticks;
        tick02 = 600000;
        prevTick02 = System.DateTime.Now.Ticks;
        comboNumCountStartTime = 0.15f;
        comboNumCountTerm = 0f;

        if (init)
        {
            prevComboNum = minComboNum;
            currentComboNum = minComboNum;
            currentMapAlpha = minMapAlpha;
            currentMapScrolSpeed = minMapScrolSpeed;
        }

        // The sound source is resolved once by scene type; in any other scene type it stays null.
        if (gameSound == null)
        {
            if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (TutorialGameSceneManager.Instance != null && TutorialGameSceneManager.Instance.gameSound != null)
                {
                    gameSound = TutorialGameSceneManager.Instance.gameSound;
                }
            }
            else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (GameSceneManager.Instance != null && GameSceneManager.Instance.gameSound != null)
                {
                    gameSound = GameSceneManager.Instance.gameSound;
                }
            }
        }
    }

    /// <summary>
    /// Saves the old combo in prevComboNum so the digits can animate the change. MISS drops all
    /// three values to their minima. CLEAR halves the combo, for example 5 to 2, and lowers alpha
    /// by alphaNice and speed by speedNice. NICE adds 1, alphaNice and speedNice, and EXCELLENT
    /// adds 3, alphaExcellent and speedExcellent. Results are clamped, so speed 450 plus 200 on
    /// EXCELLENT becomes 500.
    /// </summary>
    void SetCurrentComboNum(GlobalData.eStageClearGrade grade)
    {
        prevComboNum = currentComboNum;

        switch (grade)
        {
            case GlobalData.eStageClearGrade.MISS:
                currentComboNum = minComboNum;
                currentMapAlpha = minMapAlpha;
                currentMapScrolSpeed = minMapScrolSpeed;
                break;
            case GlobalData.eStageClearGrade.CLEAR:
                // The division is already integer, so FloorToInt receives a whole number.
                currentComboNum = Mathf.FloorToInt(currentComboNum / 2);
                if (currentComboNum < minComboNum)
                {
                    currentComboNum = minComboNum;
                }
                currentMapAlpha -= alphaNice;
                if (currentMapAlpha < minMapAlpha)
                {
                    currentMapAlpha = minMapAlpha;
                }
                currentMapScrolSpeed -= speedNice;
                if (currentMapScrolSpeed < minMapScrolSpeed)
                {
                    currentMapScrolSpeed = minMapScrolSpeed;
                }
                break;
            case GlobalData.eStageClearGrade.NICE:
                currentComboNum++;
                currentMapAlpha += alphaNice;
                if (currentMapAlpha > maxMapAlpha)
                {
                    currentMapAlpha = maxMapAlpha;
                }
                currentMapScrolSpeed += speedNice;
                if (currentMapScrolSpeed > maxMapScrolSpeed)
                {
                    currentMapScrolSpeed = maxMapScrolSpeed;
                }
                break;
            case GlobalData.eStageClearGrade.EXCELLENT:
                currentComboNum += 3;
                currentMapAlpha += alphaExcellent;
                if (currentMapAlpha > maxMapAlpha)
                {
                    currentMapAlpha = maxMapAlpha;
                }
                currentMapScrolSpeed += speedExcellent;
                if (currentMapScrolSpeed > maxMapScrolSpeed)
                {
                    currentMapScrolSpeed = maxMapScrolSpeed;
                }
                break;
            default:
                break;
        }

        if (onComboChange != null)
        {
            onComboChange();
        }
    }

    //숫자 카운트
    void CountKillNum()
    {
        // Once 0.5 s has passed, raises the displayed kill number by one per 30 ms of real time
        // until it reaches killNum. It then resets both counters to zero and stops, leaving the
        // text at the final value.
        if (!startCountNum)
        {
            return;
        }

        if (currentTime < 0.5f)
        {
            return;
        }

        if (currentNum >= killNum)
        {
            currentNum = minComboNum;
            killNum = minComboNum;
            startCountNum = false;
            return;
        }

        // Elapsed real ticks drain the budget, but a long frame still advances the count by at
        // most one.
        tick = tick - (System.DateTime.Now.Ticks - prevTick);
        prevTick = System.DateTime.Now.Ticks;

        if (tick < 0)
        {
            tick = 300 * 1000;

            currentNum++;
            killCountText.text = currentNum.ToString();
        }
    }

    /// <summary>
    /// After makeScoreItemTime expires, activates pooled items in pool order, one per showItemTerm,
    /// setting their "Move" bool, and stops after showItemNum. Each frame that passes the early
    /// checks re-arms the bonus countdown, so bonus counting begins about 0.3 s after the last such
    /// frame.
    /// </summary>
    void MakeScoreItem()
    {
        if (!makeItemStart)
        {
            return;
        }

        if (scoreItemList == null)
        {
            return;
        }

        if (scoreItemList.Count <= 0)
        {
            return;
        }

        if (makeScoreItemTime > 0)
        {
            return;
        }

        if (currentShowItemNum >= showItemNum)
        {
            makeItemStart = false;
            return;
        }

        currentShowItemTime += GameTimer.smoothDeltaTime;
        if (currentShowItemTime >= showItemTerm)
        {
            if (scoreItemList[currentShowItemNum] != null)
            {
                scoreItemList[currentShowItemNum].gameObject.SetActive(true);
                scoreItemList[currentShowItemNum].unitObject.SetBool("Move", true);

                currentShowItemNum++;
                currentShowItemTime = 0f;
            }
        }

        addBonusScore = true;
        scoreCountTime = 0.3f;
    }

    /// <summary>
    /// Drains scoreCountTime and, when it runs out, hands off to BonusScoreNumCount exactly once.
    /// </summary>
    void BonusScoreAdd()
    {
        if (!addBonusScore)
        {
            return;
        }

        scoreCountTime -= GameTimer.smoothDeltaTime;

        if (scoreCountTime <= 0f)
        {
            startBonusScoreNumCount = true;
            addBonusScore = false;
            return;
        }
    }

    /// <summary>
    /// Every 60 ms of real time, passes one slice of the bonus to SetScore, for showItemNum slices
    /// in all. The final slice also carries the division remainder, so the slices add up to
    /// currentScore * bonusScoreRate exactly.
    /// </summary>
    void BonusScoreNumCount()
    {
        if (!startBonusScoreNumCount)
        {
            return;
        }

        if (currentBonusScoreCountNum >= showItemNum)
        {
            startBonusScoreNumCount = false;
            return;
        }

        tick02 = tick02 - (System.DateTime.Now.Ticks - prevTick02);
        prevTick02 = System.DateTime.Now.Ticks;

        if (tick02 < 0)
        {
            tick02 = 600 * 1000;

            if (currentBonusScoreCountNum < showItemNum - 1)
            {
                currentBonusScore = currentScore * bonusScoreRate / showItemNum;
            }
            else
            {
                // Example: score 1001, rate 3 and 12 slices give 3003 / 12 = 250 for the first
                // eleven and 250 + 3 = 253 for the last, totalling 3003; a rate of 0 makes every
                // slice zero.
                currentBonusScore = currentScore * bonusScoreRate / showItemNum + (currentScore * bonusScoreRate) % showItemNum;
            }

            UnitControlManager.Instance.SetScore(currentBonusScore);

            currentBonusScoreCountNum++;
        }
    }

    /// <summary>
    /// Called on every frame past fadeOutTime, so the End flags on the phase number, text and grade
    /// animators are reissued each time. The rest runs only while isOut is false. It pauses
    /// GameTimer, holds input and calls StarGiftBab with the same callback for both outcomes. That
    /// callback releases the pause and input, sets TimeBonus2 Start and sets XObj End.
    /// </summary>
    void FadeOut()
    {
        if (phaseNumObj.gameObject.activeSelf)
        {
            phaseNumObj.SetBool(startTriggerName, false);
            phaseNumObj.SetBool(endTriggerName, true);
        }

        if (textAnimator.gameObject.activeSelf)
        {
            textAnimator.SetBool(startTriggerName, false);
            textAnimator.SetBool(endTriggerName, true);
        }

        switch (currentGrade)
        {
            case GlobalData.eStageClearGrade.EXCELLENT:
                gradeTextObj[0].SetBool(startTriggerName, false);
                gradeTextObj[0].SetBool(endTriggerName, true);
                break;
            case GlobalData.eStageClearGrade.NICE:
                gradeTextObj[1].SetBool(startTriggerName, false);
                gradeTextObj[1].SetBool(endTriggerName, true);
                break;
            case GlobalData.eStageClearGrade.CLEAR:
                gradeTextObj[2].SetBool(startTriggerName, false);
                gradeTextObj[2].SetBool(endTriggerName, true);
                break;
            case GlobalData.eStageClearGrade.MISS:
                gradeTextObj[3].SetBool(startTriggerName, false);
                gradeTextObj[3].SetBool(endTriggerName, true);
                break;
            default:
                break;
        }

        if (isOut)
        {
            return;
        }
        
        DataManager _dataMgr = DataManager.Instance;

        // Start is cleared on both animators now; the callback turns TimeBonus2 back on and ends
        // XObj later.
        TimeBonus2.SetBool(startTriggerName, false);

        XObj.SetBool(startTriggerName, false);

        System.Action cb = () =>
        {
            GameTimer.Pause = false;
            if (GameSceneManager.Instance != null)
            {
                GameSceneManager.Instance.inputManager.IsHold = false;
            }
            TimeBonus2.SetBool(startTriggerName, true);
            XObj.SetBool(endTriggerName, true);
        };
        // Pause and input hold are applied before the call, so they are in place whenever the
        // callback fires.
        GameTimer.Pause = true;
        if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.inputManager.IsHold = true;
        }
        Debug.Log(" 游戏过关(奖励时间过后); 37");
        _dataMgr.StarGiftBab(37, false, cb, cb);

        // Setting isOut makes later frames skip everything after the grade switch.
        DataManager.Instance.SaveToPlayerPrefabs();
        isOut = true;
    }

    /// <summary>
    /// Clears the phase-clear flag Show set on the characters, hides the pooled items and this
    /// object, and stops Update by clearing showResultUI.
    /// </summary>
    void End()
    {
        if (UnitControlManager.Instance.MainCharacter != null)
        {
            UnitControlManager.Instance.MainCharacter.SetPhaseClear(false);
        }

        if (UnitControlManager.Instance.SubCharacter != null)
        {
            UnitControlManager.Instance.SubCharacter.SetPhaseClear(false);
        }

        for (int i = 0; i < scoreItemList.Count; i++)
        {
            if (scoreItemList[i] == null)
            {
                continue;
            }

            scoreItemList[i].gameObject.SetActive(false);
        }

        showResultUI = false;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Splits clearPhaseNum into digits and shows each as a sprite named 'n' plus the digit. For
    /// example, phase 12 shows "n1" for tens and "n2" for ones, while phases below 10 leave the
    /// tens sprite hidden.
    /// </summary>
    void SetPhaseNum()
    {
        if (phaseNumObj == null)
        {
            return;
        }

        phaseNumObj.gameObject.SetActive(true);

        int tenNum01 = (int)clearPhaseNum % 10;
        int tenNum10 = (int)clearPhaseNum / 10;

        if (phaseNumText01 != null)
        {
            phaseNumText01.gameObject.SetActive(true);
            // A char plus a string concatenates, giving "n" followed by the digit.
            phaseNumText01.SetSprite('n' + tenNum01.ToString());
        }

        if (phaseNumText10 != null && tenNum10 > 0)
        {
            phaseNumText10.gameObject.SetActive(true);
            phaseNumText10.SetSprite('n' + tenNum10.ToString());
        }

        phaseNumObj.SetBool(startTriggerName, true);
    }

    /// <summary>
    /// Draws prevComboNum, the animated value, rather than the target combo. Two digits put tens in
    /// xNumText01 and ones in xNumText02 and shift the X to -30. A single digit uses xNumText01
    /// alone, hides xNumText02 and shifts the X to -20.
    /// </summary>
    void SetComboNum()
    {
        int tenNum01 = (int)prevComboNum % 10;
        int tenNum10 = (int)prevComboNum / 10;

        Vector3 shakeTempPos = XObj.transform.localPosition;

        if (tenNum10 > 0)
        {
            if (xNumText01 != null)
            {
                xNumText01.gameObject.SetActive(true);
                xNumText01.SetSprite('n' + tenNum10.ToString());
            }

            if (xNumText02 != null)
            {
                xNumText02.gameObject.SetActive(true);
                xNumText02.SetSprite('n' + tenNum01.ToString());

                shakeTempPos.x = -30f;
                XObj.transform.localPosition = shakeTempPos;
            }
        }
        else
        {
            if (xNumText01 != null)
            {
                xNumText01.gameObject.SetActive(true);
                xNumText02.gameObject.SetActive(false);

                xNumText01.SetSprite('n' + tenNum01.ToString());

                shakeTempPos.x = -20f;
                XObj.transform.localPosition = shakeTempPos;
            }
        }
    }

    /// <summary>
    /// Moves the displayed combo one step per 0.15 s toward currentComboNum, redrawing the digits
    /// each step. Only upward steps fire the "Effect" trigger. Example: 2 to 5 after EXCELLENT
    /// shows 3, 4 and 5 at roughly 0.15, 0.30 and 0.45 s after Show.
    /// </summary>
    void ComboNumCount()
    {
        if (prevComboNum == currentComboNum)
        {
            return;
        }

        if (prevComboNum > currentComboNum)
        {
            comboNumCountTerm -= GameTimer.smoothDeltaTime;

            if (comboNumCountTerm <= 0f)
            {
                comboNumCountTerm = 0.15f;
                prevComboNum--;
                SetComboNum();
            }
        }
        else if (prevComboNum < currentComboNum)
        {
            comboNumCountTerm -= GameTimer.smoothDeltaTime;

            if (comboNumCountTerm <= 0f)
            {
                comboNumCountTerm = 0.15f;
                prevComboNum++;
                SetComboNum();
                XObj.SetTrigger("Effect");
            }
        }
    }


    /// <summary>
    /// Ignored when the grade array is missing or the grade is NONE. The combo is updated before
    /// Init runs, and Init keeps it, so bonusScoreRate picks up the new value. showFont controls
    /// both the kill count text and its counting.
    /// </summary>
    public void Show(GlobalData.eStageClearGrade grade, int killCount, int totalCount, bool showFont = true)
    {
        if (gradeTextObj == null)
        {
            return;
        }

        if (grade == GlobalData.eStageClearGrade.NONE)
        {
            return;
        }

        SetCurrentComboNum(grade);


        // Example: 12 kills out of 10 become 10, or 9 on MISS.
        if (killCount > totalCount)
        {
            killCount = totalCount;

            if (grade == GlobalData.eStageClearGrade.MISS)
            {
                killCount = totalCount - 1;
            }
        }

        // The clamped count is added to the running total whether or not showFont is set.
        DataManager.Instance.GetInGameData.killEnemyCount += killCount;

        Init();

        gameObject.SetActive(true);

        showResultUI = true;

        SetPhaseNum();

        currentGrade = grade;

        textAnimator.gameObject.SetActive(showFont);
        startCountNum = showFont;

        if (startCountNum)
        {
            killNum = killCount;
            killCountText.text = currentNum.ToString();
            totalCountText.text = totalCount.ToString();

            textAnimator.SetBool(startTriggerName, true);
        }

        // Twelve items, matching the pool size Init builds, released 0.05 s apart.
        showItemNum = 12;
        showItemTerm = 0.05f;
        bonusScoreRate = currentComboNum;

        tick02 = 600000;
        makeItemStart = true;

        switch (currentGrade)
        {
            case GlobalData.eStageClearGrade.EXCELLENT:
                gradeTextObj[0].gameObject.SetActive(true);
                gradeTextObj[0].SetBool(startTriggerName, true);

                gameSound.PlayOneShotAudio("UI_Grade_Excellent", eSoundType.FX);
                break;
            case GlobalData.eStageClearGrade.NICE:
                gradeTextObj[1].gameObject.SetActive(true);
                gradeTextObj[1].SetBool(startTriggerName, true);

                gameSound.PlayOneShotAudio("UI_Grade_Nice", eSoundType.FX);
                break;
            case GlobalData.eStageClearGrade.CLEAR:
                gradeTextObj[2].gameObject.SetActive(true);
                gradeTextObj[2].SetBool(startTriggerName, true);
                break;
            case GlobalData.eStageClearGrade.MISS:
                gradeTextObj[3].gameObject.SetActive(true);
                gradeTextObj[3].SetBool(startTriggerName, true);

                // MISS emits no items and therefore hands out no bonus score.
                makeItemStart = false;
                break;
            default:
                break;
        }

        TimeBonus2.gameObject.SetActive(true);
        TimeBonus2.SetBool(startTriggerName, true);

        XObj.gameObject.SetActive(true);
        // The digits start at prevComboNum, and ComboNumCount then animates them toward the new
        // combo.
        SetComboNum();
        XObj.SetBool(startTriggerName, true);

        DataManager.Instance.GetInGameData.SetStageClearGradeCount(grade);

        // Only NICE and EXCELLENT set the phase-clear flag; End clears it again.
        if (grade == GlobalData.eStageClearGrade.NICE || grade == GlobalData.eStageClearGrade.EXCELLENT)
        {
            if (UnitControlManager.Instance.MainCharacter != null)
            {
                UnitControlManager.Instance.MainCharacter.SetPhaseClear(true);
            }

            if (UnitControlManager.Instance.SubCharacter != null)
            {
                UnitControlManager.Instance.SubCharacter.SetPhaseClear(true);
            }
        }
    }

    /// <summary>
    /// Runs the stages in a fixed order each frame: kill count, item release, bonus handoff and
    /// bonus slices, then combo steps, fade and end. On frames past 3.3 s FadeOut and End both run,
    /// with End hiding the object.
    /// </summary>
    void Update()
    {
        if (!showResultUI)
        {
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;
        makeScoreItemTime -= GameTimer.smoothDeltaTime;

        CountKillNum();
        MakeScoreItem();
        BonusScoreAdd();
        BonusScoreNumCount();

        if (currentTime >= comboNumCountStartTime)
        {
            ComboNumCount();
        }

        if (currentTime > fadeOutTime)
        {
            FadeOut();
        }

        if (currentTime > endTime)
        {
            End();
        }


    }
}
