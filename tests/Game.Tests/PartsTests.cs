using System.Linq;
using UnityEngine;
using Xunit;

// The wingman (weapon-parts) shop of the lobby, opened from the parts button and browsed by dragging.
public class PartsTests
{
	static WeaponPartsDetail OpenShop(int dragX)
	{
		LobbyPlay.Click(EngineHost.Find<LowerCenterView>(), "OnPartsBtnClick");
		StoreCoverPopup cover = LobbyPlay.Popup<StoreCoverPopup>("StoreCover");
		Assert.Equal(StoreCoverPopup.POPUPTYPE.PARTS, cover.PopupType);
		Drag(cover.input, dragX);
		return cover.weaponPartsDetail;
	}

	// A horizontal drag over the store cover: pressed at x 300, released dragX further.
	static void Drag(StoreCoverInput input, int dragX)
	{
		EngineHost.SetMouse(new Vector3(300f, 500f, 0f), true);
		LobbyPlay.Click(input, "OnSlideDown");
		EngineHost.SetMouse(new Vector3(300f + dragX, 500f, 0f), false);
		LobbyPlay.Click(input, "OnSlideUp");
	}

	// Dragging left from part 1 shows part 2 (10000 jewels); dragging right wraps round, passes the star wingman
	// (not on sale) and shows part 5 (3 Ray). Equipping it buys it, equips it and saves.
	[Theory]
	[InlineData(-200, 2, 40000u, 10u)]
	[InlineData(200, 5, 50000u, 7u)]
	public void EquippingAnUnownedPartBuysItWithJewelsOrRayAndEquipsIt(int dragX, int parts, uint jewel, uint ray)
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.SaveRatText(10); });
		WeaponPartsDetail shop = OpenShop(dragX);
		Assert.Equal(parts - 1, shop.currentIndex);

		LobbyPlay.Click(shop, "OnEquip");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		Assert.True(account.FindWeaponPartsList(parts));
		Assert.Equal((uint)parts, account.mainWeaponParts.Value);
		Assert.Equal(jewel, account.jewel.Value);
		Assert.Equal(ray, account.RatText.Value);

		Game.Restart();
		Assert.Equal((uint)parts, Game.StartBehindTitle().GetAccountData.mainWeaponParts.Value);
	}

	[Fact]
	public void AnOwnedPartIsEquippedAtOnceAndTooFewJewelsOpenTheJewelShop()
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.AddWeaponPartsList(2); account.SaveJewel(-30000); });
		WeaponPartsDetail shop = OpenShop(-200);
		LobbyPlay.Click(shop, "OnEquip");
		Assert.Equal(2u, DataManager.Instance.GetAccountData.mainWeaponParts.Value);
		Assert.False(PopupManager.Instance.IsOpenPopup("Purchase"));

		StoreCoverInput input = LobbyPlay.Popup<StoreCoverPopup>("StoreCover").input;
		Drag(input, -200);
		Drag(input, -200);
		Assert.Equal(3, shop.currentIndex);
		LobbyPlay.Click(shop, "OnEquip");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		Assert.True(PopupManager.Instance.IsOpenPopup("PropertyShop"));
		Assert.False(DataManager.Instance.GetAccountData.FindWeaponPartsList(4));
		Assert.Equal(2u, DataManager.Instance.GetAccountData.mainWeaponParts.Value);
	}

	// The lobby shows the equipped part in the parts slot on the right, the table's last part too.
	[Fact]
	public void TheLobbyShowsTheEquippedLastPartInThePartsSlot()
	{
		Game.Install();
		LobbyPlay.Enter(account => { account.AddWeaponPartsList(6); account.mainWeaponParts.Value = 6; });
		Transform slot = MainMenuScene.Instance.lowerViewManager.partsSelect.rightParts.transform;
		Assert.Equal(6, slot.childCount);
		Transform shown = Assert.Single(slot.Cast<Transform>(), part => part.gameObject.activeSelf);
		Assert.Equal(6, shown.GetComponent<WeaponParts>().CharacterPartsInfo.Index);
		Assert.Equal(slot.position, shown.position);
	}
}
