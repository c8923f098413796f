// The lobby scene's ("MainMenu") objects: what the scene file holds under MainMenuScene and the objects the lobby
// finds by name. Fields left null are wired by the engine as a scene would.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Lobby(MainMenuScene lobby)
	{
		GameObject root = lobby.gameObject;
		lobby.upperViewManager = Child(root, "UpperViewManager").AddComponent<UpperViewManager>();
		lobby.upperViewManager.gameObject.AddComponent<Animator>();
		LowerCenterView lowerCenter = Child(root, "LowerCenterView").AddComponent<LowerCenterView>();
		Child(Child(Child(lowerCenter.gameObject, "GameObject"), "NewUI"), "BigFrame");
		lobby.pilotManager = Pilots(root);
		lobby.indigator = Indigator(root);
		lobby.characterInfoMgr = CharacterInfo(root);
	}

	// The pilot information panel and the equip buttons that the "ChooseCharacter" popup finds by name (its Awake
	// takes them over and hands itself to the equip button: until then the button holds the popup's prefab).
	static CharacterInfoManager CharacterInfo(GameObject root)
	{
		CharacterInfoManager info = Child(root, "CharacterInfoManager").AddComponent<CharacterInfoManager>();
		info.propertyButton = Child(info.gameObject, "PropertyButton").AddComponent<PropertyButton>();
		info.propertyButton.equipButton = Child(info.propertyButton.gameObject, "CharacterEquipButton").AddComponent<CharacterEquipButton>();
		GameObject choose = (GameObject)Resources.Load("Prefabs/Popup/ChooseCharacter");
		if (choose.transform.Find("UITouchSlide") == null)
			Child(choose, "UITouchSlide").AddComponent<UITouchSlide>();
		info.propertyButton.equipButton.ChooseCharacter = choose.GetComponent<ChooseCharacter>();
		return info;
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
