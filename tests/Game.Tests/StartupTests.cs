/*
 * Runs the game from a fresh install through the engine host and checks its first scenes and the
 * new account. One step of InitScene replaces it with the title, and a start after Game.Restart
 * reads back whatever SaveToPlayerPrefabs stored.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void StartGoesToTheTitleWhichRefusesThePackageAndDisablesItsButtons()
	{
		Game.Install();
		EngineHost.LoadScene("InitScene");
		Assert.NotNull(EngineHost.Find<InitScene>());

		EngineHost.Step();
		Assert.Null(EngineHost.Find<InitScene>());
		Assert.NotNull(EngineHost.Find<TitleScene>());

		EngineHost.RunSeconds(1f);
		TitleScene title = EngineHost.Find<TitleScene>();
		Assert.Contains("版本号不对。。。。。", EngineHost.LogLines);
		Assert.False(title.StageBtn.enabled);
		Assert.False(title.BossBtn.enabled);
		Assert.False(title.StoreBtn.enabled);
		Assert.False(title.Counsel.enabled);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	[Fact]
	public void BehindTheTitleANewAccountIsLoadedKeptAcrossLoadsAndReadAgainOnTheNextStart()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		Assert.Equal(50000u, account.jewel.Value);
		Assert.NotNull(account.FindCharacter(1));
		Assert.True(account.FindWeaponPartsList(1));

		EngineHost.Find<TitleScene>().PlayAnimation();
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<PlayAnimation>());
		// The DataManager outlives the scene load: it is still DataManager.Instance and still
		// compares unequal to null.
		Assert.Same(dataManager, DataManager.Instance);
		Assert.False(dataManager == null);

		account.SaveJewel(-2000);
		dataManager.SaveToPlayerPrefabs();

		// The restarted game reads 50000 - 2000 = 48000 jewels, which shows the spend was saved
		// before the restart.
		Game.Restart();
		Assert.Equal(48000u, Game.StartBehindTitle().GetAccountData.jewel.Value);
	}
}
