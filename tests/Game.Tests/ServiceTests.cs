/*
 * Each test installs the game and, apart from the log test, starts it behind the title. It then
 * calls one service directly and checks what the service returns or shows. Texts from the string
 * table come back as a language prefix followed by the key, so the tests can see which language
 * was used.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Services other code calls: 37 table and string lookups, 38 popups, 39 the loading screen, 42 the Android bridge,
// 47 logging.
public class ServiceTests
{
	[Fact]
	public void LookupsReadTheTablesTheStringsInTheChosenLanguageAndTheOperatorsPrices()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		Assert.Equal("ko ST_SETTING_0000001", dataManager.GetString("ST_SETTING_0000001"));
		Assert.Equal("", dataManager.GetString("ST_NO_SUCH_KEY"));
		dataManager.languageType = GlobalData.LanguageType.CHINESE;
		Assert.Equal("zh ST_SETTING_0000001", dataManager.GetString(eStringTable.ST_SETTING_0000001));
		// The level step lies between 100 and 101: 100 is still level 1, and 101 is level 2.
		Assert.Equal(1, dataManager.GetLevel(100));
		Assert.Equal(2, dataManager.GetLevel(101));
		Assert.Equal(400, dataManager.GetMaxExp(2));
		Assert.Equal(10, dataManager.GetMaxLevel());
		Assert.Equal(DataManager.MarketCode.YD, dataManager.GetMarketCode());
		// The market code follows ANDROID_OPID: unset gives YD, and DX gives DX. The finally
		// clears the variable again so that it does not carry into later tests.
		Environment.SetEnvironmentVariable("ANDROID_OPID", "DX");
		try { Assert.Equal(DataManager.MarketCode.DX, dataManager.GetMarketCode()); }
		finally { Environment.SetEnvironmentVariable("ANDROID_OPID", null); }
		Assert.Equal(600, DataManager.FindPrice(2, DataManager.MarketCode.DX));
	}

	[Fact]
	public void APopupOpensWithItsTextsIsReusedAndClosesWithItsCallback()
	{
		Game.Install();
		Game.StartBehindTitle();
		PopupManager popups = PopupManager.Instance;
		bool closed = false;
		// The 1 picks the button layout: the second button shows and the first stays hidden. The
		// lambda runs when the popup closes.
		GameObject popup = popups.OpenPopup("Default", 1, null, () => closed = true, "ST_POP_ENDGAME_TITLE", "ST_POP_ENDGAME_NOTE");
		DefaultPopup view = popup.GetComponent<DefaultPopup>();
		Assert.True(popups.IsOpenPopup("Default"));
		Assert.True(popups.BlockBoxActiveState());
		Assert.True(view.btnObj[1].activeSelf);
		Assert.False(view.btnObj[0].activeSelf);
		Assert.Equal("ko ST_POP_ENDGAME_TITLE", view.textList[1].textArray[0].text);

		view.OnCancel();
		Assert.True(closed);
		Assert.False(popups.IsOpenPopup("Default"));
		Assert.False(popups.BlockBoxActiveState());
		// A closed popup is kept and reopened as the same object, until RemovePopup and one frame
		// destroy it.
		Assert.Same(popup, popups.OpenPopup("Default", 0, null, null, "ST_POP_ENDGAME_TITLE", "ST_POP_ENDGAME_NOTE"));
		popups.RemovePopup("Default");
		EngineHost.Step();
		Assert.Null(popups.FindSavePrefab("Default"));
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// see.
		Assert.True(popup == null);
	}

	[Fact]
	public void TheLoadingScreenShowsTheHeadphoneNoteAndFillsItsBarUpToAHundred()
	{
		Game.Install();
		Game.StartBehindTitle();
		CameraManager loading = CameraManager.Instance;
		loading.ShowLoading(true);
		Assert.True(loading.loading.activeSelf);
		Assert.True(loading.camera.activeSelf);
		Assert.Equal("ko ST_SOUND_INFO__0000001", loading.headPhoneText.text);
		Assert.Equal("0%", loading.loadingPercentText.text);
		loading.SetLoadingPercent(60);
		Assert.Equal("60%", loading.loadingPercentText.text);
		// The percentage adds up and stops at a hundred: 60 + 60 shows 100%, with the bar at scale
		// 30.
		loading.SetLoadingPercent(60);
		Assert.Equal("100%", loading.loadingPercentText.text);
		Assert.Equal(30f, loading.loadingBar.transform.localScale.x);
		// Hiding the camera is ignored while the loading screen is up; ShowLoading(false) hides
		// both.
		loading.ShowCamera(false);
		Assert.True(loading.camera.activeSelf);
		loading.ShowLoading(false);
		Assert.False(loading.loading.activeSelf);
		Assert.False(loading.camera.activeSelf);
	}

	[Fact]
	public void OnFirstUseTheSdkBridgeSignsInAndSavesWhetherTheSdkTakesOverTheExit()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.ExitAndroid = true;
		dataManager.SaveToPlayerPrefabs();
		PayControl pay = PayControl.Instance;
		Assert.Contains("登陆。。。。", EngineHost.LogLines);
		Assert.Same(pay, PayControl.Instance);
		Assert.True(pay.GetMusicState());
		Assert.False(SDKControl.checkApk());
		// ExitAndroid was saved as true before the bridge's first use. Reading false after a
		// restart shows that the bridge wrote its own value.
		Game.Restart();
		Assert.False(Game.StartBehindTitle().GetAccountData.ExitAndroid);
	}

	[Fact]
	public void TheLogFileGetsEachWrittenLineAndStartsOverPastTwoMegabytes()
	{
		Game.Install();
		LogManager log = LogManager.Instance;
		string file = log.pathForDocumentsFile("Log/Log.txt");
		log.Log(LogManager.eLogType.NORMAL, "not written", "Log.txt", false);
		log.Log(LogManager.eLogType.ERROR, "tests: an error line");
		Assert.Contains("Error: tests: an error line", EngineHost.LogLines);
		Assert.Contains("[ERROR] tests: an error line", File.ReadAllText(file));
		Assert.DoesNotContain("not written", File.ReadAllText(file));

		// 2,100,000 characters is more than 2 MB (2,097,152 bytes), so the next write replaces the
		// file and leaves a single line.
		File.WriteAllText(file, new string('x', 2100000));
		log.Log(LogManager.eLogType.WARNING, "tests: after the reset");
		string[] lines = File.ReadAllLines(file);
		Assert.Single(lines);
		Assert.EndsWith("[WARNING] tests: after the reset", lines[0]);
		Debugger.Log("tests: a debug line");
		Assert.Contains("tests: a debug line", EngineHost.LogLines);
	}
}
