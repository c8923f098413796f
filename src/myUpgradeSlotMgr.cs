/*
 * Fills a character's upgrade view. Each slot is bound to the character and then draws the gauge
 * for its own array position. Stars are lit up to the owned star count, and either the price or
 * the owned marker is shown.
 */
using UnityEngine;

public class myUpgradeSlotMgr : MonoBehaviour {

    public myUpgradeSlot[] myUpgradeSlot;
    public GameObject[] mStar;
    AccountData.AccountDataInfo.ChracterData charData ;
    
    public tk2dTextMesh price;
    public GameObject Have;
    public tk2dSprite Image;

    public void ShowFPP(int index)
    {
        for (int i = 0; i < myUpgradeSlot.Length; i++)
        {
            // Slot i draws stat i, so the array order must be fuel, power, property.
            myUpgradeSlot[i].Render11(index, false);
            myUpgradeSlot[i].GuageCheck(i, false);
        }
        StarStart(index);
        ShowHaveOrprice(index);


    }

    //点击上方角色生成星星
    void StarStart(int index)
    {
        DataManager DataM = DataManager.Instance;
        UnityEngine.DataTable dataTable = DataM.dataTable;
        int CharStarCount = 0;
        int CharStarCount1 = DataM.GetAccountData.GetFindCharacterStarCount(dataTable.st_character[index].Index);
        for (int i = 0; i < mStar.Length; i++)
        {
            // With 3 stars, stars 0 to 2 show and the rest hide.
            if (i < CharStarCount1)
            {
                CharStarCount = i;
                mStar[i].SetActive(true);
            }
            else
            {
                mStar[i].SetActive(false);
            }
        }
    }

    //判断此角色是购买还是可以被使用

    void ShowHaveOrprice(int index)
    {
        DataManager DataM = DataManager.Instance;
        UnityEngine.DataTable dataTable = DataM.dataTable;
        int pilotIndex = DataManager.Instance.dataTable.st_character[index].Index;
        charData = DataManager.Instance.GetAccountData.FindCharacter(pilotIndex);



        if (price != null || Have != null)
        {
            // Ownership decides the view: an unowned character shows its purchase price, and an
            // owned one shows the Have marker.
            if (charData == null)
            {
    
            Have.SetActive(false);
            price.gameObject.SetActive(true);
            // The price lookup takes index plus one, so table row 0 is priced as character 1.
            price.text = DataM.GetShopCharacterCashForBuy(index + 1).ToString();
            //三号角色后使用蓝钻
            if(index > 2)
            {
                Image.SetSprite("leiyuansu");
            }
            else
            {
                Image.SetSprite("zuanshitu");
            }
            

        }
        else
        {
             Have.SetActive(true);
            price.gameObject.SetActive(false);
        }
        }
    }



}
