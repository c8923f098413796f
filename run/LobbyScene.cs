// The lobby scene's ("MainMenu") objects: what the scene file holds under MainMenuScene and the objects the lobby
// finds by name. Fields left null are wired by the engine as a scene would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Lobby(MainMenuScene lobby)
	{
		GameObject root = lobby.gameObject;
		lobby.upperViewManager = UpperView(root);
		lobby.stageStepManager = StageMap(root);
		LowerCenterView lowerCenter = Child(root, "LowerCenterView").AddComponent<LowerCenterView>();
		Child(Child(Child(lowerCenter.gameObject, "GameObject"), "NewUI"), "BigFrame");
		lobby.pilotManager = Pilots(root);
		lobby.indigator = Indigator(root);
		lobby.characterInfoMgr = CharacterInfo(root);
		lobby.characterInfoMgr.myPilotManager = Children(lobby.characterInfoMgr.gameObject, "Pilot", 6);
		lobby.slide = Slide(root);
		UnitPrefabs();
		WeaponPartsPrefabs();
		LobbyPopups();
		ShopPopups();
		UpgradePopupView();
		CharacterInfoPopupView();
		StoreCoverView();
		TutorialPopup(lobby, lowerCenter);
	}

	// The pilot slide: a touch box over the pilot on show (the screen's width across its middle, in the units of the
	// lobby's tk2d UI camera, which also hands itself to the pilot chooser's slide).
	static UITouchSlide Slide(GameObject root)
	{
		GameObject area = Child(root, "UITouchSlide");
		area.transform.position = new Vector3(240f, 427f, 0f);
		BoxCollider box = area.AddComponent<BoxCollider>();
		box.size = new Vector3(480f, 400f, 1f);
		UITouchSlide slide = area.AddComponent<UITouchSlide>();
		slide.slidBoxCollider = box;
		slide.uiCamera = Child(root, "UICamera").AddComponent<tk2dCamera>().camera;
		slide.uiCamera.transform.position = new Vector3(0f, 0f, -10f);
		slide.uiCamera.gameObject.AddComponent<MyCamera1>();
		return slide;
	}

	// The pilot information panel and the equip buttons that the "ChooseCharacter" popup finds by name (its Awake
	// takes them over and hands itself to the equip button: until then the button holds the popup's prefab).
	static CharacterInfoManager CharacterInfo(GameObject root)
	{
		CharacterInfoManager info = Child(root, "CharacterInfoManager").AddComponent<CharacterInfoManager>();
		info.propertyButton = Child(info.gameObject, "PropertyButton").AddComponent<PropertyButton>();
		info.propertyButton.equipButton = Child(info.propertyButton.gameObject, "CharacterEquipButton").AddComponent<CharacterEquipButton>();
		info.propertyButton.equipButton.ChooseCharacter = ChooseCharacterView();
		return info;
	}

	// The pilot chooser popup's view: its own slide (a touch box over its pilot, in front of the popups' block box), the
	// main/sub pilot marks and a stat panel per slot.
	static ChooseCharacter ChooseCharacterView()
	{
		const string path = "Prefabs/Popup/ChooseCharacter";
		GameObject prefab = (GameObject)Resources.Load(path);
		ChooseCharacter choose = prefab.GetComponent<ChooseCharacter>();
		if (prefab.transform.Find("UITouchSlide") != null)
			return choose;
		// The equip button, its property button and the slide are the lobby's, found by Awake: the prefab holds none.
		choose.mCharacterEquipButton.transform.parent = null;
		choose.PropertyButton.transform.parent = null;
		choose.mUITouchSlide.transform.parent = null;
		choose.mCharacterEquipButton = null;
		choose.PropertyButton = null;
		choose.mUITouchSlide = null;
		GameObject slide = (GameObject)Resources.Load(path + "/UITouchSlide");
		slide.transform.parent = prefab.transform;
		slide.transform.localPosition = new Vector3(240f, 427f, -2f);
		BoxCollider box = slide.AddComponent<BoxCollider>();
		box.size = new Vector3(480f, 400f, 1f);
		slide.AddComponent<UITouchSlide>().slidBoxCollider = box;
		choose.CurrentPlane = PrefabParts(path, "MainPlane", 6);
		choose.CurrentPlane2 = PrefabParts(path, "SubPlane", 6);
		choose.myUpgradeSlotMgr = Array.ConvertAll(PrefabParts(path, "Stats", 2), stats => stats.GetComponent<myUpgradeSlotMgr>());
		choose.HavePrice = PrefabParts(path, "Price", 4);
		return choose;
	}

	// The page marks under the slide: one toggle button (copied per page) and the places for the pilot and parts slides.
	static UnitIndigator Indigator(GameObject root)
	{
		UnitIndigator indigator = Child(root, "UnitIndigator").AddComponent<UnitIndigator>();
		indigator.indigatorList = new List<Transform> { Child(root, "CharacterIndigator").transform };
		indigator.indigatorList.Add(Child(root, "PartsIndigator").transform);
		indigator.toggleGroup = Child(indigator.gameObject, "Toggles").AddComponent<tk2dUIToggleButtonGroup>();
		indigator.button = Child(indigator.toggleGroup.gameObject, "Button");
		indigator.button.AddComponent<tk2dUIToggleButton>();
		return indigator;
	}

	// The upper view (its animator runs the lobby/stage-map switch) with the jewel and Ray labels the shops refresh
	// by name and the package store button.
	static UpperViewManager UpperView(GameObject root)
	{
		UpperViewManager upper = Child(root, "UpperViewManager").AddComponent<UpperViewManager>();
		upper.gameObject.AddComponent<Animator>();
		upper.property = Child(upper.gameObject, "GamePropertyStoreUI").AddComponent<PropertyStore>();
		upper.property.myJewel = Child(upper.property.gameObject, "MyJewelText").AddComponent<tk2dTextMesh>();
		upper.myPropertyStore = Child(upper.gameObject, "myGamePropertyStoreUI").AddComponent<myPropertyStore>();
		upper.myPropertyStore.myRayText = Child(upper.property.gameObject, "MyRayText").AddComponent<tk2dTextMesh>();
		upper.packageStoreBtn = Child(upper.gameObject, "PackageStoreButton").AddComponent<PackageStoreButton>();
		return upper;
	}

	// The stage map: one place per st_stage_info row up the scroll, where StageStep puts a "SelectStep" button, and
	// the line effect (hidden until a stage is chosen).
	static StageStepManager StageMap(GameObject root)
	{
		StageStepManager manager = Child(root, "StageStepManager").AddComponent<StageStepManager>();
		manager.stageStep = Child(manager.gameObject, "StageStep").AddComponent<StageStep>();
		manager.lineEffect = Child(manager.gameObject, "LineEffect").AddComponent<LineEffect>();
		manager.lineEffect.gameObject.SetActive(false);
		manager.stageStep.parent = Child(manager.stageStep.gameObject, "Steps").AddComponent<StageStepTransform>();
		for (int i = 0; i < 8; i++)
		{
			StageStepTransform.TransSteps place = new StageStepTransform.TransSteps();
			place.index = i;
			place.position = new Vector3(i % 2 == 0 ? -100f : 100f, 200f * (i + 1), 0f);
			place.scale = Vector3.one;
			manager.stageStep.parent.transStepsList.Add(place);
		}
		StepControl control = ((GameObject)Resources.Load("Prefabs/MainMenu/SelectStep")).GetComponent<StepControl>();
		if (control.starAction == null || control.starAction.Length == 0)
			control.starAction = PrefabParts("Prefabs/MainMenu/SelectStep", "Star", 3);
		control.GetComponent<tk2dUIToggleButton>();
		return manager;
	}

	// The lobby's state manager (set up before the lobby asks for preview units): the pilots on show idle in their
	// "CharacterMove" group, which holds no state; their shots fly as in the game.
	static void LobbyAiGroups()
	{
		GameObject manager = new GameObject("StateManager");
		Child(manager, "CharacterMove").AddComponent<FSM.StateGroup>();
		ProjectileMove(manager);
		manager.AddComponent<FSM.StateManager>();
	}

	// Wingman prefabs (st_weapon_parts PrefabName): a slot per weapon of the row, where its weapon is held, and the
	// pivot of its figure; and the pilots' slot for the weapon of their star wingman.
	static void WeaponPartsPrefabs()
	{
		DataTable table = Resources.Load<DataTable>("DataTable");
		foreach (UnityEngine.DataTable.ST_WEAPON_PARTS parts in table.st_weapon_parts)
		{
			string path = "Prefabs/WeaponParts/" + parts.PrefabName;
			WeaponParts prefab = ((GameObject)Resources.Load(path)).GetComponent<WeaponParts>();
			if (prefab.weaponSlot == null || prefab.weaponSlot.Length == 0)
			{
				prefab.weaponSlot = Array.ConvertAll(PrefabParts(path, "WeaponSlot", parts.WeaponInfo.Count), slot => slot.transform);
				((GameObject)Resources.Load(path + "/Pivot")).transform.parent = prefab.transform;
			}
		}
		foreach (UnityEngine.DataTable.ST_CHARACTER pilot in table.st_character)
		{
			string path = "Prefabs/Character/" + pilot.PrefabName;
			Character prefab = ((GameObject)Resources.Load(path)).GetComponent<Character>();
			if (prefab.subWeaponSlot == null || prefab.subWeaponSlot.Length == 0)
				prefab.subWeaponSlot = new Transform[] { PrefabParts(path, "SubWeaponSlot", 1)[0].transform };
		}
	}

	// The lobby's popup views (prefab contents): the item shop's three items and two stage materials.
	static void LobbyPopups()
	{
		ItemControl itemShop = ((GameObject)Resources.Load("Prefabs/Popup/ItemShop")).GetComponent<ItemControl>();
		if (itemShop.skill.Length == 0)
		{
			itemShop.skill = PrefabParts("Prefabs/Popup/ItemShop", "Skill", 3);
			itemShop.cursor = PrefabParts("Prefabs/Popup/ItemShop", "Cursor", 3);
			itemShop.priceObject.AddRange(PrefabParts("Prefabs/Popup/ItemShop", "Price", 3));
			itemShop.countObject.AddRange(PrefabParts("Prefabs/Popup/ItemShop", "Count", 3));
			for (int i = 0; i < 3; i++)
			{
				itemShop.itemPriceText.Add(itemShop.priceObject[i].GetComponent<tk2dTextMesh>());
				itemShop.itemCountText.Add(itemShop.countObject[i].GetComponent<tk2dTextMesh>());
			}
			itemShop.toggleGroup.AddNewToggleButtons(Array.ConvertAll(PrefabParts("Prefabs/Popup/ItemShop", "Item", 3), item => item.GetComponent<tk2dUIToggleButton>()));
			foreach (GameObject material in PrefabParts("Prefabs/Popup/ItemShop", "Material", 2))
			{
				ItemControl.MaterialItem item = new ItemControl.MaterialItem();
				item.sprite = material;
				item.material = material.GetComponent<tk2dSprite>();
				item.cntText = material.GetComponent<tk2dTextMesh>();
				itemShop.materialItemList.Add(item);
			}
		}
	}

	// The lobby tutorial: the buttons its guides point at (the equip, upgrade and return buttons, the pilot on show)
	// and its prefab, one guided tutorial per TUTORIAL_STEP, named after it, whose step object holds its steps: each
	// waits for the player's touch on the named button (or slide) that the guide teaches.
	static void TutorialPopup(MainMenuScene lobby, LowerCenterView lowerCenter)
	{
		CharacterEquipButton equip = lobby.characterInfoMgr.propertyButton.equipButton;
		GuideButton(Child(equip.gameObject, "EquipButton"), equip.gameObject, "OnEquipActive");
		GuideButton(Child(lobby.upperViewManager.packageStoreBtn.gameObject, "UpgradeButton"), lobby.upperViewManager.packageStoreBtn.gameObject, "OnUpgradeButtonClick");
		GuideButton(Child(lowerCenter.gameObject, "ReturnButton"), lowerCenter.gameObject, "OnReturnBtnClick");
		GuideButton(lobby.slide.gameObject, lobby.slide.gameObject, "OnCharacterInfoPopup");
		GameTutorial tutorial = ((GameObject)Resources.Load("Prefabs/Popup/Tutorial")).GetComponent<GameTutorial>();
		if (tutorial.tutorialList.Count > 0)
			return;
		// The guide's touch area takes the size of the button it lies over.
		tutorial.input.gameObject.AddComponent<BoxCollider2D>();
		// The pilot chooser's main button (its Awake points it at the lobby's equip button) and close button, the pilot
		// information's sub button, the fuel upgrade.
		ChooseCharacter choose = ((GameObject)Resources.Load("Prefabs/Popup/ChooseCharacter")).GetComponent<ChooseCharacter>();
		GuideButton(choose.mainBtn, null, "OnMainSelectBtn").name = "MainEquipButton";
		GuideButton(PrefabParts("Prefabs/Popup/ChooseCharacter", "CloseButton", 1)[0], choose.gameObject, "Close");
		CharacterEquipButton infoEquip = ((GameObject)Resources.Load("Prefabs/Popup/CharacterInfo")).GetComponent<CharacterInfoPopup>().infoManager.propertyButton.equipButton;
		GuideButton(infoEquip.subBtn, infoEquip.gameObject, "OnSubSelectBtn").name = "SubEquipButton";
		UpgradeSlot fuel = ((GameObject)Resources.Load("Prefabs/Popup/Upgrade")).GetComponent<UpgradePopup>().upgradeMgr.slotMgr.upgradeSlot[0];
		GuideButton(fuel.gameObject, fuel.gameObject, "OnUpgradeButton");
		Guide(tutorial, GlobalData.TUTORIAL_STEP.MAINCHAR_EQUIP, "EquipButton", "MainEquipButton", "CloseButton0");
		Guide(tutorial, GlobalData.TUTORIAL_STEP.SUBCHAR_EQUIP, null, "UITouchSlide", "SubEquipButton");
		Guide(tutorial, GlobalData.TUTORIAL_STEP.UPGRADE, "UpgradeButton", fuel.name);
		Guide(tutorial, GlobalData.TUTORIAL_STEP.BOSSRAID, "ReturnButton");
	}

	// A guide: a touch step per button named, in order (null: a slide over the lobby's pilots instead).
	static void Guide(GameTutorial tutorial, GlobalData.TUTORIAL_STEP step, params string[] buttons)
	{
		GameTutorial.Tutorial guide = new GameTutorial.Tutorial();
		guide.tutorialName = step.ToString();
		guide.stepObject = PrefabParts("Prefabs/Popup/Tutorial", guide.tutorialName, 1)[0];
		foreach (string button in buttons)
			if (button == null)
				guide.stepObject.AddComponent<SlideStep>();
			else
				guide.stepObject.AddComponent<UITouchTutorialStep>().objectName = button;
		guide.stepObject.SetActive(false);
		tutorial.tutorialList.Add(guide);
	}

	// A tk2d button sending its click to the handler's object.
	static GameObject GuideButton(GameObject button, GameObject target, string method)
	{
		tk2dUIItem item = button.GetComponent<tk2dUIItem>() ?? button.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return button;
	}

	// The store cover's wingman panel (the three places of its slide: left, centre, right) and its star information
	// (hidden until asked for; a text per star state).
	static void StoreCoverView()
	{
		StoreCoverPopup cover = ((GameObject)Resources.Load("Prefabs/Popup/StoreCover")).GetComponent<StoreCoverPopup>();
		WeaponPartsDetail detail = cover.weaponPartsDetail;
		if (detail.partsSlideSlot[1] != null)
			return;
		detail.partsSlideSlot = Array.ConvertAll(PrefabParts("Prefabs/Popup/StoreCover/Detail", "SlideSlot", 3, detail.gameObject), slot => slot.transform);
		StarStatePopup stars = cover.stateMgr.starStatePopup;
		stars.starState = Array.ConvertAll(PrefabParts("Prefabs/Popup/StoreCover/StarState", "Text", 4, stars.gameObject), text => text.GetComponent<tk2dTextMesh>());
		stars.gameObject.SetActive(false);
	}

	// The pilot information popup's own information panel: a figure per pilot and the equip button's hint animation.
	static void CharacterInfoPopupView()
	{
		const string path = "Prefabs/Popup/CharacterInfo";
		CharacterInfoManager info = ((GameObject)Resources.Load(path)).GetComponent<CharacterInfoPopup>().infoManager;
		if (info.myPilotManager.Length > 0)
			return;
		info.myPilotManager = PrefabParts(path + "/Info", "Pilot", 6, info.gameObject);
		CharacterEquipButton equip = info.propertyButton.equipButton;
		equip.equipAnim = PrefabParts(path + "/Info", "EquipAnim", 1, equip.gameObject)[0].GetComponent<Animator>();
	}

	// The pilot upgrade popup's view: the fuel, power and property slots, the star-up animation with its five stars,
	// and the four materials (icon, count and price, in that child order) with the places their icons fly from.
	static void UpgradePopupView()
	{
		const string path = "Prefabs/Popup/Upgrade";
		UpgradeMgr upgrade = ((GameObject)Resources.Load(path)).GetComponent<UpgradePopup>().upgradeMgr;
		if (upgrade.slotMgr.upgradeSlot.Length > 0)
			return;
		upgrade.slotMgr.upgradeSlot = Array.ConvertAll(PrefabParts(path, "Slot", 3), slot => slot.GetComponent<UpgradeSlot>());
		upgrade.slotMgr.transMaterial1 = Array.ConvertAll(PrefabParts(path, "MaterialPlace", 4), place => place.transform);
		upgrade.materialMgr.accountMaterialList = Array.ConvertAll(PrefabParts(path, "Material", 4), material => material.GetComponent<AccountMaterial>());
		StarUpgradeAction star = upgrade.slotMgr.starUpgradeAction;
		star.starUpAnim = PrefabParts(path, "StarUp", 1)[0].GetComponent<Animator>();
		star.animStar = new StarUpgradeAction.AnimStar();
		star.animStar.parent = PrefabParts(path, "Stars", 1)[0];
		star.animStar.Obj = PrefabParts(path + "/Stars0", "Star", 5, star.animStar.parent);
		star.animStar.anim = Array.ConvertAll(star.animStar.Obj, obj => obj.GetComponent<Animator>());
		for (int i = 0; i < 4; i++)
		{
			PrefabParts(path + "/Material" + i, "Icon", 1);
			Label(path + "/Material" + i, "Count");
			Label(path + "/Material" + i, "Price");
		}
	}

	// The jewel and Ray shops' views: a toggle button and name, count and price labels per st_shop_money(_ray) row;
	// the package store's two pages are the same two shops.
	static void ShopPopups()
	{
		JewelShopView("Prefabs/Popup/PropertyShop");
		JewelShopView("Prefabs/Popup/myPackageStore/PropertyShopPopup");
		RayShopView("Prefabs/Popup/PropertyShopPopup_Ray");
		RayShopView("Prefabs/Popup/myPackageStore/PropertyShopPopup_Ray");
	}

	static void JewelShopView(string path)
	{
		PropertyStorePopup jewelShop = ((GameObject)Resources.Load(path)).GetComponent<PropertyStorePopup>();
		if (jewelShop.jewelList.Count == 0)
		{
			GameObject[] rows = PrefabParts(path, "Jewel", 4);
			jewelShop.jewelToggle.AddNewToggleButtons(Array.ConvertAll(rows, row => row.GetComponent<tk2dUIToggleButton>()));
			for (int i = 0; i < rows.Length; i++)
			{
				PropertyStorePopup.PropertyState state = new PropertyStorePopup.PropertyState();
				state.name = Label(path + "/Jewel" + i, "Name");
				state.jewel = Label(path + "/Jewel" + i, "Jewel");
				state.cash = Label(path + "/Jewel" + i, "Cash");
				jewelShop.jewelList.Add(state);
			}
		}
	}

	static void RayShopView(string path)
	{
		PropertyShopPopup_Ray rayShop = ((GameObject)Resources.Load(path)).GetComponent<PropertyShopPopup_Ray>();
		if (rayShop.RayList.Count == 0)
		{
			GameObject[] rows = PrefabParts(path, "Ray", 3);
			rayShop.RayToggle.AddNewToggleButtons(Array.ConvertAll(rows, row => row.GetComponent<tk2dUIToggleButton>()));
			for (int i = 0; i < rows.Length; i++)
			{
				PropertyShopPopup_Ray.PropertyState_ray state = new PropertyShopPopup_Ray.PropertyState_ray();
				state.name_ray = Label(path + "/Ray" + i, "Name");
				state.jewel_ray = Label(path + "/Ray" + i, "Ray");
				state.cash_ray = Label(path + "/Ray" + i, "Cash");
				rayShop.RayList.Add(state);
			}
		}
	}

	// A text label under a part of a prefab's view.
	static tk2dTextMesh Label(string part, string name)
	{
		return PrefabParts(part, name, 1)[0].GetComponent<tk2dTextMesh>();
	}

	// Parts of a prefab's view, held under the prefab asset or one of its parts (so that its copies carry their own).
	static GameObject[] PrefabParts(string prefab, string name, int count, GameObject parent = null)
	{
		GameObject[] parts = Parts(prefab + "/" + name, count);
		foreach (GameObject part in parts)
			part.transform.parent = (parent ?? (GameObject)Resources.Load(prefab)).transform;
		return parts;
	}

	// Six pilots on the slide (one per st_character row, in table order): body parts, eyes and the lock key.
	static PilotManager Pilots(GameObject root)
	{
		GameObject pilots = Child(root, "PilotManager");
		for (int i = 0; i < 6; i++)
		{
			PilotInfoData pilot = Child(pilots, "Pilot" + (i + 1)).AddComponent<PilotInfoData>();
			pilot.pilotIndex = i + 1;
			GameObject body = Child(pilot.gameObject, "Pilot");
			Child(body, "Head").AddComponent<tk2dSpriteAnimator>().gameObject.AddComponent<tk2dSprite>();
			Child(body, "Body").AddComponent<tk2dSprite>();
			Child(body, "Hip").AddComponent<tk2dSprite>();
			Child(Child(pilot.gameObject, "Key"), "Text").AddComponent<tk2dTextMesh>();
		}
		return pilots.AddComponent<PilotManager>();
	}
}
