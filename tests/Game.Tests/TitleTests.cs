/*
 * Plays the title scene's paths from a fresh install: boot from InitScene, the Stage and Boss
 * buttons that route by the account's tutorial state, the intro movie, the Escape exit popup and
 * the support menu. Where an outcome depends on saved state, the test saves through
 * SaveToPlayerPrefabs and then starts again with Game.Restart. NoExceptions scans the host's log,
 * and Escape presses and releases the key over two frames.
 */
using System;
using UnityEngine;
using Xunit;

// Boot, the title's gates, Stage/Boss mode, the intro movie, exit and the title's support menu.
public class TitleTests
{
	[Fact]
	public void BootLoadsTheTitleOnItsFirstFrameAndAPastTimeLimitAsksToExit()
	{
		Game.Install();
		EngineHost.LoadScene("InitScene");
		InitScene init = EngineHost.Find<InitScene>();
		// A fresh InitScene sets no time limit, so boot must not log the exit question.
		Assert.False(init.timeLimitState.timeLimit);
		// A slowed time scale set before the first step shows that boot resets it to 1 and sets 60
		// frames per second.
		Time.timeScale = 0.5f;
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<TitleScene>());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("是否调用安卓的退出"));
		NoExceptions();

		Game.Restart();
		EngineHost.LoadScene("InitScene");
		init = EngineHost.Find<InitScene>();
		// A limit on 1 January of last year has already passed, so the first step logs the exit
		// question and still loads the title.
		init.timeLimitState.timeLimit = true;
		init.timeLimitState.year = DateTime.Today.Year - 1;
		init.timeLimitState.month = 1;
		init.timeLimitState.day = 1;
		EngineHost.Step();
		Assert.Contains("是否调用安卓的退出。。False", EngineHost.LogLines);
		Assert.NotNull(EngineHost.Find<TitleScene>());
	}

	[Fact]
	public void StageGoesToTheTutorialGameFirstThenToAttendanceOncePerDayThenToTheLobby()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		EngineHost.Find<TitleScene>().OnStageBtn();
		Assert.Equal(AccountData.PlayerMode.StageMode, dataManager.GetAccountData.playerMode);
		// OnStageBtn sets StageMode and shows the loading cover; the scene changes on the next
		// step.
		Assert.True(CameraManager.Instance.loading.activeSelf);
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<TutorialGameSceneManager>());

		// Once finishTutorialGame is saved, the next start of the day goes to Attendance and the
		// start after that goes to the lobby.
		dataManager.GetAccountData.finishTutorialGame = true;
		dataManager.SaveToPlayerPrefabs();
		Assert.NotNull(StageFromTheTitle<Attendance>());
		Assert.NotNull(StageFromTheTitle<MainMenuScene>());
		NoExceptions();
	}

	// The next start, behind the title, then the Stage button's handler: the scene it loads holds T.
	static T StageFromTheTitle<T>() where T : class
	{
		// Restart drops the running game, so StartBehindTitle reads the account as it was last
		// saved.
		Game.Restart();
		Game.StartBehindTitle();
		EngineHost.Find<TitleScene>().OnStageBtn();
		EngineHost.Step();
		return EngineHost.Find<T>();
		NoExceptions();
	}

	[Fact]
	public void BossModeOpensAtTutorialStepEightAndBelowThatShowsTheBossTextForTwoSeconds()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.finishTutorialGame = true;
		TitleScene title = EngineHost.Find<TitleScene>();
		// Step 7 is one below the Boss gate, so the button only shows bossText, leaves playerMode
		// at None and keeps the same title.
		dataManager.GetAccountData.tutorialComplete.Value = 7;
		// The text is hidden first so that the assertion proves OnBossBtn showed it.
		title.bossText.gameObject.SetActive(false);
		title.OnBossBtn();
		Assert.True(title.bossText.gameObject.activeSelf);
		Assert.Equal(AccountData.PlayerMode.None, dataManager.GetAccountData.playerMode);
		// 2.1 seconds is just past the two-second display, after which the text is hidden again.
		EngineHost.RunSeconds(2.1f);
		Assert.False(title.bossText.gameObject.activeSelf);
		Assert.Same(title, EngineHost.Find<TitleScene>());

		dataManager.GetAccountData.tutorialComplete.Value = 8;
		title.OnBossBtn();
		Assert.Equal(AccountData.PlayerMode.BossMode, dataManager.GetAccountData.playerMode);
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<Attendance>());
		NoExceptions();
	}

	[Fact]
	public void TheIntroMovieSceneShowsItsButtonWhichGoesBackToTheTitle()
	{
		Game.Install();
		Game.StartToTitle().PlayAnimation();
		EngineHost.Step();
		myPlayAnimation intro = EngineHost.Find<myPlayAnimation>();
		Assert.NotNull(EngineHost.Find<PlayAnimation>());
		// Two more frames let the intro show IntroBtn, whose TitleScene handler loads the title
		// again.
		EngineHost.Step(2);
		Assert.True(intro.IntroBtn.activeSelf);
		intro.TitleScene();
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<TitleScene>());
		NoExceptions();
	}

	[Fact]
	public void EscapeAsksToExitAndQuittingBeforeTheTutorialWipesTheAccount()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.SaveJewel(-1000);
		dataManager.SaveToPlayerPrefabs();
		// While the loading cover shows, Escape opens no popup. Once the cover is hidden, the same
		// key opens "Default".
		CameraManager.Instance.ShowLoading(true);
		Escape();
		Assert.False(PopupManager.Instance.IsOpenPopup("Default"));

		CameraManager.Instance.ShowLoading(false);
		Escape();
		Assert.True(PopupManager.Instance.IsOpenPopup("Default"));
		// Confirming requests quit. Because tutorialComplete is still 0, the saved spend of 1000
		// jewels is gone on the next start, which reads 50000.
		PopupManager.Instance.FindSavePrefab("Default").GetComponent<DefaultPopup>().OnOk();
		Assert.True(EngineHost.QuitRequested);
		Game.Restart();
		Assert.Equal(50000u, Game.StartBehindTitle().GetAccountData.jewel.Value);
		NoExceptions();
	}

	[Fact]
	public void QuittingAfterTheTutorialKeepsTheAccount()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		// Any completed step, here 1, keeps the account on quit, so the next start reads 50000 -
		// 1000 = 49000.
		dataManager.GetAccountData.tutorialComplete.Value = 1;
		dataManager.GetAccountData.SaveJewel(-1000);
		dataManager.SaveToPlayerPrefabs();
		PopupManager.Instance.OnQuitGame();
		Assert.True(EngineHost.QuitRequested);
		Game.Restart();
		Assert.Equal(49000u, Game.StartBehindTitle().GetAccountData.jewel.Value);
		NoExceptions();
	}

	[Fact]
	public void TheSupportMenuOpensItsPopupsAndExits()
	{
		Game.Install();
		// With ANDROID_OPID set to "DX" during startup, the support menu shows otherGameObj. The
		// variable is cleared in finally so that later starts see it unset.
		Environment.SetEnvironmentVariable("ANDROID_OPID", "DX");
		try { Game.StartToTitle(); }
		finally { Environment.SetEnvironmentVariable("ANDROID_OPID", null); }
		Assert.True(EngineHost.Find<SupportMenu>().otherGameObj.activeSelf);
		Game.Restart();
		Game.StartToTitle();
		Assert.False(EngineHost.Find<SupportMenu>().otherGameObj.activeSelf);
		// SendMessage calls the handlers by name. The support popup opens at local y 60.
		EngineHost.SendMessage("SupportMenu", "OnSupportPopup", null);
		Assert.True(PopupManager.Instance.IsOpenPopup("Support"));
		Assert.Equal(60f, PopupManager.Instance.FindSavePrefab("Support").transform.localPosition.y);
		EngineHost.Find<SupportMenu>().OnEveryDayAttendPopup();
		Assert.True(PopupManager.Instance.IsOpenPopup("EveryDayAttend"));
		EngineHost.SendMessage("SupportMenu", "OnOtherGame", null);
		Assert.Contains(EngineHost.LogLines, line => line.StartsWith("AndroidUtil.OtherGame"));
		EngineHost.SendMessage("SupportMenu", "OnExit", null);
		Assert.True(PopupManager.Instance.IsOpenPopup("Default"));
		NoExceptions();
	}

	static void NoExceptions()
	{
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	static void Escape()
	{
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.Step();
	}
}
