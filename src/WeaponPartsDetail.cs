/*
 * Shows the weapon-part preview panel: the player's main pilot stands in a slot while one weapon
 * part at a time sits on the center slide slot and fires, levelling up once a second. Init must
 * run first: it rebuilds one preview object per table row, resets currentIndex to -1 and places
 * the pilot. SetCurrentIndex or SetCurrentTableIndex then picks a part, sliding it in from the
 * side in the browse direction. OnEquip either equips an owned part or goes through BuyWeaponParts
 * and OnBuyComplete, which charge jewels or RatText depending on the saved MyIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponPartsDetail : MonoBehaviour{
	public Transform[] partsSlideSlot = new Transform[3];
	public Character mainCharacter;

	public List<WeaponParts> partsList = new List<WeaponParts>();
	public tk2dTextMesh weaponName;
	public tk2dTextMesh equipBtn1;
	public tk2dTextMesh equipBtn2;

	public GameObject equipImg;
	public Transform characterSlot;
	public PackageGoods packageGoods;

	/// <summary>
	/// Cached by Create; its positions match partsList one to one, so a list position indexes both.
	/// </summary>
	private List<UnityEngine.DataTable.ST_WEAPON_PARTS> st_weapon_parts;
	/// <summary>
	/// -1 means nothing is shown yet, so the next SetCurrentIndex places a part without a slide.
	/// </summary>
	public int currentIndex = -1;

	/// <summary>
	/// Seconds built up toward the next preview upgrade in Update.
	/// </summary>
	private float currentTime = 0f;
	/// <summary>
	/// Preview level applied to the pilot and the current part; Init starts it at 1.
	/// </summary>
	private int index;

	public GameObject mShopBtn;

	public tk2dSprite WeaponLevesImg;

	void Awake()
    {
        // Presses on the shop button are reported to the scene object named PackageStoreButton.
        mShopBtn.GetComponent<tk2dUIItem>().sendMessageTarget = GameObject.Find("PackageStoreButton");
    }

	public void Init()
	{
		Create();
		currentIndex = -1;
		CreateMainCharacter();

		index = 1;
		currentTime = 0f;

		equipBtn1.text = DataManager.Instance.GetString("ST_WEAPON_PARTS_SHOP_000003");
		equipBtn2.text = DataManager.Instance.GetString("ST_CHARACTERS_SHOP_000012");
	}

	private void CreateMainCharacter()
	{
		// A stored main character index of 0 is read as character 1.
		int mainCharIndex = 0;
		
		if(DataManager.Instance.GetAccountData.mainCharacterIndex.Value == 0)
		{
			mainCharIndex = 1;
		}
		else 
		{	
			mainCharIndex = (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value;
		}
	
		
		UnitControlManager unitControlManager = MainMenuScene.Instance.unitControlManager;

		// The old preview is only hidden and the field cleared; the UnitControlManager supplies
		// the new preview.
		if(mainCharacter != null)
		{
			mainCharacter.gameObject.SetActive(false);
			mainCharacter = null;
		}
		
		unitControlManager.SetPreViewCharacter(mainCharIndex);
		
		mainCharacter = unitControlManager.PreViewCharacter;
		
		if(mainCharacter != null)
		{
			mainCharacter.gameObject.SetActive(true);
			// The preview is reparented under characterSlot and reset to its origin and unit scale
			// so it sits where the slot is.
			mainCharacter.transform.parent = characterSlot;
			mainCharacter.transform.localPosition = Vector3.zero;
			mainCharacter.transform.localScale = Vector3.one;
		}	
		
		// Projectiles are drawn 100 units deeper than the slot on z.
		mainCharacter.MainWeapon.SetProjectileDepth(characterSlot.transform.localPosition.z + 100);
		//무기 여러개라서 투사체 박스랑 충돌처리 되는거 해지.
		mainCharacter.SubWeaponSetAttact(false);
		mainCharacter.ShowFXStarWing(false);
	}

	private void Create()
	{
		// Release empties partsList, so the Count check below never stops the rebuild.
		Release();
		UnitManager um = UnitManager.Instance;
		st_weapon_parts = DataManager.Instance.dataTable.st_weapon_parts;

		if(partsList.Count > 0)
		{
			return;
		}

		for(int i = 0, max = st_weapon_parts.Count ; i < max ; i++)
		{
			// Every row gets an entry, on sale or not, so list positions stay aligned with table
			// positions; rows not on sale skip the setup below.
			WeaponParts partsObj = um.CreatePreWeaponPartsList(st_weapon_parts[i].Index);
			partsList.Add (partsObj);
			if(!st_weapon_parts[i].Sale)
			{
				continue;
			}
			if(partsObj != null)
			{
				if(partsObj.GetWeapon !=  null)
				{
					for(int sn = 0; sn < partsObj.GetWeapon.Length; sn++)
					{
						if(partsObj.GetWeapon[sn] == null) continue;
						// Only the first CASTING weapon is handled: the center UI weapon is
						// swapped using its fourth castingTime entry.
						if(partsObj.GetWeapon[sn].weaponLaunchType != eWeaponLaunchType.CASTING) continue;
						string uiWpIndex = string.Empty;
						uiWpIndex = partsObj.centerUIWeaponIndex;
						partsObj.ChangeMainWeapon(uiWpIndex , partsObj.GetWeapon[sn].castingTime[3]);
						break;
					}
				}
				Vector3 partsPos = partsObj.leftAnimController.transform.localPosition;
				// The part with table Index 2 has its left and right controllers at x ±100; every
				// other part uses ±120.
				if(st_weapon_parts[i].Index == 2)
				{
					partsObj.leftAnimController.transform.localPosition = new Vector3( -100 , partsPos.y, partsPos.z );
					partsObj.rightAnimController.transform.localPosition = new Vector3( 100 , partsPos.y, partsPos.z );
				}
				else
				{
					partsObj.leftAnimController.transform.localPosition = new Vector3( -120 , partsPos.y, partsPos.z );
					partsObj.rightAnimController.transform.localPosition = new Vector3( 120 , partsPos.y, partsPos.z );
				}
				partsObj.transform.parent = transform;
				// Each part is parked at the center slot, scaled by 1.2, hidden, and given a
				// projectile depth 160 units in front on z. Its Pivot child is lowered by 40.
				partsObj.transform.position = partsSlideSlot[1].position;
				partsObj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
				partsObj.gameObject.SetActive(false);
				partsObj.SetProjectileDepth(this.transform.position.z - 160f);
				partsObj.transform.FindChild("Pivot").localPosition = new Vector3(0, -40f, 0f);
			}
		}
	}

	public void SetCurrentTableIndex(int tableIndex)
	{
		// Turns a table Index into a list position. If no row matches, position 0 is used.
		int tableArrayIndex = 0;
		for(int i = 0 ; i < st_weapon_parts.Count ; i++)
		{
			if(st_weapon_parts[i].Index == tableIndex)
			{
				tableArrayIndex = i;
				break;
			}
		}
		SetCurrentIndex(tableArrayIndex);
	}

	/// <summary>
	/// Once a second, the preview level is raised on both the pilot and the current part. With
	/// MaxLevel 5 the levels go 2, 3, 4, 5. Then index becomes 0 and currentTime becomes 1, so the
	/// very next frame goes past 1 again and shows level 1.
	/// </summary>
	void Update()
	{
		UnitControlManager unitControlManager = MainMenuScene.Instance.unitControlManager;
		currentTime += Time.smoothDeltaTime;	
		if(currentTime > 1f)
		{
			currentTime--;
			index ++;
			unitControlManager.PreViewCharacterUpgrade(index);
			partsList[currentIndex].Upgrade( index );
			if(index >= DataManager.Instance.GetConstantValue().MaxLevel)
			{
				index = 0;
				currentTime = 1f;
			}
		}
	}

	public void UpdateUI()
	{
		// Shows the name of the current part and shows equipImg only when that part's table Index
		// is the one equipped.
		weaponName.text = DataManager.Instance.GetString(st_weapon_parts[currentIndex].WeaponName);
	
		if(DataManager.Instance.GetAccountData.mainWeaponParts.Value == st_weapon_parts[currentIndex].Index)
		{
			equipImg.SetActive(true);
		}
		else 
		{
			equipImg.SetActive(false);
		}
	
			
	}

	/// <summary>
	/// Out-of-range positions are ignored. Every part is hidden first, and only the parts this call
	/// activates stay visible.
	/// </summary>
	public void SetCurrentIndex(int index)
	{
		if(DataManager.Instance.dataTable.st_weapon_parts.Count <= index || index < 0)
		{
			return;
		}

		for(int i = 0 ; i < partsList.Count ; i++)
		{
			if(partsList[i] != null)
			{
				partsList[i].gameObject.SetActive(false);
			}
		}

		if(currentIndex == -1)
		{
			currentIndex = index;
			partsList[currentIndex].gameObject.SetActive(true);
			partsList[currentIndex].SetAttack(true);
			partsList[currentIndex].transform.position = partsSlideSlot[1].position;
		}
		else 
		{
			int settingIndex = index;
	
			bool Bfade;
			
			// Picks the browse direction: Bfade true means forward. Moving from the last row to
			// row 0 counts as forward, and row 0 to the last counts as backward, so the carousel
			// wraps. With 6 rows and currentIndex 5, asking for 0 gives forward.
			if( DataManager.Instance.dataTable.st_weapon_parts.Count - 1 == currentIndex && index == 0 )
			{
				Bfade = true;
			}
			else if( currentIndex == 0 && index == DataManager.Instance.dataTable.st_weapon_parts.Count - 1 )
			{
				Bfade = false;
			}
			else if(currentIndex < index)
			{
				Bfade = true;
			}
			else 
			{
				Bfade = false;
			}
			
			// Steps over parts not on sale in the browse direction, wrapping at both ends. If the
			// search comes back to the requested position, no part is on sale and the call returns
			// with nothing changed. On the first placement (currentIndex -1) this skip does not
			// run.
			while(!DataManager.Instance.dataTable.st_weapon_parts[ settingIndex ].Sale)
			{
				if( !Bfade )
				{
					settingIndex--;
					if(settingIndex < 0)
					{
						settingIndex = DataManager.Instance.dataTable.st_weapon_parts.Count - 1;
					}
				}
				if( Bfade )
				{						
					settingIndex++;
					if(settingIndex > DataManager.Instance.dataTable.st_weapon_parts.Count - 1)
					{
						settingIndex = 0;
					}
				}
				if( settingIndex == index )
				{
					return;
				}
			}
				
			index = settingIndex;
			if( !Bfade  )
			{	
				// Slides still running are stopped first so they cannot keep moving a part. Going
				// backward, the outgoing part moves from slot 1 to slot 2 and the new one from
				// slot 0 to slot 1. Going forward, the new one comes from slot 2 and the old one
				// leaves to slot 0.
				StopAllCoroutines();
				StartCoroutine(SlideAni(partsSlideSlot[1], partsSlideSlot[2], partsList[currentIndex], 0.5f, false));
				StartCoroutine(SlideAni(partsSlideSlot[0], partsSlideSlot[1], partsList[index], 0.5f, true));
			}
			else
			{
				StopAllCoroutines();
				StartCoroutine(SlideAni(partsSlideSlot[2], partsSlideSlot[1], partsList[index], 0.5f, true));
				StartCoroutine(SlideAni(partsSlideSlot[1], partsSlideSlot[0], partsList[currentIndex], 0.5f, false));
			}
		}
		
		// Sprite by list position: 0–1 use "b", 2–3 use "a", 4 and up use "s".
		if(index == 0 || index == 1)
		{
			WeaponLevesImg.SetSprite("b");
		}
		else if(index == 2 || index == 3)
		{
			WeaponLevesImg.SetSprite("a");
		}
		else
		{
			WeaponLevesImg.SetSprite("s");
		}
		
		
		
		currentIndex = index;
		
		
		
		UpdateUI();
		
		
	}
	
	/// <summary>
	/// Moves parts from one slot to another over time seconds, with attacks off during the move. At
	/// the end the part snaps onto the target. With shot true it stays visible and attacks again;
	/// with shot false it is hidden.
	/// </summary>
	IEnumerator SlideAni(Transform from, Transform to, WeaponParts parts, float time, bool shot)
	{
		parts.gameObject.SetActive(true);
		parts.SetAttack(false);
		float currentTime = 0f;
		float t = 0f;
		while(currentTime < time)
		{
			parts.transform.position = Vector3.Lerp(from.position, to.position, t);
			yield return 0;
			currentTime += Time.smoothDeltaTime;
			// t is the share of time gone by. For time 0.5, after 0.25 s the part is halfway.
			t = currentTime / time;
		}
		parts.transform.position = to.position;
		parts.SetAttack(shot);
		parts.gameObject.SetActive(shot);
	}

	public void Release()
	{
		for(int i = 0 ; i < partsList.Count ; i++)
		{
			if(partsList[i] == null)
			{
				continue;
			}
			// Destroys at once, so the new objects Create makes in the same frame never overlap
			// the old ones.
			GameObject.DestroyImmediate(partsList[i].gameObject);
		}
		partsList.Clear();
	}

	
	
	public void OnEquip()
	{
		AccountData.AccountDataInfo accData = DataManager.Instance.GetAccountData;
		
		// Positions 4 and up are saved as MyIndex and lower ones as 0. BuyWeaponParts and
		// OnBuyComplete read MyIndex back to pick the currency: 3 or less means jewels, 4 or more
		// means RatText.
		if(currentIndex >= 4)
		{
			accData.SaveMyIndex(currentIndex);
		}
		else
		{
			accData.SaveMyIndex(0);
		}
		
		Debug.Log(DataManager.Instance.GetAccountData.FindWeaponPartsList(st_weapon_parts[currentIndex].Index));
		// An owned part is equipped at once. Otherwise the purchase flow starts, which may finish
		// later through the popup callback.
		if(DataManager.Instance.GetAccountData.FindWeaponPartsList(st_weapon_parts[currentIndex].Index))
		{
			DataManager.Instance.GetAccountData.SaveSlotMainWeaponParts(st_weapon_parts[currentIndex].Index);
			MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
		}
		else
		{
			BuyWeaponParts();
		}
		// This save runs before any purchase popup is answered; OnBuyComplete saves again itself.
		DataManager.Instance.SaveToPlayerPrefabs();
		UpdateUI();
		MainMenuScene.Instance.lowerViewManager.partsSelect.OnRightSetting();
	}

	public void BuyWeaponParts()
	{
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		int cashForBuy = DataManager.Instance.GetPartsShopCashForBuy( st_weapon_parts[currentIndex].Index );

		Debug.Log ("这里。。");
		// A price of 0 finishes the purchase with no popup. Otherwise the Purchase popup calls
		// OnBuyComplete when accepted, and its message key is chosen by MyIndex.
		if(cashForBuy != 0)
		{
			int rayIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;
			string msg = null;
			if(rayIndex >= 4)
			{
				msg = "ST_PURCHASE_0000003.1";
			}
			else
			{
				msg = "ST_PURCHASE_0000003";
			}
			PopupManager.Instance.OpenPopup("Purchase", 0, OnBuyComplete , null , msg , cashForBuy);
		}
		else
		{
			OnBuyComplete();
		}
	}

	public void OnBuyComplete()
	{
		DataManager dataManager = DataManager.Instance;
		// The price is fetched again here because this method can also run as a popup callback.
		int cashForBuy = dataManager.GetPartsShopCashForBuy( st_weapon_parts[currentIndex].Index );

		int rayIndex;
		
		int jewel = (int)dataManager.GetAccountData.jewel.Value;
		int rayText = (int)dataManager.GetAccountData.RatText.Value;
		
		rayIndex = (int)DataManager.Instance.GetAccountData.MyIndex.Value;
		
		Debug.Log ("index2..." + rayIndex);
		
		if(rayIndex <= 3)
		{
			// Too few jewels opens the PropertyShop popup, calls StarGiftBab(41) and saves, then
			// returns without buying. Too little RatText opens PropertyShopPopup_Ray instead.
			if(jewel < cashForBuy)
			{
					//SDK  点击弹保底礼包
				PopupManager.Instance.OpenPopup("PropertyShop" , 0 );
				Debug.Log("缺乏钻石;41");
				dataManager.StarGiftBab(41);
				DataManager.Instance.SaveToPlayerPrefabs();
				return;
			}
			dataManager.GetAccountData.SaveJewel( -cashForBuy );
		}
		else
		{
			if(rayText < cashForBuy)
			{
				PopupManager.Instance.OpenPopup("PropertyShopPopup_Ray" , 0 );
				return;
			}
			dataManager.GetAccountData.SaveRatText( -cashForBuy );
		}
		
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
		
		// After payment the part is added to the owned list and equipped. Both currency labels and
		// the lower parts list are refreshed, and the account is saved.
		dataManager.GetAccountData.AddWeaponPartsList( st_weapon_parts[currentIndex].Index );
		dataManager.GetAccountData.SaveSlotMainWeaponParts(st_weapon_parts[currentIndex].Index);
		MainMenuScene.Instance.upperViewManager.property.SetJewelCoinText();
		MainMenuScene.Instance.upperViewManager.myPropertyStore.SetRatText();
		dataManager.SaveToPlayerPrefabs();
		UpdateUI();
		
		MainMenuScene.Instance.lowerViewManager.partsSelect.OnRightSetting();
		
		// The name key is the prefix plus the table Index, so Index 3 gives
		// "ST_WEAPON_PARTS_NAME_000003".
		string weaponpartstName = "ST_WEAPON_PARTS_NAME_00000"+st_weapon_parts[currentIndex].Index;
		
		PopupManager.Instance.OpenPurchaseConfirmPopup( 
			DataManager.Instance.GetGlobalGameData.GetWeaponPartsIconName( st_weapon_parts[currentIndex].Index ),
			DataManager.Instance.GetString(weaponpartstName),
			null,
			null
		);	
	}
}
