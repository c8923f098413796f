/*
 * Upgrade gauge for one character stat. Render11 must run first to cache the character's account
 * data, the pilot upgrade table and the table index. GuageCheck then picks fuel, power or property
 * by slot. It writes the current level's value plus the next level's in parentheses and fills the
 * bar a tenth per level.
 */
using UnityEngine;

public class myUpgradeSlot : MonoBehaviour {
	
    /// <summary>
    /// Null when the account does not own the character. The gauge then shows level-zero values
    /// with an empty bar.
    /// </summary>
    AccountData.AccountDataInfo.ChracterData charData;
    System.Collections.Generic.List<UnityEngine.DataTable.ST_UPGRADE_PILOT> upgradePilot;

    int currentIndex;
    public tk2dTextMesh ValueText;
    public tk2dUIProgressBar bar;
	
    string value1;
    string value2;
	
	/// <summary>
	/// Slot numbers other than 0, 1 and 2 change nothing.
	/// </summary>
	public void GuageCheck(int slotIndex, bool click = false )
    {
        UpgradeInfo info = null;
        int stateValue = 0;

        switch(slotIndex)
        {
            case 0:
                value1 = null;
                value2 = null;
                info = upgradePilot[currentIndex].Fuel;
                if (upgradePilot[currentIndex].Fuel == null || charData == null)
                {
                    bar.Value = 0f;
                    NullmyTextData(info);
                return;
                }
                stateValue = (int)charData.fuel.Value;
                myTextData(stateValue, info);
                break;
            case 1:
                value1 = null;
                value2 = null;
                info = upgradePilot[currentIndex].Power;
                if (info == null || charData == null)
                {
                    bar.Value = 0f;
                    NullmyTextData(info);
                    return;
                }
                stateValue = (int)charData.power.Value;
                myTextData(stateValue, info);
                break;
            case 2:
                value1 = null;
                value2 = null;
                info = upgradePilot[currentIndex].Property;
                if (info == null || charData == null)
                {
                    bar.Value = 0f;
                   NullmyTextData(info);
                    // The property slot puts a percent sign after the current value, as in
                    // 5%^cff0f (8).
                    ValueText.text = value1 + "%" + value2;
                    return;
                }
                stateValue = (int)charData.property.Value;
                myTextData(stateValue, info);
                 ValueText.text = value1 + "%" + value2;
                break;
        }
        
	}



    /// <summary>
    /// Without ownership, shows UI entry 0 as current and entry 1 as next. A missing stat entry
    /// blanks the text.
    /// </summary>
    void NullmyTextData(UpgradeInfo info)
    {
        if (info == null)
        {
            ValueText.text = "";
            return;
        }
        value1 = info.UI[0].ToString();
        value2 = "^cff0f (" + info.UI[1].ToString() + ")";
        ValueText.text = value1 + value2;
    }

    //判断数值并赋值
    void myTextData(int dataValue , UpgradeInfo info)
    {
        // At the last level there is no next value: with 11 entries, level 10 shows only its own
        // value.
        if (dataValue >= info.UI.Length - 1 )
		{
            value2 = null;
        }
        else
        {
        value2 = "^cff0f (" + info.UI[dataValue + 1].ToString() + ")";
        }
        value1 = info.UI[dataValue].ToString();
        ValueText.text = value1 + value2;
        // Ten levels fill the bar: level 4 gives 0.4.
        bar.Value = dataValue * 0.10f;




    }

    public void Render11(int index, bool click = false)
    {
        DataManager DataM = DataManager.Instance;
        UnityEngine.DataTable dataTable = DataM.dataTable;
        // The account is searched by the row's Index field, not by the table row number.
        int pilotIndex = DataManager.Instance.dataTable.st_character[index].Index;
        charData = DataManager.Instance.GetAccountData.FindCharacter(pilotIndex);
        upgradePilot = dataTable.st_upgrade_pilot;
        currentIndex = index;
    }
}
