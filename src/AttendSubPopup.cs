/*
 * Shows a reward detail popup for one attendance day and grants fixed rewards for certain days.
 * Open sets the localized title and button text. SetItem then finds every table row whose Index
 * equals the given day and fills each icon slot with that row's icon and description, plus a count
 * from Cnt. OnClose hides the popup and then runs the callback stored by Open. myAddDatat is
 * separate from the display: it adds jewels, materials and item counts for a few milestone days
 * and then saves through DataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AttendSubPopup : MonoBehaviour
{

    [System.Serializable]
    public class ItemType
    {
        public GameObject type;

        public tk2dSprite[] item;
        public tk2dTextMesh[] itemName;
    }

    public tk2dTextMesh title;
    public tk2dTextMesh btn;

    public ItemType itemType;

    /// <summary>
    /// Callback stored by Open; each OnClose runs it once, after the popup is hidden.
    /// </summary>
    private System.Action action;

    private int Num1;
    private int Num2;
    private int Num3;

    public void Open(int index, System.Action handler)
    {
        Num1 = Random.Range(1, 6);
        Num2 = Random.Range(1, 6);
        Num3 = Random.Range(1, 6);
        action = handler;
        
        this.gameObject.SetActive(true);
        
        title.text = DataManager.Instance.GetString("ST_28DAILYEVENT_0000015");
        btn.text = DataManager.Instance.GetString("ST_PURCHASE_JEWEL_000003");
        
        // The index here is a day Index matched against table rows, not a list position.
        SetItem(index);
    }

    void OnClose()
    {
        this.gameObject.SetActive(false);
        
        if (action != null)
        {
            action();
        }
    }

    void SetItem(int index)
    {
        List<DataTable.ST_EVERYDAYATTEND> datatables = DataManager.Instance.dataTable.st_everydayattend;
        
        for (int i = 0; i < datatables.Count; i++)
        {
            // Every row with a matching Index is written, so if several rows match, the last one's
            // values stay on screen.
            if (datatables[i].Index == index)
            {
                // The loop runs over the length of the slot array, so each matching row's IconName
                // and Description lists need at least as many entries as there are slots.
                for (int j = 0; j < itemType.item.Length; j++)
                {
                    string iconName = datatables[i].IconName[j];
                    itemType.item[j].SetSprite(iconName);
                    // Passes the list position i, not the day, so Cnt reads its counts from the
                    // same row that matched.
                    itemType.itemName[j].text = DataManager.Instance.GetString(datatables[i].Description[j]) + Cnt(i, iconName);
                }
            }
        }
    }

   

    /// <summary>
    /// Maps an icon sprite name to the quantity suffix shown after the item name, taken from one
    /// field of the row at list position index. Example: for JewelPack_03 on a row whose Jewel is
    /// 500, the result is " x 500". Character and weapon icons get an empty suffix, and any name
    /// not listed returns "No".
    /// </summary>
    public string Cnt(int index, string name)
    {
        List<DataTable.ST_EVERYDAYATTEND> datatables = DataManager.Instance.dataTable.st_everydayattend;

        switch (name)
        {
            
            case "myIcon_021":
            case "JewelPack_02":
            case "JewelPack_03":
            case "JewelPack_04":
                return " x " + datatables[index].Jewel;
            case "Material01_Active":
            case "Material02_Active":
            case "Material03_Active":
            case "Material04_Active":
                return " x " + datatables[index].MaterialCount;
            case "BlackNight":
            case "KingLion":
            case "WeponIcon_02":     
            case "WeponIcon_03":
                return string.Empty;
            case "Revival_Coupon":
                return " x " + datatables[index].Revive;
            case "Skill_Coupon":
                return " x " + datatables[index].Skill;
            case "SkillIcon_04":
                return " x " + datatables[index].Max;
            case "SkillIcon_02":
                return " x " + datatables[index].Shield;

            case "StoreIcon_011":
                return " x " + datatables[index].Ray;
            default:
                return "No";
        }
    }

    void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    void mRandom() 
    { 
        Random.Range(1, 6);            
    }

    /// <summary>
    /// Grants milestone rewards for everydayIndex 3, 8, 12, 20 and 30; any other value changes
    /// nothing but still saves. Days 3, 12 and 30 add jewels plus skill charge and respawn counts.
    /// Days 8 and 20 add jewels and raise materials 1 and 3.
    /// </summary>
    public void myAddDatat(int everydayIndex)
    {
        Debug.Log("everydayIndex.." + everydayIndex);
        // 보상 보드 인분
        DataManager data = DataManager.Instance;

        // Materials 1 and 3 are read before the switch and written back with SetMaterial; day 8
        // adds 10 to each and day 20 adds 20.
        int material = data.GetAccountData.GetMaterial(1);
        int material2 = data.GetAccountData.GetMaterial(3);

        switch (everydayIndex)
        {
            
            case 3:

                DataManager.Instance.GetAccountData.SaveJewel(5000);
                data.GetAccountData.SaveRatText(1);
                // Day 3 adds one skill charge and one respawn; days 12 and 30 add two of each.
                data.GetAccountData.itemData.skillChargeCount.Value = data.GetAccountData.itemData.skillChargeCount.Value + 1;
                data.GetAccountData.itemData.respawnCount.Value = data.GetAccountData.itemData.respawnCount.Value + 1;
                break;
            case 8:
                material += 10;
                material2 += 10;
                DataManager.Instance.GetAccountData.SaveJewel(10000);
                data.GetAccountData.SaveRatText(2);
                data.GetAccountData.SetMaterial(1, material);
                data.GetAccountData.SetMaterial(3, material2);
              
                break;

            case 12:
                DataManager.Instance.GetAccountData.SaveJewel(15000);
                data.GetAccountData.SaveRatText(3);
                data.GetAccountData.itemData.skillChargeCount.Value = data.GetAccountData.itemData.skillChargeCount.Value + 2;
                data.GetAccountData.itemData.respawnCount.Value = data.GetAccountData.itemData.respawnCount.Value + 2;
                break;

            case 20:
                material += 20;
                material2 += 20;
                DataManager.Instance.GetAccountData.SaveJewel(20000);
                data.GetAccountData.SaveRatText(4);
                data.GetAccountData.SetMaterial(1, material);
                data.GetAccountData.SetMaterial(3, material2);
                break;

            case 30:
                DataManager.Instance.GetAccountData.SaveJewel(25000);
                data.GetAccountData.SaveRatText(5);
                data.GetAccountData.itemData.skillChargeCount.Value = data.GetAccountData.itemData.skillChargeCount.Value + 2;
                data.GetAccountData.itemData.respawnCount.Value = data.GetAccountData.itemData.respawnCount.Value + 2;
                break;
        }
        // Runs after every branch, so all rewards granted above are persisted in a single save.
        DataManager.Instance.SaveToPlayerPrefabs();
        Debug.Log(data.GetAccountData.skillCount.Value);
    }
}
