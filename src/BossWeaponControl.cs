/*
 * This FSM action fires chosen weapons of the current boss, using main weapons or parts weapons as
 * controlType says, and stops them after `time` seconds of unpaused game time. BeginState finishes
 * and ends the state at once if time is not positive, the manager or boss is missing, or no
 * indices are given. Otherwise it starts firing and clears the finished flag.
 */
using UnityEngine;
using FSM;

public class BossWeaponControl : CustomAction
{
	public enum eControlType
	{
		MAIN = 0,
		PARTS,
	}

	public BossWeaponControl.eControlType controlType = BossWeaponControl.eControlType.MAIN;
	public int weaponSize;
	public int[] weaponIndex;
	public float time;
	public bool allStop;

	float currentTime;
	/// <summary>
	/// Set once the stop has been sent, so the stop call and SetFinish(true) do not repeat on later
	/// frames.
	/// </summary>
	bool bSend = false;

	public override void BeginState()
	{
		base.BeginState();

		if( time <= 0f )
		{
			SetFinish( true );
			EndState();
			return;
		}

		if( UnitControlManager.Instance == null )
		{
			SetFinish( true );
			EndState();
			return;
		}

		if( UnitControlManager.Instance.CurrentBoss == null )
		{
			SetFinish( true );
			EndState();
			return;
		}

		if( weaponIndex.Length <= 0 )
		{
			SetFinish( true );
			EndState();
			return;
		}

		SetWeaponControl( true );

		currentTime = 0f;
		bSend = false;
		SetFinish( false );
	}

	void SetWeaponControl( bool fire )
	{
		if( controlType == eControlType.MAIN )
			UnitControlManager.Instance.CurrentBoss.ControlMainWeapon( weaponIndex, fire, allStop );
		else if( controlType == eControlType.PARTS)
			UnitControlManager.Instance.CurrentBoss.ControlPartsWeapon( weaponIndex, fire, allStop );
	}

	public override void DoLateUpdate()
	{
		if (GameTimer.Pause)
		{
			return;
		}
		if( UnitControlManager.Instance == null ) return;
		if( UnitControlManager.Instance.CurrentBoss == null ) return;

		base.DoLateUpdate();

		// The increment and the check sit in separate branches, so the stop goes out on the frame
		// after currentTime reaches time. For example, with time 1.0 and steps of 0.5, currentTime
		// becomes 0.5 and then 1.0, and the stop is sent on the third frame.
		if( currentTime < time )
		{
			currentTime += GameTimer.smoothDeltaTime;
		}
		else
		{
			if( !bSend )
			{
				SetWeaponControl( false );
				bSend = true;
				SetFinish( true );
				return;
			}
		}

	}
}
