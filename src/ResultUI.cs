/*
 * Runs the end-of-run result screen. When the object is enabled it resets every label and
 * indicator, reads the run's figures from DataManager's in-game and account data, decides which
 * buttons can be used, and starts one of two coroutines: one for normal stages, one for boss
 * raids. Each coroutine works out the score bonus, stores it and saves, then reveals the panels,
 * score, coins, experience, hit counts and stars in timed steps while bAniAct is set. StarAni
 * shows stars one at a time and calls GainMaterial, which passes material rewards to
 * GainMaterialCor to display and add to the account. After the animation, the normal path offers
 * gift packages through ClearOpenPackage and the boss path grades the raid in SetGradeData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;





public class ResultUI : MonoBehaviour {

    public GameObject VIP;
    public GameObject topUI;
    public GameObject bottomUI;
    public GameObject centerUI;
    public GameObject nextStageBtn;
    public GameObject disableNextStage;
    public GameObject retryBtn;
    public GameObject disableRetry;
    public GameObject pilotFace;
    public GameObject newImg;
    public GameObject levelUpImg;
    /// <summary>
    /// Rank stars come in two sets. StarAni switches the star objects on one at a time. myShowStar
    /// shows or hides the mystar sprites all at once through their alpha.
    /// </summary>
    public GameObject[] star;
    public GameObject[] mystar;

    public GameObject resultMissionFail;

    /// <summary>
    /// Segments of the experience bar. During the count-up the first k of them are active, where k
    /// grows with how full the current level is.
    /// </summary>
    public GameObject[] exp;

    /// <summary>
    /// One reward panel per material slot. GainMaterialCor uses the same slot number to index
    /// reward, materialItem and materialText, so the three arrays must line up and hold at least
    /// two entries each.
    /// </summary>
    public GameObject[] reward;
    public GameObject highScoreImg;

    public GameObject bossRaidTotalHighScoreImg;

    public GameObject stageStepImg;

    public GameObject[] materialObj;

    public tk2dTextMesh titleText;
    public tk2dTextMesh scoreText;
    public tk2dTextMesh coinText;
    public tk2dTextMesh highScore;
    public tk2dTextMesh bonusText;
    public tk2dTextMesh killCount;
    public tk2dTextMesh excellentCount;
    public tk2dTextMesh niceCount;
    public tk2dTextMesh clearCount;
    public tk2dTextMesh missCount;
    public tk2dTextMesh perpectText;
    public tk2dTextMesh gainMaterialText;
    public tk2dTextMesh[] levelText;
    public tk2dTextMesh[] materialText;

    public tk2dUIProgressBar expProgress;

    public NumUI stageNum;
    public Animator animator;

    public GamePropertyStoreUI gamePropertyStoreUI;
    public tk2dSprite[] materialItem;

    /// <summary>
    /// Callback for leaving the result screen. Exit and the cash-locked branch of NextStage invoke
    /// it when it is set; when it is null, that step is skipped.
    /// </summary>
    public Action onExit;

    public GameObject Failure;
    public GameObject Victory;
    /// <summary>
    /// Digit sprites that draw the score during the bonus count-up of normal stages. Each entry
    /// shows one decimal digit, so there must be at least as many entries as the final score has
    /// digits.
    /// </summary>
    public GameObject[] myScoreNumber;
    public GameObject CM;
    /// <summary>
    /// True while a result coroutine is running. Retry, NextStage, Exit and both click handlers
    /// return early while it is set.
    /// </summary>
    private bool bAniAct;
    private bool isVictory = true;
    /// <summary>
    /// Stage index captured on enable. Retry restores it and NextStage adds one to it, so both work
    /// from the stage that was just played.
    /// </summary>
    private int orignStageClearIndex;
    /// <summary>
    /// Cached from the in-game data on every enable, together with the raid index below. The star,
    /// material and button logic read these copies.
    /// </summary>
    private bool isBossRaid;
    private int bossRaidStageIndex;

    /// <summary>
    /// Runs every time the screen is shown, so all state from a previous showing is reset here
    /// before anything is read. The order matters: StarCntResult must run before myShowStar reads
    /// rankStarCount, and the coroutine started at the end relies on the labels having already been
    /// zeroed and hidden.
    /// </summary>
    void OnEnable()
    {

        Debug.Log("長度" + mystar.Length);
        for (int i = 0; i < mystar.Length; i++)
        {
            // An alpha of zero hides the star sprite. myShowStar later raises the alpha of as many
            // stars as were earned.
            mystar[i].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0);

        }
        for (int i = 0; i < myScoreNumber.Length; i++)
        {
            myScoreNumber[i].SetActive(false);
        }
        VIP.SetActive(false);
        GameSceneManager.Instance.phaseResultUI.gameObject.SetActive(false);
        isBossRaid = DataManager.Instance.GetInGameData.isBossRaid;
        bossRaidStageIndex = DataManager.Instance.GetInGameData.bossRaidIndex;
        for (int i = 0; i < reward.Length; i++)
        {
            reward[i].SetActive(false);
        }
        // Guarded because UnitControlManager.Instance may be null when the screen opens.
        if (UnitControlManager.Instance != null)
        {
            UnitControlManager.Instance.bossUI.gameObject.SetActive(false);
        }
       

        // Stops both in-game tracks and starts the looping result music plus a one-shot opening
        // sound.
        GameSceneManager.Instance.gameSound.Stop("BGM_InGame");
        GameSceneManager.Instance.gameSound.Stop("BGM_Boss");
        GameSceneManager.Instance.gameSound.PlayAudio("BGM_Result",true, eSoundType.BGM);
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_Action");

        pilotFace.SetActive(false);
        bottomUI.SetActive(true);
		topUI.SetActive(false);

		centerUI.SetActive(false);
        animator.SetTrigger("ResultAni");
        levelUpImg.SetActive(false);
        for (int i = 0; i < star.Length; i++) {
			star[i].SetActive(false);
		}

        resultMissionFail.SetActive(false);
        // Retry starts enabled. Only a boss raid that has reached its attempt limit turns it off
        // further down.
        retryBtn.SetActive(true);
        disableRetry.SetActive(false);
        isVictory = true;

        scoreText.text = "0";
        coinText.text = "0";
        // Fills the experience bar with progress inside the current level. GetMaxExp(level) is the
        // upper bound and GetMaxExp(level - 1) the lower bound, with zero at level 1. For example,
        // bounds of 200 and 500 with preExp at 350 give (350 - 200) / 300 = 0.5.
        int maxLevelExp = DataManager.Instance.GetMaxExp((int)DataManager.Instance.GetAccountData.level.Value);
        int min = 0;
        if (DataManager.Instance.GetAccountData.level.Value > 1)
        {
            min = DataManager.Instance.GetMaxExp((int)DataManager.Instance.GetAccountData.level.Value - 1);
        }
        float levelExpRate = (float)(DataManager.Instance.GetInGameData.preExp - min) / (float)(maxLevelExp - min);
        expProgress.Value = levelExpRate;
        for (int i = 0; i < levelText.Length; i++)
        {
            levelText[i].text = DataManager.Instance.GetAccountData.level.Value.ToString();
        }

        // The bonus label shows the level as a percentage, matching the level * 0.01 share of the
        // score that the coroutines add as a bonus.
        bonusText.text = DataManager.Instance.GetAccountData.level.Value.ToString() + "%";

        // Because && binds tighter than ||, the next-stage button is disabled in two cases: a
        // stage not yet cleared was failed, or the selected index is at or beyond the stage
        // table's count. For example, with 30 stages, clearing stage 30 still disables it. Failing
        // stage 12 while clearStageIndex is 11 disables it, but failing an already cleared stage 8
        // leaves it enabled.
        if (!GameSceneManager.Instance.isClear &&
            DataManager.Instance.GetAccountData.clearStageIndex.Value < DataManager.Instance.GetInGameData.stageSelectIndex
            || DataManager.Instance.dataTable.st_stage_info.Count <= DataManager.Instance.GetInGameData.stageSelectIndex)
        {
            nextStageBtn.SetActive(false);
            disableNextStage.SetActive(true);
            // In this branch stars are computed only for a clear; after a failure rankStarCount
            // keeps whatever value it already had.
            if (GameSceneManager.Instance.isClear)
            {
                StarCntResult();
            }
            //下一关按钮被禁用
            Debug.Log("....02" + DataManager.Instance.GetString("ST_RESULT_POPUP_000002"));
        }
        else
        {

            Debug.Log(".......01" + DataManager.Instance.GetString("ST_RESULT_POPUP_000001"));

            // This branch is also reached when an already cleared stage is failed, and stars are
            // still computed from the hit counts in that case.
            StarCntResult();//这是结算界面的星星数量判断
            nextStageBtn.SetActive(true);
            disableNextStage.SetActive(false);
        }

        int stageIndex = DataManager.Instance.GetInGameData.stageSelectIndex;
        int n = DataManager.Instance.GetAccountData.GetStageHighScore(DataManager.Instance.GetInGameData.stageSelectIndex);

        // Boss raids replace the stage number and the stored high score with the raid index and
        // the raid's own high score.
        if (isBossRaid)
        {
            stageIndex = bossRaidStageIndex;
            n = (int)DataManager.Instance.GetAccountData.bossRaidData.highScore.Value;
        }

        stageNum.SetValue(stageIndex);

		// Shows the stored best score. The coroutines replace it with the new score only when that
		// score beats it.
		highScore.text = n.ToString ();
        
		// Every reveal item is hidden here so the coroutine can show them one after another.
		newImg.gameObject.SetActive (false);
		killCount.gameObject.SetActive (false);
		excellentCount.gameObject.SetActive (false);
		niceCount.gameObject.SetActive (false);
		clearCount.gameObject.SetActive (false);
		missCount.gameObject.SetActive (false);
		perpectText.gameObject.SetActive (false);
        highScoreImg.SetActive(false);
        bossRaidTotalHighScoreImg.SetActive(false);
        stageStepImg.SetActive(false);

        for (int i = 0; i < exp.Length; i++) {
			exp [i].SetActive (false);
		}

        bAniAct = false;
        orignStageClearIndex = DataManager.Instance.GetInGameData.stageSelectIndex;


        gainMaterialText.text = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_000016");

       var temppos= highScore.transform.localPosition ;
       
        GlobalData.InGameData inGameData = DataManager.Instance.GetInGameData;
       // Sets the mystar alpha from rankStarCount, as left by StarCntResult above when that ran.
       myShowStar(inGameData.rankStarCount);

        Debug.Log("數量..." + inGameData.rankStarCount);
        
        // Normal stages show the material rewards and the stage image. Boss raids hide the
        // materials, disable the next-stage button, and swap retry for its disabled look once
        // bossRaidCount reaches the configured BossRaidCount.
        if (!isBossRaid)
        {
            Debug.Log("到这里6666");
            gainMaterialText.gameObject.SetActive(true);
            for (int i = 0; i < materialObj.Length; i++)
            {
                materialObj[i].SetActive(true);
            }
            highScoreImg.SetActive(true);
            stageStepImg.SetActive(true);
            StartCoroutine(ShowAni());
        }
        else
        {
            Debug.Log("到这里777");
            gainMaterialText.gameObject.SetActive(false);
            for (int i = 0; i < materialObj.Length; i++)
            {
                materialObj[i].SetActive(false);
            }
            nextStageBtn.SetActive(false);
            disableNextStage.SetActive(true);
            bossRaidTotalHighScoreImg.SetActive(true);

            if (DataManager.Instance.GetAccountData.bossRaidData.bossRaidCount.Value >= DataManager.Instance.GetConstantValue().BossRaidCount)
            {
                retryBtn.SetActive(false);
                disableRetry.SetActive(true);
            }

            StartCoroutine(ShowAni_BossRaid());
        }
	}
    /// <summary>
    /// Shows mrankStarCount stars: mystar entries below that count get a non-zero alpha and the
    /// rest get zero alpha. Only 3 and 2 are handled as such; any other value, including 0 or a
    /// negative, shows exactly one star. Needs at least three mystar entries.
    /// </summary>
    public void myShowStar(int mrankStarCount)
    {
        if (mrankStarCount == 3)
        {
            mystar[2].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
            mystar[1].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
            mystar[0].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);

        }
        else if (mrankStarCount == 2)
        {
            mystar[2].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0);

            mystar[1].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
            mystar[0].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);

        }
      else  {
            mystar[2].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0);
            mystar[1].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0);

            mystar[0].GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
        }     
    }


    /// <summary>
    /// Turns the raid point total into a grade and may open the reward popup. gradePoints holds the
    /// S, A, B and C thresholds in that order. S is granted at or above the first threshold; grade
    /// i for a later entry needs points below threshold i - 1 and at or above threshold i. For
    /// example, with thresholds 10000, 5000, 2000 and 500 and 3000 points, index 1 fails because
    /// 3000 &lt; 5000, and index 2 matches, giving (eBossRaidGrade)2. Points below the last
    /// threshold leave NONE.
    /// </summary>
    void SetGradeData()
    {
        DataManager dataManager = DataManager.Instance;
        GlobalData.eBossRaidGrade myGrade = GlobalData.eBossRaidGrade.NONE;

        int mypoint = (int)dataManager.GetAccountData.bossRaidData.myPoint.Value;

		// Without a raid table the method returns before any grade is stored or saved.
		var eventStageTable = dataManager.GetBossRaidInfoTable(dataManager.GetInGameData.bossRaidIndex);
        if (eventStageTable == null)
        {
            return;
        }

        // rewardInfo ends as the table entry for the index where the loop stopped, and that entry
        // is what the popup receives. When no grade matches, it is left at GradeC.
        BossRewardInfo rewardInfo=null;
        int[] gradePoints = new int[]
        {
            eventStageTable.GradeS.GradePoint,
            eventStageTable.GradeA.GradePoint,
            eventStageTable.GradeB.GradePoint,
            eventStageTable.GradeC.GradePoint
        };

        for (int i = 0; i < gradePoints.Length; ++i)
        {
            if (i >= 4)
            {
                continue;
            }
            if (i == 0)
            {
                rewardInfo = eventStageTable.GradeS;
            } else if (i == 1)
            {
                rewardInfo = eventStageTable.GradeA;
            } else if (i == 2)
            {
                rewardInfo = eventStageTable.GradeB;
            } else if (i == 3)
            {
                rewardInfo = eventStageTable.GradeC;
            }


            if (rewardInfo == null)
            {
                continue;
            }

            if (i == 0)
            {
                if (mypoint >= gradePoints[i])
                {
                    myGrade = GlobalData.eBossRaidGrade.S_GRADE;
                    break;
                }
            }
            else if (i > 0 && mypoint < gradePoints[i - 1] && mypoint >= gradePoints[i])
            {
                // For indices above zero the grade comes from casting the loop index, so the enum
                // values must follow the S, A, B, C order of gradePoints.
                myGrade = (GlobalData.eBossRaidGrade)i;
                break;
            }
        }

        // The grade is stored and saved before the popup condition is checked, so it persists even
        // when no reward is handed out.
        dataManager.GetAccountData.SetBossRaidMyGrade(myGrade);
        dataManager.SaveToPlayerPrefabs();

        if (myGrade >= 0)
        {
            // The reward popup opens only when the raid count equals the limit exactly. After
            // that, the reward time is recorded, the last raid data is reset, and everything is
            // saved again.
            if (dataManager.GetAccountData.bossRaidData.bossRaidCount.Value == dataManager.GetConstantValue().BossRaidCount)
            {
                var popup = PopupManager.Instance;
                popup.OpenPopup("BossRaidRewardPopup", 0, null, null, (int)myGrade, rewardInfo);
                dataManager.GetAccountData.SetBossRaidReceiveReward(DateTime.Now);
                dataManager.GetAccountData.bossRaidData.InitLastData();
                dataManager.SaveToPlayerPrefabs();
            }

        }

    }

	/// <summary>
	/// Result sequence for normal stages. It computes and stores the bonus first and saves, then
	/// reveals the panels and animates the figures. bAniAct stays true until the final steps, so
	/// the buttons do nothing during the animation.
	/// </summary>
	IEnumerator ShowAni() {
		bAniAct = true;
		DataManager dataManager = DataManager.Instance;
		int coin = dataManager.GetInGameData.gainJewel;
		// score is read before the bonus is added. The first count-up therefore stops at the
		// pre-bonus value, and the later bonus count-up continues from there.
		int score = dataManager.GetInGameData.gainScore;

		int n=0;
		int lv = (int)dataManager.GetAccountData.level.Value; 
		
		int minExp = 0;
		if (dataManager.GetAccountData.level.Value > 1) {
			minExp = dataManager.GetMaxExp((int)dataManager.GetAccountData.level.Value-1);
		}

		int maxExp = dataManager.GetMaxExp((int)dataManager.GetAccountData.level.Value);
		
		int expImgLength = exp.Length;
		int gainScore = dataManager.GetInGameData.gainScore;
		int bonus = 0;
        // hscore and isFirstClear are read before SaveToPlayerPrefabsResult runs, so they use the
        // values as they stood before this run's result was saved.
        int hscore = dataManager.GetAccountData.GetStageHighScore(dataManager.GetInGameData.stageSelectIndex);

		bool isFirstClear = dataManager.GetAccountData.clearStageIndex.Value < dataManager.GetInGameData.stageSelectIndex;
        
        

		// Perfect bonus: a cleared run with no miss, clear or nice hits earns 100000 per excellent
		// hit. The same test later decides whether perpectText appears.
		if(GameSceneManager.Instance.isClear && dataManager.GetInGameData.missCount==0 && dataManager.GetInGameData.clearCount==0 && dataManager.GetInGameData.niceCount==0){
            bonus = dataManager.GetInGameData.excellentCount * 100000;

		}
        // Level bonus: level percent of the raw score, times ScoreRate, truncated to an int. For
        // example, 20000 points at level 5 with ScoreRate 1 add 1000.
        bonus += (int)((float)dataManager.GetInGameData.gainScore * (float)dataManager.GetAccountData.level.Value * 0.01f * UnitControlManager.Instance.ScoreRate);

        gainScore += bonus;
        // Writing the bonus back into the in-game data before the save makes the saved result
        // include it.
        dataManager.GetInGameData.gainScore += bonus;
   
		dataManager.SaveToPlayerPrefabsResult(GameSceneManager.Instance.isClear);

        // A short pause comes before the panels appear, then a one-second pause before the figures
        // start counting.
        yield return new WaitForSeconds(0.2f);

		topUI.SetActive (true);
		centerUI.SetActive (true);

        // The property store bar is shown and its jewel-coin and rat texts are refreshed after the
        // save.
        gamePropertyStoreUI.gameObject.SetActive(true);
        gamePropertyStoreUI.SetJewelCoinText();
        gamePropertyStoreUI.SetRatText();

		yield return new WaitForSeconds (1);

        // On failure, isVictory is cleared and the mission-fail banner replaces the victory one.
        if (!GameSceneManager.Instance.isClear)
        {
            isVictory = false;
            Victory.SetActive(false);
            resultMissionFail.SetActive(true);

            yield return new WaitForSeconds(0.1f);
        }

        // isVictory is reset to true on every enable, so the victory banner appears unless this
        // run failed.
        if (isVictory)
        {
            Victory.SetActive(true);
        }

		float currentTime = 0;
		GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_Score");
		float t;

        // At the maximum level the bar is simply filled and the count-up loop is skipped, so the
        // score and coin labels are not counted up here.
        if (dataManager.GetMaxLevel() == lv)
        {
            expProgress.Value = 1;
        }
        else
        {
            // Runs for about one second of GameTimer.smoothDeltaTime. t may pass 1 on the last
            // frame, but Mathf.Lerp clamps its fraction to 0..1, so the labels end on their full
            // values.
            while (currentTime < 1)
            {
                currentTime += GameTimer.smoothDeltaTime;

                t = currentTime;


                n = (int)Mathf.Lerp(0, (float)score, t);

                scoreText.text = n.ToString();

                n = (int)Mathf.Lerp(0, (float)coin, t);

                coinText.text = n.ToString();

                n = (int)Mathf.Lerp(0, dataManager.GetInGameData.gainExp, t);
                // n is the absolute experience total: the earlier total plus the share of gained
                // experience shown so far.
                n += dataManager.GetInGameData.preExp;

                t = (float)(n - minExp) / (float)(maxExp - minExp);


                int max = maxExp;
                int min = minExp;
                int plusLv = 0;
                // While the total reaches the current upper bound, steps the level up, moves both
                // bounds and recomputes the fill fraction. For example, at level 3 with bounds 200
                // and 500, a total of 650 gives plusLv 1 and bounds of 500 and GetMaxExp(4), say
                // 900. That makes t = 150 / 400 = 0.375, and the level labels show 4.
                while (n >= max)
                {
                    plusLv++;
                    max = dataManager.GetMaxExp(lv + plusLv);
                    min = dataManager.GetMaxExp(lv + plusLv - 1);
                    t = (float)(n - min) / (float)(max - min);
                    levelUpImg.SetActive(true);

                    for (int i = 0; i < levelText.Length; i++)
                    {
                        levelText[i].text = (lv + plusLv).ToString();
                    }
                }

                // Number of lit segments: t scaled to the segment count and truncated. With 10
                // segments and t at 0.375, the first 3 are active.
                int expImgIndex = (int)Mathf.Lerp(0, (float)expImgLength, t);


                for (int i = 0; i < expImgLength; i++)
                {
                    if (i < expImgIndex)
                    {
                        exp[i].SetActive(true);

                    }
                    else
                    {
                        exp[i].SetActive(false);
                    }
                }
                expProgress.Value = t;

                yield return 0;
            }
        }


		// In the doubled-jewel state, the coin label is doubled on screen after a short pause.
		// Here the coin variable only feeds the label.
		if (dataManager.GetAccountData.IsJewelDouble ()) {
            GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_StageOpen");
			VIP.SetActive(true);
			yield return new WaitForSeconds(0.4f);
			coin *= 2;
			coinText.text = coin.ToString ();
		}


		// Each hit count is revealed 0.2 seconds after the previous one, with its own sound.
		killCount.gameObject.SetActive (true);
		GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");

        killCount.text = dataManager.GetInGameData.killEnemyCount.ToString() + "/" + dataManager.GetInGameData.createEnemyCount.ToString();

		yield return new WaitForSeconds (0.2f);
		excellentCount.gameObject.SetActive (true);
		GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
		excellentCount.text = dataManager.GetInGameData.excellentCount.ToString ();

		yield return new WaitForSeconds (0.2f);

		niceCount.gameObject.SetActive (true);
		GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
		niceCount.text = dataManager.GetInGameData.niceCount.ToString ();
		
		yield return new WaitForSeconds (0.2f);

		clearCount.gameObject.SetActive (true);
		GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
		clearCount.text = dataManager.GetInGameData.clearCount.ToString ();
		
		yield return new WaitForSeconds (0.2f);

		missCount.gameObject.SetActive (true);

		GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
		missCount.text = dataManager.GetInGameData.missCount.ToString ();
		
		yield return new WaitForSeconds (0.2f);
		// Repeats the perfect test from the start and shows only the 100000-per-excellent part of
		// the bonus.
		if(GameSceneManager.Instance.isClear && dataManager.GetInGameData.missCount==0 && dataManager.GetInGameData.clearCount==0 && dataManager.GetInGameData.niceCount==0){
			perpectText.gameObject.SetActive(true);
            perpectText.text = "+" + (dataManager.GetInGameData.excellentCount * 100000).ToString();
			yield return new WaitForSeconds(0.3f);
		}


		int rankStar = 0;

		// The high-score label changes only when the bonus-included score beats the stored score
		// read before the save.
		if (gainScore > hscore) {
			newImg.gameObject.SetActive(true);

            highScore.text = gainScore.ToString();
		}

        // On failure, StarAni(0) shows nothing. On a clear, rankStarCount picks the star count: 3
        // and 2 as such, any other value one star. The wait after starting StarAni is 0.2 seconds
        // per star.
        if (!GameSceneManager.Instance.isClear)
        {
            StartCoroutine(StarAni(0));
        }
        else
        {

            GlobalData.InGameData inGameData = DataManager.Instance.GetInGameData;

            if (inGameData.rankStarCount == 3)
            {
                Debug.Log("3顆星。。。。");
                rankStar = 3;
                StartCoroutine(StarAni(3));
                yield return new WaitForSeconds(0.6f);
            }
            else if (inGameData.rankStarCount == 2)
            {
                Debug.Log("2顆星。。。。");
                rankStar = 2;
                StartCoroutine(StarAni(2));
                yield return new WaitForSeconds(0.4f);
            }
           
            else
            {
                Debug.Log("1顆星。。。。");
                rankStar = 1;
                StartCoroutine(StarAni(1));
                yield return new WaitForSeconds(0.2f);
            }


        }

        // Counts from the pre-bonus score up to score plus bonus over half a second, and also
        // draws the value with digit sprites.
        if (bonus > 0) {
			currentTime  =0;

			while (currentTime < 0.5f) {
				currentTime += GameTimer.smoothDeltaTime;
				
				t = currentTime/0.5f;
				
				n = (int)Mathf.Lerp ((float)score, (float)score + bonus, t);
				
				scoreText.text = n.ToString ();
                string strPoint = n.ToString();
                int weishu = strPoint.Length;

                // Each character of the number selects the sprite whose id equals its digit, with
                // digits placed 30 units apart starting at x = -40. For 1234 the digits sit at
                // -40, -10, 20 and 50.
                for (int i = 0; i < weishu; i++)
                {
                    myScoreNumber[i].SetActive(true);
                    myScoreNumber[i].transform.localPosition = new Vector3(-40 + ((i + 1) - 1) * 30, -1, 0);
                    myScoreNumber[i].GetComponent<tk2dSprite>().spriteId = int.Parse(strPoint[i].ToString());
                }

				yield return 0;
			}
		}
		// The buttons become usable again before the gift package and reward popup open.
		bAniAct = false;
		ClearOpenPackage(isFirstClear);
		int stageIndex = DataManager.Instance.GetInGameData.stageSelectIndex;
        // For first clears of stages up to 6 the reward popup opens here directly.
        // ClearOpenPackage's close callback can also open it.
        if (stageIndex <= 6 && isFirstClear)
        {
            int tts = (int)dataManager.GetAccountData.tutorialComplete.Value;
            Debug.Log("到这里111");
            GameSceneManager.Instance.OpenRewardPopup();
        }
        PopupManager.Instance.IsWarringCheck();
         
	}
	
	/// <summary>
	/// Boss raid version of ShowAni, with the same bonus, save and reveal steps. Differences: the
	/// high score comes from the raid data, and the bonus-included score is stored as the raid
	/// point total before saving. There is no jewel doubling and no digit sprites, and the sequence
	/// ends by grading the raid and offering gift package 35.
	/// </summary>
	IEnumerator ShowAni_BossRaid() {
		bAniAct = true;
		DataManager dataManager = DataManager.Instance;
		int coin = dataManager.GetInGameData.gainJewel;
		int score = dataManager.GetInGameData.gainScore;

		int n=0;
		int lv = (int)dataManager.GetAccountData.level.Value; 
		
		int minExp = 0;
		if (dataManager.GetAccountData.level.Value > 1) {
			minExp = dataManager.GetMaxExp((int)dataManager.GetAccountData.level.Value-1);
		}
		
		int maxExp = dataManager.GetMaxExp((int)dataManager.GetAccountData.level.Value);
		
		int expImgLength = exp.Length;
		int gainScore = dataManager.GetInGameData.gainScore;
		int bonus = 0;
        int hscore = (int)DataManager.Instance.GetAccountData.bossRaidData.highScore.Value;
		if(GameSceneManager.Instance.isClear && dataManager.GetInGameData.missCount==0 && dataManager.GetInGameData.clearCount==0 && dataManager.GetInGameData.niceCount==0){
            bonus = dataManager.GetInGameData.excellentCount * 100000;
		}
        bonus += (int)((float)dataManager.GetInGameData.gainScore * (float)dataManager.GetAccountData.level.Value * 0.01f * UnitControlManager.Instance.ScoreRate);

        gainScore += bonus;
        dataManager.GetInGameData.gainScore += bonus;

        // Stored before SaveToPlayerPrefabsResult and before SetGradeData reads myPoint at the
        // end, so the grade uses this run's bonus-included score.
        DataManager.Instance.GetAccountData.SetBossRaidMyPoint(gainScore);

		dataManager.SaveToPlayerPrefabsResult(GameSceneManager.Instance.isClear);
		
		yield return new WaitForSeconds(0.2f);
		
		topUI.SetActive (true);
		centerUI.SetActive (true);

        gamePropertyStoreUI.gameObject.SetActive(true);
        gamePropertyStoreUI.SetJewelCoinText();
        gamePropertyStoreUI.SetRatText();

		yield return new WaitForSeconds (1);

        Debug.Log("到这里2222");

        if (!GameSceneManager.Instance.isClear)
        {
            Debug.Log("到这里444444");
            isVictory = false;
            Victory.SetActive(false);
            resultMissionFail.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        if (isVictory)
        {
            Victory.SetActive(true);
        }
		float currentTime = 0;
		GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_Score");
		float t;
		
		if (dataManager.GetMaxLevel() == lv)
		{
			expProgress.Value = 1;
		}
		else
		{
			while (currentTime < 1)
			{
				currentTime += GameTimer.smoothDeltaTime;
				
				t = currentTime;
				
				
				n = (int)Mathf.Lerp(0, (float)score, t);
				
				scoreText.text = n.ToString();
				
				n = (int)Mathf.Lerp(0, (float)coin, t);
				
				coinText.text = n.ToString();
				
				n = (int)Mathf.Lerp(0, dataManager.GetInGameData.gainExp, t);
				n += dataManager.GetInGameData.preExp;
				
				t = (float)(n - minExp) / (float)(maxExp - minExp);
				
				
				int max = maxExp;
				int min = minExp;
				int plusLv = 0;
				while (n >= max)
				{
					plusLv++;
					max = dataManager.GetMaxExp(lv + plusLv);
					min = dataManager.GetMaxExp(lv + plusLv - 1);
					t = (float)(n - min) / (float)(max - min);
					levelUpImg.SetActive(true);
					
					for (int i = 0; i < levelText.Length; i++)
					{
						levelText[i].text = (lv + plusLv).ToString();
					}
				}
				
				int expImgIndex = (int)Mathf.Lerp(0, (float)expImgLength, t);
				
				
				for (int i = 0; i < expImgLength; i++)
				{
					if (i < expImgIndex)
					{
						exp[i].SetActive(true);
						
					}
					else
					{
						exp[i].SetActive(false);
					}
				}
				expProgress.Value = t;
				
				yield return 0;
			}
		}


        killCount.gameObject.SetActive(true);
        GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
        killCount.text = dataManager.GetInGameData.killEnemyCount.ToString() + "/" + dataManager.GetInGameData.createEnemyCount.ToString();
        yield return new WaitForSeconds(0.2f);
        excellentCount.gameObject.SetActive(true);
        GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
        excellentCount.text = dataManager.GetInGameData.excellentCount.ToString();
        
        yield return new WaitForSeconds(0.2f);
        
        niceCount.gameObject.SetActive(true);
        GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
        niceCount.text = dataManager.GetInGameData.niceCount.ToString();
        
        yield return new WaitForSeconds(0.2f);
        
        clearCount.gameObject.SetActive(true);
        GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
        clearCount.text = dataManager.GetInGameData.clearCount.ToString();
        
        yield return new WaitForSeconds(0.2f);
        
        missCount.gameObject.SetActive(true);
        
        GameSceneManager.Instance.gameSound.PlayAudio("Result_achievement");
        missCount.text = dataManager.GetInGameData.missCount.ToString();
        
        yield return new WaitForSeconds(0.2f);

        
        if(GameSceneManager.Instance.isClear && dataManager.GetInGameData.missCount==0 && dataManager.GetInGameData.clearCount==0 && dataManager.GetInGameData.niceCount==0){
			perpectText.gameObject.SetActive(true);
            perpectText.text = "+" + (dataManager.GetInGameData.excellentCount * 100000).ToString();
			yield return new WaitForSeconds(0.3f);
		}

		if (gainScore > hscore) {
			newImg.gameObject.SetActive(true);
			highScore.text = gainScore.ToString();
		}
			
        if (!GameSceneManager.Instance.isClear)
        {
            StartCoroutine(StarAni(0));
        }
        else
        {
            GlobalData.InGameData inGameData = DataManager.Instance.GetInGameData;
            
            if (inGameData.rankStarCount == 3)
            {
                StartCoroutine(StarAni(3));
                yield return new WaitForSeconds(0.6f);
            }
            else if (inGameData.rankStarCount == 2)
            {
                StartCoroutine(StarAni(2));
                yield return new WaitForSeconds(0.4f);
            }
            
            else
            {
                StartCoroutine(StarAni(1));
                yield return new WaitForSeconds(0.2f);
            }
            
            
        }
		
		if (bonus > 0) {
			currentTime  =0;
			
			while (currentTime < 0.5f) {
				currentTime += GameTimer.smoothDeltaTime;
				
				t = currentTime/0.5f;
				
				// The bonus count-up here only updates the text label.
				n = (int)Mathf.Lerp((float)score, (float)score+bonus, t);	
				
				scoreText.text = n.ToString();
				
				yield return 0;
			}
		}
		// Once the buttons are released, the raid is graded, gift package 35 is requested without
		// close callbacks, and data is saved again.
		bAniAct = false;
		SetGradeData();
        int tts1 = (int)dataManager.GetAccountData.tutorialComplete.Value;
        Debug.Log("游戏过关弹出礼包游戏过关结算界面;35");
        dataManager.StarGiftBab(35, false);


        DataManager.Instance.SaveToPlayerPrefabs();
    }

	/// <summary>
	/// Reveals count stars 0.2 seconds apart and grants materials along the way. A count above
	/// star.Length is treated as zero, so nothing appears. After star n is shown and its wait ends,
	/// GainMaterial(n) runs: star 0 grants nothing, star 1 the first material, star 2 the second.
	/// So two stars give one material and three stars give both.
	/// </summary>
	IEnumerator StarAni(int count) {

        int n = 0;

        if (count > star.Length)
        {
            count = 0;
        }

        while (count > 0)
        {
            star[n].gameObject.SetActive(true);
            if (n == 0)
            {
                GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_RankStar1");
            }
            else if (n == 1)
            {
                GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_RankStar2");
            }
            else if (n == 2)
            {
                GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_RankStar3");
            }
            yield return new WaitForSeconds(0.2f);
            GainMaterial(n);
            n++;
            count--;
            GameSceneManager.Instance.gameSound.PlayOneShotAudio("Result_Reward");
        }

	}

	/// <summary>
	/// Restores the pilot face hidden on enable and hides the three result panels.
	/// </summary>
	void OnDisable() {
		pilotFace.SetActive (true);
		animator.StopPlayback ();
		topUI.SetActive (false);
		bottomUI.SetActive (false);
		centerUI.SetActive (false);
	}
	
	/// <summary>
	/// Replays the same stage. For normal stages the selected index is reset to the stage captured
	/// on enable before the item store opens; boss raids reopen the raid popup instead.
	/// </summary>
	public void Retry()
	{
		if (bAniAct) {
			return;
		}
		GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04");

        if (!isBossRaid)
        {
            DataManager.Instance.GetInGameData.stageSelectIndex = orignStageClearIndex;
            GameSceneManager.Instance.OpenItemStorePopup();
        }
        else
        {
            GameSceneManager.Instance.OpenBossRaidPopup();
        }

        PopupManager.Instance.ShowBlockBox(false);
	}
	
	/// <summary>
	/// Moves to the stage after the one just played. If that stage is bought with cash and
	/// newStageBuyState is false, the result music stops, and the stage-select step is saved and
	/// onExit invoked only when onExit is set; the selected index is left unchanged. Otherwise the
	/// index advances and the item store opens.
	/// </summary>
	public void NextStage()
	{
		if (bAniAct) {
			return;
		}
		GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04");
		DataTable.ST_STAGE_INFO stageInfo = DataManager.Instance.GetStageTable(orignStageClearIndex+1);

		if (stageInfo.CashBuy && !DataManager.Instance.GetAccountData.newStageBuyState) {
			GameSceneManager.Instance.gameSound.Stop("BGM_Result");

			if (onExit != null) {
				DataManager.Instance.GetStepData.SaveMainMenuStep(GlobalData.MAINMENU_STEP.GO_STAGESELECT);
				onExit();
			}
			return;
		}
		
		DataManager.Instance.GetInGameData.stageSelectIndex = orignStageClearIndex+1;
		GameSceneManager.Instance.OpenItemStorePopup();
        PopupManager.Instance.ShowBlockBox(false);
	}

	/// <summary>
	/// Leaves the screen through onExit, then saves the stage-select step unless the main menu step
	/// is LOBBY at that moment. The check runs after onExit, so a step set by the callback is the
	/// one that gets tested.
	/// </summary>
	public void Exit()
	{
		if (bAniAct) {
			return;
		}
		GameSceneManager.Instance.gameSound.Stop("BGM_Result");
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04");

        if (onExit != null)
		{
			onExit();
		}
        PopupManager.Instance.ShowBlockBox(false);

        if (DataManager.Instance.GetStepData.mainMenuStep != GlobalData.MAINMENU_STEP.LOBBY)
        {
            DataManager.Instance.GetStepData.SaveMainMenuStep(GlobalData.MAINMENU_STEP.GO_STAGESELECT);
        }
        
    }

    /// <summary>
    /// Rates the run from its hit counts and stores 1 to 3 stars in rankStarCount. Each page is
    /// worth 50 points; excellent hits score 50, nice 30, clear 5, and misses nothing. For example,
    /// 10 pages give a total of 500, and 8 excellent, 1 nice and 1 clear hit give 435, a rate of 87
    /// percent and 2 stars. 90 percent or more gives 3 stars, 60 or more gives 2, and anything
    /// lower stays at 1.
    /// </summary>
    void StarCntResult()
    {

		GlobalData.InGameData inGameData = DataManager.Instance.GetInGameData;
		inGameData.rankStarCount = 1;
        float total = 0;
        float current = 0;

        if (!isBossRaid)
        {
            var stageTable = DataManager.Instance.dataTable.st_stage_info;
            // The stage table is indexed with stageSelectIndex - 1, so stage indices start at 1.
            total = stageTable[DataManager.Instance.GetInGameData.stageSelectIndex - 1].PageCount * 50;
        }
        else
        {
            var bossTable = DataManager.Instance.GetBossRaidInfoTable(bossRaidStageIndex);

            // Without a raid table, total stays 0. Float division then gives Infinity, which rates
            // 3 stars, or NaN when current is also 0, which fails both tests and keeps 1 star.
            if (bossTable != null)
            {
                total = bossTable.PageCount * 50;
                Debug.Log("到这里33333");
            }
        }



        current = inGameData.excellentCount * 50 + inGameData.niceCount * 30 + inGameData.clearCount * 5;
        
        float pageClearRate = (current / total) * 100;
        
        if (pageClearRate >= 90) {
			inGameData.rankStarCount = 3;
		} else if (pageClearRate < 90 && pageClearRate >= 60) {
			inGameData.rankStarCount = 2;
		}

    }

    /// <summary>
    /// Maps a star position to a material slot. Position 1 puts the stage's first material in
    /// reward slot 0, position 2 puts the second in slot 1, and other positions do nothing. Boss
    /// raids use material id 1 with count 1 for both slots.
    /// </summary>
    private void GainMaterial(int slot)
    {
        int stage = 0;
        int material1 = 0;
        int material1Count = 0;
        int material2 = 0;
        int material2Count = 0;

        if (!isBossRaid)
        {
            stage = DataManager.Instance.GetInGameData.stageSelectIndex;

            var stageInfo = DataManager.Instance.GetStageTable(stage);
            material1 = stageInfo.Material1;
            material1Count = stageInfo.Material1Count;
            material2 = stageInfo.Material2;
            material2Count = stageInfo.Material2Count;
        }
        else
        {
            stage = bossRaidStageIndex;
            var stageInfo = DataManager.Instance.GetBossRaidInfoTable(bossRaidStageIndex);

            material1 = 1;
            material1Count = 1;
            material2 = 1;
            material2Count = 1;
            
        }

        switch (slot)
        {
            case 1:
                GainMaterialCor(GameSceneManager.Instance.isClear, 0, material1, material1Count);
                break;
            case 2:
                GainMaterialCor(GameSceneManager.Instance.isClear, 1, material2, material2Count);
                break;
        }
    }

    /// <summary>
    /// args holds the reward slot, the material id and the count, in that order. Nothing happens
    /// for a failed run or a material id of 0. Otherwise the slot's panel and sprite are shown, the
    /// count label is filled only for counts above 1, and the count is added to the account's
    /// stored amount of that material.
    /// </summary>
    private void GainMaterialCor(bool isClear, params int[] args)
    {
        if (!isClear)
        {
            return;
        }
        
        AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;

        int material = args[1];
        int count = args[2];

        if (material == 0)
        {
            return;
        }

        reward[args[0]].SetActive(true);
        // The sprite name is built from the id, so id 3 selects "Material03_Active".
        materialItem[args[0]].SetSprite("Material0" + material + "_Active");

        if (count > 1)
        {
            materialText[args[0]].text = count.ToString();
        }
        else
        {
            materialText[args[0]].text = string.Empty;
        }

        int materialCount = accountData.GetMaterial(material);

        accountData.SetMaterial(material, (materialCount + count));
    }

    /// <summary>
    /// Until tutorialComplete reaches 6, a default dialog with two string keys is shown instead of
    /// the upgrade popup. The animation guard applies only after that point.
    /// </summary>
    void OnClickUpgradeButton()
    {
        if (DataManager.Instance.GetAccountData.tutorialComplete.Value < 6)
        {
            //dialog..
            PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000006", "ST_SHOP_EVENT_000007");
        }
        else
        {
            if (bAniAct)
            {
                return;
            }
            GameSceneManager.Instance.ClickedAction(GlobalData.MAINMENU_STEP.OPEN_UPGRADEPOPUP);
        }
	}

	/// <summary>
	/// Opens the package popup through ClickedAction unless the result animation is still running.
	/// </summary>
	void OnClickPackageButton()
    {
        if (bAniAct)
        {
            return;
        }

        GameSceneManager.Instance.ClickedAction(GlobalData.MAINMENU_STEP.OPEN_PACKAGEPOPUP);     
	}

	/// <summary>
	/// Offers a gift package after a normal-stage result: 38 after a failure, 35 after a clear. In
	/// both cases this happens only when tutorialComplete is above 6 and not 8, and it is followed
	/// by a save. The same onCloseEvent is passed as both callbacks, so the follow-up runs
	/// whichever way the package closes. When no package is offered, the follow-up does not run.
	/// </summary>
	void ClearOpenPackage(bool isFirstClear)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = DataManager.Instance.dataTable;
        int stageIndex = DataManager.Instance.GetInGameData.stageSelectIndex;

        Debug.Log("isFirstClear。。。" + isFirstClear);

        
        int tutorialComplete = (int)dataManager.GetAccountData.tutorialComplete.Value;
        Debug.Log("新手模式过到那。。" + tutorialComplete);



        // On close, a first clear opens the reward popup. When the gift config has a card, a copy
        // of CM is placed under centerUI's parent at (240, 430, 0), loaded with card 0 and given
        // the property store UI.
        Action onCloseEvent = () =>
        {
            if (isFirstClear)
            {
                Debug.Log("到这里");
                GameSceneManager.Instance.OpenRewardPopup();
            }
            if (GlobalData.GiftConfig.Instance.HaveCard)
            {
                GameObject card = Instantiate(CM) as GameObject;
                card.transform.parent = centerUI.transform.parent;
                card.transform.localPosition = new Vector3(240, 430, 0);
                card.GetComponent<CardManager>().LoadCardInfo(0);
                card.GetComponent<CardManager>().gamePropertyStoreUI = gamePropertyStoreUI;
            }

        };

        if (!GameSceneManager.Instance.isClear){
            // The stage table is indexed with stageIndex - 1, as in StarCntResult.
            List<int> stagePackageIndexs = dataTable.st_stage_info[stageIndex - 1].PackageIndex;

            Debug.Log("游戏失败。。。游戏失败;38");
            if (tutorialComplete > 6 && tutorialComplete != 8)
            {
                dataManager.StarGiftBab(38, false, onCloseEvent, onCloseEvent);//游戏失败礼包单项
                DataManager.Instance.SaveToPlayerPrefabs();
            }
        }
        else
        {
            var stageTable = dataTable.st_stage_info[stageIndex - 1];
            if (tutorialComplete > 6 && tutorialComplete != 8)
            {
                Debug.Log("游戏过关弹出礼包游戏过关结算界面;35");
                dataManager.StarGiftBab(35, false, onCloseEvent, onCloseEvent);//游戏过关礼包单项
                DataManager.Instance.SaveToPlayerPrefabs();
            }
        }
    }
}
