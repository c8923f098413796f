/*
 * Moves a summoned enemy along a stored path over a fixed duration as an FSM action. BeginState
 * reads the enemy, duration and path from the owning StateMachine, records the mover's local
 * position as the origin and places the mover at the first path point. Each DoLateUpdate then sets
 * the position for the elapsed fraction of the duration and finishes at the last point.
 */
namespace FSM
{
    public class SummonEnemyMove : CustomAction
    {
        public HashCodePair unitKey;
        public HashCodePair moveSpeedKey;
        public EnemyType enemyType;

        public float moveSpeed;

        private StateMachine machine;
        private Enemy summonEnemy;
        private MovableObject mover;
        private UnityEngine.Vector3 machineDirection;

        public HashCodePair timeKey;
        public float time;

        private float currentTime;

        public HashCodePair pathKey;

        private Path path;
        private UnityEngine.Vector3[] pathPoint;
        private UnityEngine.Vector3[] pathScale;
        private UnityEngine.Quaternion[] pathRot;

        public bool useScale;
        public bool useRotation;

        private UnityEngine.Vector3 orignPos = UnityEngine.Vector3.zero;

        public bool linear = true;
        public int pathPositionIndex;

        public override void BeginState()
        {
            base.BeginState();

            machine = parentState.parentGroup.parentMachine;

            // 유닛 키를 구함
            if (unitKey.hashKey != 0)
                summonEnemy = machine.GetMonoValue (unitKey.hashKey) as Enemy;
            
            if (summonEnemy == null)
                return;

            mover = summonEnemy.mover;
            if (mover == null)
                return;
            
            if (mover.gameObject.activeInHierarchy == false)
                mover.gameObject.SetActive (true);
                    
            // 시간 키 구함
            if (timeKey.hashKey != 0)
                time = machine.GetFloatValue(timeKey.hashKey);				
            
            currentTime = 0f;

            // If the path lookup fails, mover is cleared so every later DoLateUpdate does nothing.
            path = GetObjectValue(enemyType, pathKey.hashKey) as Path;
            if (path == null)
            {
                mover = null;
                return;
            }

            // Every path point is an offset from this local position.
            orignPos = mover.transform.localPosition;

            pathPoint = path.transPos;
            mover.SetTranslatePos(orignPos + pathPoint[0]);
            mover.transform.localScale = path.transScale[0];

            SetFinish(false);
        }

        public override void DoLateUpdate()
        {
            base.DoLateUpdate();

            if (mover == null)
                return;

            MovePath ();
        }

        void MovePath()
        {
            currentTime += GameTimer.smoothDeltaTime;

            // 경로의 마지막 도착
            if (time == 0f || currentTime > time) {
                // A duration of zero, or elapsed time beyond it, snaps the mover to the last point
                // and finishes; with time 0 this happens on the first update.
                UnityEngine.Vector3 endPosOffset = pathPoint[pathPoint.Length - 1];
                // z is zeroed so the mover keeps the origin's depth; only x and y come from the
                // path.
                endPosOffset.z = 0f;
                mover.SetTranslatePos (endPosOffset + orignPos);

                SetFinish (true);

                if (useScale)
                    mover.transform.localScale = path.transScale [path.transScale.Count - 1];
                if (useRotation)
                    mover.transform.localRotation = path.transRot [path.transRot.Count - 1];
            } else {
                // Fraction of the duration elapsed, e.g. time 2 s after 0.5 s gives 0.25, which
                // Util.GetPathIndex turns into a point index truncated to int.
                float t = currentTime / time;

                // count를 구해, 그 count의 좌표를 가져온다.
                float count = Util.GetPathIndex(pathPoint.Length, t);
                UnityEngine.Vector3 currentPosOffset = pathPoint[(int)count];

                if (t > 1f)
                    t = 0.9999f;

                // Scale and rotation follow the path only when their flags are set; the rotation
                // is assigned as an absolute value, not relative to the start.
                if (useScale)
                    mover.transform.localScale = path.transScale [(int)count];
                if (useRotation)
                    mover.transform.localRotation = path.transRot[(int)count];
                currentPosOffset.z = 0f;
                currentPosOffset += orignPos;

                mover.SetTranslatePos (currentPosOffset);
            }
        }

        public override void EndState ()
        {
            base.EndState();
        }
    }
}
