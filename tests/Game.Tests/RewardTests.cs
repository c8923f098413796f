/*
 * Each test builds the game scene the same way: it installs the game and starts it behind the
 * title, sets stage mode with stage index 2, loads GameScene and steps one frame. The card tests
 * make a copy of a panel taken from the scene's ResultUI, load its cards and let 3.5 s pass before
 * acting. The saving checks restart the game and read the account again from a new start.
 */
using AccountData;
using UnityEngine;
using Xunit;

// The card-flip bonus after a stage and the first-clear reward popup, in the game scene.
public class RewardTests
{
	static DataManager StartTheGameScene()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.playerMode = PlayerMode.StageMode;
		dataManager.GetInGameData.stageSelectIndex = 2;
		EngineHost.LoadScene("GameScene");
		EngineHost.Step();
		return dataManager;
	}

	// What the results do after a stage when the month card is on: the card panel copied and its cards loaded.
	static CardManager OpenCardPanel()
	{
		GameObject panel = (GameObject)Object.Instantiate(EngineHost.Find<ResultUI>().CM);
		CardManager cards = panel.GetComponent<CardManager>();
		cards.LoadCardInfo(0);
		EngineHost.RunSeconds(3.5f);
		return cards;
	}

	[Fact]
	public void ThePickedCardsRewardIsGrantedAndSavedAndASecondPickIsIgnored()
	{
		DataManager dataManager = StartTheGameScene();
		CardManager cards = OpenCardPanel();
		Assert.Equal("20", cards.Price.text);
		// A fixed seed makes the drawn reward repeatable, so card 3 can be expected to hold index
		// 0.
		EngineHost.SetSeed(1);
		cards.cards[3].SelectCard();
		cards.cards[4].SelectCard();
		EngineHost.RunSeconds(2.1f);
		Assert.Equal(0, cards.cards[3].cardInfo.Index);
		Assert.True(PopupManager.Instance.IsOpenPopup("PurchaseConfirm"));
		Assert.True(cards.BtnGetAll.activeSelf);
		Game.Restart();
		// Jewels begin at 50000, as the paid-claim test shows, so 50500 after a restart means the
		// pick added 500 and that it was saved.
		Assert.Equal(50500u, Game.StartBehindTitle().GetAccountData.jewel.Value);
	}

	[Fact]
	public void ClaimingAllCardsIsPaidAndBillingAnswersUnpaidUnlessATestSwitchesItToPaid()
	{
		DataManager dataManager = StartTheGameScene();
		CardManager cards = OpenCardPanel();
		cards.getAll();
		EngineHost.Step(2);
		Assert.Equal(50000u, dataManager.GetAccountData.jewel.Value);
		Assert.True(cards.BtnGetAll.activeSelf);

		AndroidBilling.AnswerPaid = true;
		cards.getAll();
		EngineHost.Step(2);
		AccountDataInfo account = dataManager.GetAccountData;
		Assert.False(cards.BtnGetAll.activeSelf);
		// 50000 + 1500: only the second, paid call added jewels.
		Assert.Equal(51500u, account.jewel.Value);
		Assert.Equal(6, account.GetMaterial(1));
		Assert.Equal(6, account.GetMaterial(3));
		Assert.Equal(1u, account.RatText.Value);
		Assert.True(PopupManager.Instance.IsOpenPopup("RewardConfirm"));
	}

	[Fact]
	public void AFirstClearOpensTheStagesRewardOnceAndSavesIt()
	{
		DataManager dataManager = StartTheGameScene();
		GameSceneManager.Instance.isClear = true;
		GameSceneManager.Instance.OpenRewardPopup();
		RewardPopupUI reward = EngineHost.Find<RewardPopupUI>();
		Assert.True(reward.gameObject.activeSelf);
		Assert.True(reward.jewelObject.activeSelf);
		Assert.Equal("2000", reward.jewelText.text);
		GameSceneManager.Instance.OpenRewardPopup();
		// The second OpenRewardPopup pays nothing: 50000 + 2000 once gives 52000, not 54000.
		Assert.Equal(52000u, dataManager.GetAccountData.jewel.Value);
		Game.Restart();
		Assert.Equal(52000u, Game.StartBehindTitle().GetAccountData.jewel.Value);
	}
}
