#define RELEASE
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using AccountData;
using GlobalData;
using System;
using System.Xml.Serialization;

public class DataManager : MonoBehaviour {
	public enum MarketCode
	{
		ETC = 1,
		DX  = 10004762,
		YD  = 10005034,
		LT  = 10005036,
	}


	private const string KEY_ACCOUNTDATA = "AccountData";
	private const string KEY_TABLEDATA = "TableData";

	public Font font;

	private static DataManager instance = null;

	public GiftConfig giftConfig;
	public DataTable dataTable = null;
	public StringTable stringTable = null;

	AccountData.AccountDataInfo accountData = new AccountData.AccountDataInfo();
	GlobalGameData globalGameData = new GlobalGameData();
	InGameData inGameData = new InGameData();
	StepData stepData = new StepData();

	public LanguageType languageType = LanguageType.KOREAN;
	
	public static DataManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	public AccountDataInfo GetAccountData
	{
		get
		{
			return accountData;
		}
		set
		{
			accountData = value;
		}
	}

	public GlobalData.GlobalGameData GetGlobalGameData
	{
		get
		{
			return this.globalGameData;
		}
		set
		{
			this.globalGameData = value;
		}
	}

	public InGameData GetInGameData
	{
		get
		{
			return this.inGameData;
		}
		set
		{
			this.inGameData = value;
		}
	}

	public StepData GetStepData
	{
		get
		{
			return this.stepData;
		}
		set
		{
			this.stepData = value;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Destroy()
	{
		SaveToPlayerPrefabs();
		instance = null;
	}

	public void TempAccountDataInit()
	{
		if(accountData == null)
		{
			accountData = new AccountDataInfo();
		}
		accountData.Init();

		SaveToPlayerPrefabs();
	}

	public void SaveToPlayerPrefabs()
	{
		string str = JsonMapper.ToJson(accountData);
		PlayerPrefs.SetString(KEY_ACCOUNTDATA, str);
		PlayerPrefs.Save();
	}

	public void SaveToPlayerPrefabsResult(bool clear)
	{
		if(accountData.CheckData() == false)
		{
			LogManager.Instance.Log(LogManager.eLogType.WARNING, "SaveToPlayerPrefabs() Fail => Wrong Data ~~!! ", "Log.txt", true);
			return;
		}
		InGameData inGameData = DataManager.Instance.GetInGameData;
		accountData.SaveExp(inGameData.gainExp);

		if (accountData.IsJewelDouble ())
			inGameData.gainJewel = inGameData.gainJewel * 2;

		accountData.SaveJewel(inGameData.gainJewel);
		accountData.SaveStageScore(inGameData.stageSelectIndex, inGameData.gainScore, inGameData.rankStarCount);
		if(clear)
		{
			accountData.SaveClearStageIndex(Instance.GetInGameData.stageSelectIndex);
		}

		string str = JsonMapper.ToJson(accountData);
		PlayerPrefs.SetString(KEY_ACCOUNTDATA, str);
		PlayerPrefs.Save();
	}

	public void LoadToPlayerPrefabs()
	{
		string str = PlayerPrefs.GetString(KEY_ACCOUNTDATA);
		accountData = JsonMapper.ToObject<AccountDataInfo>(str);
		if(accountData == null )
		{
			accountData = new AccountDataInfo();
			accountData.Init();
		}
	}

	public int GetLevel(int exp)
	{
		if(dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_userlevel == null)
		{
			return 0;
		}

		for(int i =0; i < dataTable.st_userlevel.Count; i++)
		{
			if (dataTable.st_userlevel[i].ExpForLvUp >= exp)
			{
				return dataTable.st_userlevel[i].UserLv;
			}
		}

		return 0;
	}

	public int GetMaxLevel()
	{
		if(dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_userlevel == null)
		{
			return 0;
		}
		return dataTable.st_userlevel[dataTable.st_userlevel.Count - 1].UserLv;
	}

	public int GetMaxExp(int level)
	{
		if(dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_userlevel == null)
		{
			return 0;
		}
		for(int i =0; i < dataTable.st_userlevel.Count; i++)
		{
			if(dataTable.st_userlevel[i].UserLv != level)
			{
				continue;
			}
			return dataTable.st_userlevel[i].ExpForLvUp;
		}
		return 0;
	}
	
	public string GetString(eStringTable key, int fontSize = 0) { return GetString(key.ToString(), fontSize); }

	public string GetString(string key, int fontSize = 0)
	{
		if(stringTable == null)
		{
			return string.Empty;
		}
		if(stringTable.stringtablelist == null)
		{
			return string.Empty;
		}
		for(int i = 0; i < stringTable.stringtablelist.Count; i++)
		{
			if(stringTable.stringtablelist[i].Key != key)
			{
				continue;
			}
			if(languageType == LanguageType.KOREAN)
			{
				return stringTable.stringtablelist[i].Korean;
			}
			else if(languageType == LanguageType.CHINESE)
			{
				return stringTable.stringtablelist[i].Chinese;
			}
		}
		return string.Empty;
	}

	public int GetShopMoneyBuyCount(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money.Count; i++)
		{
			if (dataTable.st_shop_money[i].ShopIndex != index)
				continue;
			return dataTable.st_shop_money[i].BuyCount;
		}
		return 0;		
	}

	public int GetShopMoneyPrice(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money.Count; i++)
		{
			if (dataTable.st_shop_money[i].ShopIndex != index)
				continue;
			return dataTable.st_shop_money[i].Price;
		}
		return 0;			
	}

