/*
 * Drives the lobby from a played account through LobbyPlay: the stage map, choosing a stage, the
 * item shop, starting a game, unlocking a paid stage and returning to the title. Each test calls
 * Game.Install, then enters the lobby with a callback that sets account fields before the title's
 * Stage button is pressed. It then sends handler messages in the order the scene's own buttons and
 * animation events would, stepping the engine where needed. Results are read from DataManager's
 * step, in-game and account data, and from scene objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Lobby and stage map.
public class LobbyTests
{
	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void TheStageMapOpensUpToTheClearedStageAndReturnFromTheLobbySavesAndGoesToTheTitle(int cleared)
	{
		Game.Install();
		// The callback runs before the lobby loads, so main pilot 1 and the cleared index are
		// already in place when the map is built.
		MainMenuScene lobby = LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.clearStageIndex.Value = (uint)cleared; });
		DataManager dataManager = DataManager.Instance;
		Assert.Equal(GlobalData.IN_MAINMENU_STEP.INLOBBY, dataManager.GetStepData.inMainMenuStep);

		StageStep map = LobbyPlay.StageMap();
		Assert.Equal(GlobalData.IN_MAINMENU_STEP.INSTAGE, dataManager.GetStepData.inMainMenuStep);
		Assert.Equal(8, map.StepControlList.Count);
		// The cleared stage carries the running animation, and the next one carries the open mark
		// on its normal or middle variant. For example, with cleared = 2, controls 2 and 3 are
		// checked.
		Assert.True(map.StepControlList[cleared].animControl.activeSelf);
		Assert.True(map.StepControlList[cleared + 1].normalStep.openMark.activeSelf || map.StepControlList[cleared + 1].middleStep.openMark.activeSelf);

		// Return from the stage map goes back to the lobby (step NONE), not to the title.
		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnReturnBtnClick");
		Assert.Equal(GlobalData.IN_MAINMENU_STEP.NONE, dataManager.GetStepData.inMainMenuStep);
		// Replays the upper view's opening so the lobby is active again; the second Return then
		// leaves for the title.
		LobbyPlay.Click(lobby.upperViewManager, "OnStart");
		EngineHost.Step();
		dataManager.GetAccountData.SaveJewel(-1000);
		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnReturnBtnClick");
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<TitleScene>());
		Assert.Null(MainMenuScene.Instance);

		Game.Restart();
		// 50000 less the 1000 taken before leaving, read back after a restart, so the change was
		// saved on the way out.
		Assert.Equal(49000u, Game.StartBehindTitle().GetAccountData.jewel.Value);
	}

	[Fact]
	public void WithNoMainPilotStageSelectShowsTheNoPilotPopupAndStaysInTheLobby()
	{
		Game.Install();
		// No main pilot slot is set here, which is what makes stage select refuse.
		LobbyPlay.Enter(account => { });
		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnStageSelectBtnClick");
		Assert.Contains("ST_STGAE_VIEW_000002", LobbyPlay.DefaultNote());
		Assert.Equal(GlobalData.IN_MAINMENU_STEP.INLOBBY, DataManager.Instance.GetStepData.inMainMenuStep);
	}

	// Stage, then the item shop: item 0 from the prepaid stock, items 1 and 2 with jewels (1500 + 2000). Stage 1 is
	// below a new pilot's power and starts at once; stage 3 is above it, so the stage-info warning (the enemy's power
	// and the pilot's) comes first.
	[Theory]
	[InlineData(0, null)]
	[InlineData(2, "^CFFC000FFko ST_STAGE_SCENE_000007 : ^CFF0000FF300|^CFFC000FFko ST_STAGE_SCENE_000008 : ^cffff10")]
	public void AChosenStageAndItsBoughtItemsReachTheGameScene(int stage, string warning)
	{
		Game.Install();
		LobbyPlay.Enter(account =>
		{
			account.SaveMainCharacterSlot(1);
			account.clearStageIndex.Value = 2;
			// Items 1 and 2 get no stock, so they must be bought with jewels; item 0 keeps its
			// stock.
			account.itemData.shopItem[1].Value = 0;
			account.itemData.shopItem[2].Value = 0;
		});
		StageStep map = LobbyPlay.StageMap();
		LobbyPlay.Toggle(map.toggleButton, stage);
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager, "OnStageStep");
		// The line effect's end event is what brings up the item shop.
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager.lineEffect, "OnLineEffectEnd");
		ItemControl shop = LobbyPlay.Popup<ItemControl>("ItemShop");
		for (int i = 0; i < 3; i++)
		{
			LobbyPlay.Toggle(shop.toggleGroup, i);
			LobbyPlay.Click(shop, "OnSkillButtonDown");
			LobbyPlay.Click(shop, "OnSkillButtonUp");
		}
		// 50000 − 1500 − 2000 = 46500. Item 0 costs nothing because it comes from stock.
		Assert.Equal("46500", MainMenuScene.Instance.upperViewManager.property.myJewel.text);

		Assert.Equal(warning, LobbyPlay.GameStart(shop));
		EngineHost.Step();
		DataManager dataManager = DataManager.Instance;
		Assert.NotNull(EngineHost.Find<GameSceneManager>());
		// The selected index is the toggle index plus one: toggle 0 gives 1, and toggle 2 gives 3.
		Assert.Equal(stage + 1, dataManager.GetInGameData.stageSelectIndex);
		// Shop rows 0, 1 and 2 reach the game as item ids 43, 44 and 45.
		Assert.Equal(new[] { 43, 44, 45 }, dataManager.GetInGameData.buyItemList);
		Assert.Equal(46500u, dataManager.GetAccountData.jewel.Value);
		Assert.Equal(0u, dataManager.GetAccountData.itemData.shopItem[0].Value);
	}

	// An item from the stock is used at no cost, so it is taken even with no jewels left.
	[Fact]
	public void AStockedItemIsTakenWithoutJewels()
	{
		Game.Install();
		// Zero jewels, so only the stocked item 0 can be taken.
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.jewel.Value = 0; });
		LobbyPlay.Toggle(LobbyPlay.StageMap().toggleButton, 0);
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager, "OnStageStep");
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager.lineEffect, "OnLineEffectEnd");
		ItemControl shop = LobbyPlay.Popup<ItemControl>("ItemShop");
		LobbyPlay.Toggle(shop.toggleGroup, 0);
		LobbyPlay.Click(shop, "OnSkillButtonDown");
		LobbyPlay.Click(shop, "OnSkillButtonUp");
		LobbyPlay.GameStart(shop);
		EngineHost.Step();
		DataManager dataManager = DataManager.Instance;
		Assert.Equal(new[] { 43 }, dataManager.GetInGameData.buyItemList);
		Assert.Equal(0u, dataManager.GetAccountData.itemData.shopItem[0].Value);
	}

	[Fact]
	public void AStageBeyondTheClearedOneIsNotEntered()
	{
		Game.Install();
		// The cleared index keeps its default, so toggle 1 lies beyond it.
		LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		StageStep map = LobbyPlay.StageMap();
		LobbyPlay.Toggle(map.toggleButton, 1);
		LobbyPlay.Click(MainMenuScene.Instance.stageStepManager, "OnStageStep");
		// Neither the selection nor the line effect starts.
		Assert.Equal(0, DataManager.Instance.GetInGameData.stageSelectIndex);
		Assert.False(MainMenuScene.Instance.stageStepManager.lineEffect.gameObject.activeSelf);
	}

	// Stage 4 is bought with cash: billing answers unpaid, so it stays locked with the code's failure popup.
	[Fact]
	public void APaidStageStaysLockedWhenBillingAnswersUnpaid()
	{
		Game.Install();
		// With cleared index 3, map control 3 is reachable but still locked.
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.clearStageIndex.Value = 3; });
		StepControl paid = LobbyPlay.StageMap().StepControlList[3];
		Assert.True(paid.locked.activeSelf);

		LobbyPlay.Click(paid, "OnPurchase");
		LobbyPlay.Click(LobbyPlay.Popup<PuchaseByCashPopup>("PuchaseByCash"), "OnOk");
		// Two steps let billing answer before the popup and the buy state are checked.
		EngineHost.Step(2);
		Assert.Contains("ST_PURCHASE_JEWEL_000008", LobbyPlay.DefaultNote());
		Assert.False(DataManager.Instance.GetAccountData.newStageBuyState);
		// Waits long enough for the map to refresh before the lock is checked again.
		EngineHost.RunSeconds(3f);
		Assert.True(paid.locked.activeSelf);
	}

	// Paid (only a test switches billing to paid), or a total spend of 3000 (30.00): the lock opens.
	[Theory]
	[InlineData(true, 0u)]
	[InlineData(false, 3000u)]
	public void APaidStageOpensWhenPaidOrOnceTheTotalSpendReaches3000(bool pay, uint spent)
	{
		Game.Install();
		// The spend total is set before the map loads, so the spent = 3000 case needs no purchase.
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.clearStageIndex.Value = 3; account.myPurchase.Value = spent; });
		StepControl paid = LobbyPlay.StageMap().StepControlList[3];
		if (pay)
		{
			// Billing is switched to answer paid before the purchase is asked for.
			AndroidBilling.AnswerPaid = true;
			LobbyPlay.Click(paid, "OnPurchase");
			LobbyPlay.Click(LobbyPlay.Popup<PuchaseByCashPopup>("PuchaseByCash"), "OnOk");
			EngineHost.Step(2);
			Assert.True(DataManager.Instance.GetAccountData.newStageBuyState);
			// Cancelling the confirm popup does not undo the buy state checked just above.
			LobbyPlay.Click(LobbyPlay.Popup<PurchaseConfirmPopup>("PurchaseConfirm"), "OnCancel");
		}
		EngineHost.RunSeconds(3f);
		Assert.False(paid.locked.activeSelf);
	}
}
