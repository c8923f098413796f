/*
 * Moves a unit once when the state starts and then on every update, in one of four modes. MainMove
 * adds an input-driven offset to the player's mover, clamps it to the screen area and tells a
 * trailing weapon to follow. BossMove slides along a machine-rotated direction until it passes
 * limitX. The two path modes step the mover through a Path's sampled points by travelled distance
 * or elapsed time, copying each sample's scale and rotation. BeginState resolves the unit, mover,
 * speed, direction and path from machine values, and all modes share prevIndex, currentDistance
 * and currentTime.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
 
namespace FSM
{
    public class CharacterMove : CustomAction
    {
        public enum MoveType
        {
            MainMove = 0,
            BossMove,
            BossPathMove,
            BigEnemyPathMove,
        }

        public enum ePathSpeedType
        {
            SPEED = 0,
            TIME,
        }

        public enum ePathType
        {
            REPEAT = 0,
            ONCE,
        }

        int prevIndex;

        public HashCodePair unitKey;
		public HashCodePair moveSpeedKey;
		public HashCodePair moveValueKey;

        public MoveType moveType;
        public float moveSpeed;
        public Vector3 moveValue;

        public float limitX;
        public float limitY;
        public float limitZ;

        private BaseUnit unit;
        private MovableObject mover;

        public Vector3 moveDirection = Vector3.zero;
        private Vector3 machineDirection;

		public HashCodePair timeKey;
		public float time;
        float currentTime;

		public HashCodePair moveDirectionKey;

        Vector3 addWeaponDistance = Vector3.zero;

        float rangeXL = -15f;
        float rangeXR = 15f;

        float moverLimitUp = 650f;
        float moverLimitDown = 80f;

        StateMachine machine;

        UnitControlManager unitcontrolManagerInstance;

		#region BossPathMove
		public ePathSpeedType pathSpeedType;
		public ePathType pathMoveType;
		public HashCodePair pathKey;
        public float pathSpeedTime;

        Path path;
		Vector3[] pathPoint;
        List<Vector3> pathScale;
        List<Quaternion> pathRot;

        Vector3 startPos;
		float pathLength;
		float currentDistance;
		#endregion

        BigEnemy bigEnemy;

		public override void BeginState ()
		{
			base.BeginState ();
			SetFinish (false);
            // -1 keeps the first path step from being skipped as a repeat.
            prevIndex = -1;

			machine = parentState.parentGroup.parentMachine;

            if( unitcontrolManagerInstance == null )
            {
                unitcontrolManagerInstance = UnitControlManager.Instance;
            }

            // When the key is 0, unit keeps whatever an earlier BeginState stored.
            if (unitKey.hashKey != 0)
            {
                unit = machine.GetMonoValue(unitKey.hashKey)  as BaseUnit;
            }

            if ( unit == null )
            {
                return;
            }

            if( moveType == MoveType.BigEnemyPathMove )
            {
                // bigEnemy is assigned only in this mode; a unit that is not a BigEnemy yields
                // null, which turns off the pause check in BigEnemyPathMove.
                bigEnemy = unit as BigEnemy;
            }

            mover = unit.mover;

			if( mover == null )
			{
                return;
			}

			if( ( mover.gameObject.activeInHierarchy == false ) )
			{
				mover.gameObject.SetActive( true );
			}
			
            switch (moveType)
            {
			case MoveType.MainMove:
				{
                    moverLimitUp = 650f;
                    moverLimitDown = 80f;
                    addWeaponDistance = Vector3.zero;
                    // The follower weapon's speeds are reset on each start, with FollowSpeed twice
                    // Speed, which is 1200.
                    if (unitcontrolManagerInstance.AddWeapon != null)
                    {
                        unitcontrolManagerInstance.AddWeapon.Speed = 600f;
                        unitcontrolManagerInstance.AddWeapon.SpeedAccel = 70f;
                        unitcontrolManagerInstance.AddWeapon.FollowSpeed = unitcontrolManagerInstance.AddWeapon.Speed * 2f;

                        if ( addWeaponDistance.x <= rangeXL || addWeaponDistance.x >= rangeXR)
                        {
                            if (unitcontrolManagerInstance.AddWeapon.skillInfo.actSkill == false)
                            {
                                unitcontrolManagerInstance.AddWeapon.Move = true;
                            }
                        }

                        addWeaponDistance = mover.transform.position - unitcontrolManagerInstance.AddWeapon.transform.position;
                    }                    
                    rangeXL = -15f;
                    rangeXR = 15f;

                    Move();
				}
				break;
			case MoveType.BossMove:
				{
					if (moveSpeedKey.hashKey != 0)
					{	moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);	}

					if (moveDirectionKey.hashKey != 0)
					{	moveDirection = (Vector3)(machine.GetObjectValue(moveDirectionKey.hashKey));	}

					// Normalizing leaves moveSpeed alone to set the rate; a zero vector stays
					// zero, so the boss neither moves nor reaches limitX.
					moveDirection.Normalize();
					machineDirection = machine.transform.rotation * moveDirection;

					BossMove();
				}
				break;
			case MoveType.BossPathMove:
				{
					if (moveSpeedKey.hashKey != 0)
					{	moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);	}

					if (pathKey.hashKey != 0)
					{	path = GetObjectValue (EnemyType.MACHINE, pathKey.hashKey) as Path;	}
                    else
                    {
                        SetFinish(true);
                        EndState();
                    }
                    // A path needs at least two sampled points; otherwise the action finishes and
                    // ends at once.
                    if (path == null || path.transPos == null || path.transPos.Length < 2)
                    {
                        SetFinish(true);
                        EndState();
                        return;
                    }
                    SetPathData();
					BossPathMove();
				}
				break;
			case MoveType.BigEnemyPathMove:
				{
					if (moveSpeedKey.hashKey != 0)
					{	moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);	}

					if (pathKey.hashKey != 0)
					{	path = GetObjectValue (EnemyType.MACHINE, pathKey.hashKey) as Path;	}
                    else
                    {
                        SetFinish(true);
                        EndState();
                    }
                    if (path == null || path.transPos == null || path.transPos.Length < 2)
                    {
                        SetFinish(true);
                        EndState();
                        return;
                    }
                    SetPathData();
					BigEnemyPathMove();
				}
				break;
            }
        }

		void SetPathData()
		{
			if (pathScale != null)
			{
				pathScale = null;
			}

			if (pathRot != null)
			{
				pathRot = null;
			}

			// Only the z of the current position is used later: each step places the mover at the
			// sample's x and y directly and adds this z, so path x and y are world positions.
			startPos = mover.transform.position;
			pathPoint = path.transPos;
			pathScale = path.transScale;
			pathRot = path.transRot;
			pathLength = path.pathLength;
			currentDistance = 0f;
			currentTime = 0f;

			SetFinish (false);
		}

		/// <summary>
		/// Each frame repeats the step chosen in BeginState, skipping paused frames and units
		/// without a mover.
		/// </summary>
		public override void DoUpdate ()
		{
			if (GameTimer.Pause) { return; }

			if (mover == null)
			{	return;	}

			switch (moveType)
			{
			case MoveType.MainMove:
				{
					Move();
				}
				break;
			case MoveType.BossMove:
				{
					BossMove();
				}
				break;
			case MoveType.BossPathMove:
				{
					BossPathMove();
				}
				break;
			case MoveType.BigEnemyPathMove:
				{
					BigEnemyPathMove();
				}
				break;
			}
		}

		private void Move()
		{
            // While input is held the player does not move, and the weapon check below is skipped
            // too.
            if (InputManager.Instance.IsHold)
            {
                return;
            }
			Vector3 position = mover.transform.position;
            
			// Input 기능을 활용하기 위해 움직여야 할 방향
			if (moveValueKey.hashKey != 0)
			{	
                // moveValue is a per-frame offset that is not scaled by delta time, and it is
                // re-read from the machine every frame when a key is set.
                moveValue = (Vector3)(machine.GetObjectValue(moveValueKey.hashKey));    
            }
			position += moveValue;

			// Each edge is clamped only while moving toward it: x to [20, native width - 20] and y
			// to [80, 650]. For example, x 25 moved by -10 becomes 15 and is clamped to 20, while
			// a mover already below 20 that moves right is not snapped.
			if( moveValue.x < 0f && position.x < 20f)
			{
				position.x = 20f; 
			}

            if (moveValue.x > 0f && position.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20 )
			{
				position.x = UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20; 
			}

			if( moveValue.y < 0f && position.y < moverLimitDown )
			{
				position.y = moverLimitDown; 
			}

			if( moveValue.y > 0f && position.y > moverLimitUp )
			{
				position.y = moverLimitUp; 
			}

			mover.transform.position = position;

            if (unitcontrolManagerInstance.AddWeapon != null)
            {
                addWeaponDistance = mover.transform.position - unitcontrolManagerInstance.AddWeapon.transform.position;
                // Once the mover is 15 or more units left or right of the weapon and no skill is
                // active, the weapon is told to move. For example, mover x 300 and weapon x 280
                // give 20, which sets Move.
                if ( addWeaponDistance.x <= rangeXL || addWeaponDistance.x >= rangeXR )
                {
                    if (unitcontrolManagerInstance.AddWeapon.skillInfo.actSkill == false)
                    {
                        unitcontrolManagerInstance.AddWeapon.Move = true;
                    }
                }
            }            
		}
		
		private void BossMove()
		{
            Vector3 position = mover.transform.position;

            // The limitX test uses the position before this frame's move, so the boss finishes on
            // the frame after crossing it and may end up to one step past it.
            Vector3 moveMent = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            if( machineDirection.x < 0f && position.x < limitX )
            {
                SetFinish(true);
                return;
            }

            if( machineDirection.x > 0f && position.x > limitX  )
            {
                SetFinish(true);
                return;
            }

            mover.MovePosition(moveMent);
                     
		}

		private void BossPathMove ()
        {
            // Path movement waits while the current boss is paused for path movement or has Move
            // off; this checks the current boss, not unit.
            if (unitcontrolManagerInstance.CurrentBoss != null)
            {
                if (unitcontrolManagerInstance.CurrentBoss.PathMovePause || unitcontrolManagerInstance.CurrentBoss.Move == false)
                {
                    return;
                }
            }
               
            switch ( pathSpeedType )
            {
                case ePathSpeedType.SPEED:
                    {
                        BossPathMoveBySpeed();
                        break;
                    }
                case ePathSpeedType.TIME:
                    {
                        BossPathMoveByTime();
                        break;
                    }
            }          
        }

        private void BigEnemyPathMove()
        {
            // A null bigEnemy skips the pause check, so the path always advances.
            if (bigEnemy != null && bigEnemy.PathMovePause)
            {
                return;
            }

            switch (pathSpeedType)
            {
                case ePathSpeedType.SPEED:
                    {
                        BossPathMoveBySpeed();
                        break;
                    }
                case ePathSpeedType.TIME:
                    {
                        BossPathMoveByTime();
                        break;
                    }
            }
        }

        private void BossPathMoveBySpeed()
        {
            // Distance is capped at pathLength, so percent runs from 0 to 1. For example,
            // pathLength 1000 and moveSpeed 200 at 0.016 s per frame advance 3.2 per frame and
            // reach 0.5 after 500 units.
            float mileage = moveSpeed * GameTimer.smoothDeltaTime;
            currentDistance += mileage;
            if (currentDistance > pathLength)
            {
                currentDistance = pathLength;
            }

            float percent = currentDistance / pathLength;
            int idx = Util.GetPathIndex(pathPoint.Length, percent);

            // Frames that map to the same sample as before return here, so scale, rotation,
            // position and the end check below run only when the index changes.
            if (idx == prevIndex)
            {
                return;
            }

            prevIndex = idx;

            Vector3 pos = pathPoint[idx];

            // pathScale and pathRot are read with the point index, so they must hold at least as
            // many entries as transPos; each is written only when it differs from the transform.
            if (mover.transform.localScale != pathScale[idx])
            {
                mover.transform.localScale = pathScale[idx];
            }

            if (mover.transform.localRotation != pathRot[idx])
            {
                mover.transform.localRotation = pathRot[idx];
            }

            pos.z += startPos.z;

            mover.transform.position = pos;

            // REPEAT starts over from the beginning on the next frame; ONCE marks the action
            // finished after placing the final sample.
            if (percent >= 1f)
            {
                if (pathMoveType == ePathType.REPEAT)
                {
                    currentDistance = 0f;
                    currentTime = 0f;
                }
                else if (pathMoveType == ePathType.ONCE)
                {
                    SetFinish(true);
                    return;
                }
            }
        }

        private void BossPathMoveByTime()
        {
            currentTime += GameTimer.smoothDeltaTime;

            // Progress is elapsed time over pathSpeedTime; for example, pathSpeedTime 2 after 0.5
            // s gives 0.25. With a zero pathSpeedTime the end check below fires on the first step.
            float percent = currentTime / pathSpeedTime;

            int idx = Util.GetPathIndex(pathPoint.Length, percent);
            if (prevIndex == idx)
            {
                return;
            }

			prevIndex = idx;

			Vector3 pos = pathPoint[idx];

            if (mover.transform.localScale != pathScale[idx])
            {
                mover.transform.localScale = pathScale[idx];
            }

            if (mover.transform.localRotation != pathRot[idx])
            {
                mover.transform.localRotation = pathRot[idx];
            }

            // Past the end, REPEAT resets time but still places the current sample this frame;
            // ONCE places the sample and finishes.
            if (pathSpeedTime == 0f || currentTime > pathSpeedTime)
            {
                if (pathMoveType == ePathType.REPEAT)
                {
                    currentTime = 0f;
                    currentDistance = 0f;
                }
                else if (pathMoveType == ePathType.ONCE)
                {
                    pos.z += startPos.z;
                    mover.transform.position = pos;
                    SetFinish(true);
                    return;
                }
            }

            pos.z += startPos.z;

            mover.transform.position = pos;
		}
    }
}
