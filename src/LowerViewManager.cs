/*
 * The lobby's lower view, beside UpperViewManager. It owns the main and sub pilot select buttons
 * (UpperViewManager passes their clicks on) and saves the chosen pilot in that slot: the pilot on
 * show in the slide, or, when CharBuy is set, the pilot that a purchase or equip popup left in
 * MainChar/SubChar. It also shows the equipped wingman parts (PartsSelect) and the pilot slot view,
 * and hides them while the stage map is up.
 */
using UnityEngine;

public class LowerViewManager : MonoBehaviour
{
	public Animator AnimSet;
	public LowerSlotView slotView;
	public PartsSelect partsSelect;

	/// <summary>
	/// True when the next select button takes its pilot from MainChar/SubChar instead of the slide.
	/// </summary>
	public bool CharBuy { get; set; }
	/// <summary>
	/// Row in st_character of the pilot for the main slot when CharBuy is set.
	/// </summary>
	public int MainChar { get; set; }
	/// <summary>
	/// Row in st_character of the pilot for the sub slot when CharBuy is set.
	/// </summary>
	public int SubChar { get; set; }

	public void Init()
	{
		partsSelect.Init();
	}

	public void MainCharacterSelectBtn()
	{
		SelectCharacter(CharBuy ? MainChar : MainMenuScene.Instance.pilotManager.CurrentPilot, true);
	}

	public void SubCharacterSelectBtn()
	{
		SelectCharacter(CharBuy ? SubChar : MainMenuScene.Instance.pilotManager.CurrentPilot, false);
	}

	// A pilot takes one slot only: choosing the pilot of the other slot swaps the two.
	private void SelectCharacter(int tableIndex, bool main)
	{
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo accountData = dataManager.GetAccountData;
		int characterIndex = dataManager.dataTable.st_character[tableIndex].Index;
		int mainIndex = (int)accountData.mainCharacterIndex.Value;
		int subIndex = (int)accountData.subCharacterIndex.Value;

		CharBuy = false;

		if (main)
		{
			if (subIndex == characterIndex)
				accountData.SaveSubCharacterSlot(mainIndex);
			accountData.SaveMainCharacterSlot(characterIndex);
		}
		else
		{
			if (mainIndex == characterIndex)
				accountData.SaveMainCharacterSlot(subIndex);
			accountData.SaveSubCharacterSlot(characterIndex);
		}

		dataManager.SaveToPlayerPrefabs();

		PilotSlideMove(MainMenuScene.Instance.pilotManager.CurrentPilot);
	}

	/// <summary>
	/// The pilot on show changed (slide, upgrade popup closed): its main/sub equip marks follow.
	/// </summary>
	public void PilotSlideMove(int index)
	{
		MainMenuScene.Instance.upperViewManager.EquipButton(index);
	}

	/// <summary>
	/// Shows the pilot slot view and the equipped parts when the lobby comes in, hides them when
	/// the stage map comes in.
	/// </summary>
	public void Show_Once(bool show)
	{
		slotView.gameObject.SetActive(show);
		partsSelect.rightParts.SetActive(show);
	}

	/// <summary>
	/// Follows each switch of UpperViewManager between lobby and stage map sprites.
	/// </summary>
	public void Show_Every(bool show)
	{
		partsSelect.SpriteShowControl(show);
	}
}
