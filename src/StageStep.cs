/*
 * Builds and drives the stage-selection map. StageCreate creates one toggle button per layout slot
 * the first time, then StageLoad configures each step as locked, cleared, opened with stars or
 * sealed, based on the account's cleared stage index. SpriteShowControl shows the map, animates
 * the newest stage, scrolls to it and checks for a pending boss raid reward. Buying a locked stage
 * runs through PurchaseStageState, the payment callback BuyStage, a confirm popup, and
 * StartOpenAnimation. stageIndex, preStepIndex, lockIndex, stepName and the shared stepControl
 * field carry state between these steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageStep : MonoBehaviour 
{	
	#region Variables
	
	public tk2dUIScrollableArea scrollable;
	public tk2dUIToggleButtonGroup toggleButton;

	public StageStepTransform parent;
	public GameObject currentStage;
    public GameObject blockBox;

    List<DataTable.ST_STAGE_INFO> infoList = null;

	List<StepControl> stepControlList = new List<StepControl>();
	public List<StepControl> StepControlList
    {
		get{ return stepControlList; }
	}

	private string stepName = string.Empty;

    /// <summary>
    /// stepName holds the name of the locked, purchasable step. NewStep and OpenStep skip that step
    /// until it is bought.
    /// </summary>
    int buyStageIndex = 0;

	int stageIndex = 0;
	public int StageIndex
	{
		get{ return stageIndex; }
		set{ stageIndex = value;}
	}

    int preStepIndex = 0;
    int lockIndex = 0;
	
	StepControl stepControl;
    #endregion // Variables
	
    #region Method

    public void StageCreate()
	{
		// preStepIndex is the step just before the current one. For example, a cleared index of 3
		// gives preStepIndex 2: step 2 is cleared, steps 0–1 open with stars and steps 3+ are
		// sealed. With index 0 it stays 0.
		stageIndex = (int)DataManager.Instance.GetAccountData.clearStageIndex.Value;
		
		if (stageIndex != 0)
		{
			preStepIndex = stageIndex - 1;
		}

        // Buttons are created only while the group is empty, so repeated calls neither duplicate
        // them nor reload the stages.
        if (toggleButton.ToggleBtns.Length == 0)
        {
            tk2dUIToggleButton[] tk2dbtn = new tk2dUIToggleButton[parent.transStepsList.Count];

            for (int i = 0; i < parent.transStepsList.Count; i++)
            {
                GameObject obj = (GameObject)Resources.Load("Prefabs/MainMenu/SelectStep");
                obj = (GameObject)Object.Instantiate(obj);
                obj.transform.parent = parent.transform.parent;
                obj.transform.localPosition = parent.transStepsList[i].position;
                obj.transform.localScale = parent.transStepsList[i].scale;
                
                tk2dUIToggleButton btn = obj.GetComponent<tk2dUIToggleButton>();
                tk2dbtn[i] = btn;
            }

            toggleButton.AddNewToggleButtons(tk2dbtn);

            StageLoad ();
		}
	}

	void StageLoad()
    {
		infoList = DataManager.Instance.dataTable.st_stage_info;

		for (int i = 0; i < infoList.Count; ++i)
        {
            // The stage is matched by its 1-based Index rather than by list position, and rows
            // without a match are skipped.
            DataTable.ST_STAGE_INFO stageInfo = infoList.Find(info => i + 1 == info.Index);

			if (stageInfo == null)
			{
				continue;
			}
			
			// The shared stepControl field is set here. LockStep, ClearStep and PreStep read it,
			// so they must run after this assignment.
			stepControl = toggleButton.ToggleBtns[i].GetComponent<StepControl>();
			// Names such as "5False" join the index and the boss flag. stepName compares against
			// them later.
			stepControl.gameObject.name = stageInfo.Index.ToString() + stageInfo.BossIconOn.ToString();

            if (infoList[i].CashBuy == true)
			{
				LockStep(i);
			}

			if (i == preStepIndex)
			{
				ClearStep(i);
			}
			else
			{
				PreStep(i);
			}			

			stepControl.Init(i, PurchaseStageState);

			stepControlList.Add(stepControl);
		}
        blockBox.SetActive(true);
	}

	/// <summary>
	/// lockIndex is recorded before the early returns, so LockUpdate and LockedActive target this
	/// step even when its lock visuals are not changed.
	/// </summary>
	void LockStep(int index)
	{
		lockIndex = index;

		DataManager dataManager = DataManager.Instance;
		
		AccountData.AccountDataInfo accountData = dataManager.GetAccountData;
		
		// No lock visuals are applied while the player's current stage is the last one, or when
		// the locked stage lies beyond the cleared index.
		if (stageIndex == dataManager.dataTable.st_stage_info.Count - 1)
		{
			return;
		}

        if(accountData.clearStageIndex.Value < index)
        {        
            return;
        }
	
		// A stage already bought shows its unlocked look. Otherwise the lock overlay is shown.
		if (accountData.newStageBuyState == true)
		{
			stepControl.LockedActive(false, true);
		}
        else
        {
            stepControl.LockedActive(true, false);
        }        
		
		stepName = stepControl.gameObject.name;
	}


	void ClearStep(int i)
    {
		OpenStep(infoList[i].BossIconOn, infoList[i].MiddleBossOn, stepControl);
		stepControl.stageText.gameObject.SetActive(true);
		stepControl.stageText.SetValue(i + 1);

		AccountData.AccountDataInfo accoundData = DataManager.Instance.GetAccountData;

        // Stars need saved stage data. Steps beyond the saved list show the number only.
        if (i >= accoundData.stageDataList.Count)
        {
            return;
        }

        // ClearStep runs only for preStepIndex, so this flag is that step's own. Stars are drawn
        // statically only once its open animation has run.
        if (accoundData.stageDataList[preStepIndex].openState == true)
		{
			StarAction(preStepIndex, stepControl);
		}
	}

	void PreStep(int i)
    {
		if (i < preStepIndex)
		{
			OpenStep(infoList[i].BossIconOn, infoList[i].MiddleBossOn, stepControl);
			stepControl.stageText.gameObject.SetActive(true);
			stepControl.stageText.SetValue(i + 1);

			StarAction(i, stepControl);
		}
		else
		{
			SealStep(i, infoList[i].BossIconOn, infoList[i].MiddleBossOn, stepControl);
		}
	}

	public void SpriteShowControl(bool show)
    {
		this.gameObject.SetActive(show);
		
		if (show == false)
		{
			return;
		}

        LockUpdate();

        // A stageIndex equal to the step count means every stage is cleared, so there is no new
        // step to animate or scroll to.
        if (stageIndex == stepControlList.Count)
        {
            blockBox.SetActive(false);
            return;
        }

        if (stageIndex != 0)
		{
			StartCoroutine(IconBumpAnim(stepControlList[stageIndex]));
		}
		else
		{
			stepControlList[stageIndex].NewNormalStep();
			blockBox.SetActive(false);
		}

		// Scroll value is 1 minus the ratio of this step's y to the last step's y. For example, y
		// 200 against 1000 gives 0.8.
		scrollable.Value = 1.0f - (StepControlList[StageIndex].transform.localPosition.y / StepControlList[StepControlList.Count - 1].transform.localPosition.y);

        // 보스 레이드 보상 체크
        CheckBossRaidReward();
    }

    /// <summary>
    /// Opens the boss raid reward at most once per saved record. The last grade and points are
    /// cleared and saved right after the popup opens.
    /// </summary>
    void CheckBossRaidReward()
    {
        DataManager dataMgr = DataManager.Instance;
        
        // 보상 받을 수 있는 날 체크
        if (dataMgr.GetAccountData.CheckBossRaidRewardTime() == true)
        {
            return;
        }

        // 조건을 만족하지 못한다면 리턴
        if ((long)dataMgr.GetAccountData.bossRaidData.bossRaidCount.Value < dataMgr.GetConstantValue().BossRaidCount)
        {
            return;
        }

        // 최근 기록 불러옴
        var myGrade = (GlobalData.eBossRaidGrade)(int)dataMgr.GetAccountData.bossRaidData.lastMyGrade.Value;
        var myPoint = (int)dataMgr.GetAccountData.bossRaidData.myPoint.Value;

        // 최근 기록이 있는지 체크
        if ((int)myGrade <= -1 || myPoint <= 0)
        {
            return;
        }

        // 스테이지 정보 불러옴
        var stageInfo = dataMgr.GetBossRaidInfoTable((int)dataMgr.GetAccountData.bossRaidData.lastBossStageIndex.Value);
        if (stageInfo == null)
        {
            return;
        }

        // 보상 정보 불러옴
        BossRewardInfo boosRaidInfo = null;
        // Grades other than S–C leave the reward info null, and the popup is still opened with it.
        switch (myGrade)
        {
            case GlobalData.eBossRaidGrade.S_GRADE:
                boosRaidInfo = stageInfo.GradeS;
                break;
            case GlobalData.eBossRaidGrade.A_GRADE:
                boosRaidInfo = stageInfo.GradeA;
                break;
            case GlobalData.eBossRaidGrade.B_GRADE:
                boosRaidInfo = stageInfo.GradeB;
                break;
            case GlobalData.eBossRaidGrade.C_GRADE:
                boosRaidInfo = stageInfo.GradeC;
                break;
        }
        
        // 보상 창 띄움
        PopupManager.Instance.OpenPopup("BossRaidRewardPopup", 0, null, null, (int)myGrade, boosRaidInfo);

        // 보상 받을 수 있는 날짜를 내일로
        dataMgr.GetAccountData.SetBossRaidReceiveReward(System.DateTime.Now);
        dataMgr.GetAccountData.bossRaidData.InitLastData();
        dataMgr.SaveToPlayerPrefabs();
    }

	/// <summary>
	/// Reveals the newest step. The open-and-star animation plays only while the previous step's
	/// openState is false. That flag is then saved, so later visits go straight to the new-step
	/// look. The block box turned on in StageLoad is released on every path.
	/// </summary>
	System.Collections.IEnumerator IconBumpAnim(StepControl step)
    {
		AccountData.AccountDataInfo accoundData = DataManager.Instance.GetAccountData;

		if (stageIndex > accoundData.stageDataList.Count)
		{
			NewStep(infoList[stageIndex].BossIconOn, infoList[stageIndex].MiddleBossOn, step);
			blockBox.SetActive(false);
			yield break;
		}

		if (accoundData.stageDataList[preStepIndex].openState == false)
		{
			yield return new WaitForSeconds(0.5f);
            MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_StageOpen", eSoundType.FX);
			OpenStep(infoList[stageIndex].BossIconOn, infoList[stageIndex].MiddleBossOn, step, true);
			
			StartCoroutine(Star());

			yield return new WaitForSeconds(1.0f);
			NewStep(infoList[stageIndex].BossIconOn, infoList[stageIndex].MiddleBossOn, step);

			accoundData.stageDataList[preStepIndex].openState = true;
			DataManager.Instance.SaveToPlayerPrefabs();
		}
		else
		{
			NewStep(infoList[stageIndex].BossIconOn, infoList[stageIndex].MiddleBossOn, step);
		}

		blockBox.SetActive(false);
	}

	System.Collections.IEnumerator Star()
    {
		if (stageIndex < 0)
        {
			yield return 0;
        }

        AccountData.AccountDataInfo accoundData = DataManager.Instance.GetAccountData;
        // Stars animate one every 0.16 s. For example, a rank of 3 triggers at 0, 0.16 and 0.32 s.
        int cnt = (int)accoundData.stageDataList[preStepIndex].rankStar.Value;

        GameObject[] star = stepControlList[preStepIndex].starAction;

		for (int i = 0; i < cnt; i++)
		{
			star[i].SetActive(true);
			star[i].GetComponent<Animator>().SetTrigger("Start");

			yield return new WaitForSeconds(0.16f);
		}
	}

	void StarAction(int index, StepControl control)
	{
		AccountData.AccountDataInfo accoundData = DataManager.Instance.GetAccountData;
		int count = control.starAction.Length;
		
		if (index >= accoundData.stageDataList.Count)
		{
			return;
		}
		
		int cnt = (int)accoundData.stageDataList[index].rankStar.Value;
		// Every star slot is set, lit for slots below the saved rank and unlit for the rest, so
		// stale stars from earlier states are cleared.
		for (int i = 0; i < count; i++)
		{
			if (i < cnt)
			{
				control.StarAction(i, true);
			}
			else
			{
				control.StarAction(i, false);
			}
		}
	}

	void NewStep(bool boss, bool middleBoss, StepControl control)
	{
		// The locked step named stepName is left untouched. With saved stage data, it is skipped
		// only until it is bought.
		if (DataManager.Instance.GetAccountData.stageDataList.Count == 0)
		{
			if (control.gameObject.name == stepName)
			{
				return;
			}
		}
		else
		{
			if (control.gameObject.name == stepName && DataManager.Instance.GetAccountData.newStageBuyState == false)
			{
				return;
			}
		}

		// Boss takes priority over middle boss, which takes priority over normal.
		if (boss == true)
		{
			control.NewBossStep();
		}
		else if (middleBoss == true)
		{
			control.NewMiddleBossStep();
		}
		else
		{
			control.NewNormalStep();
		}
	}

	void OpenStep(bool boss, bool middleBoss, StepControl control, bool bum = false)
	{
		if (DataManager.Instance.GetAccountData.stageDataList.Count == 0)
		{
			if (control.gameObject.name == stepName)
			{
				return;
			}
		}
		else
		{
			if (control.gameObject.name == stepName && DataManager.Instance.GetAccountData.newStageBuyState == false)
			{
				return;
			}
		}

		if (boss == true)
		{
			control.OpenBossStep();

			if (bum == true)
			{
				control.BumpIcon(StepControl.STEPTYPE.BOSS);
			}
		}
		else if (middleBoss == true)
		{
			control.OpenMiddleBossStep();
			
			if (bum == true)
			{
				control.BumpIcon(StepControl.STEPTYPE.MIDDLE);
			}
		}
		else
		{
			control.OpenNormalStep();

			if (bum == true)
			{
				control.BumpIcon(StepControl.STEPTYPE.NORMAL);
			}
		}
	}
	
	void SealStep(int index, bool boss, bool middleBoss, StepControl control)
	{		
		if (boss == true)
		{
			control.SealBossStep();
		}
		else if (middleBoss == true)
		{
			control.SealMiddleBossStep();
		}
		else
		{
			control.SealNormalStep();
		}
	}
	
	public void PurchaseStageState(int index)
    {
		AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;
		int selectedStage = toggleButton.SelectedIndex;

		// Payment starts only for cash-buy stages not already bought. Parameters come from the
		// first constant row.
		if (infoList[index].CashBuy == true && accountData.newStageBuyState == false)
		{
			DataTable.ST_CONSTANT_VALUE constant = DataManager.Instance.dataTable.st_constant_value[0];
            PayControl.Instance.Pay(constant.StageID.ToString(), constant.StageOpenPrice.ToString(), "1"
                , constant.StageOpen, "1", string.Empty, string.Empty, BuyStage);
			// The selection is cleared so the locked step does not stay selected. StageStepManager
			// treats -1 as "nothing selected".
			toggleButton.SelectedIndex = -1;
		}
	}

	void BuyStage(bool success, string ssid, string pbid)
	{
		if (success == true)
		{
			DataManager.Instance.GetAccountData.newStageBuyState = true;
			DataManager.Instance.SaveToPlayerPrefabs();
            // The unlock animation runs when the purchase confirm popup closes.
            PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, StartOpenAnimation, DataManager.Instance.GetGlobalGameData.GetStageBuyIconName(), "x 1");
		}
		else
		{
            PopupManager.Instance.OpenPopup("Default", 2, null, null, "ST_PURCHASE_JEWEL_000007", "ST_PURCHASE_JEWEL_000008");
		}
	}

	public void StartOpenAnimation()
    {
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_LockStageOpen", eSoundType.FX);
		LockedActive();
	}

	void LockedActive()
	{
		stepControlList[lockIndex].LockedActive(false, false);
	}

	public void LockUpdate()
    {
		DataManager dataManager = DataManager.Instance;
		if (dataManager.GetAccountData.newStageBuyState == true)
		{
			return;
		}
		
		if (dataManager.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
		{
			// The lock text shows the purchase total divided by 100 (for example, 1250 shows 12).
			// At 3000 or more the lock is lifted visually, but newStageBuyState is not set.
			int j = (int)DataManager.Instance.GetAccountData.myPurchase.Value / 100;
            string text = DataManager.Instance.GetString("ST_PURCHASE_0000012");
			stepControlList[lockIndex].lockText.text = string.Format(text, j);
			if (DataManager.Instance.GetAccountData.myPurchase.Value >= 3000)
			{
				LockedActive();
			}
		}
	}

    #endregion // Method
}
