using UnityEngine;
using Xunit;

// The scripted first battle the title sends a new player to ("TutorialGameScene"), from its start to its end.
public class TutorialGameTests
{
	// Pilot 1 with wingman parts 1 shoots the tutorial stage's waves; at the end finishTutorialGame is saved and the
	// day's attendance comes next (or the lobby, with its first guide, when today is already attended).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheTutorialBattleIsPlayedAndItsEndIsSavedThenAttendanceOrTheLobby(bool attendedToday)
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		if (attendedToday)
			dataManager.GetAccountData.SaveDateTime();
		EngineHost.LoadScene("TutorialGameScene");
		Assert.True(GamePlay.Until(() => UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null, 2f));
		Assert.Equal(1, UnitControlManager.Instance.MainCharacter.CharacterInfo.Index);
		Assert.Equal(1, UnitControlManager.Instance.AddWeapon.CharacterPartsInfo.Index);
		Assert.Equal(GlobalData.eSceneType.TUTORIALGAME_SCENE, dataManager.GetGlobalGameData.currentSceneType);
		Assert.True(GamePlay.Until(() => dataManager.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE || TutorialGameSceneManager.Instance == null, 40f));
		Assert.True(dataManager.GetInGameData.gainScore > 0);
		Assert.True(dataManager.GetAccountData.finishTutorialGame);
		Assert.Equal(attendedToday, EngineHost.Find<MainMenuScene>() != null);
		// the lobby opens the first guide (equipping the main pilot) for the new account
		EngineHost.Step();
		Assert.Equal(attendedToday, LobbyPlay.Popup<GameTutorial>("Tutorial") != null && DataManager.Instance.GetAccountData.tutorialComplete.Value == 0);
		Assert.Equal(!attendedToday, EngineHost.Find<Attendance>() != null);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));

		Game.Restart();
		Assert.True(Game.StartBehindTitle().GetAccountData.finishTutorialGame);
	}

	// Pause in the tutorial battle: Escape pauses it, closing the pause popup resumes after the 3-2-1 count.
	[Fact]
	public void TheTutorialBattlePausesAndResumesAfterItsCount()
	{
		Game.Install();
		Game.StartBehindTitle();
		EngineHost.LoadScene("TutorialGameScene");
		Assert.True(GamePlay.Until(() => UnitControlManager.Instance != null && UnitControlManager.Instance.EnemyList.Count > 0 && !InputManager.Instance.IsHold, 5f));
		GamePlay.Key("escape");
		PausePopup pause = LobbyPlay.Popup<PausePopup>("Pause");
		Assert.NotNull(pause);
		Assert.True(GameTimer.Pause);
		LobbyPlay.Click(pause, "OnCancel");
		Assert.True(EngineHost.RunUntil(() => !GameTimer.Pause, 600f));
		Assert.NotNull(TutorialGameSceneManager.Instance);
	}
}
