// The scene table: the root objects each scene of the game holds, as the engine's scene files would have them
// (the scene files are not in the repository). The engine stand-in builds a scene from here when the game loads it,
// then wires the still-empty fields as a scene would and runs Awake. The launcher and the tests both use this table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("InitScene", BuildInit);
		EngineHost.RegisterScene("TitleScene", BuildTitle);
		EngineHost.RegisterScene("AttendanceScene", BuildAttendance);
		EngineHost.RegisterScene("MainMenu", BuildMainMenu);
		EngineHost.RegisterScene("PlayAnimation", BuildPlayAnimation);
		EngineHost.RegisterScene("GameScene", BuildGame);
		EngineHost.RegisterScene("TutorialGameScene", BuildTutorialGame);
	}

	static void BuildInit()
	{
		Dontdestroy();
		new GameObject("InitScene").AddComponent<InitScene>();
	}

	static void BuildTitle()
	{
		Dontdestroy();
		Sound();
		TitleScene title = new GameObject("TitleScene").AddComponent<TitleScene>();
		title.ShowCharacter = Children(title.gameObject, "ShowCharacter", 6);
		new GameObject("SupportMenu").AddComponent<SupportMenu>();
		ShopPopups();
	}

	static void BuildAttendance()
	{
		Sound();
		AttendanceItem item = ((GameObject)Resources.Load("Prefabs/MainMenu/AttendanceItem")).GetComponent<AttendanceItem>();
		item.ItemBg = Parts("Prefabs/MainMenu/AttendanceItem/ItemBg", 3);
		item.PriceNum = Parts("Prefabs/MainMenu/AttendanceItem/PriceNum", 6);
		Attendance attendance = new GameObject("Attendance").AddComponent<Attendance>();
		attendance.OnReceive_Button = Child(attendance.gameObject, "OnReceive_Button");
		attendance.OnReceive_Button.SetActive(false);
		attendance.dayItemPos = new Vector3[7];
		attendance.TianShu_Num = Children(attendance.gameObject, "TianShu_Num", 2);
		attendance.beiguangPos = new Vector3[5];
		attendance.Box = new tk2dSprite[5];
		for (int i = 0; i < attendance.Box.Length; i++)
			attendance.Box[i] = Child(attendance.gameObject, "Box" + i).AddComponent<tk2dSprite>();
	}

	static void BuildMainMenu()
	{
		Sound();
		LobbyAiGroups();
		Lobby(new GameObject("MainMenuScene").AddComponent<MainMenuScene>());
	}

	static void BuildPlayAnimation()
	{
		GameObject root = new GameObject("PlayAnimation");
		root.AddComponent<PlayAnimation>();
		root.AddComponent<myPlayAnimation>();
	}

	static void BuildGame()
	{
		Sound();
		GameObject root = new GameObject("GameSceneManager");
		root.AddComponent<GameSceneManager>();
		Effects(root);
		Hidden<ResultUI>(root, "ResultUI");
		CardPanel(root.transform.Find("ResultUI").GetComponent<ResultUI>());
		Hidden<RespawnUI>(root, "RespawnUI");
		Hidden<RewardPopupUI>(root, "RewardPopupUI");
		GameStage(root);
	}

	// The card-flip panel prefab that the results copy when the month card is on: six card places, and the card
	// it copies for each (its digits, number and icon).
	static void CardPanel(ResultUI result)
	{
		CardManager panel = ((GameObject)Resources.Load("Prefabs/Card/CardManager")).GetComponent<CardManager>();
		panel.cardPos = new Vector3[6];
		CardControl card = ((GameObject)Resources.Load("Prefabs/Card/Card")).GetComponent<CardControl>();
		card.Num = Parts("Prefabs/Card/Card/Digit", 5);
		panel.CardPrefab = card.gameObject;
		result.CM = panel.gameObject;
	}

	static void BuildTutorialGame()
	{
		Sound();
		GameObject root = new GameObject("TutorialGameSceneManager");
		root.AddComponent<TutorialGameSceneManager>();
		Effects(root);
		GameStage(root);
	}

	// The effect player with the two effects the game scenes prepare at start (their particles are art, not here).
	static void Effects(GameObject root)
	{
		HFEffectManager effects = Child(root, "HFEffectManager").AddComponent<HFEffectManager>();
		effects.hfEffectSystems = new List<HFEffectSystem>();
		foreach (string name in new string[] { "Hit", "Explosion" })
		{
			HFEffectSystem effect = new HFEffectSystem();
			effect.effectName = name;
			effect.hfParticleSystems = new List<HFParticleSystem>();
			effect.hfSpriteSystems = new List<HFSpriteSystem>();
			effects.hfEffectSystems.Add(effect);
		}
	}

	// A panel the scene holds switched off until its controller shows it.
	static void Hidden<T>(GameObject parent, string name) where T : Component
	{
		GameObject panel = Child(parent, name);
		panel.AddComponent<T>();
		panel.SetActive(false);
	}

	// The root that InitScene keeps across loads: DataManager with its table assets, the loading screen and the popups.
	static void Dontdestroy()
	{
		GameObject root = new GameObject("Dontdestroy");
		DataManager dataManager = root.AddComponent<DataManager>();
		dataManager.dataTable = Resources.Load<DataTable>("DataTable");
		dataManager.stringTable = Resources.Load<StringTable>("StringTable");
		LoadingView(Child(root, "CameraManager").AddComponent<CameraManager>());
		GameObject popups = Child(root, "PopupManager");
		// The block box, shown while a popup is open, stops touches on the screen behind it: a screen-sized box in the
		// lobby UI camera's units, in front of the lobby's slide.
		GameObject blockBox = Child(popups, "BlockBox");
		blockBox.transform.position = new Vector3(240f, 427f, -1f);
		blockBox.AddComponent<BoxCollider>().size = new Vector3(480f, 854f, 1f);
		blockBox.SetActive(false);
		popups.AddComponent<PopupManager>().prefabList = PopupPrefabs();
		SupportView();
		EveryDayAttendView();
		GiftBagView();
		BossRaidView();
		PackageStoreView();
	}

	// The package store's two pages carry the Ray shop and the jewel shop (ShopPopups gives them their rows).
	static void PackageStoreView()
	{
		myPackageStorePopup store = View<myPackageStorePopup>("myPackageStore");
		store.PropertyShopPopup_Ray = View<PropertyShopPopup_Ray>("myPackageStore/PropertyShopPopup_Ray").gameObject;
		store.PropertyShopPopup = View<PropertyStorePopup>("myPackageStore/PropertyShopPopup").gameObject;
		store.PropertyShopPopup_Ray.transform.parent = store.transform;
		store.PropertyShopPopup.transform.parent = store.transform;
	}

	// The gift-bag popup's view: price digits, the six pilots, two backgrounds, four parts, the places of the price,
	// pilots and items, and the item line it copies for each content (with its own digits and places).
	static void GiftBagView()
	{
		myGiftBag bag = View<myGiftBag>("GiftBag");
		bag.Number1 = Parts("Prefabs/Popup/GiftBag/Digit", 6);
		bag.Plane = Parts("Prefabs/Popup/GiftBag/Plane", 6);
		bag.PlanVector3 = new Vector3[6];
		bag.BG = Parts("Prefabs/Popup/GiftBag/BG", 2);
		bag.WeaponParts = Parts("Prefabs/Popup/GiftBag/Parts", 4);
		bag.Item1 = bag.Item2 = bag.Item3 = bag.Item4 = new Vector3[8];
		GiftBag_Item item = View<GiftBag_Item>("GiftBag/GiftBag_Item");
		item.Number2 = Parts("Prefabs/Popup/GiftBag/GiftBag_Item/Digit", 6);
		item.V_X = new float[7];
		bag.GiftBag_Item = item.gameObject;
	}

	// The cumulative-attendance viewer's box window: a title, a button and four item icons with their names.
	static void EveryDayAttendView()
	{
		AttendSubPopup box = View<AttendSubPopup>("EveryDayAttend/Box");
		((GameObject)Resources.Load("Prefabs/Popup/EveryDayAttend")).GetComponent<myEveryDayAttend>().subPopup = box;
		box.title = View<tk2dTextMesh>("EveryDayAttend/Title");
		box.btn = View<tk2dTextMesh>("EveryDayAttend/Button");
		box.itemType = new AttendSubPopup.ItemType();
		box.itemType.item = new tk2dSprite[4];
		box.itemType.itemName = new tk2dTextMesh[4];
		for (int i = 0; i < 4; i++)
		{
			box.itemType.item[i] = View<tk2dSprite>("EveryDayAttend/Item" + i);
			box.itemType.itemName[i] = View<tk2dTextMesh>("EveryDayAttend/ItemName" + i);
		}
	}

	// The loading screen's view: the screen with its percent and headphone texts, and the bar.
	static void LoadingView(CameraManager cameraManager)
	{
		cameraManager.loading = Child(cameraManager.gameObject, "Loading");
		cameraManager.loadingPercentText = Child(cameraManager.loading, "Percent").AddComponent<tk2dTextMesh>();
		cameraManager.headPhoneText = Child(cameraManager.loading, "HeadPhone").AddComponent<tk2dTextMesh>();
		cameraManager.loadingBar = Child(cameraManager.loading, "Bar");
	}

	// The settings popup's view: its title, the about and help labels, the text window they open, and an on and an
	// off slide for each of its two switches (FX, BGM).
	static void SupportView()
	{
		SupportPopup support = View<SupportPopup>("Support");
		support.title = View<tk2dTextMesh>("Support/Title");
		support.about = View<tk2dTextMesh>("Support/About");
		support.countsel = View<tk2dTextMesh>("Support/Counsel");
		support.subText = View<tk2dTextMesh>("Support/SubTitle");
		support.subPopupText = View<tk2dTextMesh>("Support/SubText");
		support.subPopup = (GameObject)Resources.Load("Prefabs/Popup/Support/SubPopup");
		support.subPopup.SetActive(false);
		support.slideStateList = new List<SupportPopup.SlideState>();
		for (int i = 0; i < 2; i++)
		{
			SupportPopup.SlideState slide = new SupportPopup.SlideState();
			slide.on = (GameObject)Resources.Load("Prefabs/Popup/Support/On" + i);
			slide.off = (GameObject)Resources.Load("Prefabs/Popup/Support/Off" + i);
			support.slideStateList.Add(slide);
		}
	}

	// A part of a popup prefab's view that carries T.
	static T View<T>(string path) where T : Component
	{
		return ((GameObject)Resources.Load("Prefabs/Popup/" + path)).GetComponent<T>();
	}

	// The sound object that popups and scene controllers find by name, and the sound player they share.
	static void Sound()
	{
		SoundClips(new GameObject("GameSound").AddComponent<GameSound>());
		new GameObject("SoundManager").AddComponent<SoundManager>();
	}

	// The clips the sound object lists (the sounds themselves are art, not here): the title's and the lobby's music
	// and the button sound.
	static void SoundClips(GameSound sound)
	{
		foreach (string name in new string[] { "Main_BGM", "Main_action", "Button_04" })
			sound.audioClipList.Add(new AudioClip { name = name });
	}

	// Popup prefabs are views: each key of Resources/PopupList.json gets a placeholder prefab carrying its popup class.
	static List<PopupManager.KeyPair> PopupPrefabs()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "PopupList.json");
		Dictionary<string, string> popupList = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
		List<PopupManager.KeyPair> prefabList = new List<PopupManager.KeyPair>();
		foreach (KeyValuePair<string, string> popup in popupList)
		{
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Popup/" + popup.Key);
			Type popupClass = typeof(BasePopup).Assembly.GetType(popup.Value, true);
			DefaultPopup defaultPopup = prefab.GetComponent(popupClass) as DefaultPopup;
			if (defaultPopup != null)
				DefaultView(defaultPopup);
			PopupManager.KeyPair keyPair = new PopupManager.KeyPair();
			keyPair.key = popup.Key;
			keyPair.prefab = prefab;
			prefabList.Add(keyPair);
		}
		return prefabList;
	}

	// The default popup's view: a button row and a text row (title, note, ok, cancel) for each button type.
	static void DefaultView(DefaultPopup popup)
	{
		popup.btnObj = Parts("Prefabs/Popup/Default/Button", 3);
		for (int i = 0; i < popup.btnObj.Length; i++)
		{
			DefaultPopup.PopupText text = new DefaultPopup.PopupText();
			text.textArray = new tk2dTextMesh[4];
			for (int j = 0; j < text.textArray.Length; j++)
				text.textArray[j] = ((GameObject)Resources.Load("Prefabs/Popup/Default/Text" + i + j)).GetComponent<tk2dTextMesh>();
			popup.textList.Add(text);
		}
	}

	// Parts of a prefab's view (buttons, backgrounds, digits): blank placeholder objects.
	static GameObject[] Parts(string path, int count)
	{
		GameObject[] parts = new GameObject[count];
		for (int i = 0; i < count; i++)
			parts[i] = (GameObject)Resources.Load(path + i);
		return parts;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject[] Children(GameObject parent, string name, int count)
	{
		GameObject[] children = new GameObject[count];
		for (int i = 0; i < count; i++)
			children[i] = Child(parent, name + i);
		return children;
	}
}