	public string GetShopMoneyName(int index)
	{
		if (dataTable == null)
		{
			return string.Empty;
		}
		if (dataTable.st_shop_money == null)
		{
			return string.Empty;
		}
		for (int i = 0; i < dataTable.st_shop_money.Count; i++)
		{
			if (dataTable.st_shop_money[i].ShopIndex != index)
				continue;
			return dataTable.st_shop_money[i].JewelName;
		}
		return string.Empty;		
	}

	public int GetShopPayCode(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money.Count; i++)
		{
			if (dataTable.st_shop_money[i].ShopIndex != index)
				continue;
			return dataTable.st_shop_money[i].PayCode;
		}
		return 0;			
	}


	//加的  为了收银台购买接口所加
	public int GetShopPayCode_Ray(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money_ray == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money_ray.Count; i++)
		{
			if (dataTable.st_shop_money_ray[i].ShopIndex_Ray != index)
				continue;
			return dataTable.st_shop_money_ray[i].PayCode;
		}
		return 0;			
	}

	//加的  为了收银台购买接口所加
	public int GetShopMoneyBuyCount_Ray(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money_ray == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money_ray.Count; i++)
		{
			if (dataTable.st_shop_money_ray[i].ShopIndex_Ray != index)
				continue;
			return dataTable.st_shop_money_ray[i].BuyCount_Ray;
		}
		return 0;		
	}

	//加的  为了收银台购买接口所加
	public int GetShopMoneyPrice_Ray(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if (dataTable.st_shop_money_ray == null)
		{
			return 0;
		}
		for (int i = 0; i < dataTable.st_shop_money_ray.Count; i++)
		{
			if (dataTable.st_shop_money_ray[i].ShopIndex_Ray != index)
				continue;
			return dataTable.st_shop_money_ray[i].Price_Ray;
		}
		return 0;			
	}

	//加的  为了收银台购买接口所加
	public string GetShopMoneyName_Ray(int index)
	{
		if (dataTable == null)
		{
			return string.Empty;
		}
		if (dataTable.st_shop_money_ray == null)
		{
			return string.Empty;
		}
		for (int i = 0; i < dataTable.st_shop_money_ray.Count; i++)
		{
			if (dataTable.st_shop_money_ray[i].ShopIndex_Ray != index)
				continue;
			return dataTable.st_shop_money_ray[i].JewelName_Ray;
		}
		return string.Empty;		
	}




	public int GetShopItemPrice(int index, eMoneyType moneyType, int level = 1)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_shop_item == null)
		{
			return 0;
		}
		for(int i=0; i < dataTable.st_shop_item.Count; i++)
		{
			if(dataTable.st_shop_item[i].Index != index)
			{
				continue;
			}
			if(dataTable.st_shop_item[i].MoneyType != (int)moneyType)
			{
				continue;
			}
			return dataTable.st_shop_item[i].MoneyForBuy[level-1];
		}
		return 0;		
	}

	public int GetShopItemSale(int index, eMoneyType moneyType, int level)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_shop_item == null)
		{
			return 0;
		}
		for(int i=0; i < dataTable.st_shop_item.Count; i++)
		{
			if(dataTable.st_shop_item[i].Index != index)
			{
				continue;
			}
			if(dataTable.st_shop_item[i].MoneyType != (int)moneyType)
			{
				continue;
			}
			return dataTable.st_shop_item[i].Sale[level-1];
		}
		return 0;		
	}

	public int GetShopCharacterUserLevel(int index)
	{
		if (dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_shop_character == null)
		{
			return 0;
		}
		for(int i=0; i < dataTable.st_shop_character.Count; i++)
		{
			if(dataTable.st_shop_character[i].ChaIndex != index)
			{
				continue;
			}
			return dataTable.st_shop_character[i].UserLv;
		}
		return 0;
	}

	public int GetShopCharacterCashForBuy(int index)
	{
		if(dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_shop_character == null)
		{
			return 0;
		}
		for(int i=0; i < dataTable.st_shop_character.Count; i++)
		{
			if(dataTable.st_shop_character[i].ChaIndex != index)
			{
				continue;
			}
			return dataTable.st_shop_character[i].CashForBuy;
		}
		return 0;
	}


	public int GetPartsShopCashForBuy(int index)
	{
		if(dataTable == null)
		{
			return 0;
		}
		if(dataTable.st_shop_parts == null)
		{
			return 0;
		}
		for(int i=0; i < dataTable.st_shop_parts.Count; i++)
		{
			if(dataTable.st_shop_parts[i].PartsIdx != index)
			{
				continue;
			}
			return dataTable.st_shop_parts[i].CashForBuy;
		}
		return 0;
	}

	
	public DataTable.ST_CHARACTER GetCharacterUnitData(int index)
	{
		return dataTable.st_character.Find(item => item.Index == index);
	}

	public DataTable.ST_CONSTANT_VALUE GetConstantValue()
	{
		return dataTable.st_constant_value[0];
	}
	
	public DataTable.ST_BOSS GetBossTable(int index)
	{
		return dataTable.st_boss.Find(item => item.Index == index);
	}

	public DataTable.ST_ENEMY GetEnemyTable(int index)
	{
		return dataTable.st_enemy.Find(item => item.Index == index);
	}

	public DataTable.ST_BIG_ENEMY GetBigEnemyTable(int index)
	{
		return dataTable.st_big_enemy.Find(item => item.Index == index);
	}

	public DataTable.ST_WEAPON_PARTS GetWeaponPartsTable(int index)
	{
		return dataTable.st_weapon_parts.Find(item => item.Index == index);
	}
	
	public DataTable.ST_SKILL GetSkillTable(int index)
	{
		return dataTable.st_skill.Find(item => item.Index == index);
	}

	public DataTable.ST_ITEM GetItemTable(int index)
	{
		return dataTable.st_item.Find(item => item.Index == index);
	}

	public DataTable.ST_DROPITEM GetDropItemTable(int index)
	{
		return dataTable.st_dropitem.Find(item => item.Index == index);
	}

	public DataTable.ST_STAGE_INFO GetStageTable(int index)
	{
		return dataTable.st_stage_info.Find(item => item.Index == index);
	}

	public DataTable.ST_BOSSRAID_INFO GetBossRaidInfoTable(int index)
	{
		return dataTable.st_bossraid_info.Find(item => item.Index == index);
	}

	public static string GetDeviceInfo()
	{
		return AndroidUtil.CallStatic<string>("getDeviceInfo");
	}

	public MarketCode GetMarketCode()
	{
		string opid = GetOPID ();

		if (opid == "LT")
			return MarketCode.LT;
		else if (opid == "DX")
			return MarketCode.DX;
		else /*YD*/
			return MarketCode.YD;
	}

	public static string GetOPID()
	{
		string temp = AndroidUtil.CallStatic<string>("getOPID");
		return temp;
	}

	public static string GetChannelName()
	{
		return AndroidUtil.CallStatic<string>("getChannelName");
	}

	public static int FindPrice(int paycode, MarketCode marketCode = MarketCode.YD)
	{
		DataTable.ST_PAYCODE payCode = Instance.dataTable.st_payCode.Find ( obj => obj.PayCode == paycode );

		int price = payCode.YDPrice;

		switch (marketCode) 
		{
		case MarketCode.DX:
			price = payCode.DXPrice;
			break;
		case MarketCode.YD:
			price = payCode.YDPrice;
			break;
		case MarketCode.LT:
			price = payCode.LTPrice;
			break;
		default:
			break;
		}

		return price;
	}

	public void StarGiftBab(int Number, bool m_CloseBox = false, Action BuyFunc = null, Action closeFunc = null)
	{
		DataManager thisDataMane = DataManager.Instance;
		DataTable thisDatatable = DataManager.Instance.dataTable;

		int userlv = (int)thisDataMane.GetAccountData.tutorialComplete.Value;

		int ch = 100,wp = 100;

		AccountData.AccountDataInfo.ChracterData chData;

		bool haveData = false;

		DataManager.Instance.GetAccountData.mgiftNodeConfig.Clear ();

		Dictionary<GiftConfig.GiftNode,List<int>> giftNodeConfig = GiftConfig.Instance.giftNodeConfig;

		List<int> nodeData = giftNodeConfig [(GiftConfig.GiftNode)Number];

		for (int i = 0; i < nodeData.Count; i++) 
		{
			if (nodeData [i] < 0 || nodeData [i] > GiftConfig.Instance.m_configEnd) {
				Debug.Log("结束。。。");
				if (closeFunc != null)
				{
					Debugger.Log("closeFunc");
					closeFunc();
				}

				return;
			}

			ch = thisDatatable.st_giftBag [nodeData [i]].Character;

			chData = thisDataMane.GetAccountData.FindCharacter (ch);

			wp = thisDatatable.st_giftBag [nodeData [i]].WeaponParts;

			haveData = thisDataMane.GetAccountData.FindWeaponPartsList (wp);

			if (chData != null) 
			{
				Debug.Log ("经购买过该飞机");
			} else if (haveData) {
				Debug.Log ("已经购买该僚机");
			} else {
				DataManager.Instance.GetAccountData.mgiftNodeConfig.Add (nodeData [i]);
			}

		}

		if (DataManager.Instance.GetAccountData.mgiftNodeConfig.Count != 0) 
		{
			Debug.Log("弹礼包");

			int myId = 0;
			
			myId = DataManager.Instance.GetAccountData.mgiftNodeConfig[0];
			
			GiftBag(myId,BuyFunc ,closeFunc);
			
			DataManager.Instance.GetAccountData.CloseBox = m_CloseBox;
			
			DataManager.Instance.SaveToPlayerPrefabs ();

		} else {
			if (closeFunc != null)
			{
				Debugger.Log("closeFunc");
				closeFunc();
			}
		}
	}

	public void GiftBag(int GiftBagID, Action BuyFunc = null,Action closeFun = null)
	{
		if (DataManager.Instance.GetAccountData.mgiftNodeConfig.Count != 0)
		{
			DataManager.Instance.GetAccountData.mgiftNodeConfig.Remove(GiftBagID);
		}

		AccountData.AccountDataInfo thisDataMane = DataManager.Instance.GetAccountData;
		DataTable thisDatatable = DataManager.Instance.dataTable;
		int ch = 100,wp = 100;
		thisDataMane.SaveGiftBagID (GiftBagID);

		int BagNumberID = (int)DataManager.Instance.GetAccountData.GiftBagID.Value;
		
		if (BagNumberID >= 0 && BagNumberID<= 7)
		{
			ch = thisDatatable.st_giftBag[BagNumberID].Character;
			GiftBag_Plane = true;
		}
		
		if (BagNumberID >= 8 && BagNumberID<= 11)
		{
			wp = thisDatatable.st_giftBag[BagNumberID].WeaponParts;
			GiftBag_WeaponParts = true;
		}
		if (BagNumberID >= 12 && BagNumberID<= GiftConfig.Instance.m_configEnd)
		{

			GiftBag_Material = true;
		}
		
		ShowOrHideGiftBag_Char(ch,GiftBagID,wp,BuyFunc,closeFun);
	}


	private bool GiftBag_Plane = false;
	private bool GiftBag_WeaponParts = false;
	private bool GiftBag_Material = false;

	private void ShowOrHideGiftBag_Char(int ChartID, int GiftBagID, int WeaponPartsID, Action BuyFunc = null,Action closeFunc = null)
	{
		AccountData.AccountDataInfo.ChracterData haveCharData = DataManager.Instance.GetAccountData.FindCharacter(ChartID);
		bool haveData = false;
		
		haveData = DataManager.Instance.GetAccountData.FindWeaponPartsList(WeaponPartsID);
		
		
		if (GiftBag_Plane)
		{
			if (haveCharData != null)
			{
				GiftBag_Plane = false;
				if (closeFunc != null)
				{
					Debug.Log("结束。。");
					closeFunc();
				}

				return;
			}

			GameObject giftBagObj = PopupManager.Instance.OpenPopup("GiftBag", 0);

			myGiftBag item = giftBagObj.GetComponent<myGiftBag>();

			myGiftBag.Instance.ShowGiftBag(GiftBagID, BuyFunc, closeFunc);

			GiftBag_Plane = false;
		}
		
		if (GiftBag_WeaponParts)
		{
			if (haveData)
			{
				GiftBag_WeaponParts = false;
				if (closeFunc != null)
				{
					Debug.Log("结束。。");
					closeFunc();
				}
				return;
			}
			
			GameObject giftBagObj = PopupManager.Instance.OpenPopup("GiftBag", 0);

			myGiftBag item = giftBagObj.GetComponent<myGiftBag>();

			myGiftBag.Instance.ShowGiftBag(GiftBagID, BuyFunc, closeFunc);

			GiftBag_WeaponParts = false;
		}
		
		if (GiftBag_Material)
		{
			GameObject giftBagObj = PopupManager.Instance.OpenPopup("GiftBag", 0);

			myGiftBag item = giftBagObj.GetComponent<myGiftBag>();

			myGiftBag.Instance.ShowGiftBag(GiftBagID, BuyFunc, closeFunc);

			GiftBag_Material = false;
		}
	}
}

