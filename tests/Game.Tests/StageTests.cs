using System.Linq;
using UnityEngine;
using Xunit;

// A stage played from its prefab, its phase results, the stage result with its save and its exits.
public class StageTests
{
	[Theory]
	[InlineData(1, 1)]
	[InlineData(3, 2)]
	public void TheWaveEnemyIsShotDownForScoreAndItsDropIsPickedUp(int stage, int pilot)
	{
		DataManager dataManager = GamePlay.Start(stage, pilot);
		Enemy enemy = GamePlay.FirstEnemy();
		Assert.NotNull(enemy);
		Character main = UnitControlManager.Instance.MainCharacter;
		Assert.Equal(pilot, main.CharacterInfo.Index);
		Assert.Equal("Stage" + stage + "_1(Clone)", StageManager.Instance.CurrentGroup.CurrentNode.name);

		float x = main.transform.position.x;
		EngineHost.SetKey("right", true);
		EngineHost.Step(6);
		EngineHost.SetKey("right", false);
		Assert.True(main.transform.position.x > x);
		EngineHost.SetKey("left", true);
		EngineHost.Step(6);
		EngineHost.SetKey("left", false);
		Assert.True(main.IsAttack);
		GamePlay.Key("z");
		Assert.False(main.IsAttack);
		GamePlay.Key("z");
		Assert.True(main.IsAttack);

		GlobalData.InGameData inGame = dataManager.GetInGameData;
		Assert.True(GamePlay.Until(() => !enemy.gameObject.activeSelf, 5f));
		Assert.Equal(100, inGame.gainScore);
		Assert.Equal(1, inGame.gainExp);
		Assert.True(GamePlay.Until(() => inGame.gainJewel > 0, 6f));
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	// A kill within the phase's excellent time grades EXCELLENT (row 0); holding fire past it, NICE (row 1) alone.
	[Theory]
	[InlineData(2, 1, 0)]
	[InlineData(5, 3, 1)]
	public void APhaseClearShowsItsGradeAndTheNextPhaseStarts(int stage, int pilot, int grade)
	{
		DataManager dataManager = GamePlay.Start(stage, pilot);
		GamePlay.FirstEnemy();
		if (grade == 1)
		{
			GamePlay.Key("z");
			GamePlay.Until(() => false, 10f);
			GamePlay.Key("z");
		}
		PhaseResultUI phaseResult = EngineHost.Find<PhaseResultUI>();
		Assert.True(GamePlay.Until(() => phaseResult.gameObject.activeSelf, 8f));
		Assert.Equal(1, dataManager.GetInGameData.killEnemyCount);
		Assert.Same(phaseResult.gradeTextObj[grade], Assert.Single(phaseResult.gradeTextObj, row => row.gameObject.activeSelf));
		Assert.True(phaseResult.XObj.gameObject.activeSelf);
		Assert.True(GamePlay.Until(() => StageManager.Instance.CurrentGroup.CurrentIndex == 1, 8f));
		Assert.NotNull(GamePlay.FirstEnemy());
		Assert.Equal("Enemy2(Clone)", GamePlay.FirstEnemy().name);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(3, 2)]
	public void AClearedStageIsSavedAndItsResultLeadsOn(int stage, int pilot)
	{
		DataManager dataManager = GamePlay.Start(stage, pilot);
		dataManager.GetAccountData.clearStageIndex.Value = (uint)(stage - 1);
		uint jewel = dataManager.GetAccountData.jewel.Value;
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		DataTable.ST_STAGE_INFO info = dataManager.GetStageTable(stage);
		int material1 = account.GetMaterial(info.Material1);
		int material2 = account.GetMaterial(info.Material2);
		ResultUI result = GamePlay.ToResult();
		Assert.True(GameSceneManager.Instance.isClear);
		Assert.Equal((uint)stage, account.clearStageIndex.Value);
		Assert.Equal((uint)dataManager.GetInGameData.gainExp, account.exp.Value);
		Assert.Equal(dataManager.GetInGameData.gainScore, account.GetStageHighScore(stage));
		Assert.Equal(dataManager.GetInGameData.gainScore.ToString(), result.scoreText.text);
		Assert.Equal(dataManager.GetInGameData.gainJewel.ToString(), result.coinText.text);
		Assert.Equal("2/2", result.killCount.text);
		AccountData.AccountDataInfo.StageData saved = account.stageDataList.Find(data => data.index.Value == (uint)stage);
		Assert.Equal((uint)dataManager.GetInGameData.rankStarCount, saved.rankStar.Value);
		// both phases cleared in excellent time: three stars, the 2nd and 3rd paying the stage's materials
		Assert.Equal(3u, saved.rankStar.Value);
		Assert.Equal(material1 + info.Material1Count, account.GetMaterial(info.Material1));
		Assert.Equal(material2 + info.Material2Count, account.GetMaterial(info.Material2));
		Assert.True(account.jewel.Value > jewel);

		Game.Restart();
		Assert.Equal((uint)stage, Game.StartBehindTitle().GetAccountData.clearStageIndex.Value);
	}

	// The last stage's boss phase: the boss comes in with its warning and HP bar, the pilot's shots hit it through the
	// triggers (the bar empties on the killing hit), it drops its items as it dies, and its kill clears the stage, which
	// is saved and ranked.
	[Fact]
	public void TheBossComesInWithItsHpBarIsShotDownAndItsKillClearsTheStage()
	{
		DataManager dataManager = GamePlay.Start(8);
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		account.clearStageIndex.Value = 7;
		DataTable.ST_STAGE_INFO info = dataManager.GetStageTable(8);
		int material1 = account.GetMaterial(info.Material1);
		UnitControlManager units = UnitControlManager.Instance;
		Assert.True(GamePlay.Until(() => units.CurrentBoss != null && units.CurrentBoss.gameObject.activeSelf, 20f));
		Boss boss = units.CurrentBoss;
		Assert.Equal("Stage8_Boss(Clone)", StageManager.Instance.CurrentGroup.CurrentNode.name);
		Assert.True(units.bossUI.gameObject.activeSelf);
		Assert.True(units.bossUI.warning.activeSelf);
		Assert.Equal(2000, boss.GetGameInfo.life);
		// the bar follows the boss's HP as the pilot's shots hit it
		Assert.True(GamePlay.Until(() => boss.GetGameInfo.life < 1000, 60f));
		EngineHost.Step();
		Assert.InRange(units.bossUI.gauge.Value, 0.45f, 0.55f);

		Assert.True(GamePlay.Until(() => boss.GetGameInfo.life <= 0, 120f));
		Assert.Equal(3, units.ItemList.Count(item => item.gameObject.activeSelf && item.ItemInfo.Index == 1));
		EngineHost.Step();
		Assert.Equal(0f, units.bossUI.gauge.Value);
		GamePlay.ToResult();
		Assert.False(units.bossUI.gameObject.activeSelf);
		Assert.True(GameSceneManager.Instance.isClear);
		Assert.Equal(8u, dataManager.GetAccountData.clearStageIndex.Value);
		Assert.Equal(dataManager.GetInGameData.gainScore, dataManager.GetAccountData.GetStageHighScore(8));
		Assert.True(dataManager.GetInGameData.gainScore >= 10000);
		// ranked by its phase grades (one excellent, one nice: two stars); the second star pays the first material
		Assert.Equal(2u, account.stageDataList.Find(data => data.index.Value == 8u).rankStar.Value);
		Assert.Equal(material1 + info.Material1Count, account.GetMaterial(info.Material1));
	}
}
