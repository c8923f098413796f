using UnityEngine;
using Xunit;

// The exits from the results panel and the item store that Retry and NextStage open in the game scene.
public class ResultTests
{
	static ResultUI Cleared(int stage)
	{
		DataManager dataManager = GamePlay.Start(stage);
		dataManager.GetAccountData.clearStageIndex.Value = (uint)(stage - 1);
		return GamePlay.ToResult();
	}

	// Retry (same stage) or NextStage: the item store opens; an item bought with jewels, then the start (stage 1 at
	// once, stage 3 after the stage-info warning's OK) begins the chosen stage in a fresh game scene, played to its
	// results.
	[Theory]
	[InlineData("Retry", 1, 1)]
	[InlineData("NextStage", 2, 3)]
	public void RetryOrNextStageBuysItemsInTheStoreAndReloadsTheGameScene(string button, int stage, int next)
	{
		ResultUI result = Cleared(stage);
		DataManager dataManager = DataManager.Instance;
		dataManager.GetAccountData.itemData.shopItem[1].Value = 0;
		uint jewel = dataManager.GetAccountData.jewel.Value;
		LobbyPlay.Click(result, button);
		ItemControl store = LobbyPlay.Popup<ItemControl>("ItemShop");
		Assert.NotNull(store);
		store.toggleGroup.SelectedIndex = 1;
		LobbyPlay.Click(store, "OnSkillButtonDown");
		LobbyPlay.Click(store, "OnSkillButtonUp");
		Assert.Equal(next == 3, LobbyPlay.GameStart(store) != null);
		EngineHost.Step(2);

		Assert.NotSame(result, EngineHost.Find<ResultUI>());
		Assert.NotNull(GameSceneManager.Instance);
		Assert.Equal(next, dataManager.GetInGameData.stageSelectIndex);
		Assert.Equal(new[] { 44 }, dataManager.GetInGameData.buyItemList);
		Assert.True(dataManager.GetAccountData.jewel.Value < jewel);
		Assert.NotNull(GamePlay.FirstEnemy());
		Assert.True(GamePlay.ToResult().gameObject.activeSelf);
	}

	// Stage 4 is paid and not bought: NextStage from stage 3 goes back to the lobby's stage select instead.
	[Fact]
	public void NextStageToAnUnboughtPaidStageGoesBackToStageSelect()
	{
		ResultUI result = Cleared(3);
		LobbyPlay.Click(result, "NextStage");
		Assert.Equal(GlobalData.MAINMENU_STEP.GO_STAGESELECT, DataManager.Instance.GetStepData.mainMenuStep);
		Assert.False(PopupManager.Instance.IsOpenPopup("ItemShop"));
		EngineHost.Step(2);
		Assert.NotNull(MainMenuScene.Instance);
		Assert.Null(GameSceneManager.Instance);
	}

	[Fact]
	public void ExitGoesBackToTheLobby()
	{
		ResultUI result = Cleared(1);
		LobbyPlay.Click(result, "Exit");
		EngineHost.Step(2);
		Assert.NotNull(MainMenuScene.Instance);
		Assert.Null(GameSceneManager.Instance);
	}

	static DataManager InTheRun()
	{
		DataManager dataManager = GamePlay.Start(1);
		GamePlay.FirstEnemy();
		GamePlay.Until(() => false, 2f);
		return dataManager;
	}

	// Each item is chosen in the store's toggle group and its skill button pressed and released.
	static void Pick(GameStoreUI store, params int[] items)
	{
		foreach (int item in items)
		{
			LobbyPlay.Toggle(store.toggleGroup, item);
			LobbyPlay.Click(store, "OnSkillButtonDown");
			LobbyPlay.Click(store, "OnSkillButtonUp");
		}
	}

	// The in-run store (the store button on the life gauge) stops the game and shows its title and material title;
	// its start buys what was chosen (item 0 for jewels, item 2 with a prepaid unit; item 1 chosen and dropped is
	// neither bought nor charged), and play resumes after its 3-2-1 count with the bought skills on the pilot.
	[Fact]
	public void TheInRunStoreStopsPlayAndItsStartBuysThePaidItemsAndResumesAfterItsCount()
	{
		DataManager dataManager = InTheRun();
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.shopItem[0].Value = account.itemData.shopItem[1].Value = 0;
		account.itemData.shopItem[2].Value = 1;
		uint jewel = account.jewel.Value;
		LobbyPlay.Click(GameSceneManager.Instance, "OnStoreBtn");
		GameStoreUI store = GameSceneManager.Instance.gameStoreUI;
		Assert.True(store.gameObject.activeSelf);
		Assert.True(GameTimer.Pause);
		Assert.True(InputManager.Instance.IsHold);
		Assert.Contains("ST_LAUNCH_READY_SCENE_000001", store.titleText.text);
		Assert.Contains("ST_PIOLOT_UPGRADE_000009", store.materialTitleText.text);

		Pick(store, 0, 1, 1, 2);
		LobbyPlay.Click(store, "OnGameStart");
		Assert.True(EngineHost.RunUntil(() => !GameTimer.Pause, 600f));
		Assert.False(store.gameObject.activeSelf);
		Assert.False(InputManager.Instance.IsHold);
		Assert.Equal(new[] { 43, 45 }, dataManager.GetInGameData.buyItemList);
		Assert.Equal(jewel - 1000, account.jewel.Value);
		Assert.Equal(0u, account.itemData.shopItem[2].Value);
		Assert.Contains(eSKILL.BUY_FULL_LEVELUP, UnitControlManager.Instance.MainCharacter.BuffType);
	}

	// Two paid items that together cost more than the jewels held: the second is refused, nothing is charged.
	[Fact]
	public void TheInRunStoreRefusesPicksThatTogetherCostMoreThanTheJewelsHeld()
	{
		DataManager dataManager = InTheRun();
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.shopItem[0].Value = account.itemData.shopItem[1].Value = 0;
		account.jewel.Value = 2000;
		LobbyPlay.Click(GameSceneManager.Instance, "OnStoreBtn");
		GameStoreUI store = GameSceneManager.Instance.gameStoreUI;
		Pick(store, 0, 1);
		LobbyPlay.Click(store, "OnGameStart");
		Assert.Equal(2000u, account.jewel.Value);
	}

	// An item held in stock is used even when the jewels would not pay its price.
	[Fact]
	public void TheInRunStoreUsesAHeldItemWhateverTheJewels()
	{
		DataManager dataManager = InTheRun();
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.shopItem[2].Value = 1;
		account.jewel.Value = 500;
		LobbyPlay.Click(GameSceneManager.Instance, "OnStoreBtn");
		GameStoreUI store = GameSceneManager.Instance.gameStoreUI;
		Pick(store, 2);
		LobbyPlay.Click(store, "OnGameStart");
		Assert.Equal(new[] { 45 }, dataManager.GetInGameData.buyItemList);
		Assert.Equal(0u, account.itemData.shopItem[2].Value);
		Assert.Equal(500u, account.jewel.Value);
	}
}
