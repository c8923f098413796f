using UnityEngine;
using Xunit;

// The pilot's special skill fired from the chain gauge, the gauge refilled by buying the skill (free charges
// first, then jewels; short of jewels: the cash payment, which billing refuses), and swapping the pilot in battle.
public class SkillTests
{
	static ChainUI Playing(DataManager dataManager)
	{
		GamePlay.FirstEnemy();
		GamePlay.Until(() => !InputManager.Instance.IsHold && !GameTimer.Pause, 3f);
		return UnitControlManager.Instance.chainUI;
	}

	// The panel shows the free charges left, else the jewel price, each on its own label.
	[Theory]
	[InlineData(2u, 50000u, 1u, "2")]
	[InlineData(0u, 49000u, 0u, "1000")]
	public void BuyingTheSkillRefillsTheChainGaugeAndPlayResumesAfterTheCount(uint charges, uint jewelAfter, uint chargesAfter, string shown)
	{
		DataManager dataManager = GamePlay.Start(1);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.skillChargeCount.Value = charges;
		ChainUI chain = Playing(dataManager);
		chain.BuyMainCharacterSkill();
		Assert.True(GameTimer.Pause);
		Assert.True(chain.skillPurchase.gameObject.activeSelf);
		Assert.Equal(shown, (charges > 0 ? chain.skillPurchase.conutText : chain.skillPurchase.priceText).text);

		LobbyPlay.Click(chain.skillPurchase, "OnBuy");
		Assert.False(chain.skillPurchase.gameObject.activeSelf);
		Assert.Equal(chargesAfter, account.itemData.skillChargeCount.Value);
		Assert.Equal(jewelAfter, account.jewel.Value);
		Assert.Equal(3u, account.skillCount.Value);
		Assert.True(EngineHost.RunUntil(() => !GameTimer.Pause, 600f));
		Assert.False(InputManager.Instance.IsHold);

		Game.Restart();
		Assert.Equal(3u, Game.StartBehindTitle().GetAccountData.skillCount.Value);
	}

	[Fact]
	public void ASkillBoughtWithoutFundsGoesToBillingWhichRefusesAndNothingChanges()
	{
		DataManager dataManager = GamePlay.Start(1);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.itemData.skillChargeCount.Value = 0;
		account.jewel.Value = 100;
		account.skillCount.Value = 1;
		ChainUI chain = Playing(dataManager);
		chain.BuyMainCharacterSkill();
		Assert.True(chain.skillPurchase.NoNumber.gameObject.activeSelf);
		LobbyPlay.Click(chain.skillPurchase, "OnBuy");
		EngineHost.Step(2);
		Assert.Equal(100u, account.jewel.Value);
		Assert.Equal(1u, account.skillCount.Value);
		Assert.True(chain.skillPurchase.gameObject.activeSelf);
		LobbyPlay.Click(chain.skillPurchase, "OnClose");
		Assert.True(EngineHost.RunUntil(() => !GameTimer.Pause, 600f));
	}

	// The chain panel's skill button fires the main pilot's own special skill (pilot 6's dragon): the gauge drops by
	// one and is saved, the pilot holds fire while the enemies on screen (a big one too) take the skill's damage, then
	// fires again and the enemies move. The press that empties the gauge turns the button's collider off; the buy
	// button shows when the count ends (2 s of real time) and opens the skill purchase. The enemy is given a long life,
	// as its death would clear the phase and the big enemy with it.
	[Fact]
	public void TheSkillButtonFiresThePilotsSkillAndAnEmptiedGaugeShowsTheBuyButton()
	{
		DataManager dataManager = GamePlay.Start(2, 6);
		dataManager.GetAccountData.skillCount.Value = 2;
		ChainUI chain = Playing(dataManager);
		UnitControlManager units = UnitControlManager.Instance;
		Enemy enemy = GamePlay.FirstEnemy();
		enemy.GetGameInfo.life = 1000;
		BigEnemy big = UnitManager.Instance.CreateBigEnemy(dataManager.GetBigEnemyTable(1));
		big.transform.position = new Vector3(60f, 700f, 0f);
		big.Show(true);
		Assert.Equal((int)eSKILL.GUILTYDRAGON, units.MainCharacter.MainSkill.SkillState);
		chain.skillBtn.GetComponent<tk2dUIItem>().SimulateClick();
		EngineHost.Step();
		Assert.True(units.MainCharacter.ActSkill);
		Assert.False(units.MainCharacter.IsAttack);
		Assert.Equal(1000, enemy.GetGameInfo.life);
		Assert.True(GamePlay.Until(() => !units.MainCharacter.ActSkill, 3f));
		Assert.True(enemy.GetGameInfo.life < 1000);
		Assert.True(big.GetGameInfo.life < 300);
		Assert.True(units.MainCharacter.IsAttack);
		Assert.All(units.EnemyList, e => Assert.True(e.stateMachine.enabled));
		Assert.True(chain.skillBtn.collider2D.enabled);

		EngineHost.Step();
		chain.skillBtn.GetComponent<tk2dUIItem>().SimulateClick();
		EngineHost.Step();
		Assert.False(chain.skillBtn.collider2D.enabled);
		Assert.True(GamePlay.Until(() => !units.MainCharacter.ActSkill, 3f));
		Assert.False(chain.skillBuyBtn.activeSelf);
		System.Threading.Thread.Sleep(2100);
		EngineHost.Step();
		chain.skillBuyBtn.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(chain.skillPurchase.gameObject.activeSelf);

		Game.Restart();
		Assert.Equal(0u, Game.StartBehindTitle().GetAccountData.skillCount.Value);
	}

	// The tag button: its click animation's event swaps the pilots (the sub pilot takes the main's place and fire).
	[Theory]
	[InlineData(1, 2)]
	[InlineData(5, 4)]
	public void TheTagButtonSwapsTheMainAndSubPilot(int main, int sub)
	{
		DataManager dataManager = GamePlay.Start(1, main);
		dataManager.GetAccountData.SaveSubCharacterSlot(sub);
		EngineHost.LoadScene("GameScene");
		Playing(dataManager);
		UnitControlManager units = UnitControlManager.Instance;
		Vector3 position = units.MainCharacter.transform.position;
		LobbyPlay.Click(units.charChangeUI, "OnClicked");
		Assert.True(InputManager.Instance.TouchUI);
		LobbyPlay.Click(units.charChangeUI, "OnBtnUp");
		LobbyPlay.Click(units.charChangeUI, "OnAnimActive");
		Assert.Equal(sub, units.MainCharacter.CharacterInfo.Index);
		Assert.Equal(eUnitType.MAINCHARACTER, units.MainCharacter.unitType);
		Assert.Equal(main, units.SubCharacter.CharacterInfo.Index);
		Assert.Equal(position, units.MainCharacter.transform.position);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	[Fact]
	public void WithoutASubPilotTheTagButtonIsHidden()
	{
		DataManager dataManager = GamePlay.Start(1);
		Playing(dataManager);
		Assert.False(UnitControlManager.Instance.charChangeUI.gameObject.activeSelf);
		Assert.Null(UnitControlManager.Instance.SubCharacter);
	}
}
