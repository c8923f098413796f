using UnityEngine;
using Xunit;

// The lobby tutorial (job 24): the lobby opens the "Tutorial" popup at each TUTORIAL_STEP value of tutorialComplete;
// GameTutorial.NextStep (called by the guide's events) raises and saves it.
public class TutorialTests
{
	[Theory]
	[InlineData(0u, "MAINCHAR_EQUIP")]
	[InlineData(3u, "SUBCHAR_EQUIP")]
	public void AtATutorialStepTheLobbyRunsItsGuideAndNextStepRaisesTheSavedStep(uint step, string name)
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.tutorialComplete.Value = step; });
		GameTutorial tutorial = LobbyPlay.Popup<GameTutorial>("Tutorial");
		Assert.True(tutorial.IsPlay());
		Assert.True(tutorial.tutorialList.Find(guide => guide.tutorialName == name).stepObject.activeSelf);

		GameTutorial.NextStep();
		Assert.Equal(step + 1, DataManager.Instance.GetAccountData.tutorialComplete.Value);
		EngineHost.RunSeconds(1.5f);
		Assert.False(PopupManager.Instance.IsOpenPopup("Tutorial"));

		Game.Restart();
		Assert.Equal(step + 1, Game.StartBehindTitle().GetAccountData.tutorialComplete.Value);
	}

	[Fact]
	public void BetweenTutorialStepsTheLobbyOpensNoGuide()
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.tutorialComplete.Value = 1; });
		Assert.False(PopupManager.Instance.IsOpenPopup("Tutorial"));
	}
}
