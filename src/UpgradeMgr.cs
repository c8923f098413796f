/*
 * Sets up the upgrade screen. It finds the main character's row position, initialises the material
 * manager, then passes that position and the material manager's render and shortage callbacks to
 * the slot manager.
 */
using UnityEngine;

public class UpgradeMgr : MonoBehaviour 
{
	public UpgradeSlotMgr slotMgr;
	public AccountMaterialMgr materialMgr;
	
	private UpgradePopup popup;
	private int currentIndex;
	//--------------------------------------Get------------------------------------------
	public UpgradePopup Popup
	{
		get
		{
			return popup;
		}
	}
	
	public int CurrentIndex
	{
		get
		{
			return currentIndex;
		}
	}
	//--------------------------------------Public------------------------------------------
	public void Init()
	{
		UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
        //Server character index to Array index number
        currentIndex = (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value;

        // The loop has no break, so the last matching row wins. If no row matches, currentIndex
        // keeps the raw account value.
        for(int index = 0; index < dataTable.st_character.Count; index++)
        {
            if(currentIndex == dataTable.st_character[index].Index)
            {
                currentIndex = index;
            }
        }
        //---------------------------------
		materialMgr.Init();
		slotMgr.Init(currentIndex, materialMgr.Render, materialMgr.ShortageMaterial);
	}
	
	public void Render(int index)
	{
		slotMgr.Render(index, false);
		materialMgr.Render(-1, -1);
	}
}
