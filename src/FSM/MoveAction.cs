/*
 * Moves a MovableObject while its state runs. BeginState resolves the mover and fixes the start
 * and end data for the chosen mode, taking overrides from the value stores. It then calls
 * SetFinish(false) so the state waits. Each DoLateUpdate advances currentTime by
 * GameTimer.smoothDeltaTime and places the mover. When time runs out it snaps to the end values
 * and calls SetFinish(true). Path modes place positions relative to the parent group's transform.
 */
using UnityEngine;
using System;

namespace FSM
{
    public class MoveAction : BaseAction
    {
        public enum MoveType
        {
            Direction, 
            Path,
            Target_Position,
            Target_Object,
            Path_Position
        }

        /// <summary>
        /// Zero uses the MovableObject on the machine's GameObject; otherwise the object is read
        /// from the store chosen by enemyType.
        /// </summary>
        public HashCodePair moverKey;
        public HashCodePair moveSpeedKey;

        public MoveType moveType;
        public EnemyType enemyType;
        public float moveSpeed;
        /// <summary>
        /// Resolved in BeginState; if it is null, both BeginState and every frame do nothing.
        /// </summary>
        MovableObject mover;
        /// <summary>
        /// moveDirection rotated by the machine's rotation once at begin, so turning the machine
        /// later does not steer this move.
        /// </summary>
        Vector3 machineDirection;

        /// <summary>
        /// When non-zero, the machine's float under this key replaces time at begin.
        /// </summary>
        public HashCodePair timeKey;
        public float time;
        float currentTime;
        public Vector3 moveDirection = Vector3.zero;

        //방향벡터 움직임
        public HashCodePair moveDirectionKey;

        //위치 이동
        public HashCodePair moveToPositionKey;
        public Vector3 moveToPosition;        

        //경로 이동
        public HashCodePair pathKey;
        Path path;
        Vector3[] pathPoint;
        Vector3[] pathScale;
        Quaternion[] pathRot;

        /// <summary>
        /// True starts Path_Position from the mover's current local transform. False starts at the
        /// target entry itself, so both ends match and the mover holds there for the full time.
        /// </summary>
        public bool linear = true;
        public bool useScale;
        public bool useRotation;
        /// <summary>
        /// Index of the path entry used as the target in Path_Position mode.
        /// </summary>
        public int pathPositionIndex;

        public MoveAction()
        {
            stateType = ActionType.Move;
        }

        public override void BeginState()
        {
            base.BeginState();
            var machine = parentState.parentGroup.parentMachine;
            // Only the mover and the path are read from the enemyType store; every other key here
            // reads the machine store.
            if (moverKey.hashKey != 0)
                mover = GetObjectValue(enemyType, moverKey.hashKey) as MovableObject;
            else
                mover = machine.GetComponent<MovableObject>();

            if ( mover == null)
                return;            

            switch(moveType)
            {
                case MoveType.Direction:
                    {
                        if (moveSpeedKey.hashKey != 0)
                            moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);

                        if (moveDirectionKey.hashKey != 0)
                            moveDirection = (Vector3)machine.GetObjectValue(moveDirectionKey.hashKey);
                        
                        // A zero vector stays zero, so the mover stands still but still runs its
                        // timer.
                        moveDirection.Normalize();
                        machineDirection = machine.transform.rotation * moveDirection;
                        currentTime = 0;

                        // With time 0 the move runs without ever holding the state open.
                        if (time > 0)
                            SetFinish(false);
                    }
                    break;

                // Snaps the mover to the first path point and scale at begin; later frames step
                // through pathPoint.
                case MoveType.Path:
                    {
                        if (timeKey.hashKey != 0)
                            time = machine.GetFloatValue(timeKey.hashKey);

                        currentTime = 0;
                        path = GetObjectValue(enemyType, pathKey.hashKey) as Path;
                        if (path == null)
                        {
                            mover = null;
                            return;
                        }

                        pathPoint = path.transPos;
                        mover.SetTranslatePos(pathPoint[0] + parentState.parentGroup.transform.position);
                        mover.transform.localScale = path.transScale[ 0 ];
                        SetFinish(false);
                    }
                    break;

                // Moves in a straight line from the current local position to moveToPosition. A
                // zero component keeps the current one: from (3,2,0) to (5,0,0) ends at (5,2,0).
                case MoveType.Target_Position:
                    {
                        currentTime = 0;

                        if (moveToPositionKey.hashKey != 0)
                        {
                            var temp = machine.GetObjectValue(moveToPositionKey.hashKey);
                            if (temp != null)
                                moveToPosition = (Vector3)temp;
                        }

                        if (timeKey.hashKey != 0)
                            time = machine.GetFloatValue(timeKey.hashKey);                        

						pathPoint = new Vector3[2];
						pathPoint[0] = mover.transform.localPosition;
						pathPoint[1] = moveToPosition;
						
						if( pathPoint[1].x == 0 ) pathPoint[1].x = pathPoint[0].x ;
						if( pathPoint[1].y == 0 ) pathPoint[1].y = pathPoint[0].y  ;
						if( pathPoint[1].z == 0 ) pathPoint[1].z = pathPoint[0].z ;

						SetFinish(false);
                    }
                    break;

				case MoveType.Path_Position:
					{
						if (timeKey.hashKey != 0)
						    time = machine.GetFloatValue(timeKey.hashKey);
						
						currentTime = 0;
						path = GetObjectValue(enemyType, pathKey.hashKey) as Path;
						if (path == null)
						{
							mover = null;
							return;
						}

						// Arrays are created only if missing, so later begins reuse and overwrite
						// the earlier ones.
						if (pathPoint == null)
							pathPoint = new Vector3[2];
						if (pathScale == null)
							pathScale = new Vector3[2];
						if (pathRot == null)
							pathRot = new Quaternion[2];

						if (linear) {
							pathPoint [0] = mover.transform.localPosition;
						} else {
							pathPoint [0] = path.transPos [pathPositionIndex] + parentState.parentGroup.transform.position;
						}

						pathPoint [1] = path.transPos [pathPositionIndex] + parentState.parentGroup.transform.position;

						if (useScale) {
							if (linear) {
								pathScale [0] = mover.transform.localScale;
							} else {
								pathScale [0] = path.transScale [pathPositionIndex];
							}
							pathScale [1] = path.transScale [pathPositionIndex];
						}

						if ( useRotation ) {						
							if (linear) {
								pathRot [0] = mover.transform.localRotation;
							} else {
								pathRot [0] = path.transRot [pathPositionIndex];
							}
							pathRot [1] = path.transRot [pathPositionIndex];
						}

						SetFinish (false);    
					}
					break;
            }
        }

