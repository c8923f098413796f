/*
 * Steers a projectile toward a target as an FSM action and moves it each frame along its current
 * heading. BeginState reads the projectile, speed and initial direction from the owning
 * StateMachine. It then either searches the scene for a target (Normal) or takes the projectile's
 * own TargetObject (Targetting). Each unpaused DoLateUpdate turns the mover toward the target by a
 * capped angle, but only while the target lies inside the screen with a 20-unit margin. It then
 * uses the mover's up axis as the heading and passes a speed-scaled step to mover.MovePosition. In
 * Normal mode, a missing target is searched for again every half second.
 */
namespace FSM
{
    public class ProjectileGuidAction : CustomAction
    {
        /// <summary>
        /// Normal picks a target itself and turns at 60 degrees per second; Targetting follows
        /// projectile.TargetObject and turns at 360 degrees per second.
        /// </summary>
        public enum GuidType
        {
            Normal,
            Targetting,
        }

        public GuidType guidType;

        public HashCodePair unitKey;
        public HashCodePair moveSpeedKey;
        public HashCodePair searchDelayKey;
        public float moveSpeed;

        private Projectile projectile;
        private MovableObject mover;
        /// <summary>
        /// Heading used for movement; set from the machine-rotated moveDirection at BeginState and
        /// replaced by the mover's up axis once steering starts.
        /// </summary>
        private UnityEngine.Vector3 machineDirection;

        public HashCodePair moveDirectionKey;
        public UnityEngine.Vector3 moveDirection = UnityEngine.Vector3.zero;

        public HashCodePair targetKey;
        private StateMachine machine;

        private UnityEngine.GameObject targetObj;
        public UnityEngine.GameObject targettingObj; //직선의 타겟방향을 게임오브젝트로 쓰려고함.
        private UnityEngine.Vector3 guideAngle = UnityEngine.Vector3.zero;
        /// <summary>
        /// Countdown to the next target search, which runs only while no target is held; reset to
        /// 0.5 s on begin and after each search.
        /// </summary>
        private float searchDelay = 0.5f;
        
        public override void BeginState()
        {
            base.BeginState();            

            machine = parentState.parentGroup.parentMachine;

            if (unitKey.hashKey != 0)
                projectile = machine.GetMonoValue(unitKey.hashKey) as Projectile;

            if (projectile == null)
                return;

            mover = projectile.mover;
            if (mover == null)
                return;

            // biggun spawn 에서 모든 탄이 전부 켜지지 않아서
            if (mover.gameObject.activeInHierarchy == false)
                mover.gameObject.SetActive(true);

            // 속도 키 구함
            if (moveSpeedKey.hashKey != 0)
                moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);

            // 이동 방향 키 구함
            if (moveDirectionKey.hashKey != 0)
                moveDirection = (UnityEngine.Vector3)machine.GetObjectValue(moveDirectionKey.hashKey);

            //초기화
            guideAngle = UnityEngine.Vector3.zero;
            searchDelay = 0.5f;

            switch (guidType)
            {
                case GuidType.Normal:           // 일반 목표 벡터
                    GetGuidedEnemyTarget();
                    break;
                case GuidType.Targetting:       // 목표물 따라가기
                    // The rotation is reset so that RotateTowards steering starts from an
                    // unrotated mover.
                    mover.transform.localRotation = UnityEngine.Quaternion.identity;
                    targettingObj = projectile.TargetObject;
                    break;
            }
            
            // 정규화
            moveDirection.Normalize();

            // 캐릭터로컬 두더지 방향이 몬스터의 방향이되므로 군스트에서 구한 백터방향을 로컬의 방향으로 꺾으라
            // 두더지를 회전시켜주므로 ( 군 능력치의 선처리가 필요하다.)
            machineDirection = machine.transform.rotation * moveDirection;
        }

