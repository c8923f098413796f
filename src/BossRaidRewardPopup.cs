/*
 * Shows the reward for a finished boss raid grade and credits its materials. Init takes the grade
 * as a boxed int in arg[0] and a BossRewardInfo in arg[1], and stops early on NONE or a null
 * reward. It hides all three grade panels and shows only the one for this grade. S lists jewels
 * and two materials, A and B share a panel with jewels and one material, and C lists jewels only.
 * Each material shown is added to the account through GainMaterialCor. The labels are then set and
 * a sound plays through whichever scene instance exists.
 */
using System;
using UnityEngine;

public class BossRaidRewardPopup : BasePopup 
{
	public Animator animator;

	public tk2dTextMesh titleText;

	public tk2dTextMesh ok;

	public tk2dTextMesh descText;

	public GameObject gradeS;
	public GameObject gradeAB;
	public GameObject gradeC;

	public tk2dSprite rewardS01;
	public tk2dSprite rewardS02;
	public tk2dSprite rewardAB;

	public tk2dTextMesh rewardS01CountText;
	public tk2dTextMesh rewardS02CountText;
	public tk2dTextMesh rewardABCountText;

	public tk2dTextMesh jewelRewardTextS;
	public tk2dTextMesh jewelRewardTextAB;
	public tk2dTextMesh jewelRewardTextC;

	public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
	{
		base.Init(onOkHandler, onCloseHandler, arg);
		
		// arg[0] must be a boxed int, as BossRaidPopup passes it; casting a boxed enum or other
		// type straight to int would throw.
		GlobalData.eBossRaidGrade grade = (GlobalData.eBossRaidGrade)(int)arg[0];
		BossRewardInfo reward = (BossRewardInfo)arg[1];
		
		if(grade == GlobalData.eBossRaidGrade.NONE || reward == null)
			return;

		animator.SetTrigger("Open");
		
		DataManager dataManager = DataManager.Instance;
		
		string gradeStr = string.Empty;
		string desc = dataManager.GetString("ST_BOSSSTAGE_000012");

		gradeS.SetActive(false);
		gradeAB.SetActive(false);
		gradeC.SetActive(false);

		switch (grade) 
		{
		case GlobalData.eBossRaidGrade.S_GRADE:
			gradeStr = "(S" + desc + ")";

			gradeS.SetActive(true);
			if(jewelRewardTextS != null && reward.RewardType[0] == 1)
			{
				jewelRewardTextS.text = reward.RewardCount[0].ToString();
			}
			
			if(rewardS01 != null && reward.RewardType[1] == 2)
			{
				rewardS01.SetSprite("Material0" + reward.RewardIndex[1] + "_Active");
				rewardS01CountText.text = reward.RewardCount[1].ToString();
				// The material is credited at the moment it is displayed, so each call to Init
				// adds it once.
				GainMaterialCor(reward.RewardIndex[1], reward.RewardCount[1]);
			}
			
			if(rewardS02 != null && reward.RewardType[2] == 2)
			{
				rewardS02.SetSprite("Material0" + reward.RewardIndex[2] + "_Active");
				rewardS02CountText.text = reward.RewardCount[2].ToString();
				GainMaterialCor(reward.RewardIndex[2], reward.RewardCount[2]);
			}
			break;
		case GlobalData.eBossRaidGrade.A_GRADE:
		case GlobalData.eBossRaidGrade.B_GRADE:
			if(grade == GlobalData.eBossRaidGrade.A_GRADE)
				gradeStr = "(A" + desc + ")";
			else if(grade == GlobalData.eBossRaidGrade.B_GRADE)
				gradeStr = "(B" + desc + ")";

			gradeAB.SetActive(true);

			if(jewelRewardTextAB != null && reward.RewardType[0] == 1)
			{
				jewelRewardTextAB.text = reward.RewardCount[0].ToString();
			}
			
			if(rewardAB != null && reward.RewardType[1] == 2)
			{
				rewardAB.SetSprite("Material0" + reward.RewardIndex[1] + "_Active");
				rewardABCountText.text = reward.RewardCount[1].ToString();
				GainMaterialCor(reward.RewardIndex[1], reward.RewardCount[1]);
			}
			break;
		case GlobalData.eBossRaidGrade.C_GRADE:
			gradeStr = "(C" + desc + ")";

			gradeC.SetActive(true);
			if(jewelRewardTextC != null && reward.RewardType[0] == 1)
			{
				jewelRewardTextC.text = reward.RewardCount[0].ToString();
			}
			break;
		}
		
		titleText.text = dataManager.GetString("ST_BOSSSTAGE_000010");
		ok.text = dataManager.GetString("ST_PURCHASE_JEWEL_000003");
		
		descText.text = dataManager.GetString("ST_BOSSSTAGE_000011") + gradeStr;

		// Plays the sound through the main menu when that instance exists, otherwise through the
		// game scene; with neither, no sound plays.
		if(MainMenuScene.Instance != null)
			MainMenuScene.Instance.lobbySound.PlayOneShotAudio("GetItemPopup", eSoundType.FX);
		else if(GameSceneManager.Instance != null)
			GameSceneManager.Instance.gameSound.PlayOneShotAudio("GetItemPopup", eSoundType.FX);
	}

	public override void OnCancel()
	{
		base.OnCancel();
	}
	
	/// <summary>
	/// Reads args[0] as the material index and args[1] as the amount, and ignores index 0.
	/// Otherwise it writes back the current count plus the amount, e.g. 5 held plus 3 gives 8.
	/// </summary>
	void GainMaterialCor(params int[] args)
	{
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo playerData = dataManager.GetAccountData;
		
		int index = args[0];
		int amount = args[1];
		
		if(index == 0)
			return;
		
		int origin = playerData.GetMaterial(index);
		
		playerData.SetMaterial(index, origin + amount);
	}
}
