/*
 * Drives a three-slot pilot upgrade panel (fuel, power, property) for one character, chosen by its
 * index into st_character. Init stores two callbacks and gives each slot Upgrade as its click
 * callback, then calls Render. Render caches the character's account record and the
 * st_upgrade_pilot table and redraws every gauge, and later calls rely on that cache. Upgrade
 * sends a slot's request to the matching stat method. Each stat method checks materials, charges
 * jewels, raises the stat level, deducts materials and redraws. Star counts are compared around
 * the upgrade so a star-up coroutine can run, and account data is saved afterwards.
 */
using UnityEngine;
using System.Collections;
using static UnityEngine.DataTable;

public class UpgradeSlotMgr : MonoBehaviour {
	
	public Animator successAnim;
	public tk2dSpriteAnimator spriteAnim;

	public UpgradeSlot[] upgradeSlot;

	public Animation selectAnim1;
	public Animation selectAnim2;

	public tk2dSprite sprite1;
	public tk2dSprite sprite2;
	public Transform[] transMaterial1;

	/// <summary>
	/// Character index into st_character and st_upgrade_pilot, set by Render or mRender and read by
	/// every later upgrade, redraw and coroutine.
	/// </summary>
	private int currentIndex;

	public GameObject myMaxIcon;

	/// <summary>
	/// Set only by Render; mRender, GuageCheck and all upgrade paths read it, so Render must run
	/// before them.
	/// </summary>
	private AccountData.AccountDataInfo.ChracterData charData;  //caching
	private System.Collections.Generic.List<ST_UPGRADE_PILOT> upgradePilot;          //caching

	/// <summary>
	/// Receives positions in st_upgrade_material of the two consumed materials, or -1 for a
	/// material whose count was zero; see SetMaterial.
	/// </summary>
	public delegate void OnAccountMaterialRenderHandler(int slot1, int slot2);
	/// <summary>
	/// Receives the position in st_upgrade_material of a material the player lacks; see
	/// ShortageMaterial.
	/// </summary>
	public delegate void OnAccountShortageMaterialHandler(int index);
	
	private OnAccountMaterialRenderHandler onAccountMaterialRenderHandler;
	private OnAccountShortageMaterialHandler onAccountShortageMaterialHandler;

	public StarUpgradeAction starUpgradeAction;

	/// <summary>
	/// Handlers are stored only on the first call with none set; later calls keep the earlier ones.
	/// </summary>
	public void Init(int index, OnAccountMaterialRenderHandler handler1, OnAccountShortageMaterialHandler handler2)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		if(onAccountMaterialRenderHandler == null)
		{
			onAccountMaterialRenderHandler = handler1;
		}
		if(onAccountShortageMaterialHandler == null)
		{
			onAccountShortageMaterialHandler = handler2;
		}

