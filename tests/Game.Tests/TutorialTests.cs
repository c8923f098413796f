using UnityEngine;
using Xunit;

// The lobby tutorial: the lobby opens the "Tutorial" popup at each TUTORIAL_STEP value of tutorialComplete;
// each step of its guide that ends raises and saves it (GameTutorial.NextStep).
public class TutorialTests
{
	// As the tutorial battle leaves a new account (step 0, no main pilot), each lobby guide played where it points,
	// and a stage between guides, take the account through tutorial steps 0, 3, 6 and 8 and past: main pilot
	// equipped, sub pilot offered (pilot 2, then bought), fuel upgraded, and back to the title where Boss mode opens.
	[Fact]
	public void TheLobbyGuidesAndTheStagesBetweenThemTakeTheAccountPastEachTutorialStep()
	{
		Game.Install();
		LobbyPlay.Enter(played => played.tutorialComplete.Value = 0);
		Assert.Equal(0u, Guide("MAINCHAR_EQUIP"));
		LobbyPlay.GuideTouches(3);
		Assert.Equal(1u, DataManager.Instance.GetAccountData.mainCharacterIndex.Value);

		PlayStage();
		Assert.Equal(3u, Guide("SUBCHAR_EQUIP"));
		EngineHost.SetMouse(new Vector3(300f, 300f, 0f), true);
		EngineHost.Step(2);
		EngineHost.SetMouse(new Vector3(100f, 300f, 0f), true);
		EngineHost.Step(2);
		EngineHost.SetMouse(new Vector3(100f, 300f, 0f), false);
		LobbyPlay.GuideTouches(2);
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		Assert.Equal(2u, DataManager.Instance.GetAccountData.subCharacterIndex.Value);

		PlayStage();
		Assert.Equal(6u, Guide("UPGRADE"));
		LobbyPlay.GuideTouches(2);
		Assert.Equal(1u, DataManager.Instance.GetAccountData.FindCharacter(1).fuel.Value);

		PlayStage();
		Assert.Equal(8u, Guide("BOSSRAID"));
		LobbyPlay.GuideTouches(1);
		EngineHost.Step(2);
		Assert.NotNull(EngineHost.Find<TitleScene>());
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));

		Game.Restart();
		Assert.Equal(9u, Game.StartBehindTitle().GetAccountData.tutorialComplete.Value);
	}

	// The guide of the account's tutorial step is open (after the last one ended); the step.
	static uint Guide(string name)
	{
		EngineHost.RunSeconds(1f);
		Assert.True(LobbyPlay.Popup<GameTutorial>("Tutorial").tutorialList.Find(guide => guide.tutorialName == name).stepObject.activeSelf);
		return DataManager.Instance.GetAccountData.tutorialComplete.Value;
	}

	// Stage 1 from the lobby's stage map, played to its results, then Exit back into the lobby (its upper view's
	// opening animation sends OnStart).
	static void PlayStage()
	{
		Assert.False(PopupManager.Instance.IsOpenPopup("Tutorial"));
		LobbyPlay.Toggle(LobbyPlay.StageMap().toggleButton, 0);
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager, "OnStageStep");
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager.lineEffect, "OnLineEffectEnd");
		LobbyPlay.GameStart(LobbyPlay.Popup<ItemControl>("ItemShop"));
		EngineHost.Step(2);
		LobbyPlay.Click(GamePlay.ToResult(), "Exit");
		EngineHost.Step(2);
		LobbyPlay.Click(MainMenuScene.Instance.upperViewManager, "OnStart");
	}

	[Fact]
	public void BetweenTutorialStepsTheLobbyOpensNoGuide()
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.tutorialComplete.Value = 1; });
		Assert.False(PopupManager.Instance.IsOpenPopup("Tutorial"));
	}
}
