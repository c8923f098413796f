using UnityEngine;
using Xunit;

// The lobby's real-money shops: billing answers unpaid unless a test switches it to paid.
public class ShopTests
{
	// Jewel shop row 0 (20000) and row 3 (120000), Ray shop row 0 (2) and row 2 (8); the package store's jewel page
	// row 1 (40000) and Ray page row 1 (4).
	[Theory]
	[InlineData(false, false, 0, 20000)]
	[InlineData(false, false, 3, 120000)]
	[InlineData(true, false, 0, 2)]
	[InlineData(true, false, 2, 8)]
	[InlineData(false, true, 1, 40000)]
	[InlineData(true, true, 1, 4)]
	public void AShopRowIsCreditedOnlyWhenBillingAnswersPaid(bool ray, bool package, int row, int count)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		uint before = ray ? account.RatText.Value : account.jewel.Value;
		GameObject view;
		if (package)
		{
			LobbyPlay.Click(lobby.upperViewManager.packageStoreBtn, "OnStoreButtonClick");
			EngineHost.Step();
			myPackageStorePopup store = LobbyPlay.Popup<myPackageStorePopup>("myPackageStore");
			LobbyPlay.Click(store, ray ? "Ray_Button" : "Jue_Button");
			view = ray ? store.PropertyShopPopup_Ray : store.PropertyShopPopup;
		}
		else
		{
			LobbyPlay.Click(ray ? lobby.upperViewManager.myPropertyStore : lobby.upperViewManager.property, ray ? "ShowPropertyShopPopup_Ray" : "OnAccountJewel");
			view = LobbyPlay.Popup<Transform>(ray ? "PropertyShopPopup_Ray" : "PropertyShop").gameObject;
		}
		Component shop = ray ? view.GetComponent<PropertyShopPopup_Ray>() : view.GetComponent<PropertyStorePopup>();
		tk2dUIToggleButtonGroup rows = ray ? ((PropertyShopPopup_Ray)shop).RayToggle : ((PropertyStorePopup)shop).jewelToggle;
		string buy = ray ? "Buy_Ray" : "OnJewelBuy";
		EngineHost.Step();

		LobbyPlay.Toggle(rows, row);
		LobbyPlay.Click(shop, buy);
		EngineHost.Step(2);
		Assert.Equal(before, ray ? account.RatText.Value : account.jewel.Value);
		Assert.Equal(-1, rows.SelectedIndex);

		AndroidBilling.AnswerPaid = true;
		LobbyPlay.Toggle(rows, row);
		LobbyPlay.Click(shop, buy);
		EngineHost.Step(2);
		uint after = ray ? account.RatText.Value : account.jewel.Value;
		Assert.Equal(before + (uint)count, after);
		Assert.Equal(after.ToString(), GameObject.Find(ray ? "MyRayText" : "MyJewelText").GetComponent<tk2dTextMesh>().text);
		Assert.True(PopupManager.Instance.IsOpenPopup("PurchaseConfirm"));
	}

	[Fact]
	public void BuyWithNoRowChosenAsksNoPayment()
	{
		Game.Install();
		LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		AndroidBilling.AnswerPaid = true;
		LobbyPlay.Click(MainMenuScene.Instance.upperViewManager.property, "OnAccountJewel");
		LobbyPlay.Click(LobbyPlay.Popup<PropertyStorePopup>("PropertyShop"), "OnJewelBuy");
		EngineHost.Step(2);
		Assert.Equal(50000u, DataManager.Instance.GetAccountData.jewel.Value);
		Assert.Null(GameObject.Find("AndroidBilling"));
	}

	// The package store opens from the lobby (frame shown) and from the stage map (frame hidden) and switches between
	// its Ray and jewel shops; while the map flies back to the lobby (step NONE) its button does nothing.
	[Fact]
	public void ThePackageStoreOpensInTheLobbyAndTheStageMapAndSwitchesBetweenTheRayAndJewelShops()
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		PackageStoreButton button = lobby.upperViewManager.packageStoreBtn;
		LobbyPlay.Click(button, "OnStoreButtonClick");
		myPackageStorePopup store = LobbyPlay.Popup<myPackageStorePopup>("myPackageStore");
		EngineHost.Step();
		Assert.True(button.mBigFrame.activeSelf);
		Assert.True(store.PropertyShopPopup_Ray.activeSelf);
		Assert.False(store.PropertyShopPopup.activeSelf);
		LobbyPlay.Click(store, "Jue_Button");
		Assert.False(store.PropertyShopPopup_Ray.activeSelf);
		Assert.True(store.PropertyShopPopup.activeSelf);
		LobbyPlay.Click(store, "Ray_Button");
		Assert.True(store.PropertyShopPopup_Ray.activeSelf);
		LobbyPlay.Click(store, "myOnCancel");
		Assert.False(PopupManager.Instance.IsOpenPopup("myPackageStore"));

		LobbyPlay.StageMap();
		LobbyPlay.Click(button, "OnStoreButtonClick");
		Assert.True(PopupManager.Instance.IsOpenPopup("myPackageStore"));
		Assert.False(button.mBigFrame.activeSelf);
		LobbyPlay.Click(store, "myOnCancel");

		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnReturnBtnClick");
		LobbyPlay.Click(button, "OnStoreButtonClick");
		Assert.False(PopupManager.Instance.IsOpenPopup("myPackageStore"));
	}

	// Back from a stage (chosen on the stage map) whose results asked for the package store: the lobby opens it once
	// the loading screen is gone.
	[Fact]
	public void BackFromAStageWhoseResultsAskedForIt()
	{
		Game.Install();
		LobbyPlay.Enter(account =>
		{
			account.SaveMainCharacterSlot(1);
			DataManager.Instance.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.INSTAGE;
			DataManager.Instance.GetStepData.SaveMainMenuStep(GlobalData.MAINMENU_STEP.OPEN_PACKAGEPOPUP);
		});
		Assert.True(PopupManager.Instance.IsOpenPopup("myPackageStore"));
		Assert.Equal(GlobalData.MAINMENU_STEP.NONE, DataManager.Instance.GetStepData.mainMenuStep);
	}
}
