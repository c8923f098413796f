using UnityEngine;
using Xunit;

// Pilots in the lobby: the slide, their information, buying and equipping.
public class PilotTests
{
	// A mouse drag across the pilot slide (screen pixels, across the middle of the screen): to the left for LEFT.
	static void Slide(UITouchSlide.Direction direction)
	{
		float from = direction == UITouchSlide.Direction.LEFT ? 460f : 260f;
		EngineHost.SetMouse(new Vector3(from, 640f, 0f), true);
		EngineHost.Step();
		EngineHost.SetMouse(new Vector3(720f - from, 640f, 0f), true);
		EngineHost.Step();
		EngineHost.SetMouse(new Vector3(720f - from, 640f, 0f), false);
		EngineHost.Step();
	}

	// Left from pilot 1 shows pilot 2; right from pilot 1 wraps round to pilot 6. Its preview, its page mark and the
	// saved pilot on show follow; touching it opens its information, over which a drag leaves the pilot on show.
	[Theory]
	[InlineData(UITouchSlide.Direction.LEFT, 1)]
	[InlineData(UITouchSlide.Direction.RIGHT, 5)]
	public void TheSlideShowsTheNextPilotAndTouchingItOpensItsInformation(UITouchSlide.Direction direction, int row)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		Assert.Equal(0, lobby.pilotManager.CurrentPilot);
		Slide(direction);
		Assert.Equal(row, lobby.pilotManager.CurrentPilot);
		Assert.Equal("Character" + (row + 1) + "(Clone)", lobby.unitControlManager.PreViewCharacter.name);
		Assert.True(lobby.indigator.toggleGroup.ToggleBtns[row].onStateGO.activeSelf);
		Assert.Equal((uint)row + 1, DataManager.Instance.GetAccountData.MyIndex.Value);