        /// <summary>
        /// Nothing moves while GameTimer.Pause is set. Target_Object has no branch here or in
        /// BeginState, so that mode never moves the mover.
        /// </summary>
        public override void DoLateUpdate()
        {
            if (GameTimer.Pause)
                return;

            base.DoLateUpdate();
            if (mover == null)
                return;

            switch (moveType)
            {
                case MoveType.Direction:
                    MoveDirection();
                    break;
                case MoveType.Path:
                    MovePath();
                    break;
                case MoveType.Path_Position:
                    MovePathPosition();
                    break;
                case MoveType.Target_Position:
                    MoveTargetPosition();
                    break;
            }
        }

        void MoveDirection()
        {
            // Each frame moves by direction times delta times speed: speed 2 at delta 0.5 gives 1
            // unit. BaseState.LateUpdate calls DoLateUpdate without checking enabled, so movement
            // continues after finishing until the state ends.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0 && currentTime > time)            
                SetFinish(true);
            
            Vector3 pos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;
            mover.MovePosition(pos);            
        }
        
        void MoveTargetPosition()
        {
            currentTime += GameTimer.smoothDeltaTime;
            // Vector3.Lerp clamps ratio to 0..1. With time 0 the first frame snaps to the end and
            // finishes.
            float ratio = currentTime / time;
            
            Vector3 pos = Vector3.Lerp(pathPoint[0], pathPoint[1], ratio);
            if (currentTime >= time)
            {
                mover.SetTranslatePos(pathPoint[1]);
                SetFinish(true);
            }
            else
                mover.SetTranslatePos(pos);
        }
        
        void MovePath()
        {
            currentTime += GameTimer.smoothDeltaTime;
            
            // Scale and rotation are snapped from the last path entries only when their flags are
            // set.
            if (time == 0 || currentTime > time)
            {               
                mover.SetTranslatePos(pathPoint[pathPoint.Length - 1] + parentState.parentGroup.transform.position);

                SetFinish(true);

                if (useScale)
                    mover.transform.localScale = path.transScale[path.transScale.Count - 1];

                if (useRotation)
                    mover.transform.localRotation = path.transRot[path.transRot.Count - 1];
            }
            else
            {                                
                float ratio = currentTime / time;                                
                // The mover jumps between stored points with no blending between them. Scale and
                // rotation use the same index.
                int index = Util.GetPathIndex( pathPoint.Length, ratio );                

                Vector3 pos = pathPoint[index];                

                if (ratio > 1)
                    ratio = 0.9999f;

                if (useScale)
                    mover.transform.localScale = path.transScale[index];

                if (useRotation)
                    mover.transform.localRotation = path.transRot[index];

                pos += parentState.parentGroup.transform.position;

                mover.SetTranslatePos(pos);                
            }
        }

		/// <summary>
		/// Position, scale and rotation share one ratio. Time 2 after 0.5 seconds gives ratio 0.25,
		/// a quarter of the way. On completion all three snap to their exact end values.
		/// </summary>
		void MovePathPosition()
		{
			currentTime += GameTimer.smoothDeltaTime;
			float ratio = currentTime / time;			
			Vector3 pos = Vector3.Lerp (pathPoint [0], pathPoint [1], ratio);
			
			if (currentTime >= time) {
				mover.SetTranslatePos (pathPoint [1]);
				SetFinish (true);
				if (useScale)
				    mover.transform.localScale = pathScale [1];
				if ( useRotation)
				    mover.transform.localRotation = pathRot[ 1 ];
			} else {
				mover.SetTranslatePos (pos);
				if (useScale)
					mover.transform.localScale = Vector3.Lerp (pathScale [0], pathScale [1], ratio);
				if ( useRotation)
					mover.transform.localRotation = Quaternion.Lerp( pathRot[0], pathRot[1], ratio );
			}
		}

		public override void EndState()
		{
			base.EndState();					
		}
    }
}
