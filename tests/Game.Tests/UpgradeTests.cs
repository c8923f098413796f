/*
 * Tests the lobby's upgrade popup against the saved account. OpenUpgrade installs the game and
 * enters the lobby with pilot 1 as main and the jewels set to a given amount, then opens the
 * popup. When jewels fall short of a price, the PropertyShop popup opens and nothing is spent.
 */
using UnityEngine;
using Xunit;

// Pilot upgrade and upgrade materials, from the lobby's upgrade button.
public class UpgradeTests
{
	static UpgradePopup OpenUpgrade(uint jewel)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account =>
		{
			account.SaveMainCharacterSlot(1);
			// SaveJewel takes a change, so passing the difference lands the count exactly on the
			// target. For example, 400 - 50000 = -49600, which needs int arithmetic.
			account.SaveJewel((int)jewel - (int)account.jewel.Value);
		});
		LobbyPlay.Click(lobby.upperViewManager.packageStoreBtn, "OnUpgradeButtonClick");
		return LobbyPlay.Popup<UpgradePopup>("Upgrade");
	}

	// Fuel (slot 0: material 1 x1, 500 jewels) and power (slot 1: material 2 x1, 500 jewels) of the main pilot; its
	// slot then shows the new stat (and the next) and, on its own label, the next upgrade's price.
	[Theory]
	[InlineData(0, 1, "110^cff0f (120)")]
	[InlineData(1, 2, "12^cff0f (14)")]
	public void AnUpgradeRaisesTheStatSpendsItsMaterialAndJewelsAndSaves(int slot, int material, string stat)
	{
		UpgradePopup upgrade = OpenUpgrade(50000);
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		LobbyPlay.Click(upgrade.upgradeMgr.slotMgr.upgradeSlot[slot], "OnUpgradeButton");
		AccountData.AccountDataInfo.ChracterData pilot = account.FindCharacter(1);
		// One upgrade spends one of its material (4 → 3) and 500 jewels (50000 → 49500), updates
		// the lobby's jewel label, and prices the next upgrade at 1000.
		Assert.Equal(1u, slot == 0 ? pilot.fuel.Value : pilot.power.Value);
		Assert.Equal(3, account.GetMaterial(material));
		Assert.Equal(49500u, account.jewel.Value);
		Assert.Equal("49500", MainMenuScene.Instance.upperViewManager.property.myJewel.text);
		Assert.EndsWith(stat, upgrade.upgradeMgr.slotMgr.upgradeSlot[slot].valueText.text);
		Assert.Equal("1000", upgrade.upgradeMgr.slotMgr.upgradeSlot[slot].price.text);

		// After a restart the stat still reads 1, which shows the upgrade was saved.
		Game.Restart();
		pilot = Game.StartBehindTitle().GetAccountData.FindCharacter(1);
		Assert.Equal(1u, slot == 0 ? pilot.fuel.Value : pilot.power.Value);
	}

	[Fact]
	public void WithTooFewJewelsTheUpgradeOpensTheJewelShopAndRaisesNothing()
	{
		// 400 jewels is below the 500 price, so fuel stays at 0 and the jewels stay at 400.
		UpgradePopup upgrade = OpenUpgrade(400);
		LobbyPlay.Click(upgrade.upgradeMgr.slotMgr.upgradeSlot[0], "OnUpgradeButton");
		Assert.True(PopupManager.Instance.IsOpenPopup("PropertyShop"));
		Assert.Equal(0u, DataManager.Instance.GetAccountData.FindCharacter(1).fuel.Value);
		Assert.Equal(400u, DataManager.Instance.GetAccountData.jewel.Value);
	}

	[Fact]
	public void BeforeTutorialStep3TheUpgradeButtonOnlyExplains()
	{
		Game.Install();
		// Below tutorial step 3, the button shows only a note containing ST_SHOP_EVENT_000007 and
		// opens no StoreCover.
		MainMenuScene lobby = LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.tutorialComplete.Value = 2; });
		LobbyPlay.Click(lobby.upperViewManager.packageStoreBtn, "OnUpgradeButtonClick");
		Assert.Contains("ST_SHOP_EVENT_000007", LobbyPlay.DefaultNote());
		Assert.False(PopupManager.Instance.IsOpenPopup("StoreCover"));
	}

	// Material 1 (1000 jewels) and material 3 (3000): five more of it.
	[Theory]
	[InlineData(0, 1000u)]
	[InlineData(2, 3000u)]
	public void BuyingAMaterialAddsFiveForItsPrice(int row, uint price)
	{
		UpgradePopup upgrade = OpenUpgrade(50000);
		// Buying goes through the Purchase popup's confirm. After a second the count is 4 + 5 = 9,
		// both in the account and on the row's label.
		LobbyPlay.Click(upgrade.upgradeMgr.materialMgr.accountMaterialList[row], "OnBuyButton");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		EngineHost.RunSeconds(1f);
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		Assert.Equal(9, account.GetMaterial(row + 1));
		Assert.Equal(50000u - price, account.jewel.Value);
		Assert.Equal("9", upgrade.upgradeMgr.materialMgr.accountMaterialList[row].Count.text);
	}

	[Fact]
	public void WithTooFewJewelsAMaterialIsNotBoughtAndTheJewelShopOpens()
	{
		// 500 jewels cover an upgrade but not the 1000-jewel material, so the count stays at 4.
		UpgradePopup upgrade = OpenUpgrade(500);
		LobbyPlay.Click(upgrade.upgradeMgr.materialMgr.accountMaterialList[0], "OnBuyButton");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		Assert.True(PopupManager.Instance.IsOpenPopup("PropertyShop"));
		Assert.Equal(4, DataManager.Instance.GetAccountData.GetMaterial(1));
		Assert.Equal(500u, DataManager.Instance.GetAccountData.jewel.Value);
	}

	// The sixth upgrade of a pilot earns its first star: the star-up animation plays, and its end (an animation
	// event) shows the star information.
	[Fact]
	public void TheSixthUpgradeEarnsAStarAndShowsItsInformation()
	{
		UpgradePopup upgrade = OpenUpgrade(50000);
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		// Twenty of material 1 cover six one-each upgrades, and the 50000 jewels cover all six
		// prices.
		account.SetMaterial(1, 20);
		for (int i = 0; i < 6; i++)
			LobbyPlay.Click(upgrade.upgradeMgr.slotMgr.upgradeSlot[0], "OnUpgradeButton");
		Assert.Equal(6u, account.FindCharacter(1).fuel.Value);
		Assert.Equal(1, account.GetFindCharacterStarCount(1));
		StarUpgradeAction star = upgrade.upgradeMgr.slotMgr.starUpgradeAction;
		// 4.5 seconds lets the star-up animation show animStar's parent. OnStarPopup then hides it
		// and, after half a second, shows StoreCover's star state popup.
		EngineHost.RunSeconds(4.5f);
		Assert.True(star.animStar.parent.activeSelf);

		StoreCoverPopup cover = LobbyPlay.Popup<StoreCoverPopup>("StoreCover");
		LobbyPlay.Click(star, "OnStarPopup");
		EngineHost.RunSeconds(0.5f);
		Assert.False(star.animStar.parent.activeSelf);
		Assert.True(cover.stateMgr.starStatePopup.gameObject.activeSelf);
	}
}