        /// <summary>
        /// Checks a position against the screen rectangle from 0 to the camera's native resolution
        /// and a depth band of 10 units either side of this action's own transform.
        /// </summary>
        private bool IsInArea(UnityEngine.Vector3 pos)
        {
            if (pos.x < 0 || pos.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth)
                return false;

            if (pos.y < 0 || pos.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight)
                return false;

            if (pos.z < transform.position.z - 10f || pos.z > transform.position.z + 10f)
                return false;

            return true;
        }

        #region GuidMove

        // 군 대상을 찾는다
        void GetGuidedEnemyTarget()
        {
            // Search order: an active boss first (its first part whose enemy is non-null, active
            // and has a 2D collider, otherwise the boss itself, with no screen check), then the
            // first active on-screen Enemy in EnemyList, then the first in BigEnemyList; if none
            // qualifies, targetObj stays null.
            targetObj = null;

            // for boss
            if (UnitControlManager.Instance.CurrentBoss != null
                && UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf)
            {
                // 부위가 있다 ( 탄이 발사없데이트됨, 타겟을 찾을려면 부위의 타겟을 먼져 찾아라 )
                if (UnitControlManager.Instance.CurrentBoss.enemyPart != null
                    && UnitControlManager.Instance.CurrentBoss.enemyPart.Length > 0)
                {
                    for (int index = 0; index < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; index++)
                    {
                        if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy == null)
                            continue;
                        if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.gameObject.activeSelf == false)
                            continue;
                        if (UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.collider2D == null)
                            continue;

                        targetObj = UnitControlManager.Instance.CurrentBoss.enemyPart[index].enemy.gameObject;
                        return;
                    }
                }