#if RELEASE
public class DefaultPopup : BasePopup
{
	[Serializable]
	public class PopupText
	{
		public tk2dTextMesh[] textArray;
	}
	
	public GameObject[] btnObj;
	public List<PopupText> textList = new List<PopupText>();
	
	public void Init(int btnType, System.Action onOk, System.Action onClose, params object[] arg)
	{
		base.Init(onOk, onClose, arg);
		for(int i = 0; i < btnObj.Length; i++)
		{
			btnObj[i].SetActive(false);
		}
		btnObj[btnType].SetActive(true);
		textList[btnType].textArray[0].text = DataManager.Instance.GetString(arg[0].ToString());
		textList[btnType].textArray[1].text = DataManager.Instance.GetString(arg[1].ToString());
		textList[btnType].textArray[2].text = DataManager.Instance.GetString("ST_PURCHASE_JEWEL_000003");
		
		if (textList [btnType].textArray.Length == 4) 
		{
			textList[btnType].textArray[3].text = DataManager.Instance.GetString("ST_PURCHASE_JEWEL_000004");
		}
	}
	
	public override void OnOk()
	{
		base.OnOk();
	}

	public void myOnOk()
	{
		base.OnOk();
	}
	
	public override void OnCancel()
	{
		base.OnCancel();
		
		
	}

