using System;
using UnityEngine;

// Into the lobby as a played account reaches it: behind the title's package check, the title's Stage button
// (tutorial game finished, attended today) loads "MainMenu"; the upper view's opening animation then sends OnStart.
public static class LobbyPlay
{
	public static MainMenuScene Enter(Action<AccountData.AccountDataInfo> played)
	{
		AccountData.AccountDataInfo account = Game.StartBehindTitle().GetAccountData;
		account.finishTutorialGame = true;
		account.SaveDateTime();
		account.tutorialComplete.Value = 9;
		played(account);
		EngineHost.Find<TitleScene>().OnStageBtn();
		EngineHost.Step(2);
		MainMenuScene lobby = MainMenuScene.Instance;
		Click(lobby.upperViewManager, "OnStart");
		EngineHost.Step();
		return lobby;
	}

	// Stage select, then the animation's events: OnBack (stage map in) and OnSpriteShowControl (lobby sprites off).
	public static StageStep StageMap()
	{
		MainMenuScene lobby = MainMenuScene.Instance;
		Click(EngineHost.Find<LowerCenterView>(), "OnStageSelectBtnClick");
		Click(lobby.upperViewManager, "OnBack");
		Click(lobby.upperViewManager, "OnSpriteShowControl");
		EngineHost.RunSeconds(2f);
		return lobby.stageStepManager.stageStep;
	}

	// The open lobby guide ("Tutorial" popup): the player touches where each of its touch steps points.
	public static void GuideTouches(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Step(2);
			Popup<GameTutorial>("Tutorial").input.SimulateClick();
		}
		EngineHost.Step();
	}

	// A tk2d button sending its click message to the handler's object.
	public static void Click(Component target, string method)
	{
		tk2dUIItem button = new GameObject(method).AddComponent<tk2dUIItem>();
		button.sendMessageTarget = target.gameObject;
		button.SendMessageOnClickMethodName = method;
		button.SimulateClick();
	}

	// A press on a toggle button of a group (a stage, an item, a shop row).
	public static void Toggle(tk2dUIToggleButtonGroup group, int index)
	{
		group.ToggleBtns[index].GetComponent<tk2dUIItem>().SimulateClick();
	}

	// The item shop's start: a stage above the main pilot's power first shows the stage-info warning, whose OK starts
	// it. Gives the warning's power lines (enemy|pilot), or null when the stage started at once.
	public static string GameStart(ItemControl shop)
	{
		Click(shop, "OnGameStart");
		StageInfoPopup warning = Popup<StageInfoPopup>("StageInfoPopup");
		if (warning == null)
			return null;
		string powers = warning.enemyPowerText.text + "|" + warning.myPowerText.text;
		Click(warning, "OnOk");
		return powers;
	}

	// The open popup's component (popups are kept once opened).
	public static T Popup<T>(string key) where T : Component
	{
		return PopupManager.Instance.IsOpenPopup(key) ? PopupManager.Instance.FindSavePrefab(key).GetComponent<T>() : null;
	}

	// The open "Default" popup's message (its note row for the button type).
	public static string DefaultNote(int btnType = 2)
	{
		DefaultPopup popup = Popup<DefaultPopup>("Default");
		return popup == null ? null : popup.textList[btnType].textArray[1].text;
	}
}