		//01 : 연료, 02 : 포신, 03 : 속성
		for(int i = 0; i < upgradeSlot.Length; i++)
		{
			upgradeSlot[i].Init(i, index, Upgrade);
			// Slot i reads the key with suffix i+2, so slots 0 to 2 use keys ending in 2, 3 and 4.
			// Render then replaces this text through TextData.
			upgradeSlot[i].valueText.text = dataManager.GetString("ST_PIOLOT_UPGRADE_00000"+(i+2));
		}
		Render(index);
	}

	/// <summary>
	/// Refreshes the star display, caches the character record and the pilot table, then redraws
	/// slots 0, 1 and 2 in that order; click is passed on to each slot.
	/// </summary>
	public void Render(int index, bool click = false)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;
		starUpgradeAction.Render(index);
		// The row's Index field is the character ID used to find the account record.
		int charID = DataManager.Instance.dataTable.st_character[index].Index;
		charData = DataManager.Instance.GetAccountData.FindCharacter(charID); //caching

		upgradePilot = dataTable.st_upgrade_pilot;          //caching
		currentIndex = index;

		GuageCheck(0, click);
		GuageCheck(1, click);
		GuageCheck(2, click);
	}

	/// <summary>
	/// Redraws the value text of one slot from the cached charData, without touching gauges, prices
	/// or max icons.
	/// </summary>
	public void mRender(int index, bool click, int slotIndex)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;
		upgradePilot = dataTable.st_upgrade_pilot;          //caching
		currentIndex = index;

		UpgradeInfo info = null;
		int value = 0;
		string valueTwo = null;

		int dataValue = 0;

		switch(slotIndex)
		{
			case 0:                                                                                               //연료
					dataValue = (int)(charData.fuel.Value);
					info = upgradePilot[currentIndex].Fuel;
					break;

			case 1:                                                                                               //공격력
					dataValue = (int)(charData.power.Value);
					info = upgradePilot[currentIndex].Power;
					TextData(info, slotIndex , dataValue);
					// UI holds one display value per level, indexed by the current level; the next
					// entry is appended as a preview. With UI = {10, 20, 30} and level 1 the text
					// shows 20 and (30); at level 2, the last entry, no preview is added.
					value = info.UI[dataValue];
					Debug.Log("攻击力的Bar。。"+ value);
					 if (dataValue >= info.UI.Length - 1)
					 {
						valueTwo = string.Empty;
					 }
					 else
					 {
						valueTwo = "^cff0f (" + info.UI[dataValue + 1].ToString() + ")";					
					 }
					 upgradeSlot[slotIndex].valueText.text = "           "+ value + valueTwo;
					break;

				case 2:                                                                                           //속성    
					dataValue = (int)charData.property.Value;
					info = upgradePilot[currentIndex].Property;
					value = info.UI[dataValue];
					Debug.Log("攻击属性的Bar。。"+ value);
					   if (dataValue >= info.UI.Length - 1)
					   {
						   valueTwo = string.Empty;
					   }
					   else
					   {
							valueTwo = "^cff0f (" + info.UI[dataValue + 1].ToString() + ")";
					   }
					   upgradeSlot[slotIndex].valueText.text = "           " + value + "%"+ valueTwo;
					break;
		}
	}

	/// <summary>
	/// The material and count arrays are indexed by the current level, so they give the cost of the
	/// next step. Each lacking material plays its own shortage animation and fires the shortage
	/// handler, so both shortages are reported before false is returned.
	/// </summary>
	public bool ButtonCheck(int slotIndex, UpgradeInfo info, int dataValue)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		
		int index1 = info.Material1[dataValue];
		int index2 = info.Material2[dataValue];
		int count1 = info.Material1Count[dataValue];
		int count2 = info.Material2Count[dataValue];

		if ((dataManager.GetAccountData.GetMaterial(index1) < count1) ||
		    (dataManager.GetAccountData.GetMaterial(index2) < count2))
		{
			if (dataManager.GetAccountData.GetMaterial(index1) < count1)
			{
				upgradeSlot[slotIndex].shortageAnim1.Play();
				ShortageMaterial(index1);
			}
			if (dataManager.GetAccountData.GetMaterial(index2) < count2)
			{
				upgradeSlot[slotIndex].shortageAnim2.Play();
				ShortageMaterial(index2);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Turns a material ID into its row position by scanning all of st_upgrade_material. If several
	/// rows match, the last one wins, and if none match, position 0 is passed. The handler runs
	/// only if Init supplied one.
	/// </summary>
	private void ShortageMaterial(int slotIndex)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		int dataValue = 0;
		for (int i = 0; i < dataTable.st_upgrade_material.Count;i++)
		{
			if(slotIndex == dataTable.st_upgrade_material[i].Index)
			{
				dataValue = i;
			}
		}

		if(onAccountShortageMaterialHandler!=null)
		{
			onAccountShortageMaterialHandler(dataValue);
		}
	}

	/// <summary>
	/// The max icon and the price are shown one at a time, never both.
	/// </summary>
	private void MaxIcon(int slotIndex, bool show)
	{
        upgradeSlot[slotIndex].maxIcon.SetActive(show);
		if (show)
        {
            upgradeSlot[slotIndex].price.gameObject.SetActive(false);
		}
		else
		{
            upgradeSlot[slotIndex].price.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reads one stat's current level, writes its value text and sets the max state. A level at or
	/// past the last index of info.Value counts as maxed, so a Value array of length 5 makes level
	/// 4 the maximum. myMaxIcon is shared and follows whichever slot was checked last, which after
	/// Render is slot 2.
	/// </summary>
	public void GuageCheck(int slotIndex, bool click = false)
	{
        UpgradeInfo info = null;
        int dataValue = 0;
		
		switch (slotIndex)
		{
			case 0:                                                                                               //연료
					dataValue = (int)(charData.fuel.Value);
                    info = upgradePilot[currentIndex].Fuel;
					TextData(info, slotIndex, dataValue);
					break;

			case 1:                                                                                               //공격력
					dataValue = (int)(charData.power.Value);
                    info = upgradePilot[currentIndex].Power;
					TextData(info, slotIndex, dataValue);
					break;
			case 2:                                                                                               //속성
					dataValue = (int)charData.property.Value;
					info = upgradePilot[currentIndex].Property;
					TextData(info, slotIndex, dataValue);
					break;
		}

		if(dataValue >= info.Value.Length-1)
		{
			MaxIcon(slotIndex, true);
            if (myMaxIcon != null)
            {
                myMaxIcon.SetActive (true);
            }
		}
		else
		{
			MaxIcon(slotIndex, false);
            if (myMaxIcon != null)
            {
                myMaxIcon.SetActive(false);
            }
		}

        // Runs after the max state is set, with the current level that indexes this slot's cost
        // arrays.
        upgradeSlot[slotIndex].Render(currentIndex, info, dataValue, click);
	}
		
	/// <summary>
	/// Builds padding plus the current UI value plus a bracketed next-level preview. Slot 2 adds a
	/// percent sign after the value and inside the bracket. The preview is empty at the last UI
	/// entry, and slot indexes other than 0 to 2 write no text.
	/// </summary>
	private void TextData(UpgradeInfo info, int slotIndex, int dataValue)
	{
		int value = 0;
		string valueTwo = string.Empty;
		string typeText = string.Empty;
		typeText = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_00000"+(slotIndex+2));
		
		value = info.UI[dataValue];
		if (dataValue >= info.UI.Length-1)
		{
			valueTwo = string.Empty;
		}
		else if(slotIndex == 2)
		{
			valueTwo = "^cff0f (" + info.UI[dataValue + 1].ToString() + "%)";			
		}
	   else
		{
			valueTwo = "^cff0f (" + info.UI[dataValue + 1].ToString() + ")";				
		}
		
      if(slotIndex == 0)
        {
			upgradeSlot[slotIndex].valueText.text = "             "+ value + valueTwo;
		}
	  else if(slotIndex == 1)
		{
			upgradeSlot[slotIndex].valueText.text = "             "+ value + valueTwo;
		}
      else if(slotIndex == 2)
        {
            upgradeSlot[slotIndex].valueText.text = "             " + value + "%"+ valueTwo;
		}
	}

	/// <summary>
	/// Slot click callback set up by Init. The star count is read before and after the stat
	/// upgrade, and only a rise starts StarUpgradeStart. The popup refresh and the save run whether
	/// or not the upgrade went through.
	/// </summary>
	private void Upgrade(UpgradeSlot.MaterialSlot materialSlot)
	{
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo myAccountData = dataManager.GetAccountData;

		int characterID = dataManager.dataTable.st_character[currentIndex].Index;

		System.Collections.Generic.List<ST_UPGRADE_MATERIAL> sharedMaterials = dataManager.dataTable.st_upgrade_material;
		int[] materials = new int[sharedMaterials.Count];
		for(int i = 0; i < sharedMaterials.Count; i++)
		{
			materials[i] = myAccountData.GetMaterial(sharedMaterials[i].Index);
		}

		int beforeValue = dataManager.GetAccountData.GetFindCharacterStarCount((int)charData.index.Value);
		// materialSlot.Index selects the stat: 0 fuel, 1 power, 2 property. Any other value
		// upgrades nothing but still refreshes and saves.
		switch(materialSlot.Index)
		{
			case 0:
				FuelUpgrade(materialSlot);
				break;
			
			case 1:
				PowerUpgrade(materialSlot);
				break;
			
			case 2:
				PropertyUpgrade(materialSlot);
				break;
		}

		int afterValue = dataManager.GetAccountData.GetFindCharacterStarCount((int)charData.index.Value);
		if(beforeValue < afterValue)
		{
			StartCoroutine(StarUpgradeStart());
		}

		// Redraws the StoreCover popup's state view for the current character with stars shown.
		GameObject popupObj = PopupManager.Instance.FindSavePrefab("StoreCover");
		StoreCoverPopup popup = popupObj.GetComponent<StoreCoverPopup>();
		popup.stateMgr.StarShow = true;
		popup.stateMgr.Render(currentIndex);

		DataManager.Instance.SaveToPlayerPrefabs();
	}

	/// <summary>
	/// Timed sequence of about 6.13 seconds: 3 s wait, then star-up sound and animation, wink on
	/// after 2.33 s, wink off after 0.8 s more, then the popup's star is set. currentIndex is read
	/// at the end, so switching characters during the waits changes which star is set.
	/// </summary>
	IEnumerator StarUpgradeStart()
	{
		yield return new WaitForSeconds(3f);
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_StarUp", eSoundType.FX);
		starUpgradeAction.StarUpAnimStart();
		
		yield return new WaitForSeconds(2.33f);
		starUpgradeAction.WinkState(true);
		
		yield return new WaitForSeconds(0.8f);
		starUpgradeAction.WinkState(false);

		GameObject popupObj = PopupManager.Instance.FindSavePrefab("StoreCover");
		StoreCoverPopup popup = popupObj.GetComponent<StoreCoverPopup>();
		popup.stateMgr.SetStar(currentIndex);
	}

	/// <summary>
	/// Materials are checked before any jewel is spent. The slot animation plays before Purchase,
	/// so it still plays when jewels are short. The level rises only after payment succeeds, and
	/// PowerUpgrade and PropertyUpgrade follow the same steps for their stats.
	/// </summary>
	private void FuelUpgrade(UpgradeSlot.MaterialSlot materialSlot) // 잔여 스태미너
	{
        UpgradeInfo info = upgradePilot[currentIndex].Fuel;
		int dataValue = (int)charData.fuel.Value;

		if (ButtonCheck(0, info, dataValue) == false)
		{
			return;
		}

		upgradeSlot[0].upgradeSlot.Play();
		if (Purchase(info, materialSlot, dataValue) == false)
		{
			return;
		}
		// Level goes up by one, for example 2 to 3; GuageCheck then reads the new level and the
		// next step's costs.
		charData.fuel.Value = (uint)(dataValue + 1);

		SetMaterial(materialSlot);
		GuageCheck(0, true);
	}
	
	private void PowerUpgrade(UpgradeSlot.MaterialSlot materialSlot) // 공격력
	{
        UpgradeInfo info = upgradePilot[currentIndex].Power;
		int dataValue = (int)charData.power.Value;
        
        if (ButtonCheck(1, info, dataValue) == false)
		{
			return;
		}
		upgradeSlot[1].upgradeSlot.Play();
		if(Purchase(info, materialSlot, dataValue)==false)
		{
			return;
		}
		
		charData.power.Value = (uint)(dataValue + 1);
		SetMaterial(materialSlot);
		GuageCheck(1, true);
	}
	
	private void PropertyUpgrade(UpgradeSlot.MaterialSlot materialSlot) // 추가 데미지
	{
        UpgradeInfo info = upgradePilot[currentIndex].Property;
		int dataValue = (int)charData.property.Value;

		if (ButtonCheck(2, info, dataValue) == false)
		{
			return;
		}
	
		upgradeSlot[2].upgradeSlot.Play();
		if (Purchase(info, materialSlot, dataValue) == false)
		{
			return;
		}
	
        charData.property.Value = (uint)(dataValue + 1);
		SetMaterial(materialSlot);
		GuageCheck(2, true);
	}

	/// <summary>
	/// Subtracts slot1Cnt and slot2Cnt from the account. Here slot1Index and slot2Index are
	/// positions in st_upgrade_material, not material IDs. The second subtraction runs even for a
	/// zero count, which leaves that amount unchanged.
	/// </summary>
	private void SetMaterial(UpgradeSlot.MaterialSlot materialSlot)
	{
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo myAccountData = dataManager.GetAccountData;
		System.Collections.Generic.List<ST_UPGRADE_MATERIAL> sharedMaterials = dataManager.dataTable.st_upgrade_material;

		int myMaterialValue = myAccountData.GetMaterial(sharedMaterials[materialSlot.slot1Index].Index) - materialSlot.slot1Cnt;
		myAccountData.SetMaterial(sharedMaterials[materialSlot.slot1Index].Index, myMaterialValue);

		myMaterialValue = myAccountData.GetMaterial(sharedMaterials[materialSlot.slot2Index].Index) - materialSlot.slot2Cnt;
		myAccountData.SetMaterial(sharedMaterials[materialSlot.slot2Index].Index, myMaterialValue);

		if(onAccountMaterialRenderHandler!=null)
		{
			int index0 = -1;
			int index1 = -1;
			if(materialSlot.slot1Cnt > 0)
			{
				index0 = materialSlot.slot1Index;
			}
			if(materialSlot.slot2Cnt > 0)
			{
				index1 = materialSlot.slot2Index;;
			}
			onAccountMaterialRenderHandler(index0, index1);
		}
	}

	/// <summary>
	/// Price is indexed by level like the material arrays. With 100 jewels and a price of 120, the
	/// PropertyShop popup opens, the jewel bubble is shown, data is saved and false is returned
	/// with nothing deducted. Otherwise the price is deducted, the jewel text is refreshed and the
	/// success effects play.
	/// </summary>
	private bool Purchase(UpgradeInfo info, UpgradeSlot.MaterialSlot materialSlot, int dataValue)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		int myGold = (int)dataManager.GetAccountData.jewel.Value;
		int value = info.Price[dataValue];
		if (myGold < value)
		{                                
			PopupManager.Instance.OpenPopup("PropertyShop", 0);
			Debug.Log("缺乏钻石;41");
			dataManager.StarGiftBab(41);          //jewel show bubble
			DataManager.Instance.SaveToPlayerPrefabs();
			return false;
		}

		dataManager.GetAccountData.SaveJewel(-value);
		int newMyGold = (int)dataManager.GetAccountData.jewel.Value;
		MainMenuScene.Instance.upperViewManager.property.SetJewelCoinText(); //jewelは2つ表示なので、メインメニュー、上に"ジュエル"と下に"ドラムストア"こます 

		StartCoroutine(MoveAnim(selectAnim1, 1, materialSlot.slot1Index, materialSlot));
		selectAnim1.Play();

		// The first material always gets a flying icon; the second gets one only when it costs
		// something.
		if (materialSlot.slot2Cnt > 0)
		{
			StartCoroutine(MoveAnim(selectAnim2, 2, materialSlot.slot2Index, materialSlot));
			selectAnim2.Play();
		}

		successAnim.SetTrigger("Start");
		spriteAnim.Play();
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_PilotSuccess", eSoundType.FX);
  
		return true;
	}

	/// <summary>
	/// Puts the icon at the transMaterial1 anchor for that material position and sets its sprite
	/// from the material table. dir runs from the slot's material item to the anchor.
	/// </summary>
	IEnumerator MoveAnim (Animation anim, int slot, int slotIndex, UpgradeSlot.MaterialSlot materialSlot)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		anim.gameObject.transform.position = transMaterial1[slotIndex].position;
		Vector3 dir = Vector3.zero;
		Vector3 materialPos = Vector3.zero;
		if (slot == 1)
		{
			sprite1.SetSprite(dataTable.st_upgrade_material[slotIndex].Icon);
			materialPos = upgradeSlot[materialSlot.Index].material_1.item.gameObject.transform.position;
			dir = anim.gameObject.transform.position - materialPos;
		}
		else
		{
			sprite2.SetSprite(dataTable.st_upgrade_material[slotIndex].Icon);
			materialPos = upgradeSlot[materialSlot.Index].material_2.item.gameObject.transform.position;
			dir = anim.gameObject.transform.position - materialPos;
		}

		
		// Moves toward the item by dir times twice the smoothed frame time, which covers the full
		// distance in about half a second at a steady frame rate. It stops once y passes above the
		// item's y, and ends at once if the anchor already starts above it.
		while (anim.gameObject.transform.position.y <= materialPos.y)
		{
			anim.gameObject.transform.position -= dir * (Time.smoothDeltaTime*2);
			yield return 0;
		}
	}
}
