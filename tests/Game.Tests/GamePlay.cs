using System;
using System.Linq;
using UnityEngine;

// Into the game scene as the lobby's start sends a player there: the pilot equipped, a fresh in-game record with the
// chosen stage, then "GameScene" loads. Play steps frames and closes the gift bags the stage offers, as a player would.
public static class GamePlay
{
	public static DataManager Start(int stage, int pilot = 1)
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		dataManager.GetAccountData.SaveMainCharacterSlot(pilot);
		dataManager.GetInGameData.Init();
		dataManager.GetInGameData.stageSelectIndex = stage;
		EngineHost.SetSeed(1);
		EngineHost.LoadScene("GameScene");
		return dataManager;
	}

	public static bool Until(Func<bool> cond, float seconds)
	{
		return EngineHost.RunUntil(() =>
		{
			if (myGiftBag.Instance != null && myGiftBag.Instance.gameObject.activeInHierarchy)
				myGiftBag.Instance.myOnCancel();
			return cond();
		}, seconds);
	}

	// The stage is under way: the first wave's enemy is on screen.
	public static Enemy FirstEnemy()
	{
		Func<Enemy> enemy = () => UnitControlManager.Instance == null ? null : UnitControlManager.Instance.EnemyList.FirstOrDefault(e => e.gameObject.activeSelf);
		Until(() => enemy() != null, 3f);
		return enemy();
	}

	// Plays the stage to its results panel.
	public static ResultUI ToResult()
	{
		Until(() => EngineHost.Find<ResultUI>().gameObject.activeSelf, 40f);
		EngineHost.RunSeconds(6f);
		return EngineHost.Find<ResultUI>();
	}

	public static void Key(string name)
	{
		EngineHost.SetKey(name, true);
		EngineHost.Step();
		EngineHost.SetKey(name, false);
		EngineHost.Step();
	}
}
