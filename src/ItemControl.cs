/*
 * Runs the pre-game item shop popup. It shows the stage's boss, background, reward materials and
 * enemy power, lets the player toggle three paid items, and on start charges for them and hands
 * control to the current scene. Init fills each slot with its price or owned count and sets the
 * caption texts; ShowSprite then picks stage or boss-raid visuals and resets the selection.
 * Selection state lives in three parallel places: the active flag of skill[i], the price in
 * buyMoney[i] and a running jewel balance in totalMoney, which is shown through the property store
 * UI. OnGameStart checks enemy power, calls BuySkill to consume owned items or jewels, then
 * OnClose clears the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemControl : BasePopup
{
	/// <summary>
	/// One reward-material slot: a container object, the material icon and its count label, all
	/// switched on or off by SetMaterialItem.
	/// </summary>
	[Serializable]
	public class MaterialItem
	{
		public GameObject sprite;

		public tk2dSprite material;

		public tk2dTextMesh cntText;
	}

	public tk2dTextMesh itemText;

	public tk2dTextMesh tipText;

	public tk2dTextMesh titleText;

	[Header("남은 부품 수량")]
	public tk2dTextMesh countText;

	public tk2dSprite backSprite;

	public tk2dSprite bossImg;

	public tk2dTextMesh enemyPowerText;

	[Header("게임 아이템 상점 토글버튼")]
	public tk2dUIToggleButtonGroup toggleGroup;

	[Header("게임 시작 버튼")]
	public tk2dUIItem startBtn;

	[Header("획득가능 병기부품")]
	public tk2dSlicedSprite gainPossibleMaterial;

	/// <summary>
	/// SetMaterialItem indexes entries 0 and 1 directly, so a stage with a first material needs two
	/// filled entries here.
	/// </summary>
	public List<MaterialItem> materialItemList = new List<MaterialItem>();

	private PropertyStore property;

	private myPropertyStore mPropertyStore;

	private GamePropertyStoreUI inGameProperty;

	/// <summary>
	/// itemPriceText, itemCountText, priceObject and countObject are indexed in parallel with
	/// shopItem slots in Init, so each needs at least priceObject.Count entries.
	/// </summary>
	public List<tk2dTextMesh> itemPriceText = new List<tk2dTextMesh>();

	public List<tk2dTextMesh> itemCountText = new List<tk2dTextMesh>();

	public List<tk2dTextMesh> freeText = new List<tk2dTextMesh>();

	public List<GameObject> priceObject = new List<GameObject>();

	public List<GameObject> countObject = new List<GameObject>();

	/// <summary>
	/// An active skill[i] marks item i as chosen; BuySkill turns each active index i into buy item
	/// id i + 43.
	/// </summary>
	public GameObject[] skill;

	/// <summary>
	/// Per-item highlight; CursorInit shows at most one of them.
	/// </summary>
	public GameObject[] cursor;

	[Header("일단 총 머니")]
	private int totalMoney;

	/// <summary>
	/// Result of the last pick, read by OnSkillButtonUp to decide whether the item stays shown as
	/// chosen.
	/// </summary>
	private bool canBuySkill;

	/// <summary>
	/// Price recorded per slot for the current choice; zero means not chosen. It is indexed by
	/// toggle index, so the toggle group may hold at most three buttons.
	/// </summary>
	private int[] buyMoney = new int[3];

	public Action onOpenPropertyStoreCoin;

	[Header("true : 보스 시작 된 게임 : false : 일반 게임 시작")]
	private bool openByBossRaid;

	/// <summary>
	/// Editor layout of bossImg and backSprite, captured in Awake so BossSprite can undo the fixed
	/// layout applied by BossRaidSprite.
	/// </summary>
	private Vector3 orignBossImgPos = Vector3.zero;

	private Vector3 orignBackSpritePos = Vector3.zero;

	private Vector3 orignBackSpriteScale = Vector3.zero;

	private DataManager dataManager;

	/// <summary>
	/// Compared with mainPower in ShowSprite, OnGameStart and LateUpdate. When it is greater, the
	/// start is blocked by a popup and the value blinks.
	/// </summary>
	private int curStageEnemyPower;

	private int mainPower;

	[Header("TextShowTime")]
	private float currentTime;

	/// <summary>
	/// Write-only; PopupManager.RefreshItemShopTotalMoney uses it to resync the balance with
	/// account jewels without touching any text.
	/// </summary>
	public int TotalMoney
	{
		set
		{
			totalMoney = value;
		}
	}

	public bool OpenByBossRaid
	{
		get
		{
			return openByBossRaid;
		}
	}

	private void Awake()
	{
		orignBossImgPos = bossImg.transform.localPosition;
		orignBackSpritePos = backSprite.transform.localPosition;
		orignBackSpriteScale = backSprite.transform.localScale;
	}

	/// <summary>
	/// arg[0] is the string key for itemText and arg[1] the key for titleText, so both must be
	/// passed.
	/// </summary>
	public override void Init(Action onOkHandler, Action onCloseHandler, params object[] arg)
	{
		base.Init(onOkHandler, onCloseHandler, arg);
		DataManager instance = DataManager.Instance;
		string text = string.Empty;
		// The description is fetched only when a first label exists; every label gets it followed
		// by " X".
		if (freeText.Count > 0 && freeText[0] != null)
		{
			text = instance.GetString("ST_ITEM_DESCRIPTION_000004");
		}
		for (int i = 0; i < freeText.Count; i++)
		{
			freeText[i].text = text + " X";
		}
		for (int j = 0; j < priceObject.Count; j++)
		{
			// shopItem[j] counts copies of item j the player already owns. A nonzero count shows
			// the count instead of the price, because BuySkill spends an owned copy before any
			// jewels.
			uint value = instance.GetAccountData.itemData.shopItem[j].Value;
			if (value > 0)
			{
				priceObject[j].SetActive(false);
				countObject[j].SetActive(true);
				itemCountText[j].text = value.ToString();
				continue;
			}
			int itemPrice = GetItemPrice(j);
			itemPriceText[j].text = itemPrice.ToString();
			priceObject[j].SetActive(true);
			countObject[j].SetActive(false);
		}
		string key = arg[0] as string;
		string key2 = arg[1] as string;
		itemText.text = DataManager.Instance.GetString(key);
		titleText.text = DataManager.Instance.GetString(key2);
		tipText.text = DataManager.Instance.GetString("ST_ITEM_DESCRIPTION_000001");
		canBuySkill = false;
		totalMoney = (int)DataManager.Instance.GetAccountData.jewel.Value;
		ToggleBtnInit();
		BuyMoneyInit();
		CursorInit();
		buyMoney[0] = 0;
		buyMoney[1] = 0;
		buyMoney[2] = 0;
	}

	/// <summary>
	/// select decides whether the in-game property store is shown when inGame is true.
	/// stageSelectIndex is 1-based: a value of 3 reads stage row 2, and 0 leaves the stage visuals
	/// as they were.
	/// </summary>
	public void ShowSprite(bool select, bool inGame = false, bool bossRaid = false)
	{
		dataManager = DataManager.Instance;
		openByBossRaid = bossRaid;
		enemyPowerText.gameObject.SetActive(false);
		if (!openByBossRaid)
		{
			int stageIndex = dataManager.GetInGameData.stageSelectIndex - 1;
			if (stageIndex >= 0)
			{
				List<DataTable.ST_STAGE_INFO> st_stage_info = DataManager.Instance.dataTable.st_stage_info;
				BossSprite(st_stage_info[stageIndex].EnemyImgIndex);
				BackSprite(st_stage_info[stageIndex].BackgroundImgIndex);
				SetMaterialItem(stageIndex);
				// The label shows the row's Index followed by a localized suffix.
				countText.text = st_stage_info[stageIndex].Index + dataManager.GetString("ST_STAGE_INFO_0001");
				countText.gameObject.SetActive(true);
				curStageEnemyPower = st_stage_info[stageIndex].EnemyPower;
				// mainPower is taken from the upgrade row whose Index matches the main character,
				// at the character's power level. If the row or the character is missing,
				// mainPower keeps its previous value.
				int mainCharacterIndex = (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value;
				AccountData.AccountDataInfo.ChracterData chracterData = DataManager.Instance.GetAccountData.FindCharacter(mainCharacterIndex);
				DataTable.ST_UPGRADE_PILOT upgradePilot = null;
				for (int i = 0; i < DataManager.Instance.dataTable.st_upgrade_pilot.Count; i++)
				{
					if (mainCharacterIndex == DataManager.Instance.dataTable.st_upgrade_pilot[i].Index)
					{
						upgradePilot = DataManager.Instance.dataTable.st_upgrade_pilot[i];
						break;
					}
				}
				if (upgradePilot != null && chracterData != null)
				{
					mainPower = upgradePilot.Power.UI[(int)chracterData.power.Value];
				}
				enemyPowerText.gameObject.SetActive(true);
				// Equal power counts as enough. With enemy 500 and main 500 the value is drawn
				// plain and underPower is false; with enemy 600 it turns red, underPower is true
				// and the damage rate comes from the first constant row. The ^C and ^c prefixes
				// are tk2d inline colour codes.
				if (curStageEnemyPower <= mainPower)
				{
					enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^cffff" + curStageEnemyPower.ToString();
					dataManager.GetInGameData.underPower = false;
				}
				else
				{
					enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF0000FF" + curStageEnemyPower.ToString();
					dataManager.GetInGameData.underPower = true;
					DataTable.ST_CONSTANT_VALUE constantValue = dataManager.dataTable.st_constant_value[0];
					dataManager.GetInGameData.underPowerDmgRate = constantValue.UnderPowerDmg;
				}
			}
		}
		else
		{
			// Boss raid zeroes both powers so that OnGameStart and LateUpdate never treat it as
			// underpowered. It also hides every material slot and the counter.
			curStageEnemyPower = 0;
			mainPower = 0;
			dataManager.GetInGameData.underPower = false;
			BossRaidSprite();
			for (int j = 0; j < materialItemList.Count; j++)
			{
				if (materialItemList[j] != null && !(materialItemList[j].sprite == null))
				{
					materialItemList[j].sprite.SetActive(false);
				}
			}
			countText.gameObject.SetActive(false);
		}
		// Clears any earlier choice, puts the cursor on slot 0 and reloads the balance from the
		// account.
		canBuySkill = false;
		if (buyMoney == null)
		{
			buyMoney = new int[3];
		}
		else
		{
			buyMoney[0] = 0;
			buyMoney[1] = 0;
			buyMoney[2] = 0;
		}
		ToggleBtnInit();
		BuyMoneyInit();
		CursorInit(0);
		totalMoney = (int)dataManager.GetAccountData.jewel.Value;
		dataManager.GetGlobalGameData.IsBossRaid = bossRaid;
		// In game, the store UI gets the player level and jewel text and is shown or hidden by
		// select.
		if (inGame)
		{
			GamePropertyStore().SetLevel((int)dataManager.GetAccountData.level.Value);
			GamePropertyStore().gameObject.SetActive(select);
			GamePropertyStore().SetJewelCoinText();
		}
		// This object's active state comes from the last SetMaterialItem call, because boss raid
		// does not change it.
		if (gainPossibleMaterial.gameObject.activeSelf)
		{
			tk2dTextMesh componentInChildren = gainPossibleMaterial.GetComponentInChildren<tk2dTextMesh>();
			string text = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_000009");
			DataManager.Instance.GetInGameData.SetTextPopup(gainPossibleMaterial, componentInChildren, text);
		}
	}

	/// <summary>
	/// Commits the choices. Each active skill adds an item id. Then, for each slot with a recorded
	/// price, one owned copy is spent if there is one; otherwise the price is added to the charge.
	/// Example: buyMoney {100,0,50} with owned {2,0,0} leaves slot 0 at 1 copy, charges 50 jewels
	/// and returns true.
	/// </summary>
	public bool BuySkill()
	{
		for (int i = 0; i < skill.Length; i++)
		{
			if (skill[i].activeSelf)
			{
				DataManager.Instance.GetInGameData.buyItemList.Add(i + 43);
			}
		}
		// The pending balance is thrown away here; from now on the field holds the amount to
		// charge.
		totalMoney = 0;
		if (buyMoney != null)
		{
			for (int j = 0; j < buyMoney.Length; j++)
			{
				if (buyMoney[j] <= 0)
				{
					continue;
				}
				uint value = dataManager.GetAccountData.itemData.shopItem[j].Value;
				if (value > 0)
				{
					dataManager.GetAccountData.itemData.shopItem[j].Value = value - 1u;
				}
				else
				{
					totalMoney += buyMoney[j];
				}
			}
		}
		// The charge is passed as a negative change, then the account is saved.
		DataManager.Instance.GetAccountData.SaveJewel(-totalMoney);
		DataManager.Instance.SaveToPlayerPrefabs();
		if (MainMenuScene.Instance != null)
		{
			MainPropertyStore().SetJewelCoinText();
		}
		else
		{
			GamePropertyStore().SetJewelCoinText();
		}
		return true;
	}

	/// <summary>
	/// Full selection reset used after a failed purchase; it restores the balance from the account.
	/// </summary>
	private void InitData()
	{
		canBuySkill = false;
		totalMoney = (int)DataManager.Instance.GetAccountData.jewel.Value;
		ToggleBtnInit();
		BuyMoneyInit();
		CursorInit();
		buyMoney[0] = 0;
		buyMoney[1] = 0;
		buyMoney[2] = 0;
	}

	private void ToggleBtnInit()
	{
		if (skill == null)
		{
			return;
		}
		for (int i = 0; i < skill.Length; i++)
		{
			if (!(skill[i] == null))
			{
				skill[i].SetActive(false);
			}
		}
	}

	private void BuyMoneyInit()
	{
		if (buyMoney == null)
		{
			buyMoney = new int[3];
		}
		for (int i = 0; i < buyMoney.Length; i++)
		{
			buyMoney[i] = 0;
		}
	}

	/// <summary>
	/// -1 hides every cursor. Any other index shows that one and must be inside the cursor array.
	/// </summary>
	private void CursorInit(int index = -1)
	{
		if (cursor == null)
		{
			return;
		}
		for (int i = 0; i < cursor.Length; i++)
		{
			cursor[i].SetActive(false);
		}
		if (index != -1)
		{
			cursor[index].SetActive(true);
		}
	}

	/// <summary>
	/// Fixed position and scale replace the editor layout; BossSprite restores it from the values
	/// captured in Awake.
	/// </summary>
	private void BossRaidSprite()
	{
		bossImg.SetSprite(DataManager.Instance.GetInGameData.bossRaidIconName);
		bossImg.transform.localPosition = new Vector3(-10f, 8f, 0.5f);
		backSprite.SetSprite("LI_02");
		backSprite.transform.localPosition = new Vector3(0f, 4f, 0.6f);
		backSprite.transform.localScale = new Vector3(5.40757561f, 5.216492f, 1f);
	}

	/// <summary>
	/// An index outside 0–7 keeps the previous sprite, but the transforms are still restored.
	/// </summary>
	private void BossSprite(int index)
	{
		switch (index)
		{
		case 0:
			bossImg.SetSprite("kraken_00");
			break;
		case 1:
			bossImg.SetSprite("LI_04");
			break;
		case 2:
			bossImg.SetSprite("H280_r");
			break;
		case 3:
			bossImg.SetSprite("he-380_04");
			break;
		case 4:
			bossImg.SetSprite("mantis_05");
			break;
		case 5:
			bossImg.SetSprite("beetle_06");
			break;
		case 6:
			bossImg.SetSprite("monster_07");
			break;
		case 7:
			bossImg.SetSprite("battleship");
			break;
		}
		bossImg.transform.localPosition = orignBossImgPos;
		backSprite.transform.localPosition = orignBackSpritePos;
		backSprite.transform.localScale = orignBackSpriteScale;
	}

	/// <summary>
	/// Called after BossSprite in ShowSprite, so its fixed position and unit scale are what the
	/// back sprite finally uses.
	/// </summary>
	private void BackSprite(int index)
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
		backSprite.transform.localPosition = new Vector3(57.8803f, 1.84355927f, 0.6f);
		backSprite.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Maps slots 0, 1 and 2 to shop ids 1, 3 and 4 at coin prices; any other slot costs 0.
	/// </summary>
	private int GetItemPrice(int index)
	{
		switch (index)
		{
		case 0:
			return DataManager.Instance.GetShopItemPrice(1, GlobalData.eMoneyType.COIN);
		case 1:
			return DataManager.Instance.GetShopItemPrice(3, GlobalData.eMoneyType.COIN);
		case 2:
			return DataManager.Instance.GetShopItemPrice(4, GlobalData.eMoneyType.COIN);
		default:
			return 0;
		}
	}

	/// <summary>
	/// Toggle handler. The tip key is built from index + 1, so slot 1 reads
	/// "ST_ITEM_DESCRIPTION_000002". The price is recorded before the item's visibility is flipped.
	/// </summary>
	public void OnSkillButtonDown()
	{
		if (toggleGroup.SelectedIndex == -1)
		{
			return;
		}
		int selectedIndex = toggleGroup.SelectedIndex;
		tipText.text = DataManager.Instance.GetString(string.Format("ST_ITEM_DESCRIPTION_00000{0}", selectedIndex + 1));
		CursorInit(selectedIndex);
		buyMoney[selectedIndex] = GetItemPrice(selectedIndex);
		skill[selectedIndex].SetActive(!skill[selectedIndex].activeInHierarchy);
		if (skill[selectedIndex].activeInHierarchy)
		{
			// Too expensive and none owned: the jewel purchase UI opens and InitData drops every
			// choice, restoring the balance.
			if (buyMoney[selectedIndex] > totalMoney && dataManager.GetAccountData.itemData.shopItem[selectedIndex].Value == 0)
			{
				if (GameSceneManager.Instance != null)
				{
					GamePropertyStore().OnAccountJewel();
				}
				if (MainMenuScene.Instance != null)
				{
					MainPropertyStore().OnAccountJewel();
					UnityEngine.Debug.Log("缺乏钻石11。。");
				}
				InitData();
				return;
			}
			canBuySkill = true;
			// Owned items leave the balance alone, because BuySkill spends a copy for them
			// instead.
			uint value = dataManager.GetAccountData.itemData.shopItem[selectedIndex].Value;
			if (value == 0)
			{
				totalMoney -= buyMoney[selectedIndex];
			}
			if (GameSceneManager.Instance != null)
			{
				GamePropertyStore().SetJewelText(totalMoney.ToString());
			}
			if (MainMenuScene.Instance != null)
			{
				MainPropertyStore().SetJewelText(totalMoney.ToString());
			}
			toggleGroup.SelectedIndex = -1;
		}
		else
		{
			// Unpicking refunds the price of an unowned item, or shows the owned count again.
			uint value2 = dataManager.GetAccountData.itemData.shopItem[selectedIndex].Value;
			if (value2 == 0)
			{
				totalMoney += buyMoney[selectedIndex];
			}
			else
			{
				itemCountText[selectedIndex].text = value2.ToString();
			}
			buyMoney[selectedIndex] = 0;
			canBuySkill = false;
			if (GameSceneManager.Instance != null)
			{
				GamePropertyStore().SetJewelText(totalMoney.ToString());
			}
			if (MainMenuScene.Instance != null)
			{
				MainPropertyStore().SetJewelText(totalMoney.ToString());
			}
			toggleGroup.SelectedIndex = -1;
		}
	}

	/// <summary>
	/// Acts only when the press handler left a selection, as after the failed-purchase return.
	/// There canBuySkill is false, so the item shows as not chosen.
	/// </summary>
	public void OnSkillButtonUp()
	{
		if (toggleGroup.SelectedIndex != -1)
		{
			skill[toggleGroup.SelectedIndex].SetActive(canBuySkill);
			toggleGroup.SelectedIndex = -1;
		}
	}

	public void OnSkillClicked()
	{
		if (gameSound == null)
		{
			SetSound();
		}
		gameSound.PlayOneShotAudio("Button_04", eSoundType.FX);
	}

	/// <summary>
	/// Closes the popup, resets the stage step toggle, clears the choices and refreshes the jewel
	/// display of whichever scene is active.
	/// </summary>
	public void OnClose()
	{
		base.OnCancel();
		if (MainMenuScene.Instance != null)
		{
			MainMenuScene.Instance.stageStepManager.StepToggleIndex(-1);
		}
		totalMoney = 0;
		buyMoney[0] = buyMoney[1] = (buyMoney[2] = 0);
		canBuySkill = false;
		if (GameSceneManager.Instance != null)
		{
			GamePropertyStore().SetJewelCoinText();
		}
		else if (MainMenuScene.Instance != null)
		{
			MainPropertyStore().SetJewelCoinText();
		}
	}

	/// <summary>
	/// After closing, only boss raid continues: a clearStageIndex below 6 opens the default message
	/// popup, and anything else opens BossRaidPopup.
	/// </summary>
	public override void OnCancel()
	{
		OnClose();
		if (!openByBossRaid)
		{
			return;
		}
		PopupManager instance = PopupManager.Instance;
		if (MainMenuScene.Instance != null)
		{
			MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
		}
		if (DataManager.Instance.GetAccountData.clearStageIndex.Value < 6)
		{
			instance.OpenPopup("Default", 2, null, null, "ST_SHOP_EVENT_000006", "ST_BOSSSTAGE_000013");
		}
		else
		{
			instance.OpenPopup("BossRaidPopup");
		}
	}

	/// <summary>
	/// The component is found by object name on the first call and cached after that.
	/// </summary>
	private PropertyStore MainPropertyStore()
	{
		if (property == null)
		{
			GameObject gameObject = GameObject.Find("GamePropertyStoreUI");
			property = gameObject.GetComponent<PropertyStore>();
		}
		return property;
	}

	private GamePropertyStoreUI GamePropertyStore()
	{
		if (inGameProperty == null)
		{
			GameObject gameObject = GameObject.Find("GamePropertyStoreUI");
			inGameProperty = gameObject.GetComponent<GamePropertyStoreUI>();
		}
		return inGameProperty;
	}

	/// <summary>
	/// An underpowered normal stage opens StageInfoPopup with both power values and stops.
	/// Otherwise the main menu path buys items, removes the Upgrade popup and readies the game. The
	/// in-game path resets in-game data before setting the raid flag and buying. A boss raid then
	/// records a raid count and saves.
	/// </summary>
	public void OnGameStart()
	{
		if (!openByBossRaid && curStageEnemyPower > mainPower)
		{
			PopupManager.Instance.OpenPopup("StageInfoPopup", 0, null, null, curStageEnemyPower, mainPower);
			return;
		}
		if (MainMenuScene.Instance != null)
		{
			DataManager.Instance.GetInGameData.isBossRaid = openByBossRaid;
			BuySkill();
			PopupManager.Instance.RemovePopup("Upgrade");
			MainMenuScene.Instance.OnReayBtnDown();
		}
		else
		{
			DataManager.Instance.GetInGameData.Init();
			DataManager.Instance.GetInGameData.isBossRaid = openByBossRaid;
			BuySkill();
			GameSceneManager.Instance.OnReadyBtnDown();
		}
		if (openByBossRaid)
		{
			DataManager.Instance.GetAccountData.SetBossRaidCount();
			DataManager.Instance.SaveToPlayerPrefabs();
		}
		OnClose();
	}

	/// <summary>
	/// A Material1 of 0 or less hides every slot and the header. Otherwise, Material1 3 with count
	/// 2 shows "Material03_Active" labelled "2". If Material2 is 0 or less, the second container
	/// stays visible with its icon and count hidden.
	/// </summary>
	private void SetMaterialItem(int stageIndex)
	{
		DataTable.ST_STAGE_INFO stageInfo = DataManager.Instance.dataTable.st_stage_info[stageIndex];
		int material = stageInfo.Material1;
		int material1Count = stageInfo.Material1Count;
		if (material <= 0)
		{
			for (int i = 0; i < materialItemList.Count; i++)
			{
				if (!(materialItemList[i] == null) && !(materialItemList[i].sprite == null))
				{
					materialItemList[i].sprite.SetActive(false);
				}
			}
			gainPossibleMaterial.gameObject.SetActive(false);
			return;
		}
		gainPossibleMaterial.gameObject.SetActive(true);
		materialItemList[0].sprite.SetActive(true);
		materialItemList[0].material.gameObject.SetActive(true);
		materialItemList[0].material.SetSprite(string.Format("Material0{0}_Active", material));
		if (material1Count > 0)
		{
			materialItemList[0].cntText.gameObject.SetActive(true);
			materialItemList[0].cntText.text = material1Count.ToString();
		}
		else
		{
			materialItemList[0].cntText.gameObject.SetActive(false);
			materialItemList[0].cntText.text = string.Empty;
		}
		material = stageInfo.Material2;
		material1Count = stageInfo.Material2Count;
		if (material <= 0)
		{
			materialItemList[1].sprite.SetActive(true);
			materialItemList[1].material.gameObject.SetActive(false);
			materialItemList[1].cntText.gameObject.SetActive(false);
			return;
		}
		materialItemList[1].sprite.SetActive(true);
		materialItemList[1].material.gameObject.SetActive(true);
		materialItemList[1].material.SetSprite(string.Format("Material0{0}_Active", material));
		if (material1Count > 0)
		{
			materialItemList[1].cntText.gameObject.SetActive(true);
			materialItemList[1].cntText.text = material1Count.ToString();
		}
		else
		{
			materialItemList[1].cntText.gameObject.SetActive(false);
			materialItemList[1].cntText.text = string.Empty;
		}
	}

	/// <summary>
	/// Blinks the enemy value while underpowered. From 0 to 0.5 s the previous text stays, from 0.5
	/// to 1 s a lighter red shows, and at 1 s red returns and the timer restarts.
	/// </summary>
	private void LateUpdate()
	{
		if (base.gameObject.activeSelf && enemyPowerText.gameObject.activeSelf && curStageEnemyPower > mainPower)
		{
			currentTime += GameTimer.smoothDeltaTime;
			if (currentTime >= 0.5f && currentTime < 1f)
			{
				enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF9D9DFF" + curStageEnemyPower.ToString();
			}
			else if (currentTime >= 1f)
			{
				enemyPowerText.text = "^CFFC000FF" + dataManager.GetString("ST_STAGE_SCENE_000007") + " : ^CFF0000FF" + curStageEnemyPower.ToString();
				currentTime = 0f;
			}
		}
	}
}