		LobbyPlay.Click(lobby.slide, "OnCharacterInfoPopup");
		Assert.Equal(StoreCoverPopup.POPUPTYPE.CHARACTER, LobbyPlay.Popup<StoreCoverPopup>("StoreCover").PopupType);
		Assert.NotNull(LobbyPlay.Popup<CharacterInfoPopup>("CharacterInfo"));
		Assert.Equal(row, LobbyPlay.Popup<StoreCoverPopup>("StoreCover").input.CurrentIndex);
		Slide(direction);
		Assert.Equal(row, lobby.pilotManager.CurrentPilot);
	}

	// The compare button switches between comparing with the main and the sub pilot; with no sub pilot there is
	// nothing to compare and it does nothing. Pilot 3 on show (HP 140, power 14) is compared with main pilot 1
	// (100, 10), then with sub pilot 4 (160, 16).
	[Theory]
	[InlineData(4u, true)]
	[InlineData(0u, false)]
	public void TheCompareButtonSwitchesOnlyWithBothSlotsFilled(uint sub, bool switches)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => { account.AddCharacterList(4); account.SaveMainCharacterSlot(1); account.SaveSubCharacterSlot((int)sub); });
		Slide(UITouchSlide.Direction.LEFT);
		Slide(UITouchSlide.Direction.LEFT);
		LobbyPlay.Click(lobby.slide, "OnCharacterInfoPopup");
		CharacterInfoManager info = LobbyPlay.Popup<CharacterInfoPopup>("CharacterInfo").infoManager;
		PropertyButton property = info.propertyButton;
		string before = property.compareText.text;
		Assert.Equal(DataManager.Instance.GetString("ST_CHARACTERS_000003"), info.characterName.text);
		Assert.EndsWith(" : 140^cff0f (40▲)", info.mainHpText.text);
		Assert.EndsWith(" : 14^cff0f (4▲)", info.mainPwText.text);
		LobbyPlay.Click(property, "OnCompareBtn");
		Assert.Equal(switches ? DataManager.Instance.GetString("ST_CHARACTERS_SHOP_000010") : before, property.compareText.text);
		Assert.EndsWith(switches ? " : 140^cf00f (20▼)" : " : 140^cff0f (40▲)", info.mainHpText.text);
		Assert.EndsWith(switches ? " : 14^cf00f (2▼)" : " : 14^cff0f (4▲)", info.mainPwText.text);
		LobbyPlay.Click(property, "OnCompareBtn");
		Assert.Equal(switches ? DataManager.Instance.GetString("ST_CHARACTERS_SHOP_000009") : before, property.compareText.text);
	}

	// The pilot on show, bought from its information popup: pilot 2 for 30000 jewels, pilot 5 for 8 Ray. It is
	// unlocked on the slide, equipped as the main pilot and saved.
	[Theory]
	[InlineData(UITouchSlide.Direction.LEFT, 1, 20000u, 10u)]
	[InlineData(UITouchSlide.Direction.RIGHT, 4, 50000u, 2u)]
	public void BuyingThePilotOnShowSpendsJewelsOrRayUnlocksAndEquipsIt(UITouchSlide.Direction direction, int row, uint jewel, uint ray)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => { account.SaveMainCharacterSlot(1); account.SaveRatText(10); });
		Slide(direction);
		if (direction == UITouchSlide.Direction.RIGHT)
			Slide(direction);
		LobbyPlay.Click(lobby.slide, "OnCharacterInfoPopup");
		LobbyPlay.Click(LobbyPlay.Popup<CharacterInfoPopup>("CharacterInfo").infoManager.propertyButton, "OnPurchase");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");

		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		Assert.True(account.FindCharacterFromList(row + 1));
		Assert.Equal(jewel, account.jewel.Value);
		Assert.Equal(ray, account.RatText.Value);
		Assert.Equal((uint)row + 1, account.mainCharacterIndex.Value);
		Assert.False(lobby.pilotManager.InfoDataList[row].Key().activeSelf);
		Assert.True(PopupManager.Instance.IsOpenPopup("PurchaseConfirm"));

		Game.Restart();
		Assert.True(Game.StartBehindTitle().GetAccountData.FindCharacterFromList(row + 1));
	}

	// Too few jewels for pilot 3 (60000) opens the jewel shop; too few Ray for pilot 6 (10) the Ray shop.
	[Theory]
	[InlineData(UITouchSlide.Direction.LEFT, 2, "PropertyShop")]
	[InlineData(UITouchSlide.Direction.RIGHT, 5, "PropertyShopPopup_Ray")]
	public void WithTooFewJewelsOrRayThePilotIsNotBoughtAndItsShopOpens(UITouchSlide.Direction direction, int row, string shop)
	{
		Game.Install();
		MainMenuScene lobby = LobbyPlay.Enter(account => account.SaveMainCharacterSlot(1));
		for (int i = 0; i < 6 && lobby.pilotManager.CurrentPilot != row; i++)
			Slide(direction);
		LobbyPlay.Click(lobby.slide, "OnCharacterInfoPopup");
		LobbyPlay.Click(LobbyPlay.Popup<CharacterInfoPopup>("CharacterInfo").infoManager.propertyButton, "OnPurchase");
		LobbyPlay.Click(LobbyPlay.Popup<PuchasePopup>("Purchase"), "OnButton");
		Assert.True(PopupManager.Instance.IsOpenPopup(shop));
		Assert.False(DataManager.Instance.GetAccountData.FindCharacterFromList(row + 1));
		Assert.Equal(50000u, DataManager.Instance.GetAccountData.jewel.Value);
	}

	// The equip button opens the pilot chooser, whose own slide a drag moves on from pilot 1 (to the left: pilot 2).
	static CharacterEquipButton ChooserSlid(System.Action<AccountData.AccountDataInfo> played, UITouchSlide.Direction direction = UITouchSlide.Direction.LEFT)
	{
		Game.Install();
		CharacterEquipButton equip = LobbyPlay.Enter(played).upperViewManager.equipBtn;
		LobbyPlay.Click(equip, "OnEquipActive");
		Slide(direction);
		return equip;
	}

	// In the pilot chooser, the pilot slid to (left: pilot 2, right: round to pilot 6; its preview follows) goes to
	// the main or the sub slot; the slot is saved.
	[Theory]
	[InlineData("OnMainSelectBtn", UITouchSlide.Direction.LEFT, 2u, 0u)]
	[InlineData("OnSubSelectBtn", UITouchSlide.Direction.RIGHT, 1u, 6u)]
	public void ThePilotChooserPutsThePilotSlidToInTheMainOrSubSlot(string button, UITouchSlide.Direction direction, uint main, uint sub)
	{
		int pilot = (int)System.Math.Max(main, sub);
		CharacterEquipButton equip = ChooserSlid(account => { account.AddCharacterList(pilot); account.SaveMainCharacterSlot(1); }, direction);
		Assert.Same(LobbyPlay.Popup<ChooseCharacter>("ChooseCharacter"), equip.ChooseCharacter);
		Assert.Equal(pilot - 1, equip.ChooseCharacter.ShowCharacterNumber);
		Assert.Equal("Character" + pilot + "(Clone)", MainMenuScene.Instance.unitControlManager.PreViewCharacter.name);

		LobbyPlay.Click(equip, button);
		AccountData.AccountDataInfo account = DataManager.Instance.GetAccountData;
		Assert.Equal(main, account.mainCharacterIndex.Value);
		Assert.Equal(sub, account.subCharacterIndex.Value);
		Game.Restart();
		account = Game.StartBehindTitle().GetAccountData;
		Assert.Equal(main, account.mainCharacterIndex.Value);
		Assert.Equal(sub, account.subCharacterIndex.Value);
	}

	[Fact]
	public void AnUnownedPilotIsNotEquippedButOffered()
	{
		LobbyPlay.Click(ChooserSlid(account => account.SaveMainCharacterSlot(1)), "OnMainSelectBtn");
		Assert.True(PopupManager.Instance.IsOpenPopup("Purchase"));
		Assert.Equal(1u, DataManager.Instance.GetAccountData.mainCharacterIndex.Value);
	}

	// A pilot takes one slot: choosing the sub pilot for the main slot swaps the two.
	[Fact]
	public void ChoosingTheSubPilotAsMainSwapsTheSlots()
	{
		LobbyPlay.Click(ChooserSlid(account => { account.AddCharacterList(2); account.SaveMainCharacterSlot(1); account.SaveSubCharacterSlot(2); }), "OnMainSelectBtn");
		Assert.Equal(2u, DataManager.Instance.GetAccountData.mainCharacterIndex.Value);
		Assert.Equal(1u, DataManager.Instance.GetAccountData.subCharacterIndex.Value);
	}
}
