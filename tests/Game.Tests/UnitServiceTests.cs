using System.Linq;
using UnityEngine;
using Xunit;

// Services the stage runs on: unit spawning and pooling (44), effects (45), the FSM engine as the stage nodes use it
// (46), and the debug harness components started in the game scene (48).
public class UnitServiceTests
{
	// A shot-down enemy goes back to its pool and the next one of its kind is the same object, revived; the pilot's
	// bullets are reused too, so a stream of fire keeps a bounded set of projectiles.
	[Fact]
	public void DeadUnitsArePooledAndReused()
	{
		DataManager dataManager = GamePlay.Start(1);
		Enemy enemy = GamePlay.FirstEnemy();
		GamePlay.Until(() => !enemy.gameObject.activeSelf, 5f);
		Enemy again = UnitManager.Instance.CreateEnemy(dataManager.GetEnemyTable(1), eUnitType.ENEMY, 1);
		Assert.Same(enemy, again);
		Assert.Equal(10, again.GetGameInfo.life);

		int bullets = UnitControlManager.Instance.ProjectileList.Count(p => p.name.StartsWith("Bullet_Weapon_Character1"));
		GamePlay.Until(() => false, 3f);
		Assert.True(UnitControlManager.Instance.ProjectileList.Count(p => p.name.StartsWith("Bullet_Weapon_Character1")) <= bullets + 6);
	}

	// A known effect plays and, once stopped, the same one is played again; an unknown name plays nothing.
	[Fact]
	public void EffectsArePlayedReusedAndUnknownOnesReported()
	{
		GamePlay.Start(1);
		GamePlay.FirstEnemy();
		HFEffectManager effects = HFEffectManager.Instance;
		Effect hit = effects.PlayEffect("Hit", false, null, Vector3.zero, Vector3.zero, Vector3.one);
		Assert.Equal("Hit", hit.result.effectName);
		effects.StopEffect(hit);
		Assert.Same(hit, effects.PlayEffect("Hit", false, null, Vector3.zero, Vector3.zero, Vector3.one));
		Assert.Null(effects.PlayEffect("NoSuchEffect", false, null, Vector3.zero, Vector3.zero, Vector3.one));
		Assert.Contains("PlayEffect() : NoSuchEffect is not found~~!!", EngineHost.LogLines);
	}

	// The phase's wave group: its state creates and shows the enemy and holds until the move action has brought it in;
	// then the state ends, the group ends and the phase's machine drops it while the enemy stays on screen.
	[Fact]
	public void TheWaveGroupHoldsUntilItsMoveFinishesThenTheMachineDropsIt()
	{
		GamePlay.Start(1);
		Enemy enemy = GamePlay.FirstEnemy();
		FSM.StateMachine machine = StageManager.Instance.CurrentGroup.CurrentNode.GetComponent<FSM.StateMachine>();
		FSM.StateGroup wave = machine.FindStateGroup("Wave");
		Assert.NotNull(wave);
		Assert.False(wave.stateList[0].IsFinish());
		Assert.True(GamePlay.Until(() => machine.GetStateCount() == 0, 3f));
		Assert.Equal(new Vector3(240f, 600f, 0f), enemy.transform.localPosition);
		Assert.False(wave.enabled);
		Assert.True(enemy.gameObject.activeSelf);
	}

	// Harness components a designer drops into the game scene: they start the scene's stage themselves, and their
	// Start button plays it.
	[Fact]
	public void TheDebugHarnessesStartTheStageInTheGameScene()
	{
		GamePlay.Start(2);
		GamePlay.Until(() => StageManager.Instance != null && StageManager.Instance.CurrentGroup != null, 2f);
		GameObject harness = new GameObject("GameSceneManagerTest");
		GameSceneManagerTest test = harness.AddComponent<GameSceneManagerTest>();
		test.manager = GameSceneManager.Instance;
		test.charater = UnitControlManager.Instance.MainCharacter;
		harness.AddComponent<BackgroundTest>().manager = StageManager.Instance;
		EngineHost.Step(10);
		Assert.Equal("Stage2", StageManager.Instance.CurrentGroup.name);
		EngineHost.PressButton("Start");
		EngineHost.Step();
		Assert.NotNull(GamePlay.FirstEnemy());
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}
}
