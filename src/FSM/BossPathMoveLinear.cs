/*
 * This FSM action moves a unit's mover in a straight line from where it is to the first point of a
 * Path over `time` seconds, easing scale and local rotation toward that point's values as well.
 * BeginState records the start and end values in two-element arrays. DoLateUpdate steps them
 * forward on each unpaused frame, and once time has elapsed it snaps to the end values and marks
 * the action finished. A missing path clears mover, so the updates do nothing.
 */
using UnityEngine;
using FSM;

namespace FSM
{
	public class BossPathMoveLinear : CustomAction
	{
		public HashCodePair unitKey;
		public float time;
		public HashCodePair pathKey;

		Path path;

		BaseUnit unit;
		MovableObject mover;
		Vector3[] pathPoint;
		Vector3[] pathScale;
		Quaternion[] pathRot;

		float currentTime = 0f;

		public override void BeginState()
		{
			base.BeginState();

			StateMachine machine = parentState.parentGroup.parentMachine;
			if( unitKey.hashKey != 0 )
				unit = machine.GetMonoValue(unitKey.hashKey) as BaseUnit;

			if( unit == null ) return;

			mover = unit.mover;
			
			if( mover == null ) return;

			path = GetObjectValue( BaseAction.EnemyType.MACHINE, pathKey.hashKey ) as Path;

			if( path == null )
			{
				mover = null;
				return;
			}

			// The arrays are allocated once and reused by later BeginState calls.
			if( pathPoint == null )
				pathPoint = new Vector3[2];
			if( pathScale == null )
				pathScale = new Vector3[2];
			if( pathRot == null )
				pathRot = new Quaternion[2];

			pathPoint[0] = mover.transform.position;

			pathPoint[1] = path.transPos[ 0 ];
			// The target keeps the mover's current z, so only x and y change.
			pathPoint[1].z = pathPoint[0].z;

			pathScale[0] = mover.transform.localScale;
			pathScale[1] = path.transScale[ 0 ];

			pathRot[0] = mover.transform.localRotation;
			pathRot[1] = path.transRot[ 0 ];

			currentTime = 0f;
			SetFinish( false );
		}

		public override void DoLateUpdate()
		{
			if( GameTimer.Pause ) return;

			base.DoLateUpdate();

			if( mover == null ) return;

			MovePathPosition();
		}

		void MovePathPosition()
		{
			currentTime += GameTimer.smoothDeltaTime;

			// t runs from 0 to 1. For example, with time 2 and currentTime 0.5, t is 0.25, a
			// quarter of the way.
			float t = currentTime/time;

			Vector3 targetPos = Vector3.Lerp( pathPoint[0], pathPoint[1], t );

			// The frame that reaches time skips Lerp and writes the end values directly, so any
			// overshoot of currentTime has no effect.
			if( currentTime >= time )
			{
				if( mover.transform.position != pathPoint[1] )
					mover.transform.position = pathPoint[1];

				if( mover.transform.localScale != pathScale[1] )
					mover.transform.localScale = pathScale[1];

				if( mover.transform.localRotation != pathRot[1] )
					mover.transform.localRotation = pathRot[1];

				SetFinish( true );
			}
			else
			{
				// Scale and rotation are written only when their start and end values differ.
				if( pathScale[0] != pathScale[1] )
					mover.transform.localScale = Vector3.Lerp( pathScale[0], pathScale[1], t );

				if( pathRot[0] != pathRot[1] )
					mover.transform.localRotation = Quaternion.Lerp( pathRot[0], pathRot[1], t );

				mover.transform.position = targetPos;
			}
		}
	}
}
