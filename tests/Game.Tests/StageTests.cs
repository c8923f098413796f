using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 25-27: a stage played from its prefab, its phase results, the stage result with its save and its exits.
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

	[Theory]
	[InlineData(2, 1)]
	[InlineData(5, 3)]
	public void APhaseClearShowsItsGradeAndTheNextPhaseStarts(int stage, int pilot)
	{
		DataManager dataManager = GamePlay.Start(stage, pilot);
		GamePlay.FirstEnemy();
		PhaseResultUI phaseResult = EngineHost.Find<PhaseResultUI>();
		Assert.True(GamePlay.Until(() => phaseResult.gameObject.activeSelf, 8f));
		Assert.Equal(1, dataManager.GetInGameData.killEnemyCount);
		Assert.True(phaseResult.gradeTextObj[0].gameObject.activeSelf);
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
		ResultUI result = GamePlay.ToResult();
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		Assert.True(GameSceneManager.Instance.isClear);
		Assert.Equal((uint)stage, account.clearStageIndex.Value);
		Assert.Equal((uint)dataManager.GetInGameData.gainExp, account.exp.Value);
		Assert.Equal(dataManager.GetInGameData.gainScore, account.GetStageHighScore(stage));
		AccountData.AccountDataInfo.StageData saved = account.stageDataList.Find(data => data.index.Value == (uint)stage);
		Assert.Equal((uint)dataManager.GetInGameData.rankStarCount, saved.rankStar.Value);
		Assert.True(saved.rankStar.Value > 0);
		Assert.True(account.jewel.Value > jewel);

		Game.Restart();
		Assert.Equal((uint)stage, Game.StartBehindTitle().GetAccountData.clearStageIndex.Value);
	}
}
