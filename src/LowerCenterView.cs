/*
 * Handles the lobby's lower-centre buttons, branching on the main-menu step in DataManager and the
 * player mode in AccountData. The parts button opens the StoreCover popup in PARTS mode, then
 * makes a gift call and saves. The stage button either starts the upper view's animation or runs
 * the boss-raid checks. The return button leaves for TitleScene from the lobby, or hands control
 * back to the upper view from a stage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LowerCenterView : MonoBehaviour
{
	public UpperViewManager upperView;
	
	private GameObject destroyObj;

	private GameObject mBigFrame;
	/// <summary>
	/// Read by mBigFrame_br: true means the next call shows BigFrame and false means it hides it,
	/// and each call leaves the opposite value behind.
	/// </summary>
	private bool       mBigFrame_bool;


	//게임이 시작할 상태
	private void Awake()
	{
		// FindChild returns null for a missing path, so .gameObject would throw here; BigFrame
		// must exist at this path under this object.
		mBigFrame = transform.FindChild("GameObject/NewUI/BigFrame").gameObject;
	
	}

	/// <summary>
	/// Partses the button click.
	/// </summary>
	public void OnPartsBtnClick()
	{

		DataManager dataMgr = DataManager.Instance;
	
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		// In step NONE the click only plays the sound. It leaves BigFrame as it is and skips the
		// gift call and the save below.
		if (dataMgr.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.NONE ) 
		{
			Debug.Log (" 僚機111");
			return;
		}
	
	   if (dataMgr.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INLOBBY)
		{

			PopupManager.Instance.OpenPopup("StoreCover", 0,
		                                null, null, new object[] {StoreCoverPopup.POPUPTYPE.PARTS});
		
		
		
			Debug.Log (" 僚機222");

			mBigFrame_bool = true;
		}
		else if (dataMgr.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
		{	
			
			Debug.Log (" 僚機33");
			
			MainMenuScene.Instance.indigator.gameObject.SetActive(true);
						
			PopupManager.Instance.OpenPopup("StoreCover", 0,
			                                null, null, new object[] {StoreCoverPopup.POPUPTYPE.PARTS});
			mBigFrame_bool = false;
			
		}


		// In the lobby the flag is true, so the frame is shown; in a stage it is false, so the
		// frame is hidden. Any other step keeps the last flag, so the frame flips.
		mBigFrame_br();
		


		Debug.Log("弹礼包");
		dataMgr.StarGiftBab(34, true, null, null);
		DataManager.Instance.SaveToPlayerPrefabs();
	}

	IEnumerator OnWeaponPartsStorePopupCall()
	{
		yield return new WaitForSeconds(0.5f);

		
		PopupManager.Instance.OpenPopup("StoreCover", 0,
		                                null, null, new object[] {StoreCoverPopup.POPUPTYPE.PARTS});
	}

	/// <summary>
	/// Ons the stage select button click.
	/// </summary>
	public void OnStageSelectBtnClick()
	{
		switch (DataManager.Instance.GetAccountData.playerMode)
		{
		case AccountData.PlayerMode.StageMode:

			upperView.OnAnimStart();
			break;


		case AccountData.PlayerMode.BossMode:

			OnBossRaid();
			break;

		case AccountData.PlayerMode.None:
			break;
		}
	}

	private void OnBossRaid()
	{
		PopupManager popupMgr = PopupManager.Instance;
		DataManager dataMgr = DataManager.Instance;

		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		if (dataMgr.GetAccountData.mainCharacterIndex.Value == 0)
		{
			PopupManager.Instance.OpenPopup("Default", 2, null, null, new object[] { "ST_STGAE_VIEW_000001", "ST_STGAE_VIEW_000002" });
			return;
		}

		// The boss raid opens only once clearStageIndex reaches 6; below that, a locked message is
		// shown instead.
		if (DataManager.Instance.GetAccountData.clearStageIndex.Value < 6)
		{
			popupMgr.OpenPopup("Default", 2, null, null, new object[] {"ST_SHOP_EVENT_000006", "ST_BOSSSTAGE_000013"});
		}
		else
		{
			popupMgr.OpenPopup("BossRaidPopup", 0, null, null, new object[0]);
		}
	}

	/// <summary>
	/// Ons the return button click.
	/// </summary>
	public void OnReturnBtnClick()
	{
		DataManager dataMgr = DataManager.Instance;

		if (dataMgr.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INLOBBY)
		{
			Resources.UnloadUnusedAssets();
			
			GC.Collect();
			
			destroyObj = GameObject.Find("Dontdestroy");
			
			Destroy(destroyObj);
			
			dataMgr.SaveToPlayerPrefabs();
			
			Application.LoadLevel("TitleScene");
		}
		else if (dataMgr.GetStepData.inMainMenuStep == GlobalData.IN_MAINMENU_STEP.INSTAGE)
		{
			upperView.OnAnimStart();
		}


		// Whatever the step, this pair always ends with BigFrame shown and the flag false.
		mBigFrame_bool = true;
		mBigFrame_br();

	}

	public void mBigFrame_br()
	{

		if (mBigFrame_bool == false)
		{
			mBigFrame.SetActive(false);
			mBigFrame_bool = true;
		}
		else {
		
			mBigFrame.SetActive(true);
			mBigFrame_bool = false;

		}


	}
}
