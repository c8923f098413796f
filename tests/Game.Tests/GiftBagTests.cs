/*
 * Each test opens a bag through DataManager.StarGiftBab at a node, then buys or cancels it. A free
 * bag grants at once and its gains are checked after a restart. A paid bag waits for the billing
 * answer a few frames later, and AndroidBilling.AnswerPaid decides whether that answer pays.
 */
using AccountData;
using UnityEngine;
using Xunit;

// Gift bags at their nodes, and their payments (billing answers unpaid; a test may switch it to paid).
public class GiftBagTests
{
	static myGiftBag OpenBag(DataManager dataManager, int node)
	{
		dataManager.StarGiftBab(node);
		Assert.True(PopupManager.Instance.IsOpenPopup("GiftBag"));
		// The bag is the popup PopupManager keeps, and the test at node 38 cancels this same
		// object after opening another bag.
		return PopupManager.Instance.FindSavePrefab("GiftBag").GetComponent<myGiftBag>();
	}

	[Fact]
	public void AFreeBagAfterAPassedLevelGrantsItsContentsAndSaves()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		myGiftBag bag = OpenBag(dataManager, 37);
		Assert.Equal("免费", bag.Price.text);
		bag.Buy_GiftBag();
		Assert.False(bag.gameObject.activeSelf);
		Assert.True(PopupManager.Instance.IsOpenPopup("RewardConfirm"));

		Game.Restart();
		AccountDataInfo account = Game.StartBehindTitle().GetAccountData;
		// 50000 + the bag's 3000 jewels, read after a restart to show that the purchase was saved.
		Assert.Equal(53000u, account.jewel.Value);
		Assert.Equal(9, account.GetMaterial(1));
		Assert.Equal(9, account.GetMaterial(3));
		Assert.Equal(2u, account.itemData.shopItem[(int)ShopItemType.MaxPower].Value);
		Assert.Equal(2u, account.itemData.shopItem[(int)ShopItemType.Defence1].Value);
		Assert.Equal(1u, account.RatText.Value);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	[Fact]
	public void APaidBagGoesToBillingWhichAnswersUnpaidAndGrantsNothing()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		myGiftBag bag = OpenBag(dataManager, 31);
		Assert.Equal("30元", bag.Price.text);
		bag.Buy_GiftBag();
		// Two steps let billing answer. The logged answer carries Result false, so pilot 2 is not
		// granted and the bag stays open.
		EngineHost.Step(2);
		Assert.Contains("onReciver,{\"Code\":1,\"Result\":false,\"SSID\":\"20\",\"PBID\":\"\"}", EngineHost.LogLines);
		Assert.Null(dataManager.GetAccountData.FindCharacter(2));
		Assert.True(bag.gameObject.activeSelf);

		bool closed = false;
		// Opening node 38 with a close callback; cancelling the shared bag object must call it.
		dataManager.StarGiftBab(38, false, null, () => closed = true);
		Assert.Equal(1u, dataManager.GetAccountData.GiftBagID.Value);
		bag.myOnCancel();
		Assert.True(closed);
		Assert.False(bag.gameObject.activeSelf);
	}

	[Fact]
	public void APaidBagThatBillingAnswersPaidGrantsThePilotAndABagAlreadyOwnedIsSkipped()
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		AndroidBilling.AnswerPaid = true;
		OpenBag(dataManager, 31).Buy_GiftBag();
		EngineHost.Step(2);
		Assert.NotNull(dataManager.GetAccountData.FindCharacter(2));
		// Paid: pilot 2 is owned and jewels are 50000 + 10000. Opening node 31 again then shows no
		// popup and calls the close callback at once.
		Assert.Equal(60000u, dataManager.GetAccountData.jewel.Value);

		PopupManager.Instance.RemovePopup("GiftBag");
		bool closed = false;
		dataManager.StarGiftBab(31, false, null, () => closed = true);
		Assert.True(closed);
		Assert.False(PopupManager.Instance.IsOpenPopup("GiftBag"));
	}

	[Fact]
	public void TheTitlesEnterGameBagIsRefusedByThePackageCheck()
	{
		Game.Install();
		TitleScene title = Game.StartToTitle();
		// Without StartBehindTitle the package check refuses, so the enter-game bag disables the
		// Stage button and no bag popup is ever made.
		title.StageBtn.enabled = true;
		title.GiftBag();
		Assert.False(title.StageBtn.enabled);
		Assert.Null(PopupManager.Instance.FindSavePrefab("GiftBag"));
	}
}
