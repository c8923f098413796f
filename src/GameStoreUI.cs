/*
 * Runs the in-game store popup, where the player reserves up to three skill slots, pays with
 * jewels or owned shop items, and then resumes play after a short countdown. ShowSprite opens and
 * resets the popup, and the toggle handlers OnSkillButtonDown/OnSkillButtonUp keep the per-slot
 * reservations in buyMoney and the displayed balance in totalMoney. OnGameStart (BuySkill then
 * OnCancel) or OnCancel alone closes it. Closing starts CloseCount, which counts down, unpauses
 * the game and applies any bought skills. Slot indexes are shared across skillInfo, toggleBtn,
 * cursor, buyMoney and the account's shopItem array, so those must line up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static UnityEngine.DataTable;

public class GameStoreUI : MonoBehaviour
{
    /// <summary>
    /// One material reward slot: a background object, the material icon sprite and a count label,
    /// filled by SetMaterialItem.
    /// </summary>
    [System.Serializable]
    public class MaterialItem
    {
        public GameObject back;
        public tk2dSprite material;
        public tk2dTextMesh cntText;
    }

    /// <summary>
    /// One buyable skill slot. skill being active is what BuySkill reads to add skillIndex to the
    /// purchase list, and haveSkill is recomputed by CheckHasSkill from the main character's
    /// current buffs.
    /// </summary>
    [System.Serializable]
    public class SkillInfo
    {
        public GameObject iconLock;
        public GameObject skill;
        public int skillIndex;        

        public bool haveSkill;
    }

    public List<MaterialItem> materialItemList = new List<MaterialItem>();

    public GameObject storePopupBase;
    public GameObject backImg;

    public tk2dSprite countText;
    public GameObject buyImg;
    public GameObject continueImg;

    public tk2dTextMesh itemText;
    public tk2dTextMesh tipText;
    public tk2dTextMesh titleText;

    public List<tk2dTextMesh> itemPriceText = new List<tk2dTextMesh>();
    public List<tk2dTextMesh> itemCountText = new List<tk2dTextMesh>();
    public List<tk2dTextMesh> freeText = new List<tk2dTextMesh>();
    public List<GameObject> priceObject = new List<GameObject>();
    public List<GameObject> countObject = new List<GameObject>();

    public GameObject materialTitleObj;
    public tk2dTextMesh materialTitleText;

    public tk2dSprite backSprite;
    public tk2dSprite bossImg;

    public tk2dUIToggleButtonGroup toggleGroup;
    public tk2dUIItem buyBtn;

    public tk2dSlicedSprite gainPossibleMaterial;


    /// <summary>
    /// Indexed by slot, and the same index is used for toggleBtn, cursor, buyMoney, tip strings and
    /// shopItem.
    /// </summary>
    public SkillInfo[] skillInfo;
    public GameObject[] cursor;
    public tk2dUIToggleButton[] toggleBtn;


    private PropertyStore property;
    private GamePropertyStoreUI inGameProperty;
    /// <summary>
    /// Jewel balance as shown while reserving: the account jewels minus the prices of reserved
    /// slots that have no owned units left.
    /// </summary>
    private int totalMoney;
    public int TotalMoney { set { totalMoney = value; } }

    //일시정지가 된 상태로 카운팅 처리를 할 것인지 결정한다.
    public bool CountPause { get; set; }
    /// <summary>
    /// Result of the last OnSkillButtonDown, which OnSkillButtonUp copies into the toggle's IsOn
    /// state.
    /// </summary>
    bool canBuySkill;

    private DataManager dataManagerInstance;
    private GameSound gameSound;

    /// <summary>
    /// Price reserved per slot; 0 means the slot is not selected. Slots paid from owned units still
    /// hold their price here, so PaidMoney checks shopItem before counting them.
    /// </summary>
    int[] buyMoney = new int[3];

    public void Init()
    {
        dataManagerInstance = DataManager.Instance;

        gameSound = GameSceneManager.Instance.gameSound;
    }

    /// <summary>
    /// Time left until the next countdown step, in DateTime ticks (100 ns each), so 5,000,000 is
    /// half a second.
    /// </summary>
    long tick;
    long prevTick;
    /// <summary>
    /// Set by BuySkill when any skill was bought; CloseCount only grants invulnerability and
    /// applies skills when it is true.
    /// </summary>
    bool upgrade;
    /// <summary>
    /// Opens the store and resets every piece of per-visit state. select only decides whether the
    /// in-game property store panel stays visible at the end.
    /// </summary>
    public void ShowSprite(bool select)
    {
        DataManager dm = DataManager.Instance;
        string text = string.Empty;
        // The description string is fetched only when a first label exists; otherwise every label
        // gets just "X".
        if (freeText.Count > 0 && freeText[0] != null)
        {
            text = dm.GetString("ST_ITEM_DESCRIPTION_000004");
        }

        for (int count = 0; count < freeText.Count; ++count)
        {
            freeText[count].text = text + "X";
        }


        // Assumes shopItem, countObject, itemCountText and itemPriceText are at least as long as
        // priceObject. A slot with owned units shows its count instead of a price, because buying
        // it will use a unit rather than jewels.
        for (int count = 0; count < priceObject.Count; ++count)
        {
            uint unit = dm.GetAccountData.itemData.shopItem[count].Value;

            if (unit > 0)
            {
                priceObject[count].SetActive(false);
                countObject[count].SetActive(true);
                itemCountText[count].text = unit.ToString();
            }
            else
            {
                int itemPrice = GetItemPrice(count);
                itemPriceText[count].text = itemPrice.ToString();

                priceObject[count].SetActive(true);
                countObject[count].SetActive(false);
            }
        }

        gameSound.PauseAll();
        GameSceneManager.Instance.gamePropertyStoreUI.gameObject.SetActive(true);

        GameSceneManager.Instance.gamePropertyStoreUI.SetJewelCoinText();
        GameSceneManager.Instance.gamePropertyStoreUI.SetRatText();

        this.gameObject.SetActive(true);
        backImg.SetActive(true);
        
        storePopupBase.SetActive(true);
        countText.gameObject.SetActive(false);

        //상점을 끄고 실행할때 자연회복안되게 한다.
        UnitControlManager.Instance.ShopUIBtnEnable(false);

        itemText.text = dataManagerInstance.GetString("ST_LAUNCH_READY_SCENE_000006");
        titleText.text = dataManagerInstance.GetString("ST_LAUNCH_READY_SCENE_000001");
        tipText.text = dataManagerInstance.GetString("ST_ITEM_DESCRIPTION_000001");

        canBuySkill = false;
        // Starts from the real account balance; reservations are subtracted from this as toggles
        // are switched on.
        totalMoney = (int)dataManagerInstance.GetAccountData.jewel.Value;

        // Resets the countdown timer now so that a countdown left over from an earlier visit does
        // not carry over.
        tick = 5000000L;
        prevTick = 0;

        upgrade = false;

        // Cleared here because BuySkill only appends, and CloseCount applies every entry in the
        // list.
        dataManagerInstance.GetInGameData.buyItemList.Clear();

        ToggleBtnInit();
        BuyMoneyInit();
        // Highlights the first slot by default, whereas InitData clears all cursors.
        CursorInit(0);

        bool chk = dataManagerInstance.GetInGameData.isBossRaid;

        if(chk == false)
        {
            // stageSelectIndex is 1-based here; a value of 0 or less skips the boss, background
            // and material setup.
            int t = dataManagerInstance.GetInGameData.stageSelectIndex - 1;
            if (t >= 0)
            {
                BossSprite(dataManagerInstance.dataTable.st_stage_info[t].EnemyImgIndex);
                BackSprite(dataManagerInstance.dataTable.st_stage_info[t].BackgroundImgIndex);
                SetMaterialItem(t);
            }
            
        }
        else
        {
            // Boss raids have no stage row, so the visuals come from the raid icon and every
            // material slot is hidden.
            BossRaidSprite();
            materialTitleObj.SetActive(false);
            for(int i =0;i<materialItemList.Count;i++)
            {
                if (materialItemList[i] == null)
                    continue;
                if (materialItemList[i].back == null)
                    continue;
                materialItemList[i].back.SetActive(false);
            }
            countText.gameObject.SetActive(false);
        }

        GamePropertyStore().SetLevel((int)DataManager.Instance.GetAccountData.level.Value);

        GamePropertyStore().gameObject.SetActive(select);
        GamePropertyStore().SetJewelCoinText();
        GamePropertyStore().SetRatText();

        dataManagerInstance.GetInGameData.SetTextPopup(gainPossibleMaterial, materialTitleText, dataManagerInstance.GetString("ST_PIOLOT_UPGRADE_000009"));
    }

    /// <summary>
    /// Turns the current selection into a purchase and always returns true. The skills to grant
    /// come from which skill objects are active, and the cost comes from buyMoney, so the two are
    /// read separately.
    /// </summary>
    public bool BuySkill()
    {
        DataManager dm = DataManager.Instance;

        for (int count = 0; count < skillInfo.Length; ++count)
        {
            if (skillInfo[count].skill.activeSelf)
            {
                dataManagerInstance.GetInGameData.buyItemList.Add(skillInfo[count].skillIndex);

                upgrade = true;
            }
        }

        // With three or more purchases in this run, the in-game store button is hidden.
        if (dataManagerInstance.GetInGameData.buyItemList.Count >= 3)
        {
            GameSceneManager.Instance.storeBtn.gameObject.SetActive(false);
        }

        // totalMoney is reused here as the amount to charge, not as the displayed balance.
        totalMoney = 0;
        if (buyMoney != null)
        {
            for (int count = 0; count < buyMoney.Length; ++count)
            {
                if (buyMoney[count] > 0)
                {
                    uint unit = dm.GetAccountData.itemData.shopItem[count].Value;

                    if (unit > 0)
                    {
                        // Example: buyMoney {100, 0, 250} with shopItem counts {2, 0, 0}. Slot 0
                        // uses one owned unit (2 becomes 1) and costs nothing, slot 1 is skipped,
                        // and slot 2 adds 250, so 250 jewels are deducted.
                        dm.GetAccountData.itemData.shopItem[count].Value = unit - 1;
                    }
                    else
                    {
                        totalMoney += buyMoney[count];
                    }
                }
            }
        }

        // Deducts, persists, and then re-reads the balance so the display matches the saved value;
        // clearing buyMoney afterwards makes a following PaidMoney return 0.
        dataManagerInstance.GetAccountData.SaveJewel(-totalMoney);
        dataManagerInstance.SaveToPlayerPrefabs();
        totalMoney = (int)dataManagerInstance.GetAccountData.jewel.Value;
        BuyMoneyInit();

        GamePropertyStore().SetJewelCoinText();
        return true;
    }

    /// <summary>
    /// Drops every reservation after a purchase the player cannot afford, and leaves no cursor
    /// highlighted.
    /// </summary>
    void InitData()
    {
        canBuySkill = false;
        totalMoney = (int)dataManagerInstance.GetAccountData.jewel.Value;
        ToggleBtnInit();
        BuyMoneyInit();
        CursorInit(-1);
        buyMoney[0] = 0;
        buyMoney[1] = 0;
        buyMoney[2] = 0;
    }

    void ToggleBtnInit()
    {
        if (toggleBtn == null)
        {
            return;
        }

        for (int count = 0; count < toggleBtn.Length; ++count)
        {
            if (toggleBtn[count] == null)
            {
                continue;
            }

            toggleBtn[count].IsOn = false;
        }

        CheckHasSkill();
    }
    /// <summary>
    /// Marks each slot as owned when the main character already has the matching buff, and shows
    /// its lock icon. The buy image appears if any checked slot is not owned; the continue image
    /// appears when all are owned. A slot with no skill table entry is skipped and does not count
    /// against the all-owned result.
    /// </summary>
    void CheckHasSkill()
    {
        bool allHaveSkill = true;
        for (int count = 0; count < skillInfo.Length; ++count)
        {
            skillInfo[count].haveSkill = false;

            //DataTable의 값을 PropertyStore값 기준으로 변환했으나 이값이 index에 대응해서 일치
            ST_SKILL st = DataManager.Instance.GetSkillTable(skillInfo[count].skillIndex);
            if(st == null)
            {
                continue;
            }

            if (UnitControlManager.Instance.MainCharacter.BuffType.Contains((eSKILL)st.SkillState))
            {
                skillInfo[count].haveSkill = true;
            }

            skillInfo[count].iconLock.SetActive(skillInfo[count].haveSkill);

           
            if (skillInfo[count].haveSkill == false)
                allHaveSkill = false;
        }
        buyImg.SetActive(!allHaveSkill);
        continueImg.SetActive(allHaveSkill);
    }
    /// <summary>
    /// Recreates the array with three slots if it is null, and sets every slot to 0.
    /// </summary>
    void BuyMoneyInit()
    {
        if (buyMoney == null)
        {
            buyMoney = new int[3];
        }

        for (int count = 0; count < buyMoney.Length; ++count)
        {
            buyMoney[count] = 0;
        }
    }

    /// <summary>
    /// Hides all cursors, then shows the one at index unless index is -1; index must be within
    /// cursor.
    /// </summary>
    void CursorInit(int index = -1)
    {
        if (cursor == null)
        {
            return;
        }

        for (int count = 0; count < cursor.Length; ++count)
        {
            cursor[count].SetActive(false);
        }

        if (index == -1)
        {
            return;
        }

        cursor[index].SetActive(true);
    }

    /// <summary>
    /// Maps the stage's enemy image index to a boss sprite; an index with no case leaves the
    /// current sprite unchanged.
    /// </summary>
    void BossSprite(int index)
    {
        switch (index)
        {
            case 0: //구름
                bossImg.SetSprite("kraken_00");
                break;

            case 1: //얼음
                bossImg.SetSprite("LI_04");
                break;

            case 2: //바다
                bossImg.SetSprite("H280_r");
                break;

            case 3: //진흙
                bossImg.SetSprite("he-380_04");
                break;

            case 4: //사막
                bossImg.SetSprite("mantis_05");
                break;

            case 5://숲
                bossImg.SetSprite("beetle_06");
                break;
            case 6://우주
                bossImg.SetSprite("monster_07");
                break;
            case 7://사막2 (네이팜)
                bossImg.SetSprite("battleship");
                break;
        }
    }

    /// <summary>
    /// Maps the stage's background image index to a backdrop sprite; an unlisted index keeps the
    /// previous sprite.
    /// </summary>
    void BackSprite(int index)
    {
        switch (index)
        {
            case 0:
                backSprite.SetSprite("cloud_00");
                break;

            case 1:
                backSprite.SetSprite("ice_01");
                break;

            case 2:
                backSprite.SetSprite("LI_05");
                break;

            case 3:
                backSprite.SetSprite("desert_03");
                break;

            case 4:
                backSprite.SetSprite("forest_04");
                break;

            case 5:
                backSprite.SetSprite("space_05");
                break;
        }
    }
    /// <summary>
    /// Besides the sprites, it also sets fixed positions and a fixed scale, which stage visits do
    /// not reset.
    /// </summary>
    void BossRaidSprite()
    {
        bossImg.SetSprite(dataManagerInstance.GetInGameData.bossRaidIconName);
        bossImg.transform.localPosition = new Vector3(-10,8,0.5f);
        backSprite.SetSprite("LI_02");
        backSprite.transform.localPosition = new Vector3(0, 4, 0.6f);
        backSprite.transform.localScale = new Vector3(5.407575f, 5.216492f, 1f);
    }

    /// <summary>
    /// Handles a press on a skill toggle. The press is ignored if nothing is selected or the index
    /// is past skillInfo. Owned skills are forced off. Otherwise, switching a toggle on reserves
    /// its price if the balance allows it, and switching it off refunds it.
    /// </summary>
    public void OnSkillButtonDown()
    {
        if (toggleGroup.SelectedIndex == -1)
        {
            return;
        }
        if (skillInfo.Length <= toggleGroup.SelectedIndex)
        {
            return;
        }

        DataManager dm = DataManager.Instance;

        int selectIndex = toggleGroup.SelectedIndex;
        // The key is built from the slot number, so slot 2 reads "ST_ITEM_DESCRIPTION_000003";
        // this only works for slots 0 to 8.
        tipText.text = dataManagerInstance.GetString("ST_ITEM_DESCRIPTION_00000" + (selectIndex + 1));

        CursorInit(selectIndex);
        // Owned skills cannot be reserved. This branch returns without clearing SelectedIndex, so
        // OnSkillButtonUp then applies canBuySkill (false) to the toggle.
        if (skillInfo[selectIndex].haveSkill)
        {
            canBuySkill = !skillInfo[selectIndex].haveSkill;
            skillInfo[selectIndex].skill.SetActive(false);

            //Off로 강제 설정
            toggleBtn[selectIndex].IsOn = false;
            toggleBtn[selectIndex].offStateGO.SetActive(true);
            toggleBtn[selectIndex].onStateGO.SetActive(false);
            return;
        }

        // The price is stored before the on/off check, so the refund branch below knows what to
        // give back.
        buyMoney[selectIndex] = GetItemPrice(selectIndex);

        if (toggleBtn[selectIndex].IsOn)
        {
            uint unit = dm.GetAccountData.itemData.shopItem[selectIndex].Value;
            // The balance is recomputed from the account minus the other paid reservations.
            // Example: 500 jewels and slot 0 reserved at 200 gives 300, so a 350 slot 1 fails,
            // opens the jewel popup, and InitData also drops slot 0.
            totalMoney = (int)dataManagerInstance.GetAccountData.jewel.Value - PaidMoney(selectIndex);
            if (unit == 0 && buyMoney[selectIndex] > totalMoney)
            {
                if (GameSceneManager.Instance != null)
                {
                    GamePropertyStore().OnAccountJewel();
                }

                InitData();
                return;
            }

            canBuySkill = true;

            // Slots with owned units reserve without reducing the shown balance.
            if (unit == 0)
            {
                totalMoney -= buyMoney[selectIndex];
            }

            if (GameSceneManager.Instance != null)
            {
                GamePropertyStore().SetJewelText(totalMoney.ToString());
            }
            toggleGroup.SelectedIndex = -1;
        }
        else
        {
            // Switching off: a paid slot returns its price to the balance, an owned-unit slot just
            // redisplays its count, and either way the reservation is cleared.
            uint unit = dm.GetAccountData.itemData.shopItem[selectIndex].Value;

            if (unit == 0)
            {
                totalMoney += buyMoney[selectIndex];
            }
            else
            {
                itemCountText[selectIndex].text = unit.ToString();
            }

            buyMoney[selectIndex] = 0;
            canBuySkill = false;

            if (GameSceneManager.Instance != null)
            {
                GamePropertyStore().SetJewelText(totalMoney.ToString());
            }

            toggleGroup.SelectedIndex = -1;
        }
    }

    /// <summary>
    /// Maps slots 0, 1 and 2 to shop items 1, 3 and 4, priced in coins; any other slot costs 0.
    /// </summary>
    int GetItemPrice(int index)
    {
        switch (index)
        {
            case 0:
                return DataManager.Instance.GetShopItemPrice(1, GlobalData.eMoneyType.COIN);
                
            case 1:
                return DataManager.Instance.GetShopItemPrice(3, GlobalData.eMoneyType.COIN);

            case 2:
                return DataManager.Instance.GetShopItemPrice(4, GlobalData.eMoneyType.COIN);                
        }

        return 0;
    }

    /// <summary>
    /// Sums the reserved prices of slots paid in jewels, leaving out exclude; pass -1 to include
    /// every slot.
    /// </summary>
    private int PaidMoney(int exclude)
    {
        int sum = 0;
        for (int count = 0; count < buyMoney.Length; ++count)
        {
            if (count != exclude && buyMoney[count] > 0 && DataManager.Instance.GetAccountData.itemData.shopItem[count].Value == 0)
            {
                sum += buyMoney[count];
            }
        }
        return sum;
    }

    /// <summary>
    /// Acts only when OnSkillButtonDown left a selection, which happens in its owned-skill path. It
    /// then syncs the toggle to canBuySkill and clears the selection.
    /// </summary>
    public void OnSkillButtonUp()
    {
        if (toggleGroup.SelectedIndex == -1)
        {
            return;
        }

        int selectIndex = toggleGroup.SelectedIndex;

        toggleBtn[selectIndex].IsOn = canBuySkill;

        toggleGroup.SelectedIndex = -1;
    }

    public void OnSkillClicked()
    {
        gameSound.PlayOneShotAudio("Button_03", eSoundType.FX);
    }

    /// <summary>
    /// Closes the store. Reservations are returned to the shown balance first. When a blocking
    /// popup is active it stops there, before the countdown, so the game stays paused.
    /// </summary>
    public void OnCancel()
    {
        if(MainMenuScene.Instance!=null)
        {
            MainMenuScene.Instance.stageStepManager.StepToggleIndex(-1);
        }       
        

        // Returns paid reservations to the displayed balance. After BuySkill, buyMoney is already
        // zero, so nothing is refunded twice.
        totalMoney += PaidMoney(-1);

        buyMoney[0] = 
                    buyMoney[1] = 
                    buyMoney[2] = 0;
        canBuySkill = false;

        GamePropertyStore().SetJewelText(totalMoney.ToString());

        if (PopupManager.Instance != null && PopupManager.Instance.BlockBoxActiveState())
        {
            return;
        }
        GameSceneManager.Instance.gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        GameSceneManager.Instance.dieBack.SetActive(false);

        // prevTick must be the current time before CloseCount starts, or the first frame would
        // subtract a huge elapsed value.
        prevTick = System.DateTime.Now.Ticks;
        tick = 5000000L;
        StartCoroutine(CloseCount());
    }

    /// <summary>
    /// Hides the store, shows a 3-2-1 countdown sprite, and then restores play. It unpauses the
    /// timer, releases input, applies bought skills, re-enables the shop button, resumes sound and
    /// deactivates this object.
    /// </summary>
    IEnumerator CloseCount()
    {
        GameSceneManager.Instance.gamePropertyStoreUI.gameObject.SetActive(false);

        storePopupBase.SetActive(false);
        backImg.SetActive(false);
        countText.gameObject.SetActive(true);


        int time = 3;
        countText.SetSprite("j3");

        while (time > 0)
        {
            // Wall-clock elapsed time is used, so the countdown still runs while the game timer is
            // paused.
            tick -= (System.DateTime.Now.Ticks - prevTick);
            prevTick = System.DateTime.Now.Ticks;

            if (tick < 0)
            {
                tick = 5000000L;

                // CountPause holds the number without stopping the half-second cycle. When
                // unpaused, 3 steps at 0.5 s each take about 1.5 s.
                if (CountPause == false)
                {
                    --time;
                }

                if (time > 0)
                {
                    // The char plus string concatenation gives names like "j2".
                    countText.SetSprite('j' + time.ToString());
                }
            }

            yield return 0;
        }
        
        if (time <= 0)
        {
            countText.gameObject.SetActive(false);

            GameTimer.Pause = false;

            InputManager.Instance.IsHold = false;
        }

        // Invulnerability is granted only when skills were bought this visit.
        if (upgrade && UnitControlManager.Instance.MainCharacter != null)
        {
            UnitControlManager.Instance.MainCharacter.Unbeatable = true;
        }

        StopAllCoroutines();
        if (upgrade && UnitControlManager.Instance.MainCharacter != null)
        {
            // Each purchased skill is initialised and then fired at once; indexes without a table
            // entry are skipped.
            for (int count = 0; count < dataManagerInstance.GetInGameData.buyItemList.Count; ++count)
            {
                ST_SKILL data = dataManagerInstance.GetSkillTable(dataManagerInstance.GetInGameData.buyItemList[count]);
                if(data == null)
                {
                    continue;
                }
                UnitControlManager.Instance.MainCharacter.InitSkill(data);
                UnitControlManager.Instance.MainCharacter.UseSkillImmediate(data);
            }
        }
        
        //시작창에서 실행했던 자연회복 Btn active false를 true로 바꿔준다.
        UnitControlManager.Instance.ShopUIBtnEnable(true);

        gameSound.ResumeAll();

        this.gameObject.SetActive(false);
    }

    PropertyStore MainPropertyStore()
    {
        if (property == null)
        {
            GameObject go = GameObject.Find("GamePropertyStoreUI");
            property = go.GetComponent<PropertyStore>();
        }
        return property;
    }
    /// <summary>
    /// Cached after the first lookup. The first call needs an active object named
    /// "GamePropertyStoreUI" in the scene.
    /// </summary>
    GamePropertyStoreUI GamePropertyStore()
    {
        if (inGameProperty == null)
        {
            GameObject go = GameObject.Find("GamePropertyStoreUI");
            inGameProperty = go.GetComponent<GamePropertyStoreUI>();
        }
        return inGameProperty;
    }

    /// <summary>
    /// BuySkill must run first so that charging happens and buyMoney is cleared before OnCancel
    /// adds reservations back.
    /// </summary>
    public void OnGameStart()
    {
        BuySkill();
        OnCancel();
    }

    /// <summary>
    /// Fills the two material slots from the stage row. If Material1 is not positive, all slots and
    /// the gain panel are hidden. The list needs at least two entries.
    /// </summary>
    void SetMaterialItem(int stageIndex)
    {
        int material = dataManagerInstance.dataTable.st_stage_info[stageIndex].Material1;
        int cnt = dataManagerInstance.dataTable.st_stage_info[stageIndex].Material1Count;

        if (material <= 0)
        {
            for (int i = 0; i < materialItemList.Count; i++)
            {
                if (materialItemList[i] == null)
                    continue;
                if (materialItemList[i].back == null)
                    continue;
                materialItemList[i].back.SetActive(false);
            }
            gainPossibleMaterial.gameObject.SetActive(false);
            return;
        }
        else
            gainPossibleMaterial.gameObject.SetActive(true);
        

        materialItemList[0].back.SetActive(true);
        materialItemList[0].material.gameObject.SetActive(true);
        // Material id 3, for example, gives the sprite "Material03_Active"; the count label shows
        // only when the count is positive.
        materialItemList[0].material.SetSprite("Material0" + material + "_Active");

        if (cnt > 0)
        {
            materialItemList[0].cntText.gameObject.SetActive(true);
            materialItemList[0].cntText.text = cnt.ToString();
        }
        else
        {
            materialItemList[0].cntText.gameObject.SetActive(false);
            materialItemList[0].cntText.text = string.Empty;
        }


        material = dataManagerInstance.dataTable.st_stage_info[stageIndex].Material2;
        cnt = dataManagerInstance.dataTable.st_stage_info[stageIndex].Material2Count;

        // When Material1 exists, slot 1 keeps its background visible even without a second
        // material, showing it empty.
        if (material <= 0)
        {            
            materialItemList[1].back.SetActive(true);
            materialItemList[1].material.gameObject.SetActive(false);
            materialItemList[1].cntText.gameObject.SetActive(false);
        }
        else
        {
            materialItemList[1].back.SetActive(true);
            materialItemList[1].material.gameObject.SetActive(true);
            materialItemList[1].material.SetSprite("Material0" + material + "_Active");

            if (cnt > 0)
            {
                materialItemList[1].cntText.gameObject.SetActive(true);
                materialItemList[1].cntText.text = cnt.ToString();
            }
            else
            {
                materialItemList[1].cntText.gameObject.SetActive(false);
                materialItemList[1].cntText.text = string.Empty;
            }
        }
    }
}
