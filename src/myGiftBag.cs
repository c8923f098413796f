/*
 * Gift bag popup that shows a configured bundle, takes payment and grants the contents.
 * ShowGiftBag saves the bundle id on the account and picks panels, price text and layout flags
 * from the bundle's row; CreateItem then spawns one item per title and clears the flags.
 * Buy_GiftBag reads the saved id back, sending free bundles straight to SDKBuy and paid ones
 * through the pay controller, which calls SDKBuy. SDKBuy queues reward entries, and Assignment
 * applies the grant, opens a confirmation, hides the popup and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class myGiftBag : BasePopup {

    public tk2dTextMesh Price;
    public NumUI Number;
    public GameObject[] Number1;
    public tk2dSprite Title_Image;
    public GameObject[] Plane;
    /// <summary>
    /// Filled from the bundle's row on purchase, then passed into Assignment.
    /// </summary>
    List<int> MaterialIndex;
    List<int> MaterialCount;


    public GameObject GiftBag_Item;
    public GameObject ItemParent;
    public Vector3[] Item1;
    public Vector3[] Item2;
    public Vector3[] Item4;
    public Vector3[] Item3;
    public Vector3[] PlanVector3;
    /// <summary>
    /// Plane slot for the account's main character, shown alongside wing-part bundles.
    /// </summary>
    int myainCharacterIndex;
    /// <summary>
    /// Set by the most recent instance to run Awake.
    /// </summary>
    public static myGiftBag Instance  { get; private set; }

    public tk2dSprite mName;

    public GameObject[] BG;
    public GameObject[] WeaponParts;
    public tk2dSprite TextImg1;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Stored by ShowGiftBag. The close action runs on cancel when no further bundle is queued. The
    /// buy action is handed to the reward confirmation popup.
    /// </summary>
    public Action CloseGiftBgCallFunc;
    public Action BuyGiftBgCallFunc;

    /// <summary>
    /// Shown bundle id. Purchase only logs it; it reads the id from the account instead.
    /// </summary>
    int m_Index;
    /// <summary>
    /// Layout flags are raised in ShowGiftBag by bundle kind and reset at the end of CreateItem.
    /// They decide which position array places each item.
    /// </summary>
    bool m_Character;
    bool m_WeaponParts;
    bool m_Tow;
    bool m_Four;

    /// <summary>
    /// Hides every digit slot, so a shorter number on the next show leaves no stale digits lit.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        for (int i = 0; i < Number1.Length; i++)
        {
            Number1[i].SetActive(false);
        }

    }

    /// <summary>
    /// 展现
    /// </summary>
    public void ShowGiftBag(int Index,Action BuyFunc = null,Action closeGiftBg = null)
    {
        UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
        BuyGiftBgCallFunc = BuyFunc;
        CloseGiftBgCallFunc = closeGiftBg;
        DataManager DataM = DataManager.Instance;
        AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
        // Saved here because Buy_GiftBag and SDKBuy look the bundle up from this saved id, not
        // from m_Index.
        account.SaveGiftBagID(Index);



        m_Index = Index;
    // A random five- or six-digit number whose digit count sets how many slots light; 48213 turns
    // on slots 0 to 4.
    int RundomNumber = UnityEngine.Random.Range(10000, 999999);
    for (int i = 0; i < RundomNumber.ToString().Length; i++)
        {
            Number1[i].SetActive(true);
        }

        Number.SetValue(RundomNumber);
        // Clears every panel, background and wing-part marker before the row decides which ones to
        // show.
        for (int i = 0; i < Plane.Length; i++)
        {
            Plane[i].SetActive(false);
        }

        for (int i = 0; i < BG.Length; i++)
        {
            BG[i].SetActive(false);
        }
        for (int i = 0; i < WeaponParts.Length; i++)
        {
            WeaponParts[i].SetActive(false);
        }

        // Name entry 1 is the title sprite. Entry 0 is used below as the name sprite for character
        // and part bundles.
        Title_Image.SetSprite(dataTable.st_giftBag[Index].Name[1]);
        //价格
        if(dataTable.st_giftBag[Index].price != 0)
        {
            // Price is stored in hundredths, and integer division drops the remainder: 50 shows
            // the fixed 0.1 text, and 650 shows 6.
            if ((dataTable.st_giftBag[Index].price/100) < 1)
            {
                Price.text = "0.1元";
                
            }
            else
            {
                Price.text = (dataTable.st_giftBag[Index].price / 100).ToString() + "元";
            }
           
        }
        else
        {
            Price.text = "免费";
        }
    
            // The character field is 1-based: value 2 lights Plane[1].
            if (dataTable.st_giftBag[Index].Character != 0)
            {
                m_Character = true;

                Plane[dataTable.st_giftBag[Index].Character - 1].SetActive(true);

                if (m_Character)
                {
                    mName.SetSprite(dataTable.st_giftBag[Index].Name[0]);

                    BG[0].SetActive(true);

                    // Item3 holds price positions: slot 0 for character and part layouts, slot 1
                    // for multi-item layouts.
                    Price.transform.localPosition = Item3[0];                 
                }

            }

        

            if (dataTable.st_giftBag[Index].WeaponParts != 0)
            {
                 m_WeaponParts = true;

            Debug.Log("显示的ID。。" + (dataTable.st_giftBag[Index].WeaponParts-1));
            int a = 0;
            a = dataTable.st_giftBag[Index].WeaponParts;
            // Part ids 3 to 6 map to WeaponParts slots 0 to 3. Any other id lights no part marker.
            switch (a)
            {
                case 3:
                    WeaponParts[0].SetActive(true);
                break;
                case 4:
                    WeaponParts[1].SetActive(true);
                break;
                case 5:
                    WeaponParts[2].SetActive(true);
                break;
                case 6:
                    WeaponParts[3].SetActive(true);
                break;
            }
                if (m_WeaponParts)
                {
                Debug.Log("僚机礼包");
                     mName.SetSprite(dataTable.st_giftBag[Index].Name[0]);
                     BG[0].SetActive(true);

                     
                     Price.transform.localPosition = Item3[0];

                    // The account stores the main character 1-based. Zero leaves the previous slot
                    // index in place, which is 0 on first use.
                    if (DataM.GetAccountData.mainCharacterIndex.Value != 0)
                    {

                        myainCharacterIndex = (int)DataM.GetAccountData.mainCharacterIndex.Value - 1;
                    }
                    Plane[myainCharacterIndex].SetActive(true);

                    }
            }
        

        // Item count picks the layout. Two and four icons both use the second background and price
        // slot, but CreateItem positions their items from different arrays.
        if (dataTable.st_giftBag[Index].IconName.Count == 2)
        {
            m_Tow = true;
            if (m_Tow)
            {
                Debug.Log("其他礼包");
                BG[1].SetActive(true);

                Price.transform.localPosition = Item3[1];

            }
        }
        if (dataTable.st_giftBag[Index].IconName.Count == 4)
        {
            m_Four = true;
        
            if (m_Four)
            {
                Debug.Log("材料礼包");
                BG[1].SetActive(true);
                Price.transform.localPosition = Item3[1];
            }

           
        }

        
        // Runs before the bundle 15 override, while the layout flags are still set for placing
        // items.
        CreateItem(Index);

        // Bundle 15 forces the second background and price slot whatever its contents. Assignment
        // also treats this id specially.
        if(Index == 15)
        {
            BG[1].SetActive(true);
            Price.transform.localPosition = Item3[1];

        }

        // Planes are snapped to their home positions now, and again 0.3 s later by
        // ResetPlanLocation.
        for (int i = 0; i < Plane.Length; i++)
        {
            Plane[i].transform.localPosition = PlanVector3[i];
        }
        StartCoroutine(ResetPlanLocation());
        
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void Buy_GiftBag()
    {
        UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
        // Uses the id saved by ShowGiftBag, not m_Index.
        int index = (int)DataManager.Instance.GetAccountData.GiftBagID.Value;
        int payCode = dataTable.st_giftBag[index].PayCode;
        int price = dataTable.st_giftBag[index].price;
        Debug.Log("m_Index.." + m_Index);
        // A price of zero skips payment and grants at once, with empty transaction identifiers.
        if (price == 0)
        {
            Debug.Log("免费礼包");
            SDKBuy(true, string.Empty, string.Empty);
        }
        else
        {
            Debug.Log("不是免费礼包");
            // Passes the pay code, the price in its stored hundredths form and this object's name.
            // The pay controller reports back through SDKBuy.
            PayControl.Instance.Pay(
                    payCode.ToString(),
                    price.ToString(),
                    "1",
                    name,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    SDKBuy
                    );
        }
  
    }


    /// <summary>
    /// 购买成功关联数据
    /// </summary>
    void SDKBuy(bool success, string ssid, string pbid)
    {
        UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;

        // A failed result returns before anything is granted.
        if (!success) return;
        if (success)
        {
            int index = (int)DataManager.Instance.GetAccountData.GiftBagID.Value;
            int ChartID = dataTable.st_giftBag[index].Character;
            int WeaponPartsID = dataTable.st_giftBag[index].WeaponParts;
            int Jewel = dataTable.st_giftBag[index].Jewel;
            MaterialIndex = dataTable.st_giftBag[index].MaterialIndex;
            MaterialCount = dataTable.st_giftBag[index].MaterialCount;
            int revive = dataTable.st_giftBag[index].revive;
            int skill = dataTable.st_giftBag[index].skill;
            int max = dataTable.st_giftBag[index].max;
            int Ray = dataTable.st_giftBag[index].Ray;
            int Shield = dataTable.st_giftBag[index].Shield;


            // Reward entries are queued first, so SetContentsData, called from Assignment, can
            // dequeue one for the confirmation popup.
            AddData(index, dataTable.st_giftBag[index].IconName.Count);

            Assignment(ChartID, WeaponPartsID, index, Jewel, MaterialIndex, MaterialCount, revive, skill, max, Ray, Shield);
        }
    }


    /// <summary>
    /// 购买成功关联数据
    /// </summary>
    // ReSharper disable once InconsistentNaming
    void Assignment(int ChartID, int WeaponPartsID, int index, int Jewel, List<int> MaterialIndex, List<int> MaterialCount, int revive, int skill, int max, int Ray, int Shield)
    {
        UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
        DataManager DataM = DataManager.Instance;
        AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;

        // Checks the row's fields; the passed ids are the same values SDKBuy read from that row.
        if (dataTable.st_giftBag[index].Character != 0)
        {
            DataM.GetAccountData.AddCharacterList(ChartID);
        }

        if (dataTable.st_giftBag[index].WeaponParts != 0)
        {

            DataM.GetAccountData.AddWeaponPartsList(WeaponPartsID);
            // A granted part is also equipped in the main slot.
            DataM.GetAccountData.SaveSlotMainWeaponParts(WeaponPartsID);
        }

        //小礼包回复
        if (index == 15)
        {
            // Bundle 15 clears the account's small gift flag and hides its lobby button if that
            // button is in the scene.
            DataM.GetAccountData.SmallGiftBag = false;
            GameObject GiftbagBtn1 = GameObject.Find("GiftbagBtn1");
            if (GiftbagBtn1 != null)
           
            {
                GiftbagBtn1.SetActive(false);
            }
          
        }
        

        account.SaveJewel(Jewel);
        account.SaveRatText(Ray);
        // Material counts are added to what the account already holds. MaterialIndex[i] pairs with
        // MaterialCount[i], so both lists need the same length.
        for (int i = 0; i < MaterialIndex.Count; i++)
        {
            DataM.GetAccountData.SetMaterial(MaterialIndex[i], MaterialCount[i] + DataM.GetAccountData.GetMaterial(MaterialIndex[i]));
        }

        // These counters are unsigned, so the row's amounts are cast to uint before adding.
        DataM.GetAccountData.itemData.respawnCount.Value = DataM.GetAccountData.itemData.respawnCount.Value + (uint)revive;
        DataM.GetAccountData.itemData.skillChargeCount.Value = DataM.GetAccountData.itemData.skillChargeCount.Value + (uint)skill;
        DataM.GetAccountData.itemData.shopItem[(int)ShopItemType.MaxPower].Value = DataM.GetAccountData.itemData.shopItem[(int)ShopItemType.MaxPower].Value + (uint)max;
        DataM.GetAccountData.itemData.shopItem[(int)ShopItemType.Defence1].Value = DataM.GetAccountData.itemData.shopItem[(int)ShopItemType.Defence1].Value + (uint)Shield;
        
       
        // Only the first queued reward entry gets a confirmation popup.
        SetContentsData(index);  //设置内容领取确认框数据


        //如果正在购买界面，就把钻石和光线更新一下
        GameObject DaShopBtn = GameObject.Find("myGamePropertyStoreUI");

        // The jewel and ray labels are refreshed only when both store objects are found in the
        // scene.
        if (DaShopBtn != null)
        {

            GameObject SmallShopBtn = GameObject.Find("GamePropertyStoreUI");
            if (SmallShopBtn != null)
            {

                tk2dTextMesh myJewelText = SmallShopBtn.transform.Find("MyJewelText").GetComponent<tk2dTextMesh>();
                tk2dTextMesh myRayText = SmallShopBtn.transform.Find("MyRayText").GetComponent<tk2dTextMesh>();

                if (myJewelText != null)
                {
                    myJewelText.text = DataM.GetAccountData.jewel.Value.ToString();
                }
           
                if (myRayText != null)
            {
                    myRayText.text = DataM.GetAccountData.RatText.Value.ToString();
                }
            
            }
          
        }


        this.gameObject.SetActive(false);
        // Saving comes after every grant above, so the whole purchase is written in one save.
        DataManager.Instance.SaveToPlayerPrefabs();
    }


  
    //设置礼包的内容项数据
    void SetContentsData(int index)
    {

        DataManager DataM = DataManager.Instance;

        // With an empty queue, no confirmation opens and BuyGiftBgCallFunc is never invoked from
        // here.
        if (DataM.GetGlobalGameData.rewardContentsDataQueue.Count > 0)
        {
            GlobalData.ReceiveContentsData contentsData = DataM.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
            PopupManager.Instance.OpenPopup("RewardConfirm", 0, null, BuyGiftBgCallFunc, new object[] { contentsData.iconImgName, contentsData.desc });
        }

    }

    //添加领取数据
    void AddData(int n0, int n1, int n2 = 0, int n3 = 0)
    {
        // Adds one reward entry per icon: icon i, localised description i and the count suffix
        // from mCnt. n2 and n3 default to 0 and are passed on unchanged.
        DataManager DataM = DataManager.Instance;
        UnityEngine.DataTable dataTable = DataM.dataTable;


        string iconName = null;
        string title = null;
        string price = null;

        for (int i = 0; i < n1; i++)
        {
            //获取图片
            iconName = dataTable.st_giftBag[n0].IconName[i];

            price = "+" + dataTable.st_giftBag[n0].price.ToString();
            title = DataM.GetString(dataTable.st_giftBag[n0].Description2[i], 0);

            DataM.GetGlobalGameData.SetRewardContentsData(iconName, title + mCnt(n0, iconName), n2, n3);
        }
    }

    /// <summary>
    /// Maps an icon name to a quantity suffix for the bundle. Currencies and consumables give " x
    /// N", characters and parts give nothing, and unknown names fall through to the literal No.
    /// </summary>
    string mCnt(int index, string name)
    {
        List<UnityEngine.DataTable.ST_GiftBag> st_giftBag = DataManager.Instance.dataTable.st_giftBag;
       int Cnt = 0;
        switch (name)
        {
            case "myIcon_021":

                return " x " + st_giftBag[index].Jewel;
            case "Material01_Active":
            case "Material02_Active":
            case "Material03_Active":
            case "Material04_Active":

                for (int i = 0; i < st_giftBag[index].MaterialIndex.Count; i++)
                {
                    // Material icons embed a one-digit index, so index 3 matches
                    // Material03_Active. The last match wins, and no match shows x 0.
                    if (name == "Material0" + st_giftBag[index].MaterialIndex[i] + "_Active")
                    {
                        Cnt = st_giftBag[index].MaterialCount[i];
                    }
                }
                return " x " + Cnt;
            //角色
            case "BlackNight":
            case "KingLion":
            case "KingBlade":
            case "GuiltyDragon":
                //僚机
            case "Parts_02":
            case "Parts_03":
            case "Parts_04":
            case "Parts_05":
            case "Parts_06":
                return string.Empty;
            case "Revival_Coupon":
                
                return " x " + st_giftBag[index].revive;
            case "Skill_Coupon":
              
                return " x " + st_giftBag[index].skill;
            case "SkillIcon_04":
             

                return " x " + st_giftBag[index].max;
            //光线
            case "StoreIcon_011":

                return " x " + st_giftBag[index].Ray;
            //屏障
            case "SkillIcon_02":
               
                return " x " + st_giftBag[index].Shield;

        }

        return "No";
    }

    //创建预制体item角色
    void CreateItem(int Index)
    {
        UnityEngine.DataTable dataTable = DataManager.Instance.dataTable;
        // The button uses the confirm sprite when the gift config says so or the bundle is free,
        // and the buy sprite otherwise.
        if( GlobalData.GiftConfig.Instance.affirm == true || dataTable.st_giftBag[Index].price == 0)
            {
            TextImg1.SetSprite("queding");
        }
        else
        {
            TextImg1.SetSprite("goumai");
        }

        //生成前清除子节点
                for (int i = 0; i < ItemParent.transform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount stays stable
                    // during this loop.
                    Destroy(ItemParent.transform.GetChild(i).gameObject);
                }
        

        for (int i = 0; i < dataTable.st_giftBag[Index].TitleName.Count; i++)
        {

            GameObject Item = Instantiate(GiftBag_Item) as GameObject;
            Item.name = "GiftBag_Item";
            Item.transform.parent = ItemParent.transform;
            
           

            // Later checks override earlier ones: the two-item layout wins over four-item, which
            // wins over character or part. The chosen array needs an entry for every title in the
            // row.
            if(m_Character == true || m_WeaponParts == true)
            {
                Item.transform.localPosition = Item1[i];

            }
            if(m_Four == true)
            {
                Item.transform.localPosition = Item2[i];
            }
            if(m_Tow == true)
            {
                Item.transform.localPosition = Item4[i];
            }
            Item.GetComponent<GiftBag_Item>().ShowInFo(Index, i);

        }
        // Clearing here lets the next ShowGiftBag start with no layout chosen.
        m_Character = false;
        m_WeaponParts = false;
        m_Four = false;
        m_Tow = false;
    }


    //监听关闭形式
    public void myOnCancel()
    {
        base.OnCancel();
        // If bundles are still queued on the account, the first one is shown next with the same
        // callbacks, and the close callback does not run.
        if(DataManager.Instance.GetAccountData.mgiftNodeConfig.Count != 0)
        {
            DataManager DataM = DataManager.Instance;
            Debug.Log("弹礼包");
            int GiftBagID = 0;
            GiftBagID = DataManager.Instance.GetAccountData.mgiftNodeConfig[0];
            DataM.GiftBag(GiftBagID, BuyGiftBgCallFunc, CloseGiftBgCallFunc);
            DataManager.Instance.GetAccountData.CloseBox = false;
            DataManager.Instance.SaveToPlayerPrefabs();
        }
        else
        {

        if (CloseGiftBgCallFunc != null)
        {
            CloseGiftBgCallFunc();
        }
        }
        DataManager.Instance.GetAccountData.CloseBox = false;

    }

    //重置飞机位置
 IEnumerator ResetPlanLocation()
    {
        // Snaps the planes home again after 0.3 s, overriding any movement started in that time.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < Plane.Length; i++)
        {
            Plane[i].transform.localPosition = PlanVector3[i];
        }
    }



}