	private void OnBuyProcess()
	{
		PopupManager.Instance.OpenPopup ("PropertyShop", 0);
		Debug.Log ("这里111");
		OnCancel ();
	}

	public void Popup()
	{
		
	}
}
#endif

#if RELEASE
public class GameExitConfirmPopup : BasePopup
{
	public tk2dTextMesh title;
	public tk2dTextMesh desc;
	public tk2dTextMesh btnText;
	
	public override void Init(System.Action onOk, System.Action onClose, params object[] arg)
	{
		base.Init(onOk, onClose, arg);
		title.text = DataManager.Instance.GetString(arg[0].ToString());
		desc.text = DataManager.Instance.GetString(arg[1].ToString());
		btnText.text = DataManager.Instance.GetString("ST_PURCHASE_JEWEL_000003");
	}
	
	public override void OnOk()
	{
		base.OnOk();
		GameObject pause = PopupManager.Instance.FindSavePrefab("Pause");

		if(pause == null)
		{
			return;
		}

		pause.GetComponent<PausePopup>().OnCancel();
	}
	
	public override void OnCancel()
	{
		base.OnCancel();
	}
}
#endif

public class GameSound : MonoBehaviour
{
	public enum eFileType
	{
		OGG,
		MP3,
		WAV
	}
	
