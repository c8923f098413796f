using System;
using UnityEngine;
using Xunit;

// The daily boss raid from the lobby's Boss mode (its count, the daily reset, the grade from the points, the
// reward once the day's raids are done).
public class BossRaidTests
{
	static BossRaidPopup OpenRaid(Action<AccountData.AccountDataInfo> played)
	{
		Game.Install();
		LobbyPlay.Enter(account =>
		{
			account.SaveMainCharacterSlot(1);
			account.clearStageIndex.Value = 6;
			played(account);
		});
		// the title's Boss button chose the mode
		DataManager.Instance.GetAccountData.playerMode = AccountData.PlayerMode.BossMode;
		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnStageSelectBtnClick");
		return LobbyPlay.Popup<BossRaidPopup>("BossRaidPopup");
	}

	[Theory]
	[InlineData(0u, 1u)]
	[InlineData(2u, 3u)]
	public void ARaidIsCountedPlayedForPointsAndGraded(uint played, uint count)
	{
		BossRaidPopup raid = OpenRaid(account => account.bossRaidData.bossRaidCount.Value = played);
		Assert.Contains(played + " / 3", raid.raidCountText.text);
		Assert.True(raid.continueBtn.activeSelf);

		LobbyPlay.Click(raid, "Continue");
		LobbyPlay.Click(LobbyPlay.Popup<ItemControl>("ItemShop"), "OnGameStart");
		Assert.NotNull(GamePlay.FirstEnemy());
		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		Assert.Equal(count, account.bossRaidData.bossRaidCount.Value);
		Assert.True(dataManager.GetInGameData.isBossRaid);
		Assert.Equal("BossRaid1", StageManager.Instance.CurrentGroup.name);

		int material2 = account.GetMaterial(2);
		GamePlay.ToResult();
		Assert.True(account.bossRaidData.myPoint.Value > 0);
		// the points reach grade S (30000); the grade's reward comes once the day's last raid is done
		Assert.Equal((uint)GlobalData.eBossRaidGrade.S_GRADE, account.bossRaidData.lastMyGrade.Value);
		Assert.Equal(count == 3, PopupManager.Instance.IsOpenPopup("BossRaidRewardPopup"));
		// grade S's reward popup credits its materials 1 and 2 (5 each; the raid's stars pay material 1 alone)
		Assert.Equal(material2 + (count == 3 ? 5 : 0), account.GetMaterial(2));
		Assert.Equal(count == 3, account.bossRaidData.lastBossStageIndex.Value == 0);
	}

	// After the day's three raids the popup offers only the paid retry, which billing refuses; on a new day the count
	// starts again.
	[Fact]
	public void TheDailyCountIsCappedItsPaidRetryRefusedAndResetTheNextDay()
	{
		BossRaidPopup raid = OpenRaid(account => account.bossRaidData.bossRaidCount.Value = 3);
		Assert.False(raid.continueBtn.activeSelf);
		Assert.True(raid.reTryBtn.activeSelf);
		LobbyPlay.Click(raid, "ReTry");
		LobbyPlay.Click(LobbyPlay.Popup<BasePopup>("PuchaseByCash"), "OnOk");
		EngineHost.Step(2);
		Assert.Equal(3u, DataManager.Instance.GetAccountData.bossRaidData.bossRaidCount.Value);

		DateTime yesterday = DateTime.Now.AddDays(-1);
		raid = OpenRaid(account =>
		{
			account.bossRaidData.bossRaidCount.Value = 3;
			account.SetBossRaidLastConnect(yesterday);
		});
		Assert.Equal(0u, DataManager.Instance.GetAccountData.bossRaidData.bossRaidCount.Value);
		Assert.True(raid.continueBtn.activeSelf);
	}

	// A reward received on the last day of last year does not close today's raids.
	[Fact]
	public void ARewardFromAnEarlierMonthLeavesTheRaidOpen()
	{
		BossRaidPopup raid = OpenRaid(account => account.SetBossRaidReceiveReward(new DateTime(DateTime.Now.Year - 1, 12, 31)));
		Assert.True(raid.continueBtn.activeSelf);
		Assert.False(raid.reTryBtn.activeSelf);
	}
}
