/*
 * This FSM action fires the chosen main weapons of a BigEnemy, which it finds by hash key in the
 * parent machine. BeginState starts the firing and clears the finished flag. DoLateUpdate adds
 * smoothDeltaTime on each unpaused frame, and once `time` is reached it stops those weapons, marks
 * the action finished and disables the component. If `time` is zero or less, no stop is ever sent
 * and the weapons keep firing.
 */
using UnityEngine;
using FSM;

public class BigEnemyWeaponControl : CustomAction
{
	public HashCodePair unitKey;
	public int weaponSize;
	public int[] weaponIndex;
	public float time;
	public bool allStop;

	// 얻어와서 조종할 애들.
	BaseUnit unit = null;
	BigEnemy bigEnemy = null;

	float currentTime;

	public override void BeginState()
	{
		base.BeginState();

		StateMachine machine = parentState.parentGroup.parentMachine;
		if( unitKey.hashKey != 0 )
			unit = machine.GetMonoValue(unitKey.hashKey) as BaseUnit;

		if( unit == null )
			return;

		bigEnemy = unit as BigEnemy;
		if( bigEnemy == null )
			return;

		if( weaponIndex.Length <= 0 )
			return;

		SetWeaponControl( true );

		currentTime = 0f;
		SetFinish( false );
	}

	void SetWeaponControl( bool fire )
	{
		bigEnemy.ControlMainWeapon( weaponIndex, fire, allStop );
	}

	public override void DoLateUpdate()
	{
		if( GameTimer.Pause ) return;
		if( bigEnemy == null ) return;

		if (time <= 0f )
		{
			return;
		}

		base.DoLateUpdate();

		currentTime += GameTimer.smoothDeltaTime;

		if( currentTime >= time )
		{
			SetWeaponControl( false );
			SetFinish( true );

			enabled = false;
			return;
		}

	}
}
