/*
 * Drives a projectile's MovableObject as an FSM action, using one of six movement modes chosen by
 * changeType. BeginState reads the projectile, speed and either a direction or a path from the
 * owning StateMachine's stored values. It then resets the timer, records the mover's start
 * transform and runs one step at once. Each unpaused DoLateUpdate runs one more step. The
 * direction modes pass a per-frame displacement to mover.MovePosition, while the path mode places
 * the mover at path points laid out relative to its start position and rotation.
 */
using System.Collections.Generic;

namespace FSM
{
    public class ProjectileChangeMove : CustomAction
    {
        /// <summary>
        /// BeginState's immediate first step covers every value except STICK_CHANGESPEED, which
        /// first moves on the first DoLateUpdate.
        /// </summary>
        public enum ChangeType
        {
            NORMAL,
            SPEED,
            DIR,
            DIR_PATH,
            STICK_ROT,
            STICK_CHANGESPEED,
        }

        public enum ePathMoveType
        {
            CURV,
            STRAIGHT,
        }

        public HashCodePair unitKey;

        public HashCodePair moveSpeedKey;
        public float moveSpeed;

        private Projectile projectile;
        private MovableObject mover;
        /// <summary>
        /// Heading used by NORMAL, SPEED and DIR: moveDirection normalized and then rotated by the
        /// machine's transform rotation.
        /// </summary>
        private UnityEngine.Vector3 machineDirection;

        public HashCodePair timeKey;
        public float time;                  // 0이면 무한

        public HashCodePair moveDirectionKey;

        public ChangeType changeType = ChangeType.SPEED;
        public UnityEngine.Vector3 moveDirection = UnityEngine.Vector3.zero;

        private StateMachine machine;

        private float currentTime;
        /// <summary>
        /// startPos and startRot hold the mover's transform as it was at BeginState; path points
        /// are rotated by startRot and offset by startPos, so a path is laid out from where and how
        /// the projectile faced when the action began.
        /// </summary>
        private UnityEngine.Vector3 startPos = UnityEngine.Vector3.zero;
        /// <summary>
        /// Last path point applied, reset to zero in BeginState and compared each frame so that an
        /// unchanged index skips all transform writes; a point of exactly (0,0,0) therefore counts
        /// as already applied.
        /// </summary>
        private UnityEngine.Vector3 curPos = UnityEngine.Vector3.zero;
        private UnityEngine.Quaternion startRot;

        //STICK_ROT
        private UnityEngine.Vector3 stickRotStartPos = UnityEngine.Vector3.zero;

        //경로이동
        public ePathMoveType pathMoveType;
        public HashCodePair pathKey;
        private string pathName;
        private Path path;
        private UnityEngine.Vector3[] pathPoint;
        private List<UnityEngine.Quaternion> pathRot;
        private List<UnityEngine.Vector3> pathScale;

        private float pathLength;
        private float currentDistance;
        private float distanceT;
        private float t;
        private float u;

        private float offset;

        public override void BeginState()
        {
            base.BeginState();

            curPos = UnityEngine.Vector3.zero;

            machine = parentState.parentGroup.parentMachine;

            if (unitKey.hashKey != 0)
                projectile = machine.GetMonoValue(unitKey.hashKey) as Projectile;

            if (projectile == null)
                return;

            mover = projectile.mover;
            // A missing mover leaves the action idle, because DoLateUpdate returns early while
            // mover is null.
            if (mover == null)
                return;

            // biggun spawn 에서 모든 탄이 전부 켜지지 않아서
            if (mover.gameObject.activeInHierarchy == false)
                mover.gameObject.SetActive(true);

            // 속도 키 구함
            if (moveSpeedKey.hashKey != 0)
                moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);
            
