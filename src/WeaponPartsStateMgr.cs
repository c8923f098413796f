/*
 * Shows the name, description and sprite of one weapon part in the upper menu and keeps the menu
 * indicator in step. Init opens on the equipped part. SetIndex browses by table position, using
 * the same wrap-around and skip-not-on-sale rules as the weapon preview. SetTableIndex jumps
 * straight to a part by its table Index.
 */
using UnityEngine;
using System;
public class WeaponPartsStateMgr : MonoBehaviour {
	public tk2dTextMesh equipText;
	public tk2dTextMesh partsName;
	public tk2dTextMesh description;
	public tk2dSprite partsImg;
	/// <summary>
	/// Table position of the part shown.
	/// </summary>
	int currentSlot = 0;

	public void Init()
	{
		UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
		DataManager dataMgr = DataManager.Instance;
		
		// Finds the table position of the equipped part. If none matches, it stays 0.
		for(int i = 0 ; i < dataMgr.dataTable.st_weapon_parts.Count ; i++)
		{
			if( dataTable.st_weapon_parts[i].Index == (int)(dataMgr.GetAccountData.mainWeaponParts.Value) )
			{
				currentSlot = i;
				break;
			}
			currentSlot = 0;
		}
		
		UnityEngine.DataTable.ST_WEAPON_PARTS data = DataManager.Instance.dataTable.st_weapon_parts[currentSlot];
		partsName.text = DataManager.Instance.GetString(data.WeaponName);
		description.text = DataManager.Instance.GetString(data.Description);
		equipText.text = dataMgr.GetString("ST_CHARACTERS_SHOP_000012");
	}

	public void SetIndex(int slotIndex)
	{
		// Out-of-range positions are ignored. Going from the last row to row 0 counts as forward,
		// and from row 0 to the last counts as backward.
		if(DataManager.Instance.dataTable.st_weapon_parts.Count <= slotIndex || slotIndex < 0)
		{
			return;
		}

		int applyIndex = slotIndex;
		bool bFade;
		if( DataManager.Instance.dataTable.st_weapon_parts.Count-1 == currentSlot && slotIndex == 0 )
		{
			bFade = true;
		}
		else if(  currentSlot == 0 &&  slotIndex == DataManager.Instance.dataTable.st_weapon_parts.Count-1 ) 
		{
			bFade = false;
		}
		else if(currentSlot < slotIndex)
		{
			bFade = true;
		}
		else 
		{
			bFade = false;
		}
		
		// Parts not on sale are skipped in the browse direction, wrapping at both ends. If the
		// search comes back to the requested position, nothing changes.
		while(!DataManager.Instance.dataTable.st_weapon_parts[ applyIndex ].Sale)
		{
			if( !bFade )
			{
				applyIndex--;
				if(applyIndex < 0)
				{
					applyIndex = DataManager.Instance.dataTable.st_weapon_parts.Count - 1;
				}
			}
			else
			{						
				applyIndex++;
				if(applyIndex > DataManager.Instance.dataTable.st_weapon_parts.Count - 1)
				{
					applyIndex = 0;
				}
			}
			if( applyIndex == slotIndex )
			{
				return;
			}
		}
		
		currentSlot = applyIndex;
		UnityEngine.DataTable.ST_WEAPON_PARTS data = DataManager.Instance.dataTable.st_weapon_parts[currentSlot];
		partsName.text = DataManager.Instance.GetString(data.WeaponName);
		description.text = DataManager.Instance.GetString(data.Description);
		
		partsImg.SetSprite( data.SpriteName );
		// The indicator is updated only when a main menu scene instance exists.
		if(MainMenuScene.Instance != null)
			MainMenuScene.Instance.indigator.SetActiveBtns( this.currentSlot );
		
	}

	public void SetTableIndex(int tableIndex)
	{
		// If no row has this Index, the call returns and the texts stay as they were.
		UnityEngine.DataTable.ST_WEAPON_PARTS data = DataManager.Instance.dataTable.st_weapon_parts.Find(item => item.Index == tableIndex);
		currentSlot = DataManager.Instance.dataTable.st_weapon_parts.IndexOf(data);
		if(data == null)
		{
			return;
		}
		partsName.text = DataManager.Instance.GetString(data.WeaponName);
		description.text = DataManager.Instance.GetString(data.Description);
	}
}
