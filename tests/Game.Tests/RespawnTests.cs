using UnityEngine;
using Xunit;

// The revive offered when the pilot's life runs out, and pause, resume with its count and quitting.
public class RespawnTests
{
	// The pilot, nearly out of life and not firing, flies into the wave's enemy; the revive panel opens.
	static RespawnUI Die(DataManager dataManager)
	{
		GamePlay.FirstEnemy();
		GamePlay.Until(() => !InputManager.Instance.IsHold && !GameTimer.Pause, 3f);
		GamePlay.Key("z");
		dataManager.GetInGameData.currentLife = 1;
		EngineHost.SetKey("up", true);
		RespawnUI respawn = EngineHost.Find<RespawnUI>();
		GamePlay.Until(() => respawn.gameObject.activeSelf, 4f);
		EngineHost.SetKey("up", false);
		return respawn;
	}

	[Theory]
	[InlineData(1u, 50000u)]
	[InlineData(0u, 49000u)]
	public void TheFreeRespawnIsUsedFirstThenJewelsAndThePilotFliesOn(uint free, uint jewelAfter)
	{
		DataManager dataManager = GamePlay.Start(1);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.respawnCount.Value = free;
		RespawnUI respawn = Die(dataManager);
		Assert.True(respawn.gameObject.activeSelf);

		LobbyPlay.Click(respawn, "OnRespawn");
		Assert.False(respawn.gameObject.activeSelf);
		Assert.Equal(0u, account.itemData.respawnCount.Value);
		Assert.Equal(jewelAfter, account.jewel.Value);
		Assert.Equal(1, GameSceneManager.Instance.CurrentRespawnCount);
		Assert.Equal(dataManager.GetInGameData.maxLife, dataManager.GetInGameData.currentLife);
		Assert.True(UnitControlManager.Instance.MainCharacter.gameObject.activeSelf);
	}

	// A free respawn gained after a revive paid with jewels is used on the next death, whatever the Ray held.
	[Fact]
	public void AFreeRespawnIsUsedOnTheSecondDeath()
	{
		DataManager dataManager = GamePlay.Start(1);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.respawnCount.Value = 0;
		LobbyPlay.Click(Die(dataManager), "OnRespawn");
		account.itemData.respawnCount.Value = 1;
		RespawnUI respawn = Die(dataManager);
		Assert.True(respawn.gameObject.activeSelf);

		LobbyPlay.Click(respawn, "OnRespawn");
		Assert.False(respawn.gameObject.activeSelf);
		Assert.Equal(0u, account.itemData.respawnCount.Value);
		Assert.Equal(2, GameSceneManager.Instance.CurrentRespawnCount);
	}

	// No free respawn and too few jewels: the jewel shop opens instead; closing the panel ends the run unsaved, unrewarded.
	[Fact]
	public void WithTooFewJewelsTheShopOpensAndClosingIsGameOver()
	{
		DataManager dataManager = GamePlay.Start(1);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.respawnCount.Value = 0;
		account.jewel.Value = 500;
		RespawnUI respawn = Die(dataManager);

		LobbyPlay.Click(respawn, "OnRespawn");
		Assert.Equal(500u, account.jewel.Value);
		PropertyStorePopup shop = LobbyPlay.Popup<PropertyStorePopup>("PropertyShop");
		Assert.NotNull(shop);
		Assert.True(GameSceneManager.Instance.gamePropertyStoreUI.gameObject.activeSelf);

		LobbyPlay.Click(shop, "OnCancel");
		LobbyPlay.Click(respawn, "OnClose");
		ResultUI result = GamePlay.ToResult();
		Assert.True(result.gameObject.activeSelf);
		Assert.False(GameSceneManager.Instance.isClear);
		Assert.Equal(0u, account.clearStageIndex.Value);
		// a failed first run pays no first-clear reward
		Assert.Equal(500u, account.jewel.Value);
		Assert.False(EngineHost.Find<RewardPopupUI>().gameObject.activeSelf);
	}

	[Fact]
	public void PauseFreezesPlayResumeCountsDownAndQuittingEndsTheRun()
	{
		DataManager dataManager = GamePlay.Start(1);
		Enemy enemy = GamePlay.FirstEnemy();
		GamePlay.Until(() => !InputManager.Instance.IsHold && !GameTimer.Pause, 3f);
		GamePlay.Key("escape");
		PausePopup pause = LobbyPlay.Popup<PausePopup>("Pause");
		Assert.NotNull(pause);
		Assert.True(GameTimer.Pause);
		Vector3 position = enemy.transform.position;
		EngineHost.Step(30);
		Assert.Equal(position, enemy.transform.position);

		LobbyPlay.Click(pause, "OnCancel");
		Assert.True(GameTimer.Pause);
		Assert.True(EngineHost.RunUntil(() => !GameTimer.Pause, 600f));
		Assert.False(InputManager.Instance.IsHold);

		GamePlay.Key("escape");
		LobbyPlay.Click(pause, "OnOkNotClose");
		LobbyPlay.Click(LobbyPlay.Popup<GameExitConfirmPopup>("GameExitConfirm"), "OnOk");
		Assert.True(GamePlay.ToResult().gameObject.activeSelf);
		Assert.False(GameSceneManager.Instance.isClear);
		Assert.Equal(0u, dataManager.GetAccountData.clearStageIndex.Value);
	}
}