	public List<AudioClip> audioClipList = new List<AudioClip>();

	private Dictionary<string, AudioClip> audioDic = new Dictionary<string, AudioClip>();	

	public void Init()
	{
		SoundManager.Instance.Init();

		if (audioClipList == null)
			audioClipList = new List<AudioClip> ();

		for (int i = 0; i < audioClipList.Count; ++i)
			audioDic [audioClipList [i].name] = audioClipList [i];

		StopAll();
	}

	private string GetFullPathByFileType(string fullPath, eFileType fileType)
	{
		switch (fileType)
		{
		case eFileType.OGG:
			fullPath += ".ogg";
			break;
		case eFileType.MP3:
			fullPath += ".mp3";
			break;
		case eFileType.WAV:
			fullPath += ".wav";
			break;
		default:
			fullPath += ".ogg";
			break;
		}
		return fullPath;
	}

	private AudioClip GetAudioClip(string name)
	{
		if (audioDic.ContainsKey(name))
			return audioDic[name];
		
		return null;
	}

	private AudioClip GetAudioClip(int index)
	{
		if (audioClipList == null)
		{
			return null;
		}
		if(index >= audioClipList.Count)
		{
			return null;
		}
		return audioClipList[index];
	}

	public void PlayOneShotAudio(string name, eSoundType soundType = eSoundType.SFX)
	{
		if (audioClipList == null)
		{
			return;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return;
		}
		SoundManager.Instance.PlayOneShotAudio(audioClip, soundType, SoundState(soundType));
	}

