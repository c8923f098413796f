/*
 * One helper loads MainMenu, steps one frame and opens the Support popup through the package store
 * button's settings handler. Another helper finds the sound player whose clip is Main_BGM. The
 * tests press the switches with SendMessage to the popup's object name. The music test restarts
 * the game to check that the next lobby load applies the saved BGM switch.
 */
using UnityEngine;
using Xunit;

// Settings (FX and BGM switches, about and help texts) and sound following the saved switches.
public class SettingsTests
{
	static SupportPopup OpenSettingsInTheLobby()
	{
		EngineHost.LoadScene("MainMenu");
		EngineHost.Step();
		EngineHost.Find<PackageStoreButton>().onSetButtonClick();
		return PopupManager.Instance.FindSavePrefab("Support").GetComponent<SupportPopup>();
	}

	static AudioSource LobbyMusic()
	{
		// Players without a clip are skipped before the name is read. If no player holds Main_BGM,
		// Find returns null and .audio throws.
		return SoundManager.Instance.soundPlayerList.Find(player => player.audio.clip != null && player.audio.clip.name == "Main_BGM").audio;
	}

	[Fact]
	public void TheMusicSwitchMutesTheLobbyMusicAndTheNextStartKeepsItOff()
	{
		Game.Install();
		Game.StartBehindTitle();
		SupportPopup settings = OpenSettingsInTheLobby();
		Assert.Equal("ko ST_SETTING_0000001", settings.title.text);
		Assert.True(LobbyMusic().isPlaying);
		Assert.Equal(1f, LobbyMusic().volume);
		Assert.True(settings.slideStateList[1].on.activeSelf);

		// OnSoundButton_2 toggles the music: the volume drops to 0, and row 1's on mark gives way
		// to its off mark.
		EngineHost.SendMessage(settings.name, "OnSoundButton_2", null);
		Assert.Equal(0f, LobbyMusic().volume);
		Assert.False(settings.slideStateList[1].on.activeSelf);
		Assert.True(settings.slideStateList[1].off.activeSelf);

		Game.Restart();
		Assert.False(Game.StartBehindTitle().GetAccountData.mBGMSound_On);
		settings = OpenSettingsInTheLobby();
		Assert.Equal(0f, LobbyMusic().volume);
		EngineHost.SendMessage(settings.name, "OnSoundButton_2", null);
		Assert.Equal(1f, LobbyMusic().volume);
		Assert.True(DataManager.Instance.GetAccountData.mBGMSound_On);
	}

	[Fact]
	public void TheEffectsSwitchSilencesButtonSounds()
	{
		Game.Install();
		Game.StartBehindTitle();
		SupportPopup settings = OpenSettingsInTheLobby();
		EngineHost.SendMessage(settings.name, "OnSoundButton_1", null);
		Assert.False(DataManager.Instance.GetAccountData.mFXSound_On);
		// With effects off, the one-shot still plays, but at volume 0.
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);
		AudioSource button = SoundManager.Instance.oneShotSoundList.Find(player => player.audio.clip.name == "Button_04").audio;
		Assert.Equal(0f, button.volume);
		// An unknown clip name gives -1 instead of a player.
		Assert.Equal(-1, MainMenuScene.Instance.lobbySound.PlayAudio("No_Such_Clip", true, eSoundType.BGM));
	}

	[Fact]
	public void AboutShowsTheOperatorsTextAndHelpTheInstructions()
	{
		Game.Install();
		Game.StartBehindTitle();
		SupportPopup settings = OpenSettingsInTheLobby();
		EngineHost.SendMessage(settings.name, "OnAbout", null);
		Assert.True(settings.subPopup.activeSelf);
		Assert.Equal("ko ST_SETTING_0000006", settings.subText.text);
		Assert.Equal("ko ST_ABOUT_0000001_JS", settings.subPopupText.text);
		// OnSubPopupActive closes the sub popup and shows the main one again.
		EngineHost.SendMessage(settings.name, "OnSubPopupActive", null);
		Assert.False(settings.subPopup.activeSelf);
		Assert.True(settings.mainPopup.activeSelf);

		EngineHost.SendMessage(settings.name, "OnCounsel", null);
		Assert.True(settings.Help.activeSelf);
		Assert.Equal("ko ST_GAMEINSTRUCTION", settings.subPopupText.text);
	}
}
