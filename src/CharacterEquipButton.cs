/*
 * Drives the main and sub equip buttons for the pilot currently shown in the main menu. Init
 * stores each callback only once and chains EquipButtonClose after the two equip callbacks, so
 * equipping plays the "Back" trigger and hides the animation after 0.3 seconds. Render chooses
 * which notice marks show from the stored main and sub character ids. A select button equips an
 * owned character, swaps the buttons and dark overlays and tells ChooseCharacter. For an unowned
 * character it opens a purchase popup whose OK runs MainPurchase or SubPurchase.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterEquipButton : MonoBehaviour {

	public GameObject mainBtn;
	public GameObject subBtn;
	public GameObject mainNotice;
	public GameObject subNotice;
	public GameObject mainNotice2;
	public GameObject msubNotice2;
	
	public Animator equipAnim;
	public tk2dSpriteAnimator equipAnimator1;
	public tk2dSpriteAnimator equipAnimator2;

	public Action onPurchaseAction = null;
	public Action onEquipMainAction = null;
	public Action onEquipSubAction = null;

	public int MainCurrentIndex;

	//비활성화되었을 때 보이는 이미지들//
	public GameObject mMainVisible_Black;
	public GameObject mSubVisible_Black;
	public bool ShowMain = true;

	public ChooseCharacter ChooseCharacter;

	public int CurrentIndex{
		get; set;
	}

	/// <summary>
	/// Callbacks are set only while null, so later calls keep the first ones and EquipButtonClose
	/// is not chained twice. The equip animation starts hidden, and its Animator is enabled unless
	/// the Tutorial popup is open; TutorialOpen disables it.
	/// </summary>
	public void Init(Action purchaseAction, Action mainAction, Action SubAction)
	{
		if(onPurchaseAction == null)
		{
			onPurchaseAction = purchaseAction;
		}
		
		if(onEquipMainAction == null)
		{
			onEquipMainAction = mainAction;
			onEquipMainAction += EquipButtonClose;
		}
		
		if(onEquipSubAction == null)
		{
			onEquipSubAction = SubAction;
			onEquipSubAction += EquipButtonClose;
		}
		
		equipAnim.gameObject.SetActive(false);
		if(!PopupManager.Instance.IsOpenPopup("Tutorial"))
			equipAnim.enabled = true;
	}

	public void TutorialOpen()
	{
		equipAnim.enabled = false;
	}
	/// <summary>
	/// index is a row in st_character and its Index is the character id compared with the equipped
	/// ids. When both equipped ids are zero, nothing is equipped and no notice shows.
	/// </summary>
	public void Render(int index)
	{
		DataManager dataManager = DataManager.Instance;
		UnityEngine.DataTable table = dataManager.dataTable;
		int equipCharIdx = (int)dataManager.GetAccountData.mainCharacterIndex.Value;
		int equipCharIdx2 = (int)dataManager.GetAccountData.subCharacterIndex.Value;
		int characterIdx = table.st_character[index].Index;
		
		if(equipCharIdx == 0 && equipCharIdx2 == 0)
		{
			SelectButton(true, true);
			return;
		}
		
		if(dataManager.GetAccountData.FindCharacterFromList(characterIdx))
		{
			if(equipCharIdx == characterIdx)
			{
				SelectButton(false, true);
			}			
			else if(equipCharIdx2 == characterIdx)
			{
				SelectButton(true, false);
			}
			else
			{
				SelectButton(true, true);
			}
			
		}
		else
		{
			SelectButton(false, false);
		}
	}

	/// <summary>
	/// A notice shows only when exactly one argument is true, and it is the notice for the false
	/// side. For the equipped main character, SelectButton(false, true) shows mainNotice and hides
	/// subNotice.
	/// </summary>
	public void SelectButton(bool main, bool sub)
	{
		if((!main && !sub) || (main && sub))
		{
			SelectNotice(false, false);
		}
		else
		{
			SelectNotice(!main, !sub);
		}
	}

	public void SelectNotice(bool main, bool sub)
	{
		mainNotice.SetActive(main);
		subNotice.SetActive(sub);
	}

	void OnEquipActive()
	{
		PopupManager.Instance.OpenPopup("ChooseCharacter");
		DataManager dataManager = DataManager.Instance;
	}
	
	/// <summary>
	/// Checks activeSelf first because Unity cannot start a coroutine on an inactive GameObject.
	/// </summary>
	public void EquipButtonClose()
	{
		if(equipAnim.gameObject.activeSelf)
			equipAnim.SetTrigger("Back");
		
		if(gameObject.activeSelf)
		{
			StartCoroutine(EquipFalse());
		}
	}
	
	IEnumerator EquipFalse()
	{
		yield return new WaitForSeconds(0.3f);
		equipAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// MainCurrentIndex is updated even when the character is not owned.
	/// </summary>
	public void OnMainSelectBtn()
	{
		int index = MainMenuScene.Instance.pilotManager.CurrentPilot;
		int characterIdx = DataManager.Instance.dataTable.st_character[index].Index;
		MainCurrentIndex = characterIdx;

		if(!DataManager.Instance.GetAccountData.FindCharacterFromList(characterIdx))
		{

			Debug.Log ("index.." + characterIdx);

			int cash = DataManager.Instance.GetShopCharacterCashForBuy(characterIdx);

			int currentCharIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;

			// The purchase title key depends on whether MyIndex is 3 or less.
			string title = null;
			if(currentCharIndex <= 3)
			{
				title = "ST_PURCHASE_0000002";
			}
			else
			{
				title = "ST_PURCHASE_0000002.1";
			}

			PopupManager pop_mgr = PopupManager.Instance;
			pop_mgr.OpenPopup("Purchase", 0, MainPurchase, null,
			                  title, cash);
		}
		else
		{
			if(onEquipMainAction != null)
				onEquipMainAction();

			if(mSubVisible_Black != null && mMainVisible_Black != null)
			{
				mainBtn.SetActive(false);
				subBtn.SetActive(true);
				mMainVisible_Black.SetActive(true);
				mSubVisible_Black.SetActive(false);

				mainNotice2.SetActive(true);
				int subCharIdx = (int)DataManager.Instance.GetAccountData.subCharacterIndex.Value;

				if (DataManager.Instance.GetAccountData.subCharacterIndex.Value == 0)
					msubNotice2.SetActive(false);
			}
			ShowMain = false;
			ChooseCharacter.SubButton2();
		}
	}
	
	/// <summary>
	/// Runs the purchase callback first, then equips only if the character is now in the owned
	/// list. The description key is "ST_CHARACTERS_00000" plus the id, e.g. id 3 gives
	/// "ST_CHARACTERS_000003".
	/// </summary>
	void MainPurchase()
	{
		if(onPurchaseAction != null)
			onPurchaseAction();
		
		int index = MainMenuScene.Instance.pilotManager.CurrentPilot;
		int characterIdx = DataManager.Instance.dataTable.st_character[index].Index;
		
		if(DataManager.Instance.GetAccountData.FindCharacterFromList(characterIdx))
		{
			if(onEquipMainAction != null) 
				onEquipMainAction();
		}
		
		string desc = "ST_CHARACTERS_00000"+characterIdx;
		PopupManager pop_mgr = PopupManager.Instance;
		pop_mgr.OpenPurchaseConfirmPopup(DataManager.Instance.GetGlobalGameData.GetCharacterIconName(characterIdx),
		                                 DataManager.Instance.GetString(desc),
		                                 null, null);
	}
	
	void OnSubSelectBtn()
	{
		int index = MainMenuScene.Instance.pilotManager.CurrentPilot;
		int characterIdx = DataManager.Instance.dataTable.st_character[index].Index;
		
		if(!DataManager.Instance.GetAccountData.FindCharacterFromList(characterIdx))
		{
			int cash = DataManager.Instance.GetShopCharacterCashForBuy(characterIdx);

			// A price of 0 skips the purchase popup and goes straight to SubPurchase.
			if(cash != 0) 
			{
				int currentCharIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;
				
				string title = null;
				if(currentCharIndex <= 3)
				{
					title = "ST_PURCHASE_0000002";
				}
				else
				{
					title = "ST_PURCHASE_0000002.1";
				}
				PopupManager.Instance.OpenPopup("Purchase", 0, SubPurchase, null,
				                  title, cash);
			}
			else
			{
				SubPurchase();
			}
		}
		else
		{
			if(onEquipSubAction != null)
				onEquipSubAction();
			
			// Mirrors the main branch: the main button shows and the sub side is darkened. The
			// main notice is hidden when no main character is equipped, and ShowMain flips back to
			// true.
			if(mSubVisible_Black != null && mMainVisible_Black != null)
			{
				mainBtn.SetActive(true);
				subBtn.SetActive(false);
				mSubVisible_Black.SetActive(true);
				mMainVisible_Black.SetActive(false);

				msubNotice2.SetActive(true);
				int mainCharIdx = (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value;

				if (DataManager.Instance.GetAccountData.mainCharacterIndex.Value == 0)
					mainNotice2.SetActive(false);
			}
			ShowMain = true;
			ChooseCharacter.MainButton2();
		}
	}
	
	/// <summary>
	/// Same flow as MainPurchase, but a successful purchase equips into the sub slot.
	/// </summary>
	void SubPurchase()
	{
		if(onPurchaseAction != null)
			onPurchaseAction();
		
		int index = MainMenuScene.Instance.pilotManager.CurrentPilot;
		int characterIdx = DataManager.Instance.dataTable.st_character[index].Index;
		
		if(DataManager.Instance.GetAccountData.FindCharacterFromList(characterIdx))
		{
			if(onEquipSubAction != null) 
				onEquipSubAction();
		}
		
		string desc = "ST_CHARACTERS_00000"+characterIdx;
		PopupManager pop_mgr = PopupManager.Instance;
		pop_mgr.OpenPurchaseConfirmPopup(DataManager.Instance.GetGlobalGameData.GetCharacterIconName(characterIdx),
		                                 DataManager.Instance.GetString(desc),
		                                 null, null);
	}

	public void myShow()
	{
	}
}