	public int PlayAudio(string name, bool bLoop = false, eSoundType soundType = eSoundType.SFX)
	{
		if (audioClipList == null)
		{
			return -1;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return -1;
		}
		return SoundManager.Instance.PlayAudio(audioClip, bLoop, soundType, SoundState(soundType));
	}

	public int PlayMultyAudio(string name, float time, eSoundType soundType = eSoundType.SFX)
	{

		if (audioClipList == null)
		{
			return -1;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return -1;
		}
		return SoundManager.Instance.PlayMultyAudio(audioClip, time, soundType, SoundState(soundType));
	}

	public void SetAudioVolume(string name, float fVolum, eSoundType soundType = eSoundType.SFX)
	{
		if (audioClipList == null)
		{
			return;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return;
		}
		if (SoundState(soundType) == 0) 
		{
			fVolum = 0f;
		}
		SoundManager.Instance.SetAudioVolume(audioClip, fVolum);
	}

	public void Stop(int _audioIndex)
	{
		if (audioClipList == null)
		{
			return;
		}
		SoundManager.Instance.Stop(_audioIndex);
	}
	
	public void Stop(string name)
	{
		if (audioClipList == null)
		{
			return;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return;
		}
		SoundManager.Instance.Stop(audioClip);
	}

	public void PauseAll()
	{
		SoundManager.Instance.PauseAll();
	}

