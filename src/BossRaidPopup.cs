/*
 * Runs the daily boss raid status popup. Init resets the stored raid data when the last connect
 * day is not today, then records today, fills the labels, draws the point total one digit per
 * sprite, and picks the grade band the points fall in, saving that grade and the stage index.
 * Update runs SetTimer each frame to show the time left until the next midnight. Continue closes
 * the popup and opens the item shop. ReTry opens a cash purchase whose OK starts a payment, and a
 * successful payment resets the data and redraws through the same three steps as Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.DataTable;

public class BossRaidPopup : BasePopup 
{
	/// <summary>
	/// UI references for one grade slot; its position in gradeMark is compared with eBossRaidGrade
	/// values in SetGradeData, so slot order must follow the enum order S, A, B, C.
	/// </summary>
	[System.Serializable]
	public class GradeMark 
	{
		public tk2dTextMesh gradePointText;
		public GameObject selected;

		public tk2dTextMesh jewelRewardText;

		public tk2dTextMesh itemRewardCountText;
		public tk2dTextMesh itemReward02CountText;

		public tk2dSprite itemReward;
		public tk2dSprite itemReward02;
	}

	public tk2dTextMesh titleText;
	public tk2dTextMesh raidCountText;
	public tk2dTextMesh closeText;
	public tk2dTextMesh raidTimeText;
	public tk2dTextMesh rewardGradeText;
	public tk2dTextMesh descText;
	public tk2dSprite stageIndex;

	public GameObject continueBtn;
	public GameObject reTryBtn;

	public List<tk2dSprite> numSpriteList = new List<tk2dSprite>();

	/// <summary>
	/// Slot i is filled from the grade whose enum value equals i; slots at or above MAX_GRADE are
	/// skipped.
	/// </summary>
	public GradeMark[] gradeMark = new GradeMark[4];

	/// <summary>
	/// Next midnight after the current time, rebuilt by SetTimer each frame.
	/// </summary>
	DateTime limitTime;
	DateTime currentTime;
	/// <summary>
	/// Date only (time 00:00) of the connect day recorded by SetPopupText; SetTimer compares it
	/// with now to catch a day change while the popup is open.
	/// </summary>
	DateTime lastConnectTime;
	TimeSpan mCompareTime;

	DataManager dataManager;

	/// <summary>
	/// Returns early when CheckBossRaidRewardTime is true, when the stored grade is negative, or
	/// when no table row exists for the stored stage index. Otherwise it opens the reward popup
	/// with the grade and its reward row, then stamps the receive time, calls InitLastData and
	/// saves.
	/// </summary>
	void CheckBossRaidReward()
	{
		DataManager data_mgr = DataManager.Instance;

		if(data_mgr.GetAccountData.CheckBossRaidRewardTime())
			return;

		GlobalData.eBossRaidGrade grade = (GlobalData.eBossRaidGrade)(int)data_mgr.GetAccountData.bossRaidData.lastMyGrade.Value;
		if((int)grade <= -1)
			return;
		
		int idx = (int)data_mgr.GetAccountData.bossRaidData.lastBossStageIndex.Value;
		ST_BOSSRAID_INFO info = data_mgr.GetBossRaidInfoTable(idx);
		
		if(info == null)
			return;
		
		BossRewardInfo reward = null;
		// A grade with no case here leaves reward null, and BossRaidRewardPopup.Init returns
		// without showing anything for a null reward.
		switch ( grade )
		{
			case GlobalData.eBossRaidGrade.S_GRADE:
				reward = info.GradeS;
				break;
			case GlobalData.eBossRaidGrade.A_GRADE:
				reward = info.GradeA;
				break;
			case GlobalData.eBossRaidGrade.B_GRADE:
				reward = info.GradeB;
				break;
			case GlobalData.eBossRaidGrade.C_GRADE:
				reward = info.GradeC;
				break;
		}
		
		PopupManager pop_mgr = PopupManager.Instance;
		pop_mgr.OpenPopup("BossRaidRewardPopup",0, null, null,(int)grade, reward);
		
		data_mgr.GetAccountData.SetBossRaidReceiveReward(DateTime.Now);
		data_mgr.GetAccountData.bossRaidData.InitLastData();
		data_mgr.SaveToPlayerPrefabs();
	}

	private void SetPopupText()
	{
		dataManager = DataManager.Instance;
		currentTime = System.DateTime.Now;

		int last_conect_year = (int)dataManager.GetAccountData.bossRaidData.lastConnect.year.Value;
		int last_conect_month = (int)dataManager.GetAccountData.bossRaidData.lastConnect.month.Value;
		int last_conect_day = (int)dataManager.GetAccountData.bossRaidData.lastConnect.day.Value;
		
		// An all-zero stored date means no connect has been recorded, so nothing is reset; any
		// other date that differs from today in year, month or day resets the raid data before
		// today is stored.
		if(last_conect_year != 0 || last_conect_month != 0 || last_conect_day != 0)
		{
			if(last_conect_year != currentTime.Year || last_conect_month != currentTime.Month || last_conect_day != currentTime.Day)
			{
				InitBossRaidData();
			}
		}
		
		dataManager.GetAccountData.SetBossRaidLastConnect(currentTime);
		dataManager.SaveToPlayerPrefabs();
		
		// The fields were just set to today, so this yields today at midnight.
		lastConnectTime = new DateTime((int)dataManager.GetAccountData.bossRaidData.lastConnect.year.Value, 
		                               (int)dataManager.GetAccountData.bossRaidData.lastConnect.month.Value, 
		                               (int)dataManager.GetAccountData.bossRaidData.lastConnect.day.Value);
		
		titleText.text = dataManager.GetString("ST_BOSSSTAGE_000001");
		// Shows used runs over the daily limit from the constant table, e.g. "2 / 5".
		raidCountText.text = "                     " + dataManager.GetAccountData.bossRaidData.bossRaidCount.Value 
			+ " / " + dataManager.GetConstantValue().BossRaidCount;
		closeText.text = dataManager.GetString("ST_BOSSSTAGE_000003");
		rewardGradeText.text = dataManager.GetString("ST_BOSSSTAGE_000007");
		descText.text = dataManager.GetString("ST_BOSSSTAGE_000008");
	}

	/// <summary>
	/// Sprite i shows the i-th decimal digit counted from the right. With myPoint 4072 and five
	/// sprites they get "d2", "d7", "d0", "d4", "d0"; digits beyond the sprite count are not drawn.
	/// </summary>
	void SetTotalPoint()
	{
		int myPoint = (int)dataManager.GetAccountData.bossRaidData.myPoint.Value;
		
		int a = 0;
		for(int i=0; i<numSpriteList.Count; ++i)
		{
			if(i == 0)
			{
				a = myPoint % 10;
			}
			else
			{
				// divNum ends as 10 to the power i, so (myPoint / divNum) % 10 isolates digit i.
				int divNum = 1;
				for(int j=0; j<i; ++j)
				{
					divNum *= 10;
				}
				a = (myPoint/divNum) % 10;
			}
			
			numSpriteList[i].SetSprite('d'+a.ToString());
		}
	}
	
	void InitBossRaidData()
	{
		dataManager.GetAccountData.bossRaidData.Init();
		dataManager.SaveToPlayerPrefabs();
	}
	
	/// <summary>
	/// Adds a day, then strips seconds, hours and minutes, leaving the next midnight with the same
	/// milliseconds as now. At 15:20:45 the span is 8:39:15 and the label reads 8, 39 and 20 with
	/// the unit strings between.
	/// </summary>
	void SetTimer()
	{
		currentTime = System.DateTime.Now;
		limitTime = currentTime.AddDays(1);
		limitTime = limitTime.AddSeconds(-limitTime.Second);
		limitTime = limitTime.AddHours(-limitTime.Hour);
		limitTime = limitTime.AddMinutes(-limitTime.Minute);
		
		mCompareTime = limitTime - currentTime;
		
		raidTimeText.text = mCompareTime.Hours.ToString() + dataManager.GetString("ST_BOSSSTAGE_000004") + " "
			+ mCompareTime.Minutes.ToString() + dataManager.GetString("ST_BOSSSTAGE_000005") + " "
				+ mCompareTime.Seconds.ToString() + dataManager.GetString("ST_BOSSSTAGE_000006");
		
		// True when less than one second remains. It is also true during the first second after
		// midnight, because the span is then exactly one day and Hours ignores Days. The raid data
		// is then reset and the popup closed.
		if(mCompareTime.Hours <= 0 && mCompareTime.Minutes <= 0 && mCompareTime.Seconds <= 0)
		{
			Debugger.Log("OnCancel");
			InitBossRaidData();
			OnCancel();
		}
		
		// Resets the data when the calendar day has moved on from the recorded connect day, e.g.
		// the popup stayed open past midnight.
		if(lastConnectTime.Year != 0 || lastConnectTime.Month != 0 || lastConnectTime.Day != 0)
		{
			if(lastConnectTime.Year != currentTime.Year || lastConnectTime.Month != currentTime.Month || lastConnectTime.Day != currentTime.Day)
			{
				InitBossRaidData();
			}
		}
	}

	/// <summary>
	/// Always uses stage index 1 and stores its prefab and icon names for the raid. A slot is
	/// marked when the points reach its threshold but not the one above. With thresholds 1000, 700,
	/// 400 and 100 and 550 points, only slot 2 (B) is marked. Under 100 points no slot is marked
	/// and the grade stays NONE. This relies on the thresholds falling from S to C.
	/// </summary>
	void SetGradeData()
	{
		GlobalData.eBossRaidGrade eSlotGrade = GlobalData.eBossRaidGrade.NONE;
		int myPoint = (int)dataManager.GetAccountData.bossRaidData.myPoint.Value;
		
		dataManager.GetInGameData.bossRaidIndex = 1;
		ST_BOSSRAID_INFO info = dataManager.GetBossRaidInfoTable(dataManager.GetInGameData.bossRaidIndex);
		
		if(info == null)
			return;
		
		dataManager.GetInGameData.bossRaidStagePrefabName = info.StageName;
		dataManager.GetInGameData.bossRaidIconName = info.BGIconName;
		
		BossRewardInfo gradeInfo = null;
		int[] iNeedScore = new int[4]{info.GradeS.GradePoint, info.GradeA.GradePoint, 
			info.GradeB.GradePoint, info.GradeC.GradePoint};
		
		for(int i=0; i<gradeMark.Length; ++i)
		{
			if(i >= (int)GlobalData.eBossRaidGrade.MAX_GRADE)
				continue;
			
			if(i == (int)GlobalData.eBossRaidGrade.S_GRADE)
				gradeInfo = info.GradeS;
			else if(i == (int)GlobalData.eBossRaidGrade.A_GRADE)
				gradeInfo = info.GradeA;
			else if(i == (int)GlobalData.eBossRaidGrade.B_GRADE)
				gradeInfo = info.GradeB;
			else if(i == (int)GlobalData.eBossRaidGrade.C_GRADE)
				gradeInfo = info.GradeC;
			
			if(gradeInfo == null)
				continue;
			
			if(gradeMark[i].gradePointText != null)
			{
				string gradeStr = dataManager.GetString("ST_BOSSSTAGE_000014");
				gradeMark[i].gradePointText.text = gradeInfo.GradePoint.ToString() + gradeStr;
			}

			if(gradeMark[i].selected != null)
			{
				gradeMark[i].selected.gameObject.SetActive(false);
			}
			
			// Reward slot 0 is shown only for type 1 (jewels) and slots 1 and 2 only for type 2
			// (materials). A material sprite name is "Material0" plus the reward index plus
			// "_Active", e.g. index 3 gives "Material03_Active".
			if(gradeMark[i].jewelRewardText != null && gradeInfo.RewardType[0] == 1)
			{
				gradeMark[i].jewelRewardText.text = gradeInfo.RewardCount[0].ToString();
			}
			
			if(gradeMark[i].itemReward != null && gradeInfo.RewardType[1] == 2)
			{
				gradeMark[i].itemReward.SetSprite("Material0" + gradeInfo.RewardIndex[1] + "_Active");
				gradeMark[i].itemRewardCountText.text = gradeInfo.RewardCount[1].ToString();
			}

			if(gradeMark[i].itemReward02 != null && gradeInfo.RewardType[2] == 2)
			{
				gradeMark[i].itemReward02.SetSprite("Material0" + gradeInfo.RewardIndex[2] + "_Active");
				gradeMark[i].itemReward02CountText.text = gradeInfo.RewardCount[2].ToString();
			}
			
			if(i == 0)
			{
				if(myPoint >= iNeedScore[i])
				{
					gradeMark[i].selected.gameObject.SetActive(true);
					eSlotGrade = GlobalData.eBossRaidGrade.S_GRADE;
				}
			}
			else
			{
				if(i > 0 && myPoint < iNeedScore[i-1] && myPoint >= iNeedScore[i])
				{
					gradeMark[i].selected.gameObject.SetActive(true);
					eSlotGrade = (GlobalData.eBossRaidGrade)i;
				}
			}
		}
		
		// Saves the stage index and the grade found above, so the result persists past this popup.
		dataManager.GetAccountData.SetLastBossStageIndex(dataManager.GetInGameData.bossRaidIndex);
		dataManager.GetAccountData.SetBossRaidMyGrade(eSlotGrade);
		dataManager.SaveToPlayerPrefabs();          
		
		closeText.gameObject.SetActive(false);
		continueBtn.SetActive(true);
		reTryBtn.SetActive(false);
		
		// Set when the daily count has reached the limit, or when today is on or before the stored
		// receive-reward date, compared by year, then month, then day. It swaps Continue for ReTry
		// and shows the close text.
		bool completeRaid = false;

		Debug.Log ("数量1。。" + dataManager.GetAccountData.bossRaidData.bossRaidCount.Value);
		Debug.Log ("数量2。。" + dataManager.GetConstantValue().BossRaidCount);

		if(dataManager.GetAccountData.bossRaidData.bossRaidCount.Value >= dataManager.GetConstantValue().BossRaidCount)
		{
			Debug.Log ("这里4444");
			completeRaid = true;
		}
		
		currentTime = System.DateTime.Now;

		// A receive date stored as today passes the third test (same year and month, day not
		// greater), so the raid counts as complete for the rest of the day.
		if(currentTime.Year < (int)dataManager.GetAccountData.bossRaidData.receiveReward.year.Value)
		{
			Debug.Log ("这里1111");
			completeRaid = true;
		}
		else if(currentTime.Year == (int)dataManager.GetAccountData.bossRaidData.receiveReward.year.Value
			&& currentTime.Month < (int)dataManager.GetAccountData.bossRaidData.receiveReward.month.Value)
		{
			Debug.Log ("这里22222");
			completeRaid = true;
		}
		else if(currentTime.Year == (int)dataManager.GetAccountData.bossRaidData.receiveReward.year.Value
			&& currentTime.Month == (int)dataManager.GetAccountData.bossRaidData.receiveReward.month.Value
			&& currentTime.Day <= (int)dataManager.GetAccountData.bossRaidData.receiveReward.day.Value)
		{
			Debug.Log ("这里3333");
			completeRaid = true;
		}

		Debug.Log ("completeRaid..." + completeRaid);
		
		if(completeRaid)
		{
			dataManager.SaveToPlayerPrefabs();
			closeText.gameObject.SetActive(true);
			continueBtn.SetActive(false);
			reTryBtn.SetActive(true);
		}
	}

	/// <summary>
	/// SetPopupText must run first because it assigns dataManager, which SetTotalPoint and
	/// SetGradeData read.
	/// </summary>
	public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
	{
		base.Init(onOkHandler, onCloseHandler, arg);
		SetPopupText();
		SetTotalPoint();
		SetGradeData();
	}

	public void Continue()
	{
		OnCancel();

		Debug.Log ("点击关卡。。。");

		GameObject popup = PopupManager.Instance.OpenPopup("ItemShop", 0, null, null,
			"ST_LAUNCH_READY_SCENE_000006", "ST_LAUNCH_READY_SCENE_000001");
		
		if(popup == null) 
			return;

		ItemControl ctr = popup.GetComponent<ItemControl>();
		if(ctr == null) return;
		
		// Passes true only when the current scene is the in-game scene.
		bool isShow = dataManager.GetGlobalGameData.currentSceneType
			== GlobalData.eSceneType.INGAME_SCENE ? true : false;
		ctr.ShowSprite(true, isShow, true);
	}

	public void ReTry()
	{
		ST_CONSTANT_VALUE constInfo = dataManager.dataTable.st_constant_value[0];
		// The shown price is EveryDayNumberPrice parsed as an int and divided by 100 with integer
		// division, e.g. "600" shows 6. OK calls BuyRetryOK.
		PopupManager.Instance.OpenPopup("PuchaseByCash", 0, BuyRetryOK, null, "ST_PURCHASE_0000010", "ST_PURCHASE_0000011", int.Parse (GlobalData.GiftConfig.Instance.EveryDayNumberPrice) / 100);
	}
	//购买确认

	public void BuyRetryOK()
	{
		ST_CONSTANT_VALUE constInfo = dataManager.dataTable.st_constant_value[0];

		// The payment result comes back through SDKBuy.
		PayControl.Instance.Pay(GlobalData.GiftConfig.Instance.EveryDayNumberPayCode, GlobalData.GiftConfig.Instance.EveryDayNumberPrice, "1", name, string.Empty, string.Empty, string.Empty, new PayControl.OnReceiverHandler(SDKBuy));

	}

    /// <summary>
    /// Does nothing on failure. On success it confirms one retry, resets the raid data and redraws
    /// the popup in the same order as Init.
    /// </summary>
    public void SDKBuy(bool success, string ssid, string pbid)
    {
        if(!success)
            return;

        PopupManager.Instance.OpenPopup("PurchaseConfirm", 0, null, null,
                                        dataManager.GetGlobalGameData.GetBossRaidRetryIconName(),
                                        "x 1");
        
        InitBossRaidData();
        
        SetPopupText();
        SetTotalPoint();
        SetGradeData();
    }

	void Update()
	{
		SetTimer();
	}
}