            if (changeType == ChangeType.DIR_PATH)
            {
                // The path name comes from the machine's object store; a null or empty name
                // finishes the action immediately.
                pathName = (string)machine.GetObjectValue(pathKey.hashKey);
                if (pathName == null || pathName == string.Empty)
                {
                    SetFinish(true);
                    EndState();
                    return;
                }
                // The path is looked up by the name's string hash; if it is absent, mover is
                // cleared so every later DoLateUpdate does nothing.
                path = GetObjectValue(EnemyType.MACHINE, pathName.GetHashCode()) as Path;
                if (path == null)
                {
                    mover = null;
                    return;
                }
                pathPoint = path.transPos;
                pathRot = path.transRot;
                pathScale = path.transScale;
                pathLength = path.pathLength;
                currentDistance = 0f;

                mover.transform.localScale = path.transScale[0];
                SetFinish(false);
            }
            else
            {
                // 이동 방향 키 구함
                if (moveDirectionKey.hashKey != 0)
                    moveDirection = (UnityEngine.Vector3)machine.GetObjectValue(moveDirectionKey.hashKey);

                // 정규화
                moveDirection.Normalize();

                // 캐릭터로컬 두더지 방향이 몬스터의 방향이되므로 군스트에서 구한 백터방향을 로컬의 방향으로 꺾으라
                // 두더지를 회전시켜주므로 ( 군 능력치의 선처리가 필요하다.)
                machineDirection = machine.transform.rotation * moveDirection;
            }

            currentTime = 0f;
            startPos = mover.transform.position;
            startRot = mover.transform.localRotation;
            // With time at zero or less, none of the step methods ends the action by time.
            if (time > 0f)
            {
                SetFinish(false);
            }

            // Runs one step right away so the projectile already moves in the frame the state
            // begins.
            switch (changeType)
            {
                case ChangeType.NORMAL:          // 일반 이동    
                    MoveNormal();
                    break;
                case ChangeType.SPEED:           // 스피드 변경
                    ChangeSpeedMove();
                    break;
                case ChangeType.DIR:             // 방향 변경
                    ChangeDirMove();
                    break;
                case ChangeType.DIR_PATH:        // 방향 변경
                    ChangeDirPathMove();
                    break;
                case ChangeType.STICK_ROT:       // 스틱 방향에 따라 회전하는 이동
                    StickRot();
                    break;
            }
        }

        public override void DoLateUpdate()
        {
            // While paused, the step is skipped entirely, including base.DoLateUpdate, so
            // currentTime does not advance.
            if (GameTimer.Pause)
                return;

            base.DoLateUpdate();

            if (mover == null)
                return;


            switch (changeType)
            {
                case ChangeType.NORMAL:          // 일반 이동    
                    MoveNormal();
                    break;
                case ChangeType.SPEED:           // 스피드 변경
                    ChangeSpeedMove();
                    break;
                case ChangeType.DIR:             // 방향 변경
                    ChangeDirMove();
                    break;
                case ChangeType.DIR_PATH:             // 방향 변경
                    ChangeDirPathMove();
                    break;
                case ChangeType.STICK_ROT:       // 스틱 방향에 따라 회전하는 이동
                    StickRot();
                    break;
                case ChangeType.STICK_CHANGESPEED:       // 스틱 방향 및 속도 변화에 따라 회전하는 이동 
                    StickChangeSpeedMove();
                    break;
            }
        }

        // 일반 이동
        void MoveNormal()
        {
            // Every mode adds smoothDeltaTime and, when time > 0, finishes once currentTime
            // exceeds it; that frame's movement still happens.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0f)
            {
                if (currentTime > time)
                    SetFinish(true);
            }

            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            // The displacement is heading times frame time times speed, e.g. speed 300 and a 0.02
            // s frame move 6 units along machineDirection.
            mover.MovePosition(movePos);
        }
        
