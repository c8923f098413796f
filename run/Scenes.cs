// The scene table: the root objects each scene of the game holds, as the engine's scene files would have them
// (the scene files are not in the repository). The engine stand-in builds a scene from here when the game loads it,
// then wires the still-empty fields as a scene would and runs Awake. The launcher and the tests both use this table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Scenes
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
	}

	static void BuildAttendance()
	{
		Sound();
		AttendanceItem item = ((GameObject)Resources.Load("Prefabs/MainMenu/AttendanceItem")).GetComponent<AttendanceItem>();
		item.ItemBg = Parts("Prefabs/MainMenu/AttendanceItem/ItemBg", 3);
		item.PriceNum = Parts("Prefabs/MainMenu/AttendanceItem/PriceNum", 6);
		Attendance attendance = new GameObject("Attendance").AddComponent<Attendance>();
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
		GameObject root = new GameObject("MainMenuScene");
		root.AddComponent<MainMenuScene>();
		GameObject pilots = Child(root, "PilotManager");
		pilots.AddComponent<PilotManager>();
		for (int i = 1; i <= 6; i++)
			Pilot(pilots, i);
		Indigator(Child(root, "UnitIndigator"));
		GameObject propertyButton = Child(root, "PropertyButton");
		propertyButton.AddComponent<PropertyButton>();
		CharacterEquipButton equip = Child(propertyButton, "CharacterEquipButton").AddComponent<CharacterEquipButton>();
		// The pilot chooser is a popup: until it opens, the button knows only its prefab.
		equip.ChooseCharacter = PopupManager.Instance.prefabList.Find(item => item.key == "ChooseCharacter").prefab.GetComponent<ChooseCharacter>();
		Child(root, "CharacterInfoManager").AddComponent<CharacterInfoManager>();
		GameObject lowerCenter = Child(root, "LowerCenterView");
		Child(Child(Child(lowerCenter, "GameObject"), "NewUI"), "BigFrame");
		lowerCenter.AddComponent<LowerCenterView>();
		Child(root, "UITouchSlide").AddComponent<UITouchSlide>();
		Child(root, "PackageStoreButton").AddComponent<PackageStoreButton>();
	}

	// A pilot of the lobby line-up: its figure (head with the eye animation, body, hip) and its lock.
	static void Pilot(GameObject parent, int index)
	{
		GameObject pilot = Child(parent, "Pilot" + index);
		pilot.AddComponent<PilotInfoData>().pilotIndex = index;
		GameObject figure = Child(pilot, "Pilot");
		Child(Child(figure, "Head"), "Eye").AddComponent<tk2dSpriteAnimator>();
		Child(figure, "Body").AddComponent<tk2dSprite>();
		Child(figure, "Hip").AddComponent<tk2dSprite>();
		Child(pilot, "Key");
	}

	// The page dots under the pilot, parts and store slides: one toggle button that Render copies per page.
	static void Indigator(GameObject indigator)
	{
		UnitIndigator dots = indigator.AddComponent<UnitIndigator>();
		dots.indigatorList = new List<Transform>();
		foreach (string place in new string[] { "Character", "Parts", "StoreCover" })
			dots.indigatorList.Add(Child(indigator, place).transform);
		GameObject group = Child(indigator, "ToggleGroup");
		dots.toggleGroup = group.AddComponent<tk2dUIToggleButtonGroup>();
		dots.button = Child(group, "Button");
		dots.button.AddComponent<tk2dUIToggleButton>();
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
		Hidden<RespawnUI>(root, "RespawnUI");
		Hidden<RewardPopupUI>(root, "RewardPopupUI");
	}

	static void BuildTutorialGame()
	{
		Sound();
		GameObject root = new GameObject("TutorialGameSceneManager");
		root.AddComponent<TutorialGameSceneManager>();
		Effects(root);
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
		Child(root, "CameraManager").AddComponent<CameraManager>();
		GameObject popups = Child(root, "PopupManager");
		Child(popups, "BlockBox");
		popups.AddComponent<PopupManager>().prefabList = PopupPrefabs();
	}

	// The sound object that popups and scene controllers find by name, and the sound player they share.
	static void Sound()
	{
		new GameObject("GameSound").AddComponent<GameSound>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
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