                // 부위가 없다 ( 그냥 보스를 구해라 )
                targetObj = UnitControlManager.Instance.CurrentBoss.gameObject;
                // An active boss ends the search here, so ordinary enemies are never chosen while
                // one is present.
                return;
            }

            // for EnemyList
            if (UnitControlManager.Instance.EnemyList != null
                && UnitControlManager.Instance.EnemyList.Count > 0)
            {
                foreach (Enemy enemy in UnitControlManager.Instance.EnemyList)
                {
                    if (enemy == null)
                        continue;

                    if (enemy.gameObject.activeSelf == false)
                        continue;

                    // 처음 위치가 실행하지 못하는 위치에 있음, 발사하자
                    if (IsInArea(enemy.transform.position) == false)
                        continue;

                    targetObj = enemy.gameObject;
                    return;
                }
            }

            // for BigEnemyList
            if (UnitControlManager.Instance.BigEnemyList != null
                && UnitControlManager.Instance.BigEnemyList.Count > 0)
            {
                foreach (BigEnemy bigEnemy in UnitControlManager.Instance.BigEnemyList)
                {
                    if (bigEnemy == null)
                        continue;

                    if (bigEnemy.gameObject.activeSelf == false)
                        continue;

                    // 처음 위치가 실행하지 못하는 위치에 있음, 발사하자
                    if (IsInArea(bigEnemy.gameObject.transform.position) == false)
                        continue;

                    targetObj = bigEnemy.gameObject;
                    return;
                }
            }
        }

        /// <summary>
        /// Stricter than IsInArea: a 20-unit margin inside the screen and no depth check; e.g. with
        /// a native width of 720, only x between 20 and 700 passes.
        /// </summary>
        bool IsTargetInArea()
        {
            if (targetObj == null)
                return false;

            if (targetObj.transform.position.x < 20f || targetObj.transform.position.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20f)
                return false;

            if (targetObj.transform.position.y < 20f || targetObj.transform.position.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight - 20f)
                return false;

            return true;
        }

        // 유도탄 갱신
        void UpdateGuided()
        {
            if (mover == null)
                return;
            // A held target is never searched for again, even when it leaves the screen; searching
            // resumes only while targetObj is null.
            if (targetObj == null)
            {
                searchDelay -= GameTimer.smoothDeltaTime;
                if (searchDelay <= 0f)
                {
                    GetGuidedEnemyTarget();
                    searchDelay = 0.5f;
                }
            }

            if (targetObj == null)
                return;

            // 타겟이 화면에 보이지 않으면 유도 작동을 안하므로 아래의 로직도 작동 하면 아니 된다.
            if (IsTargetInArea() == false)
                return;

            // The direction to the target is flattened to the XY plane and normalized so it can
            // serve as the up vector for LookRotation.
            guideAngle = targetObj.transform.position - mover.transform.position;
            guideAngle.z = 0;
            guideAngle.Normalize();

            // 방향을 조금씩 가변시킨다.
            mover.transform.localRotation = UnityEngine.Quaternion.RotateTowards(mover.transform.localRotation, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward, guideAngle), 60f * GameTimer.smoothDeltaTime);

            // LookRotation(forward, guideAngle) points the mover's up axis at the target;
            // RotateTowards caps the turn at 60 degrees per second, e.g. 1.2 degrees in a 0.02 s
            // frame, and the resulting up axis becomes the heading.
            machineDirection = mover.transform.up;
        }
        #endregion

        #region TargettingGuidMove
        
        // 군 대상이 있는지 발사될체로 체크후 타겟팅
        bool IsTargettingInArea()
        {
            // Same 20-unit screen-margin test as IsTargetInArea, applied to targettingObj.
            if (targettingObj == null)
                return false;

            if (targettingObj.transform.position.x < 20f || targettingObj.transform.position.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20f)
                return false;

            if (targettingObj.transform.position.y < 20f || targettingObj.transform.position.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight - 20f)
                return false;

            return true;
        }

        // 유도탄 갱신
        void UpdateTargettingGuided()
        {
            if (mover == null)
                return;

            // With no usable target, the heading is left unchanged, so the projectile keeps flying
            // straight.
            if (targettingObj == null)    // 없으면 직진한다.
                return;

            if (targettingObj.activeSelf == false)
                return;

            // 타겟이 화면에 보이지 않으면 유도 작동을 안하므로 아래의 로직도 작동 하면 아니 된다.
            if (IsTargettingInArea() == false)
                return;

            guideAngle = targettingObj.transform.position - mover.transform.position;
            guideAngle.z = 0;
            guideAngle.Normalize();

            // 방향을 조금씩 가변시킨다.
            mover.transform.localRotation = UnityEngine.Quaternion.RotateTowards(mover.transform.localRotation, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward, guideAngle), 360f * GameTimer.smoothDeltaTime);
            // Turns six times faster than Normal mode, 360 degrees per second or 7.2 degrees in a
            // 0.02 s frame, before taking the up axis as the heading.
            machineDirection = mover.transform.up;
        }
        #endregion

        public override void DoLateUpdate()
        {
            // Paused frames skip everything, including base.DoLateUpdate.
            if (GameTimer.Pause)
                return;

            base.DoLateUpdate();

            if (mover == null)
                return;

            switch (guidType)
            {
                case GuidType.Normal:       // 일반 목표 벡터
                    GuidMove();
                    break;
                case GuidType.Targetting:   // 목표물 따라가기
                    TargettingGuidMove();
                    break;
            }
        }

        // 목표 벡터 이동
        void GuidMove()
        {
            // Steering runs before the step so this frame already moves along the updated heading.
            UpdateGuided();

            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            // The step size is speed times frame time, e.g. 500 at 0.02 s moves 10 units.
            mover.MovePosition(movePos);
        }

        // 목표물 따라가기 이동
        void TargettingGuidMove()
        {
            UpdateTargettingGuided();

            // 방향을 구하고 이동
            UnityEngine.Vector3 movePos = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

            mover.MovePosition(movePos);
        }

        public override void EndState()
        {
            // Clears the followed object when the state ends; targetObj is left as it is and reset
            // by the next target search.
            targettingObj = null;
            base.EndState();
        }
    }
}