        // 이동 속도만 변경
        void ChangeSpeedMove()
        {
            // Unlike MoveNormal, speed is read again from the machine every frame, so changes to
            // the stored value take effect on the next frame; the heading keeps its BeginState
            // value.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0f)
            {
                if (currentTime > time)
                    SetFinish(true);
            }

            // 속도 키 구함
            if (machine != null && moveSpeedKey.hashKey != 0)
                moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);

            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            mover.MovePosition(movePos);
        }

        // 이동 방향만 변경
        void ChangeDirMove()
        {
            // The direction is read again, normalized and rotated by the machine's current
            // rotation every frame, so a turning machine also turns the projectile; speed keeps
            // its BeginState value.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0f)
            {
                if (currentTime > time)
                    SetFinish(true);
            }

            // 이동 방향 키 구함
            if (machine != null && moveDirectionKey.hashKey != 0)
                machineDirection = machine.transform.rotation * ((UnityEngine.Vector3)machine.GetObjectValue(moveDirectionKey.hashKey)).normalized;
            
            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            mover.MovePosition(movePos);
        }
            
        // 곡선의 길이/실시간이동 시간 으로 운동 속도상수 를 구한다.!

        void ChangeDirPathMove_Curv()
        {
            // Distance grows by speed times frame time and t = currentDistance / pathLength,
            // clamped to 1; e.g. speed 100, 0.02 s frames and length 50 advance 2 units per frame
            // and reach t = 1 after 25 frames.
            distanceT = moveSpeed * GameTimer.smoothDeltaTime;
            currentDistance += distanceT;
            t = (currentDistance) / pathLength;

            if (t > 1f)
                t = 1f;

            // Util.GetPathIndex maps t to a position that is truncated to an int and used to index
            // points, rotations and scales alike, so the rotation and scale lists must be at least
            // as long as pathPoint.
            offset = Util.GetPathIndex(pathPoint.Length, t);
            if (curPos == pathPoint[(int)offset])
                return;

            curPos = pathPoint[(int)offset];
            // 크기 방향 변경
            if (mover.transform.localScale != pathScale[(int)offset])
                mover.transform.localScale = pathScale[(int)offset];

            // The comparison uses the raw path rotation but the assignment composes it with
            // startRot, so with a non-identity start rotation the rotation is reassigned at each
            // new point.
            if (mover.transform.localRotation != pathRot[(int)offset])
                mover.transform.localRotation = startRot * pathRot[(int)offset];

            // E.g. a point (10,0,0) with a 90° start rotation about z and startPos (100,50,0)
            // lands at (100,60,0).
            UnityEngine.Vector3 curpos = startRot * curPos;
            curpos += startPos;

            mover.SetTranslatePos(curpos);
        }

        
        /// <summary>
        /// Same distance and index logic as the curved variant; here the position is set before
        /// scale and rotation.
        /// </summary>
        void ChangeDirPathMove_Straight()
        {
            distanceT = moveSpeed * GameTimer.smoothDeltaTime;
            currentDistance += distanceT;
            t = (currentDistance) / pathLength;

            if (t > 1f)
                t = 1f;

            offset = Util.GetPathIndex(pathPoint.Length, t);

            if (curPos == pathPoint[(int)offset])
                return;

            curPos = pathPoint[(int)offset];

            UnityEngine.Vector3 curpos = startRot * curPos;
            curpos += startPos;

            mover.SetTranslatePos(curpos);

            // 크기 방향 변경
            if (mover.transform.localScale != pathScale[(int)offset])
                mover.transform.localScale = pathScale[(int)offset];

            if (mover.transform.localRotation != pathRot[(int)offset])
                mover.transform.localRotation = startRot * pathRot[(int)offset];
        }

        // 이동 방향 과 Time과 이동 속도만 변경
        void ChangeDirPathMove()
        {
            switch (pathMoveType)
            {
                case ePathMoveType.CURV:
                    ChangeDirPathMove_Curv();
                    break;

                case ePathMoveType.STRAIGHT:
                    ChangeDirPathMove_Straight();
                    break;
            }

            currentTime += GameTimer.smoothDeltaTime;
            // The step runs first and the finish check second: reaching the path end (t clamped to
            // 1) or going past a positive time limit ends the action, whichever comes first.
            if (t >= 1f || (time > 0f && currentTime > time))
                SetFinish(true);
        }

        //스틱 방향에 따라 회전하는 이동 - 주인공 능력치 <+>, <-> 
        void StickRot()
        {
            // Moves along moveDirection as normalized in BeginState, without the machine rotation
            // that NORMAL applies; speed and direction stay fixed.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0f)
            {
                if (currentTime > time)
                    SetFinish(true);
            }
                   
            //방향을 구하고 이동
            UnityEngine.Vector3 movePos = moveDirection * GameTimer.smoothDeltaTime * moveSpeed;

            mover.MovePosition(movePos);
        }

        //스틱 방향 및 속도 변화에 따라 회전하는 이동 - 주인공 능력치 <+>, <-> 
        void StickChangeSpeedMove()
        {
            // Like StickRot, but the speed is read again each frame; moveDirection keeps its
            // BeginState value.
            currentTime += GameTimer.smoothDeltaTime;
            if (time > 0f)
            {
                if (currentTime > time)
                    SetFinish(true);
            }

            // 속도 키 구함
            if (machine != null && moveSpeedKey.hashKey != 0)
                moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);
                   
            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = moveDirection * GameTimer.smoothDeltaTime * moveSpeed;

            mover.MovePosition(movePos);
        }

        public override void EndState()
        {
            base.EndState();
        }
    }
}
