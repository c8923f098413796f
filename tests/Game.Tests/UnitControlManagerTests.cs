/*
 * Tests UnitControlManager in a minimal scene that Units registers in code: one object with
 * UnitManager, UnitControlManager and InputManager, plus a tk2d camera. Units starts the game
 * behind the title first, so DataManager tables are ready before the scene loads. Each test then
 * builds its own enemy or characters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UnitControlManagerTests
{
	// The unit hub of a game scene: UnitManager creates units into it, InputManager steers its main character.
	static UnitControlManager Units()
	{
		Game.Install();
		Game.StartBehindTitle();
		// Only the components added here exist in the scene, and Instance is read after LoadScene
		// has created them.
		EngineHost.RegisterScene("UnitHub", delegate
		{
			GameObject root = new GameObject("Units");
			root.AddComponent<UnitManager>();
			root.AddComponent<UnitControlManager>();
			root.AddComponent<InputManager>();
			new GameObject("Camera").AddComponent<tk2dCamera>();
		});
		EngineHost.LoadScene("UnitHub");
		return UnitControlManager.Instance;
	}

	[Fact]
	public void AnEnemyIsListedByItsOwnNodeWhichUnitManagerRemovesAndTheNextListingReuses()
	{
		UnitControlManager units = Units();
		Enemy enemy = new GameObject("Enemy1").AddComponent<Enemy>();
		enemy.EnemyInfo = DataManager.Instance.GetEnemyTable(1);
		enemy.unitType = eUnitType.ENEMY;

		units.AddToEnemyList(enemy);
		// The enemy carries its own list node. Removal through UnitManager applies on the next
		// step and detaches that node, and the next AddToEnemyList puts the same node first.
		LinkedListNode<Enemy> node = enemy.listNode;
		Assert.Same(units.EnemyList, node.List);

		UnitManager.Instance.Remove(eUnitType.ENEMY, enemy);
		EngineHost.Step();
		Assert.Empty(units.EnemyList);
		Assert.Null(node.List);

		units.AddToEnemyList(enemy);
		Assert.Same(node, units.EnemyList.First);
	}

	[Fact]
	public void ScoreIsCountedAtTheCurrentScoreRateAndCoinsAsJewels()
	{
		UnitControlManager units = Units();
		GlobalData.InGameData inGameData = DataManager.Instance.GetInGameData;
		inGameData.Init();

		// The rate starts at 1, because 150 at rate 1 plus 150 at rate 2 gives 450. Coins go to
		// gainJewel unscaled.
		units.SetScore(150);
		units.ScoreRate *= 2;
		units.SetScore(150);
		units.SetCoin(10);

		Assert.Equal(450, inGameData.gainScore);
		Assert.Equal(10, inGameData.gainJewel);
	}

	[Fact]
	public void ADragToTheRightTurnsTheMainCharacterRight()
	{
		UnitControlManager units = Units();
		Character main = new GameObject("Character1").AddComponent<Character>();
		main.aiName = "CharacterMove";
		main.unitObject = main.gameObject.AddComponent<Animator>();
		units.MainCharacter = main;
		InputManager input = EngineHost.Find<InputManager>();
		input.Init();
		input.IsHold = false;

		// A touch moved 40 pixels right sets the Animator's Move parameter to RIGHT, and ending
		// the touch sets it back to IDLE.
		EngineHost.SetTouches(new Touch(0, new Vector2(100, 100), TouchPhase.Began));
		EngineHost.Step();
		EngineHost.SetTouches(new Touch(0, new Vector2(140, 100), TouchPhase.Moved));
		EngineHost.Step();
		Assert.Equal((int)eCharacterMoveType.RIGHT, main.unitObject.GetInteger("Move"));

		EngineHost.SetTouches(new Touch(0, new Vector2(140, 100), TouchPhase.Ended));
		EngineHost.Step();
		Assert.Equal((int)eCharacterMoveType.IDLE, main.unitObject.GetInteger("Move"));
	}

	[Fact]
	public void TaggingSwapsTheMainAndSubPilotOnlyWhileTaggingIsAllowed()
	{
		UnitControlManager units = Units();
		Character first = new GameObject("Character1").AddComponent<Character>();
		Character second = new GameObject("Character2").AddComponent<Character>();
		first.aiName = second.aiName = "CharacterMove";
		first.unitType = eUnitType.MAINCHARACTER;
		first.transform.position = new Vector3(300, 200, 0);
		second.unitType = eUnitType.SUBCHARACTER;
		second.subPosition = new Vector3(60, 80, 0);
		first.subPosition = new Vector3(420, 80, 0);
		second.transform.position = second.subPosition;
		units.MainCharacter = first;
		units.SubCharacter = second;

		// With TagAble false nothing changes. With it true, the pilots swap roles and unit types:
		// the new main takes the old main's position (300, 200), and the old main moves to its own
		// subPosition (420, 80).
		units.TagAble = false;
		units.TagCharacter();
		Assert.Same(first, units.MainCharacter);

		units.TagAble = true;
		units.TagCharacter();
		Assert.Same(second, units.MainCharacter);
		Assert.Same(first, units.SubCharacter);
		Assert.Equal(eUnitType.MAINCHARACTER, second.unitType);
		Assert.Equal(eUnitType.SUBCHARACTER, first.unitType);
		Assert.Equal(new Vector3(300, 200, 0), second.transform.position);
		Assert.Equal(new Vector3(420, 80, 0), first.transform.position);
	}
}