	public void ResumeAll()
	{
		SoundManager.Instance.ResumeAll();
	}

	public void PauseAllByType(eSoundType soundType = eSoundType.SFX)
	{
		SoundManager.Instance.PauseAllByType(soundType);
	}

	public void ResumeAllByType(eSoundType soundType = eSoundType.SFX, bool playSound = false)
	{
		SoundManager.Instance.ResumeAllByType(soundType, playSound);
	}

	public void OnSoundByType(eSoundType soundType = eSoundType.SFX)
	{
		SoundManager.Instance.OnSoundByType(soundType);
	}

	public void OffSoundByType(eSoundType soundType = eSoundType.SFX)
	{

		Debug.Log ("soundType..." + soundType);
		SoundManager.Instance.OffSoundByType(soundType);
	}

	public void StopAll()
	{
		SoundManager.Instance.StopAll();
	}

	public void StopAll(eSoundType soundType)
	{
		SoundManager.Instance.StopAll(soundType);
	}

	public void FadeIn(string name, float time, eSoundPlayType playType=eSoundPlayType.PLAYAUDIO, eSoundType soundType = eSoundType.SFX, bool loop=false)
	{
		if (audioClipList == null)
		{
			return;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return;
		}
		switch (playType)
		{
		case eSoundPlayType.ONESHOT:
			SoundManager.Instance.FadeOneShot(audioClip, eFadeType.IN, time, soundType);
			break;
		case eSoundPlayType.PLAYAUDIO:
			SoundManager.Instance.FadePlayAudio(audioClip, eFadeType.IN, time, soundType, loop);
			break;
		}
	}
	
	public void FadeOut(string name, float time, eSoundPlayType playType=eSoundPlayType.PLAYAUDIO, eSoundType soundType = eSoundType.SFX)
	{
		if (audioClipList == null)
		{
			return;
		}
		AudioClip audioClip = GetAudioClip(name);
		if(audioClip == null)
		{
			return;
		}
		switch (playType)
		{
		case eSoundPlayType.ONESHOT:
			SoundManager.Instance.FadeOneShot(audioClip, eFadeType.OUT, time, soundType);
			break;
		case eSoundPlayType.PLAYAUDIO:
			SoundManager.Instance.FadePlayAudio(audioClip, eFadeType.OUT, time, soundType, false);
			break;
		}
	}

	public void Release()
	{
		if (audioClipList != null)
		{
			for (int i = 0; i < audioClipList.Count; i++)
			{
				if (audioClipList [i] == null)
				{
					continue;
				}
				audioClipList [i] = null;
			}
			audioClipList.Clear ();
		}
		audioClipList = null;
	}

	float SoundState(eSoundType type)
	{
		if (type == eSoundType.SFX) 
		{
			Debug.Log ("是否开声音111。。。" + DataManager.Instance.GetGlobalGameData.FXSound_On);
			if (DataManager.Instance.GetAccountData.mFXSound_On == false) 
			{
				Debug.Log ("返回0");
				return 0f;
			}
		} else 
		{
			Debug.Log ("是否开声音222。。。" + DataManager.Instance.GetGlobalGameData.BGMSound_On);
			if (DataManager.Instance.GetAccountData.mBGMSound_On == false) 
			{
				Debug.Log ("返回0");
				return 0f;
			}
		}
		
		return 1f;
	}
}

namespace GlobalData
{
	public class ReceiveContentsData
	{
		public string iconImgName;
		public string desc;
	}
}
