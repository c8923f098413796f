/*
 * Each test sets up a run or an account behind the title, calls DataManager's results save, then
 * starts again on the same save folder and reads the account back, so the assertions check what
 * reached the save. Tampering is imitated by rewriting a guarded value's private field through
 * reflection.
 */
using System.Reflection;
using AccountData;
using UnityEngine;
using Xunit;

// Saving and loading the account, the results save with its tamper check, and UIntGuard's repair.
public class AccountTests
{
	// What a memory editor does: the plain copy of a guarded value changes, its shifted copy does not.
	static UIntGuard Tampered(UIntGuard guard, uint value)
	{
		// The struct is boxed first because SetValue on a value type changes only the boxed copy,
		// so the result must be unboxed from this same box.
		object boxed = guard;
		typeof(UIntGuard).GetField("value1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(boxed, value);
		return (UIntGuard)boxed;
	}

	/// <summary>
	/// Restart keeps the save folder, so this account is the one the last save wrote, not the one
	/// in memory.
	/// </summary>
	static AccountDataInfo Saved()
	{
		Game.Restart();
		return Game.StartBehindTitle().GetAccountData;
	}

	[Fact]
	public void TheResultsSaveAddsTheRunsGainsAndMarksTheClearedStage()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		GlobalData.InGameData run = dataManager.GetInGameData;
		run.stageSelectIndex = 2;
		run.gainJewel = 700;
		run.gainExp = 150;
		run.gainScore = 12345;
		run.rankStarCount = 3;
		dataManager.SaveToPlayerPrefabsResult(true);

		AccountDataInfo account = Saved();
		// The 50000 jewels a new account starts with, plus the run's 700.
		Assert.Equal(50700u, account.jewel.Value);
		Assert.Equal(2u, account.level.Value);
		Assert.Equal(12345, account.GetStageHighScore(2));
		Assert.Equal(2u, account.clearStageIndex.Value);
		Assert.False(account.IsFirstClearStage(2));
	}

	[Fact]
	public void AfterTenThousandSpentTheRunsJewelsCountDouble()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.myPurchase.Value = 10000;
		dataManager.GetInGameData.stageSelectIndex = 1;
		dataManager.GetInGameData.gainJewel = 700;
		dataManager.SaveToPlayerPrefabsResult(false);
		AccountDataInfo account = Saved();
		// With myPurchase at 10000 the 700 jewels count twice: 50000 + 1400 = 51400. The run was
		// saved as not cleared, so no stage is marked.
		Assert.Equal(51400u, account.jewel.Value);
		Assert.Equal(0u, account.clearStageIndex.Value);
	}

	[Fact]
	public void ATamperedValueIsRepairedOnReadAndTheResultsSaveRefusesIt()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		AccountDataInfo account = dataManager.GetAccountData;
		account.jewel = Tampered(account.jewel, 999999);
		dataManager.GetInGameData.stageSelectIndex = 1;
		dataManager.GetInGameData.gainJewel = 700;
		dataManager.SaveToPlayerPrefabsResult(true);
		Assert.Contains("Warning: SaveToPlayerPrefabs() Fail => Wrong Data ~~!! ", EngineHost.LogLines);
		// The refused save wrote nothing, so the reloaded account still has no cleared stage.
		Assert.Equal(0u, Saved().clearStageIndex.Value);

		// After Saved() this is the restarted engine's DataManager. Reading the tampered jewel
		// gives back the saved 50000, not 999999, and the repaired guard then passes CheckData.
		account = DataManager.Instance.GetAccountData;
		account.jewel = Tampered(account.jewel, 999999);
		Assert.Equal(50000u, account.jewel.Value);
		Assert.True(account.CheckData());
	}
}
