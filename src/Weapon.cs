/*
 * Drives one unit-mounted weapon that spawns projectiles from configured slot transforms on a
 * per-frame timer. CreateWeapon must run first: it caches the manager singletons, stores the
 * WeaponData, picks how many slots the level uses and, for laser types, creates the beams once.
 * LateUpdate then checks owner, equip and stun state and a start delay. Fire dispatches to a
 * continuous, burst-and-pause, casting or per-slot action-slot loop. Each shot goes through
 * MakeProjectile, which reuses a pooled projectile or creates one, assigns a target and computes
 * an angle; SetProjectileData then places it and triggers effect, sound and attack animation, with
 * the shared projectile and projectileAngel fields carrying the shot between them.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    #region Class
    /// <summary>
    /// Runtime settings handed to CreateWeapon. The weapon keeps this reference, so later changes
    /// to these fields are seen by the firing loops.
    /// </summary>
    public class WeaponData
    {
        public string prefabName;
        public eWeaponShotType shotType;
        /// <summary>
        /// One-based weapon level. Every per-level array here and in ProjectileSlotData is read at
        /// index level - 1, and CreateWeapon ignores data whose level is 0 or below.
        /// </summary>
        public int level;
        /// <summary>
        /// Seconds between volleys, not a rate. The firing loops add GameTimer.smoothDeltaTime to a
        /// timer and fire once it reaches this value, so a larger number fires more slowly.
        /// </summary>
        public float fireSpeed;
        public BaseUnit ownerUnit;
        
        // 데이터 - 스킵을 할 경우에만 사용.

        public int shotCount;
        /// <summary>
        /// Used only by the SKIP shot type: after shotCount volleys, firing pauses until skipTime
        /// seconds of frame time have passed, then the burst restarts.
        /// </summary>
        public float skipTime;
    }

    /// <summary>
    /// Editor-configured spawn point for projectiles, with per-level arrays and its own timers;
    /// only the ACTION_SLOT launch type advances those timers.
    /// </summary>
    [System.Serializable]
    public class ProjectileSlotData
    {
        public Transform slot;      // 발사체 생성 위치
        /// <summary>
        /// When true in ACTION_SLOT mode, the parent transform's world z rotation is added to the
        /// shot angle, if the weapon has a parent.
        /// </summary>
        public bool isRotFromParent;
        public bool isStick;        // 발사체가 슬롯에 붙어있는가?
        /// <summary>
        /// Only matters when isStick is true. True makes SetProjectileData skip its rotation and
        /// position override, so the projectile keeps the identity local transform under the slot;
        /// false lets the world angle and depth be applied.
        /// </summary>
        public bool isStickRoate;   // 붙어있는 경우 회전 유무
        public float angle;         // 발사체 각도

        public eWeaponLaunchType launchType;     // 발사 타입 (EWEAPON_LAUNCH_TYPE 참조)
        public eWeaponShotType shotType;         // 발사 방식 (EWEAPON_SHOT_TYPE 참조)        
        /// <summary>
        /// Per-slot start delay in ACTION_SLOT mode; the slot fires only once CurrentDelayTime is
        /// strictly greater than this value.
        /// </summary>
        public float fireDelayTime;

        #region data array
        // 데이터
        public float[] fireSpeed;       // 발사 속도.

        // 스킵을 할 경우에만 사용.
        public int[] shotCount;         // 발사 횟수.
        public float[] skipTime;        // 발사 스킵 시간.

        // 발사체 세팅 정보
        public float[] projectileMoveSpeed;
        public float[] projectileDamageRadius;
        /// <summary>
        /// The prefab name for the current level also serves as the pool key: its GetHashCode is
        /// passed to IsInProjectilePool before any new projectile is created.
        /// </summary>
        public string[] projectilePrefabName;

        // etc 추가 리스트.
        public bool doChangeSpeed;
        public float changeTime;
        /// <summary>
        /// Read only when doChangeSpeed is true, at the owner unit's game level minus one rather
        /// than at the weapon level.
        /// </summary>
        public float[] changeSpeedByLevel;

        /// <summary>
        /// Copied as DestroyTime to every projectile this slot spawns through MakeProjectile.
        /// </summary>
        public float destroyTime;
        /// <summary>
        /// Passed to SetChangeAngleData for every projectile this slot spawns through
        /// MakeProjectile.
        /// </summary>
        public string pathName;        
        #endregion

        // 현재 시간
        private float currentTime = 0.0f;
        /// <summary>
        /// Accumulates frame time since the last slot reset and is not cleared after firing, so the
        /// start delay applies once per equip or reset.
        /// </summary>
        public float CurrentDelayTime { get; set; }

        private float currentSkipTime = 0.0f;
        private int currentShotCount = 0;

        #region ani
        /// <summary>
        /// Filled in Start from the slot's Animation. InitSlotCurrentSkipTime plays or stops it
        /// when it does not play automatically.
        /// </summary>
        public Animation slotAnimation;
        #endregion

        /// <summary>
        /// These three counters drive the per-slot ACTION_SLOT timers and mirror the weapon-level
        /// fCurrentTime, currentSkipTime and currentShotCount that the other launch types use.
        /// </summary>
        public float CurrentTime { get { return currentTime; } set { currentTime = value; } }
        public float CurrentSkipTime { get { return currentSkipTime; } set { currentSkipTime = value; } }
        public int CurrentShotCount { get { return currentShotCount; } set { currentShotCount = value; } }
        
    }

    /// <summary>
    /// Sweep settings applied by CheckAutoRotate once per volley. angleTerm is the step in degrees,
    /// and repeat chooses a ping-pong between startAngle and endAngle instead of a jump back to
    /// startAngle.
    /// </summary>
    [System.Serializable]
    public struct AutoRotate
    {
        public bool doRotate;
        public bool repeat;
        public float angleTerm;
        public float startAngle;
        public float endAngle;
    }
    #endregion

    #region Variables
    /// <summary>
    /// Resources folder prefix that CreateProjectile prepends to the prefab name.
    /// </summary>
    private const string PROJECTILE_PREFAB_PATH = "Prefabs/Projectile/";    // 발사체 프리팹 경로

    /// <summary>
    /// An empty name turns off the fire effect; OffFireEffectAll and ShowFireEffect both return
    /// early on it, as PlayFireSound does for an empty sound name.
    /// </summary>
    public string fireEffectName = string.Empty;
    /// <summary>
    /// Subtracted from the spawn position before the effect plays, so it acts as a reversed offset.
    /// </summary>
    public Vector3 fireEffectPos = Vector3.zero;
    public Vector3 fireEffectScale = Vector3.one;
    public string fireSoundName = string.Empty;
    
    // 발사체 관련.
    public eWeaponLaunchType weaponLaunchType;          // 발사 방식
    public ProjectileSlotData[] projectileSlotData;     // 발사체 정보
    /// <summary>
    /// Indexed by level - 1 to get how many leading slots fire at that level, and CreateWeapon
    /// clamps the result to projectileSlotData.Length. Example: {1, 3} at level 2 with two slots
    /// configured gives slotInfoCount 2.
    /// </summary>
    public int[] actSlotCount;                          // 액션슬롯을 포함한 발사체 수.

    /// <summary>
    /// Counted down in LateUpdate before any shot. OrignFireDelayTime keeps the value seen at
    /// CreateWeapon, because this field is consumed.
    /// </summary>
    public float fireDelayTime = 0.0f;

    // 자동회전
    public AutoRotate autoRotateInfo = new AutoRotate();

    /// <summary>
    /// Per-level casting duration, read at level - 1 by the CASTING loop and handed to each
    /// projectile.
    /// </summary>
    public float[] castingTime;                         // 지연 발사 캐스팅 시간(구체).

    public int prcreateProjectileCount;

    /// <summary>
    /// The weapon's own Animation, captured in Start. The Equiped setter plays or stops it only
    /// when it does not play automatically, and in ACTION_SLOT mode its presence adds the slot's
    /// world z rotation to the shot angle.
    /// </summary>
    private Animation anim;             // 무기 회전을 제어할 ani(첫 프레임, 마지막 프레임을 각도수로 참조한다.)
    private float currentAutoAngle = 0.0f;     // 자동 회전 각도.
    private int autoRotateDir = 0;             // 자동 회전 방향.

    /// <summary>
    /// Time accumulated toward the next volley. It is reset to fireSpeed while the weapon is idle,
    /// so the first volley after resuming fires on the next firing frame.
    /// </summary>
    private float fCurrentTime = 0.0f;              // 현재 발사까지의 시간.
    private Animator attackAnimator;    // 공격 에니메이터.

    // 임시 데이터, 재사용.
    private Projectile.InitData tempProjectileInfo = null;
    /// <summary>
    /// The projectile currently being prepared. MakeProjectile or MakeLaserBeam sets it, and
    /// IsTargetInArea, SetProjectileData and the casting and action-slot loops read it afterward,
    /// so it must be set before those run.
    /// </summary>
    private Projectile projectile = null;
    /// <summary>
    /// Angle in degrees for the current shot. MakeProjectile builds it up, and SetProjectileData
    /// finishes it by adding the auto-rotate angle.
    /// </summary>
    private float projectileAngel = 0.0f;     // 원래 발사체 발사 회전값.

    /// <summary>
    /// Burst-and-pause state for the SKIP shot type. currentShotCount counts volleys in the current
    /// burst, and currentSkipTime counts pause time once the burst is spent.
    /// </summary>
    private float currentSkipTime = 0.0f;       // 스킵 발사시 끊어쓰기 카운트 타임    
    private int currentShotCount = 0;           // 스킵 발사시 쏜 타자의 횟수

    private Vector3 guideTargetPos = Vector3.zero;   // 메인캐릭터 적 유도탐지시 적 위치.
    private Vector3 guideMyPos = Vector3.zero;       // 메인캐릭터 적 유둡탐지시 무기 위치.
    private Vector3 guideAngle = Vector3.zero;

    private string projectileFullPath = string.Empty;
    private GameObject projectileObj = null;

    #region angle dir
    private float dirX = 0.0f;
    private float dirY = 0.0f;
    private float resultRad = 0.0f;
    #endregion

    #region effect & sound
    private Effect fireEffect = null;
    #endregion
    #region instance
    private UnitControlManager unitControlManagerInstance = null;
    private DataManager dataManagerInstance = null;
    private HFEffectManager hfEffectManagerInstance = null;
    private UnitManager unitManagerInstance = null;

    private GameSound gameSound = null;
    #endregion
    /// <summary>
    /// World z given to projectiles whose transform SetProjectileData places; SetProjectileDepth
    /// changes it.
    /// </summary>
    private float projectileDepth = 1000.0f;
    private Vector3 projectilePos = Vector3.zero;
    /// <summary>
    /// Per-projectile pivot depth offset. MakeProjectile steps it down by 0.01 for each projectile
    /// so no two share a pivot depth; see the wrap there.
    /// </summary>
    private float projectileDepthInterval = 0.01f;

    private WeaponData weaponInfo = null;            // 무기 정보
    
    private bool bEquiped = false;                      // 장착되었나?

    /// <summary>
    /// Number of leading entries of projectileSlotData that fire; every slot loop runs from 0 up to
    /// this count.
    /// </summary>
    private int slotInfoCount = 0;                     // 어떤 레벨에서 몇개 나가는지에 대한 정보 ex) 레벨1: 1개, 레벨2: 2개   
    /// <summary>
    /// Copy of fireDelayTime taken in CreateWeapon, kept because LateUpdate counts fireDelayTime
    /// down in place.
    /// </summary>
    private float orignFireDelayTime = 0.0f;

    private string attackAniName = string.Empty;
    #endregion

    #region Accessor
    public WeaponData WeaponInfo    // 무기 정보
    {
        get { return weaponInfo; }
        set { weaponInfo = value; }
    }
    /// <summary>
    /// Besides storing the flag, toggling this restarts or stops the weapon animation, resets the
    /// auto-rotate angle and, for ACTION_SLOT, resets each slot's timers and animation. LateUpdate
    /// fires nothing while the flag is false.
    /// </summary>
    public bool Equiped
    {
        get { return bEquiped; }
        set
        {
            bEquiped = value;

            // 애니메이션의 재생 설정을 false 로 바꾸고 쓰는게 있다. 
            if(anim != null && !anim.playAutomatically)
            {
                if(value == true)
                {
                    if(!anim.isPlaying)
                    {
                        anim.Play();
                    }                    
                }
                else
                {
                    anim.Stop();
                }
            }

            // Runs on every change of the flag, so equipping always restarts the sweep at
            // startAngle.
            InitAutoRotateAngle();
            InitSlotCurrentSkipTime(value);
        }
    }

    /// <summary>
    /// CreateWeapon clamps this count to the slot array length, but a value set here is not
    /// clamped, and the slot loops index projectileSlotData with it.
    /// </summary>
    public int SlotInfoCount
    {
        get { return slotInfoCount; }
        set { slotInfoCount = value; }
    }

    /// <summary>
    /// Trigger name set on the owner's Animator at each shot; an empty name skips the trigger.
    /// </summary>
    public string AttackAniName
    {
        set { attackAniName = value; }
    }

    public float OrignFireDelayTime
    {
        get { return orignFireDelayTime; }
    }
    #endregion
    // Use this for initialization
    void Start()
    {
        // Copies each slot transform's Animation into slotAnimation, skipping null entries,
        // missing slots and slots without an Animation, then caches the weapon's own Animation for
        // the Equiped setter and the angle code.
        if(projectileSlotData == null)
        {
            return;
        }

        for(int i = 0; i < projectileSlotData.Length; i++)
        {
            if(projectileSlotData[i] == null)
            {
                continue;
            }

            if(projectileSlotData[i].slot == null)
            {
                continue;
            }

            if(projectileSlotData[i].slot.animation == null)
            {
                continue;
            }

            projectileSlotData[i].slotAnimation = projectileSlotData[i].slot.animation;
        }

        anim = animation;
    }

    /// <summary>
    /// Caches the singletons once. Depending on scene type, it takes the GameSound from the
    /// tutorial or the in-game scene manager; in any other scene gameSound stays null, and
    /// PlayFireSound only runs in those two scenes. It also returns the weapon to unequipped and
    /// resets rotation and slot timers.
    /// </summary>
    private void InitInstance()
    {
        if(unitControlManagerInstance == null)
        {
            unitControlManagerInstance = UnitControlManager.Instance;
        }

        if(dataManagerInstance == null)
        {
            dataManagerInstance = DataManager.Instance;
        }

        if(hfEffectManagerInstance == null)
        {
            hfEffectManagerInstance = HFEffectManager.Instance;
        }

        if(unitManagerInstance == null)
        {
            unitManagerInstance = UnitManager.Instance;
        }

        if(gameSound == null)
        {
            if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (TutorialGameSceneManager.Instance != null && TutorialGameSceneManager.Instance.gameSound != null)
                {
                    gameSound = TutorialGameSceneManager.Instance.gameSound;
                }
            }
            else if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (GameSceneManager.Instance != null && GameSceneManager.Instance.gameSound != null)
                {
                    gameSound = GameSceneManager.Instance.gameSound;
                }
            }
        }

        // The depth offset restarts at 0.01, so the first MakeProjectile yields exactly 0.
        projectileDepthInterval = 0.01f;

        bEquiped = false;

        InitAutoRotateAngle();

        InitSlotCurrentSkipTime(false);
    }

    /// <summary>
    /// Entry point that must run before any firing. It returns without changes when createData is
    /// null or its level is not positive.
    /// </summary>
    public void CreateWeapon(WeaponData createData)
    {
        if(createData == null)
        {
            return;
        }

        if(createData.level <= 0)
        {
            return;
        }

        InitInstance();

        weaponInfo = createData;

        // Preloading the timer with the interval makes the first volley fire on the first firing
        // frame instead of after one full interval.
        fCurrentTime = weaponInfo.fireSpeed;

        #region slot setting
        // Level 1 reads actSlotCount[0]. If the table asks for more slots than exist, the count is
        // cut to the array length.
        slotInfoCount = actSlotCount[weaponInfo.level - 1];
        if(slotInfoCount > projectileSlotData.Length)
        {
            slotInfoCount = projectileSlotData.Length;
        }

        if(weaponLaunchType == eWeaponLaunchType.LASER_BEAM || weaponLaunchType == eWeaponLaunchType.LASER_BEAM_TARGETED)
        {
            // Beams are spawned here once and parented to their slots. Fire skips laser types, so
            // beams get no per-frame timing.
            MakeLaserBeam();
        }
        #endregion
        #region auto rotate set
        // Starting one step before startAngle makes the first CheckAutoRotate land exactly on
        // startAngle. Example: start 0 and term 15 give -15 here, then 0 on the first volley.
        currentAutoAngle = autoRotateInfo.startAngle - autoRotateInfo.angleTerm;
        autoRotateDir = 1;
        #endregion

        orignFireDelayTime = fireDelayTime;

        // The owner's unitObject is stored as the Animator that PlayAttackAni triggers.
        attackAnimator = weaponInfo.ownerUnit.unitObject;
    }

    /// <summary>
    /// Returns the first enemy, in list order, that is non-null, active, inside the rectangle from
    /// 0 to the game camera's native width and height in world x and y, and within 10 units of the
    /// weapon in z. Returns null if none passes.
    /// </summary>
    private GameObject GetGuidedEnemyTarget()
    {
        if(unitControlManagerInstance.EnemyList != null)
        {
            foreach(Enemy enemy in unitControlManagerInstance.EnemyList)
            {
                if(enemy == null)
                {
                    continue;
                }

                if(!enemy.gameObject.activeSelf)
                {
                    continue;
                }

                if(enemy.transform.position.x < 0)
                {
                    continue;
                }

                if(enemy.transform.position.x > unitControlManagerInstance.gameCamera.nativeResolutionWidth)
                {
                    continue;
                }

                if(enemy.transform.position.y < 0)
                {
                    continue;
                }

                if(enemy.transform.position.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight)
                {
                    continue;
                }

                // 비슷한 평원 좌표로 머리위에 있거나(z:10이상), 발 밑에 있는(z:-10) 적 까지는 자동 조준.
                if(enemy.transform.position.z < transform.position.z - 10.0f)
                {
                    continue;
                }

                if(enemy.transform.position.z > transform.position.z + 10.0f)
                {
                    continue;
                }

                // The search stops here, so list order decides which of several valid enemies
                // becomes the target.
                return enemy.gameObject;
            }
        }

        return null;
    }

    // EnemyTargetObj 가 화면을 벗어날 경우 각도를 조절하여 뿌려줍니다.
    private bool IsTargetInArea()
    {
        // Reads the shared projectile field. It is true only when that projectile exists and has
        // an active target whose x and y lie within 0 to the camera's native resolution; unlike
        // GetGuidedEnemyTarget, it does not check z.
        if(projectile == null)
        {
            return false;
        }

        if(projectile.TargetObject == null)
        {
            return false;
        }

        if(!projectile.TargetObject.activeSelf)
        {
            return false;
        }

        if(projectile.TargetObject.transform.position.x < 0 || projectile.TargetObject.transform.position.x > unitControlManagerInstance.gameCamera.nativeResolutionWidth
            || projectile.TargetObject.transform.position.y < 0 || projectile.TargetObject.transform.position.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the z rotation in degrees that turns an up-facing sprite at from toward to. Atan2
    /// gets dx first, which gives the angle clockwise from +y, and negating it converts that to
    /// Unity's counter-clockwise z.
    /// </summary>
    private float Angle(Vector3 to, Vector3 from)
    {
        dirX = to.x - from.x;
        dirY = to.y - from.y;

        resultRad = Mathf.Atan2(dirX, dirY);    // y, x 순서!!

        // Example: a target straight to the right gives atan2(1, 0) = 90 degrees, returned as -90;
        // straight up gives 0, and straight left gives +90.
        return -(resultRad * 180.0f / Mathf.PI);
    }

    /// <summary>
    /// Loads the prefab from Resources under the projectile path, instantiates it, initialises it
    /// with Create(createData, false), leaves it in the shared projectile field and registers it
    /// with UnitControlManager. It returns quietly if the prefab is not found.
    /// </summary>
    private void CreateProjectile(Projectile.InitData createData)
    {
        projectileFullPath = PROJECTILE_PREFAB_PATH + createData.prefabName;
        projectileObj = (GameObject)Resources.Load(projectileFullPath);
        if(projectileObj == null)
        {
            return;
        }

        projectileObj = (GameObject)Instantiate(projectileObj);

        projectile = projectileObj.GetComponent<Projectile>();
        projectile.Create(createData, false);

        unitControlManagerInstance.AddToProjectileList(projectile);
    }

    #region fire effect & sound
    // Stage 한개 시작시에는 init 한번 해줘서 effect 를 비워줍니다.
    public void OffFireEffectAll()
    {
        // Stops only the most recent effect returned by ShowFireEffect, since only that one is
        // kept. It does nothing outside the in-game and tutorial scenes or when no effect name is
        // set.
        if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE
            && dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            return;
        }

        if (fireEffectName == string.Empty)
        {
            return;
        }

        if (fireEffect != null)
        {
            hfEffectManagerInstance.StopEffect(fireEffect);
        }
    }
    /// <summary>
    /// Plays the named effect at the spawn position and keeps the returned handle for
    /// OffFireEffectAll; it runs only in the in-game and tutorial scenes.
    /// </summary>
    private void ShowFireEffect(Transform parent, Vector3 pos)
    {
        if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE
            && dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            return;
        }

        if (fireEffectName == string.Empty)
        {
            return;
        }

        // Example: a spawn at (100, 200, z) with fireEffectPos (0, 10, 0) plays the effect at
        // (100, 190, z).
        pos -= fireEffectPos;

        fireEffect = hfEffectManagerInstance.PlayEffect(fireEffectName, true, null, pos, Vector3.zero, fireEffectScale, false);
    }

    /// <summary>
    /// Plays the fire sound as a non-looping FX clip, only in the in-game or tutorial scene and
    /// only when a name is set.
    /// </summary>
    private void PlayFireSound()
    {
        if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE
            && dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            return;
        }

        if (fireSoundName == string.Empty)
        {
            return;
        }

        gameSound.PlayAudio(fireSoundName, false, eSoundType.FX);
    }

    /// <summary>
    /// Sets the z used for projectiles placed by SetProjectileData, from the next shot on.
    /// </summary>
    public void SetProjectileDepth(float depth)
    {
        projectileDepth = depth;
    }
    #endregion

    /// <summary>
    /// Sets the attack trigger on the owner's Animator; it returns silently when there is no
    /// animator or no trigger name.
    /// </summary>
    private void PlayAttackAni()
    {
        if(attackAnimator == null)
        {
            return;
        }

        if(attackAniName == string.Empty)
        {
            return;
        }

        attackAnimator.SetTrigger(attackAniName);
    }

    /// <summary>
    /// Spawns one beam per active slot. It reuses a pooled projectile with refreshed level stats
    /// and owner, or creates one through UnitManager. For LASER_BEAM_TARGETED, player-side owners
    /// aim at the active boss or else the first guided enemy, and enemy-side owners aim at the main
    /// character. The loop stops at the first slot that yields no projectile, so later slots get no
    /// beam.
    /// </summary>
    private void MakeLaserBeam()
    {
        if(projectileSlotData == null)
        {
            return;
        }

        for(int i = 0; i < slotInfoCount; i++)
        {
            if(i >= slotInfoCount)
            {
                return;
            }

            projectile = unitManagerInstance.IsInProjectilePool(projectileSlotData[i].projectilePrefabName[weaponInfo.level - 1].GetHashCode());
            if(projectile != null)
            {
                projectile.GetProjectileInfo.moveSpeed = projectileSlotData[i].projectileMoveSpeed[weaponInfo.level - 1];
                projectile.GetProjectileInfo.damageRadius = projectileSlotData[i].projectileDamageRadius[weaponInfo.level - 1];
                projectile.GetProjectileInfo.owner = weaponInfo.ownerUnit;
                projectile.SetCollisionLayer();

                if(weaponLaunchType == eWeaponLaunchType.LASER_BEAM_TARGETED)
                {
                    if(projectile.Owner.unitType == eUnitType.MAINCHARACTER 
                        || projectile.Owner.unitType == eUnitType.SUBCHARACTER
                        || projectile.Owner.unitType == eUnitType.WEAPONPARTS)
                    {
                        if(unitControlManagerInstance.CurrentBoss != null && unitControlManagerInstance.CurrentBoss.gameObject.activeSelf)
                        {
                            projectile.GetProjectileInfo.targetObj = unitControlManagerInstance.CurrentBoss.gameObject;
                        }
                        else
                        {
                            projectile.GetProjectileInfo.targetObj = GetGuidedEnemyTarget();
                        }
                    }
                    else if(projectile.Owner.unitType == eUnitType.ENEMY
                        || projectile.Owner.unitType == eUnitType.ENEMY_PART
                        || projectile.Owner.unitType == eUnitType.BOSS
                        || projectile.Owner.unitType == eUnitType.BIG_ENEMY)
                    {
                        if(unitControlManagerInstance.MainCharacter != null)
                        {
                            projectile.GetProjectileInfo.targetObj = unitControlManagerInstance.MainCharacter.gameObject;
                        }
                        else
                        {
                            projectile.GetProjectileInfo.targetObj = null;
                        }
                    }
                }
            }
            else
            {
                tempProjectileInfo = null;
                tempProjectileInfo = new Projectile.InitData();

                tempProjectileInfo.prefabName = projectileSlotData[i].projectilePrefabName[weaponInfo.level - 1];
                tempProjectileInfo.moveSpeed = projectileSlotData[i].projectileMoveSpeed[weaponInfo.level - 1];
                tempProjectileInfo.damageRadius = projectileSlotData[i].projectileDamageRadius[weaponInfo.level - 1];
                tempProjectileInfo.owner = weaponInfo.ownerUnit;


                if(weaponLaunchType == eWeaponLaunchType.LASER_BEAM_TARGETED)
                {
                    if(tempProjectileInfo.owner.unitType == eUnitType.MAINCHARACTER
                        ||tempProjectileInfo.owner.unitType == eUnitType.SUBCHARACTER
                        || tempProjectileInfo.owner.unitType == eUnitType.WEAPONPARTS)
                    {
                        if(unitControlManagerInstance.CurrentBoss != null && unitControlManagerInstance.CurrentBoss.gameObject.activeSelf)
                        {
                            tempProjectileInfo.targetObj = unitControlManagerInstance.CurrentBoss.gameObject;
                        }
                        else
                        {
                            tempProjectileInfo.targetObj = GetGuidedEnemyTarget();
                        }
                    }
                    else if(tempProjectileInfo.owner.unitType == eUnitType.ENEMY
                        || tempProjectileInfo.owner.unitType == eUnitType.ENEMY_PART
                        || tempProjectileInfo.owner.unitType == eUnitType.BOSS
                        || tempProjectileInfo.owner.unitType == eUnitType.BIG_ENEMY)
                    {
                        if(unitControlManagerInstance.MainCharacter != null)
                        {
                            tempProjectileInfo.targetObj = unitControlManagerInstance.MainCharacter.gameObject;
                        }
                        else
                        {
                            tempProjectileInfo.targetObj = null;
                        }
                    }
                }

                projectile = unitManagerInstance.CreateProjectile(tempProjectileInfo, false, false);
            }

            #region create
            if (projectile == null)
            {
                return;
            }

            // The default angle is the slot's. It is replaced by the direction to the target only
            // when the target is on screen and higher in y than the owner, by any amount.
            projectileAngel = projectileSlotData[i].angle;
            // target 방식.
            if(projectile != null && projectile.TargetObject != null && projectile.TargetObject.activeSelf && IsTargetInArea())
            {
                // target 이 y축이 나보다 높을 경우.
                if (projectile.TargetObject.transform.position.y > projectile.Owner.transform.position.y)
                {
                    projectileAngel = Angle(projectile.TargetObject.transform.position, projectileSlotData[i].slot.transform.position);
                }
            }
            #endregion

            // The beam is rotated while unparented, then parented to the slot and moved to its
            // position, so it follows the slot from then on.
            projectile.transform.rotation = Quaternion.identity;
            projectile.transform.Rotate(0, 0, projectileAngel);
            projectile.transform.parent = projectileSlotData[i].slot;
            projectile.transform.position = projectileSlotData[i].slot.position;

            // 발사체 이펙트나 사운드 처리.
            projectile.SetFire(true);

            // 공격 에니 처리.
            PlayAttackAni();
        }
    }

    // 이펙트나 사운드 애니 처리.
    private void SetProjectileData(Vector3 pos, Transform effectParent, bool isStick = false, bool isStickRotate = false)
    {
        // Finishes the shot held in the shared projectile field and returns at once if that field
        // is null.
        if(projectile == null)
        {
            return;
        }

        bool doRotate = true;

        // A free projectile, or a stuck one with isStickRotate false, gets its world rotation and
        // position overwritten. A stuck one with isStickRotate true keeps the slot-relative
        // transform that MakeProjectile set.
        if(isStick == true)
        {
            doRotate = !isStickRotate;
        }

        if(doRotate)
        { 
            if(autoRotateInfo.doRotate == true)
            {
                // Auto-rotation is added only here, so it applies to every launch type that goes
                // through this method, targeted shots included. Example: slot angle 10 with
                // currentAutoAngle 30 fires at 40 degrees.
                projectileAngel += currentAutoAngle;
            }

            projectile.transform.rotation = Quaternion.identity;
            projectile.transform.Rotate(0, 0, projectileAngel);

            projectilePos = pos;
            // The slot's x and y are kept, and z is forced to projectileDepth so projectiles sit
            // at a fixed depth.
            projectilePos.z = projectileDepth;
            projectile.transform.position = projectilePos;
        }

        // Effect, sound and attack animation play once per projectile, so a volley from several
        // slots triggers them several times.
        ShowFireEffect(effectParent, projectilePos);

        PlayFireSound();

        PlayAttackAni();

        // 발사체 이펙트, 사운드 처리.
        projectile.SetFire(true);
    }

    // 발사체 생성을 하고 무기 쐈을때 회전각도를 참고 하므로, projectile pos의 회전을 결정하는 곳, amtMain 에서 해야한다.
    private void MakeProjectile(int index)
    {
        #region 찾아서 발사체 생성
        // Prepares the projectile for one slot and leaves it in the shared projectile field. The
        // pool lookup keys on the hash code of the level's prefab name. A pooled projectile gets
        // level stats, owner and collision layer refreshed and is registered in the projectile
        // list here; a new one comes from UnitManager.CreateProjectile.
        projectile = unitManagerInstance.IsInProjectilePool(projectileSlotData[index].projectilePrefabName[weaponInfo.level - 1].GetHashCode());
        if(projectile != null)
        {
            projectile.GetProjectileInfo.moveSpeed = projectileSlotData[index].projectileMoveSpeed[weaponInfo.level - 1];
            projectile.GetProjectileInfo.damageRadius = projectileSlotData[index].projectileDamageRadius[weaponInfo.level - 1];
            projectile.GetProjectileInfo.owner = weaponInfo.ownerUnit;
            projectile.SetCollisionLayer();

            // Player-side owners aim at the active boss first, otherwise at the first enemy that
            // GetGuidedEnemyTarget accepts. Enemy-side owners aim at the main character, or at
            // nothing. In this pooled branch SUB_WEAPON counts as player side; the creation branch
            // below does not list it.
            if (projectile.Owner.unitType == eUnitType.MAINCHARACTER
                || projectile.Owner.unitType == eUnitType.SUBCHARACTER
                || projectile.Owner.unitType == eUnitType.WEAPONPARTS 
                || projectile.Owner.unitType == eUnitType.SUB_WEAPON)
            {
                if(unitControlManagerInstance.CurrentBoss != null && unitControlManagerInstance.CurrentBoss.gameObject.activeSelf)
                {
                    projectile.GetProjectileInfo.targetObj = unitControlManagerInstance.CurrentBoss.gameObject;
                }
                else
                {
                    // Target이 Null이면 유저 기준 가까운 Enemy를 Target으로 한다.
                    projectile.GetProjectileInfo.targetObj = GetGuidedEnemyTarget();
                }
            }
            else if(projectile.Owner.unitType == eUnitType.ENEMY
                || projectile.Owner.unitType == eUnitType.ENEMY_PART
                || projectile.Owner.unitType == eUnitType.BOSS
                || projectile.Owner.unitType == eUnitType.BIG_ENEMY)
            {
                if(unitControlManagerInstance.MainCharacter != null)
                {
                    projectile.GetProjectileInfo.targetObj = unitControlManagerInstance.MainCharacter.gameObject;
                }
                else
                {
                    projectile.GetProjectileInfo.targetObj = null;
                }
            }

            // 리스트 관리를 위한 추가.
            unitControlManagerInstance.AddToProjectileList(projectile);
        }
        else
        {
            tempProjectileInfo = null;
            tempProjectileInfo = new Projectile.InitData();

            tempProjectileInfo.prefabName = projectileSlotData[index].projectilePrefabName[weaponInfo.level - 1];
            tempProjectileInfo.moveSpeed = projectileSlotData[index].projectileMoveSpeed[weaponInfo.level - 1];
            tempProjectileInfo.damageRadius = projectileSlotData[index].projectileDamageRadius[weaponInfo.level - 1];
            tempProjectileInfo.owner = weaponInfo.ownerUnit;
            
            if(tempProjectileInfo.owner.unitType == eUnitType.MAINCHARACTER 
                || tempProjectileInfo.owner.unitType == eUnitType.SUBCHARACTER 
                || tempProjectileInfo.owner.unitType == eUnitType.WEAPONPARTS )
            {
                if (unitControlManagerInstance.CurrentBoss != null && unitControlManagerInstance.CurrentBoss.gameObject.activeSelf)
                {
                    tempProjectileInfo.targetObj = unitControlManagerInstance.CurrentBoss.gameObject;
                }
                else
                {
                    // Target이 Null이면 유저 기준 가까운 Enemy를 Target으로 한다.
                    tempProjectileInfo.targetObj = GetGuidedEnemyTarget();
                }
            }
            else if(tempProjectileInfo.owner.unitType == eUnitType.ENEMY 
                    || tempProjectileInfo.owner.unitType == eUnitType.ENEMY_PART
                    || tempProjectileInfo.owner.unitType == eUnitType.BOSS
                    || tempProjectileInfo.owner.unitType == eUnitType.BIG_ENEMY)
            {
                if(unitControlManagerInstance.MainCharacter != null)
                {
                    tempProjectileInfo.targetObj = unitControlManagerInstance.MainCharacter.gameObject;
                }
                else
                {
                    tempProjectileInfo.targetObj = null;
                }
            }

            // Boss, big-enemy and enemy-part owners create with the third argument true, and other
            // owners with false; both pass true as the second argument.
            if(tempProjectileInfo.owner.unitType == eUnitType.BOSS || tempProjectileInfo.owner.unitType == eUnitType.BIG_ENEMY || tempProjectileInfo.owner.unitType == eUnitType.ENEMY_PART)
            {
                projectile = unitManagerInstance.CreateProjectile(tempProjectileInfo, true, true);
            }
            else
            {
                projectile = unitManagerInstance.CreateProjectile(tempProjectileInfo, true, false);
            }
        }
        #endregion

        // If neither the pool nor creation produced a projectile, nothing more is set, and callers
        // find the shared field null.
        if (projectile == null)
		{
			return;
		}

        #region projectile data setting
        if(projectileSlotData[index].doChangeSpeed == true)
        {
            projectile.SetChangeSpeedData(projectileSlotData[index].changeTime, projectileSlotData[index].changeSpeedByLevel[weaponInfo.ownerUnit.GetGameInfo.level - 1]);
        }

        projectile.SetChangeAngleData(projectileSlotData[index].pathName);

        // 발사체 각도 정보
        projectileAngel = projectileSlotData[index].angle;


        // TARGETED aims at the target only when IsTargetInArea holds. Player-side owners aim only
        // if the target is more than 20 units above them in y, and otherwise keep the slot angle;
        // other owners always aim.
        if(weaponLaunchType == eWeaponLaunchType.TARGETED)
        {   // target 방식.
            if(projectile != null && projectile.TargetObject != null && projectile.TargetObject.activeSelf && IsTargetInArea())
            {   
                // target 이 y축이 나보다 높을 경우에만 타겟팅 발사.
                if(projectile.Owner.unitType == eUnitType.MAINCHARACTER || projectile.Owner.unitType == eUnitType.SUBCHARACTER || projectile.Owner.unitType == eUnitType.WEAPONPARTS)
                {              
                    if (projectile.TargetObject.transform.position.y > projectile.Owner.transform.position.y + 20.0f)
                    {
                        projectileAngel = Angle(projectile.TargetObject.transform.position, projectileSlotData[index].slot.transform.position);
                    }
                }
                else
                {
                    projectileAngel = Angle(projectile.TargetObject.transform.position, projectileSlotData[index].slot.transform.position);
                }
            }
            else
            {
                // 적은 역방향으로 발사.
                if(projectile.TargetObject == null)
                {
                    // With no target at all, enemy owners fire the slot angle turned around by 180
                    // degrees. A target that exists but is off screen leaves the angle unchanged.
                    if (projectile.Owner.unitType == eUnitType.ENEMY 
                        || projectile.Owner.unitType == eUnitType.ENEMY_PART 
                        || projectile.Owner.unitType == eUnitType.ENEMY_SUMMON
                        || projectile.Owner.unitType == eUnitType.BIG_ENEMY
                        || projectile.Owner.unitType == eUnitType.BOSS )
                    {
                        projectileAngel += 180f;
                    }
                }
            }
        }
        else if(weaponLaunchType == eWeaponLaunchType.ACTION_SLOT)
        {
            // ACTION_SLOT adds the slot's local z rotation, and also its world z rotation when the
            // weapon has an Animation, so an animated slot's swing shows in the shot direction.
            projectileAngel += projectileSlotData[index].slot.transform.localRotation.eulerAngles.z;
            if(anim != null)
            {
                projectileAngel += projectileSlotData[index].slot.transform.rotation.eulerAngles.z;
            }

            // 부모가 따로 회전이 필요한 경우.
            if(projectileSlotData[index].isRotFromParent == true && transform.parent != null)
            {
                projectileAngel += transform.parent.transform.rotation.eulerAngles.z;
            }
        }
        
        // 슬롯도 적일 경우 +180씩 해줘야함. 지뢰류 제외
        if(weaponInfo.ownerUnit.unitType == eUnitType.ENEMY 
            || weaponInfo.ownerUnit.unitType == eUnitType.ENEMY_PART
            || weaponInfo.ownerUnit.unitType == eUnitType.BOSS
            || weaponInfo.ownerUnit.unitType == eUnitType.BIG_ENEMY)
        {
            if(weaponLaunchType != eWeaponLaunchType.TARGETED)
            {
                // Enemy-side owners outside TARGETED mode get a half turn plus the owner's own
                // local z rotation. Example: slot angle 0 on an enemy turned 30 degrees fires at
                // 210. ENEMY_SUMMON is not in this list.
                projectileAngel += 180.0f + weaponInfo.ownerUnit.transform.localRotation.eulerAngles.z;
            }
        }

        // pivot depth 에 오차없게 하기 위해 슬롯 하나씩 다르게 해준다.
        projectileDepthInterval -= 0.01f;
        // The offset runs 0, -0.01, -0.02 and so on across all projectiles from this weapon. Once
        // it reaches -100, after about ten thousand projectiles, it starts again at -0.01.
        if(projectileDepthInterval <= -100.0f)
        {
            projectileDepthInterval = -0.01f;
        }
        projectile.SetPivotDepth(projectileDepthInterval);

        projectile.DestroyTime = projectileSlotData[index].destroyTime;

        // 발사체 붙이기 설정할 경우.
        if(projectileSlotData[index].isStick == true)
        {
            // A stuck projectile becomes a child of the slot with identity local position, scale
            // and rotation. SetProjectileData then decides from isStickRoate whether to override
            // that.
            projectile.transform.parent = projectileSlotData[index].slot;
            projectile.transform.localPosition = Vector3.zero;
            projectile.transform.localScale = Vector3.one;
            projectile.transform.localRotation = Quaternion.identity;
        }
        #endregion
    }

    // 즉발의 발사.
    private void MakeProjecitleByContinue()
    {
        // CONTINUE fires one volley from all active slots each time the timer reaches fireSpeed.
        if(projectileSlotData == null)
        {
            return;
        }

        fCurrentTime += GameTimer.smoothDeltaTime;

        if(fCurrentTime >= weaponInfo.fireSpeed)
        {
            // The auto-rotate angle steps once per volley, before any slot fires, so every slot in
            // a volley shares it.
            CheckAutoRotate();

            for(int i = 0; i < slotInfoCount; i++)
            {
                if(i >= slotInfoCount)
                {
                    return;
                }

                MakeProjectile(i);

                // 발사체의 최종 데이터 셋팅.
                SetProjectileData(projectileSlotData[i].slot.position, projectileSlotData[i].slot, projectileSlotData[i].isStick, projectileSlotData[i].isStickRoate);
            }

            // Subtracting instead of zeroing carries the overshoot into the next interval.
            // Example: fireSpeed 0.2 with 0.15-second frames gives 0.15, then 0.30 fires and
            // leaves 0.10, then 0.25 fires. At most one volley fires per frame.
            fCurrentTime -= weaponInfo.fireSpeed;
        }
    }

    // 스킵한 발사.
    private void MakeProjecitleBySkip()
    {
        // SKIP fires bursts of shotCount volleys spaced by fireSpeed, each burst followed by a
        // pause of skipTime.
        if(projectileSlotData == null)
        {
            return;
        }
        // At the end of a pause the counters reset and the timer is preloaded, so the burst
        // restarts on the next frame; this frame fires nothing.
        if(currentSkipTime >= weaponInfo.skipTime)
        {
            currentSkipTime = 0.0f;
            currentShotCount = 0;
            fCurrentTime = weaponInfo.fireSpeed;

            InitAutoRotateAngle();

            return;
        }

        // Once the burst is spent, only the pause timer advances. Example: shotCount 3 and
        // skipTime 1 give three volleys, about one second of silence, then a new burst.
        if(currentShotCount >= weaponInfo.shotCount)
        {
            currentSkipTime += GameTimer.smoothDeltaTime;
            return;    
        }

        fCurrentTime += GameTimer.smoothDeltaTime;

        if(fCurrentTime >= weaponInfo.fireSpeed)
        {
            CheckAutoRotate();

            for(int i = 0; i < slotInfoCount; i++)
            {
                if(i >= slotInfoCount)
                {
                    return;
                }

                MakeProjectile(i);

                // 발사체의 최종 데이터 셋팅.
                SetProjectileData(projectileSlotData[i].slot.position, projectileSlotData[i].slot, projectileSlotData[i].isStick, projectileSlotData[i].isStickRoate);
            }

            fCurrentTime -= weaponInfo.fireSpeed;
            // Counted per volley, not per projectile.
            currentShotCount++;
        }
    }

    // 지연 발사.
    private void MakeProjecitleByCasting()
    {
        // CASTING uses the same timing as CONTINUE, but each projectile is reparented to the
        // weapon and starts a casting phase.
        if(projectileSlotData == null)
        {
            return;
        }

        fCurrentTime += GameTimer.smoothDeltaTime;
        if(fCurrentTime >= weaponInfo.fireSpeed)
        {
            CheckAutoRotate();

            for(int i = 0; i < slotInfoCount; i++)
            {
                if(i >= slotInfoCount)
                {
                    return;
                }

                MakeProjectile(i);

                // 위치 정보는 무기가 있는 곳으로 갱신.
                projectile.transform.parent = transform;
                // After MakeProjectile, reparenting to the weapon makes the projectile move with
                // the weapon rather than the slot, and the level's casting time is set before
                // placement.
                projectile.CastingTIme = castingTime[weaponInfo.level - 1];

                // 발사체의 최종 데이터 셋팅.
                SetProjectileData(projectileSlotData[i].slot.position, projectileSlotData[i].slot, projectileSlotData[i].isStick, projectileSlotData[i].isStickRoate);

                // Casting starts only after SetProjectileData has placed and fired the projectile.
                projectile.StartCasting(weaponInfo.level);
            }

            fCurrentTime -= weaponInfo.fireSpeed;
        }
    }

    // 멀티 액션 슬롯.
    private void MakeProjecitleByActionSlot()
    {
        // In ACTION_SLOT every active slot runs its own start delay, interval and optional
        // burst-and-pause from that slot's per-level arrays and counters, so slots fire
        // independently within one frame.
        if(projectileSlotData == null)
        {
            return;
        }

        #region make projectile
        for(int i = 0; i < slotInfoCount; i++)
        {
            if(i >= slotInfoCount)
            {
                return;
            }

            // A slot whose arrays are shorter than the weapon level is skipped rather than indexed
            // out of range. SKIP slots also need shotCount and skipTime entries for the level.
            if(weaponInfo.level > projectileSlotData[i].fireSpeed.Length)
            {
                continue;
            }

            if(projectileSlotData[i].shotType == eWeaponShotType.SKIP)
            {
                if(weaponInfo.level > projectileSlotData[i].shotCount.Length
                    || weaponInfo.level > projectileSlotData[i].skipTime.Length)
                {
                    continue;
                }
            }


            projectileSlotData[i].CurrentDelayTime += GameTimer.smoothDeltaTime;
            // The delay check comes before the firing timer, so CurrentTime does not advance until
            // the delay has passed.
            if(projectileSlotData[i].CurrentDelayTime <= projectileSlotData[i].fireDelayTime)
            {
                continue;
            }

            // Same sequence as MakeProjecitleBySkip, but per slot. A finished pause resets the
            // slot and skips this frame, and a spent burst only advances the pause timer.
            if(projectileSlotData[i].shotType == eWeaponShotType.SKIP)
            {
                // 다음번 스킵을 해야하는 경우.
                if(projectileSlotData[i].CurrentSkipTime >= projectileSlotData[i].skipTime[weaponInfo.level - 1])
                {
                    projectileSlotData[i].CurrentSkipTime = 0.0f;
                    projectileSlotData[i].CurrentShotCount = 0;
                    projectileSlotData[i].CurrentTime = projectileSlotData[i].fireSpeed[weaponInfo.level - 1];
                    continue;
                }

                // 발사를 한번 한 경우.
                // 발사 횟수 초과시 발사 하지 않음.
                if(projectileSlotData[i].CurrentShotCount >= projectileSlotData[i].shotCount[weaponInfo.level - 1])
                {
                    projectileSlotData[i].CurrentSkipTime += GameTimer.smoothDeltaTime;
                    continue;
                }
            }

            // fire 처리.
            projectileSlotData[i].CurrentTime += GameTimer.smoothDeltaTime;
            if(projectileSlotData[i].CurrentTime < projectileSlotData[i].fireSpeed[weaponInfo.level - 1])
            {
                continue;
            }

            // 발사체 생성.
            MakeProjectile(i);

            // 타겟 방식의 경우 각도 처리.
            if(projectileSlotData[i].launchType == eWeaponLaunchType.TARGETED)
            {
                // MakeProjectile has already added the slot's rotation for ACTION_SLOT. A TARGETED
                // slot then replaces the angle with the aim direction, under the same 20-unit rule
                // for player-side owners.
                if (projectile != null && projectile.TargetObject != null && projectile.TargetObject.activeSelf && IsTargetInArea())
                {
                    if (projectile.Owner.unitType == eUnitType.MAINCHARACTER || projectile.Owner.unitType == eUnitType.SUBCHARACTER || projectile.Owner.unitType == eUnitType.WEAPONPARTS)
                    {
                        // target 이 y축이 나보다 높을 경우에만 타겟팅 발사.
                        if (projectile.TargetObject.transform.position.y > projectile.Owner.transform.position.y + 20.0f)
                        {
                            projectileAngel = Angle(projectile.TargetObject.transform.position, projectileSlotData[i].slot.transform.position);
                        }
                    }
                    else
                    {
                        projectileAngel = Angle(projectile.TargetObject.transform.position, projectileSlotData[i].slot.transform.position);
                    }
                }
            }
            

            // 발사체의 최종 데이터 셋팅.
            SetProjectileData(projectileSlotData[i].slot.position, projectileSlotData[i].slot, projectileSlotData[i].isStick, projectileSlotData[i].isStickRoate);

            // Overshoot is carried over as in the weapon-level loops, and SKIP slots count each
            // shot toward their burst.
            projectileSlotData[i].CurrentTime -= projectileSlotData[i].fireSpeed[weaponInfo.level - 1];
            if(projectileSlotData[i].shotType == eWeaponShotType.SKIP)
            {
                projectileSlotData[i].CurrentShotCount += 1;
            }
        }
        #endregion
    }

    /// <summary>
    /// Returns true only when the owner unit is in the STUN state, and LateUpdate then treats the
    /// weapon as idle. A missing owner returns false.
    /// </summary>
    bool CheckState()
    {
        if(weaponInfo.ownerUnit == null)
        {
            return false;
        }

        BaseUnit owner = weaponInfo.ownerUnit;

        if(owner == null)
        {
            return false;
        }

        if(owner.UnitState.state == eUnitState.STUN)
        {
            return true;
        }

        return false;
    }

    // 무기 장착시나, 잠시발사 중지시, 오토회전 초기화.
    private void InitAutoRotateAngle()
    {
        // The angle is reset only in the in-game and tutorial scenes. Setting it one step before
        // startAngle makes the next CheckAutoRotate return startAngle whatever the current
        // direction, because a step the wrong way crosses startAngle and is clamped back to it.
        if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE
            && dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            return;
        }

        currentAutoAngle = autoRotateInfo.startAngle - autoRotateInfo.angleTerm;
    }

    private void InitSlotCurrentSkipTime(bool fire)
    {
        // Only ACTION_SLOT weapons use per-slot timers, so other launch types return at once.
        if(weaponLaunchType != eWeaponLaunchType.ACTION_SLOT)
        {
            return;
        }
        
        // 무기 장착 혹은 잠시 발사 종료시 현재 시간과 시작시간은 동일.
        for(int i = 0; i < slotInfoCount; i++)
        {
            if(i >= slotInfoCount)
            {
                return;
            }

            // 현재시간 초기화.
            projectileSlotData[i].CurrentTime = projectileSlotData[i].fireSpeed[weaponInfo.level - 1];
            // With CurrentTime preloaded to the level's interval just above, each slot fires as
            // soon as its start delay passes.
            projectileSlotData[i].CurrentSkipTime = 0.0f;
            projectileSlotData[i].CurrentShotCount = 0;
            projectileSlotData[i].CurrentDelayTime = 0.0f;

            if(projectileSlotData[i].slot == null)
            {
                continue;
            }

            if(projectileSlotData[i].slotAnimation == null)
            {
                continue;
            }

            // Slot animations that play automatically are left alone. Others play when firing
            // starts and stop otherwise.
            if(projectileSlotData[i].slotAnimation.playAutomatically == true)
            {
                continue;
            }

            // 에니 처리.
            if(fire == true)
            {
                if(projectileSlotData[i].slotAnimation.isPlaying == false)
                {
                    projectileSlotData[i].slotAnimation.Play();
                }
            }
            else
            {
                projectileSlotData[i].slotAnimation.Stop();
            }
        }
    }

    // 각도 조절.
    private void CheckAutoRotate()
    {
        // Advances currentAutoAngle by angleTerm in the current direction, once per volley. With
        // doRotate false, or angleTerm 0, the angle is left as is.
        if(autoRotateInfo.doRotate == false)
        {
            return;
        }

        currentAutoAngle += (autoRotateInfo.angleTerm * autoRotateDir);

        if(autoRotateInfo.repeat == true)
        {
            // Repeat mode ping-pongs and clamps at both ends, so each end value appears twice in a
            // row. Example: start 0, end 30 and term 10 give 0, 10, 20, 30, 30, 20, 10, 0, 0, 10.
            if(autoRotateInfo.angleTerm > 0)
            {
                if(currentAutoAngle > autoRotateInfo.endAngle)
                {
                    currentAutoAngle = autoRotateInfo.endAngle;
                    autoRotateDir = -1;
                }

                if(currentAutoAngle < autoRotateInfo.startAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = 1;
                }
            }
            else if(autoRotateInfo.angleTerm < 0)
            {
                // A negative term mirrors the case above, with endAngle below startAngle.
                if(currentAutoAngle < autoRotateInfo.endAngle)
                {
                    currentAutoAngle = autoRotateInfo.endAngle;
                    autoRotateDir = -1;
                }

                if(currentAutoAngle > autoRotateInfo.startAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = 1;
                }
            }
        }
        else
        {
            // Without repeat, the angle sweeps one way and jumps back to startAngle once it passes
            // endAngle. Example: start 0, end 30 and term 10 give 0, 10, 20, 30, 0, 10. The second
            // check sets the direction back to 1 after the jump.
            if(autoRotateInfo.angleTerm > 0)
            {
                if(currentAutoAngle > autoRotateInfo.endAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = -1;
                }

                if(currentAutoAngle <= autoRotateInfo.startAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = 1;
                }
            }
            else if(autoRotateInfo.angleTerm < 0)
            {
                if(currentAutoAngle < autoRotateInfo.endAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = -1;
                }

                if(currentAutoAngle >= autoRotateInfo.startAngle)
                {
                    currentAutoAngle = autoRotateInfo.startAngle;
                    autoRotateDir = 1;
                }
            }
        }
    }

    // 무기 장착 포제.
    public void Release()
    {
        // Unequips and drops the references to the last projectile, init data and effect without
        // destroying them. weaponInfo stays, so the weapon can be equipped again.
        bEquiped = false;

        // 모든 발사체 레퍼런스 해제.
        projectile = null;
        tempProjectileInfo = null;

        // 이펙트 해제.
        fireEffect = null;
    }
    
    // 무기 완전 해제. Unit 에서 Release 호출시 사용.
    public void ReleaseImmediate()
    {
        // Drops the weapon data too, so LateUpdate returns at once until CreateWeapon runs again.
        weaponInfo = null;
        bEquiped = false;
        slotInfoCount = 0;
    }

    private void Fire()
    {
        // Laser beams were spawned by CreateWeapon and need no timed firing.
        if(weaponLaunchType == eWeaponLaunchType.LASER_BEAM || weaponLaunchType == eWeaponLaunchType.LASER_BEAM_TARGETED)
        {
            return;
        }

        switch (weaponLaunchType)
        {
            case eWeaponLaunchType.CASTING:
                {
                    MakeProjecitleByCasting();
                }
                break;
            case eWeaponLaunchType.ACTION_SLOT:
                {
                    MakeProjecitleByActionSlot();
                }
                break;
            default:
                {
                    // Any launch type other than casting and action slot uses the WeaponData shot
                    // type; other shot type values fire nothing.
                    switch (weaponInfo.shotType)
                    {
                        case eWeaponShotType.CONTINUE:
                            {
                                MakeProjecitleByContinue();
                            }
                            break;
                        case eWeaponShotType.SKIP:
                            {
                                MakeProjecitleBySkip();
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Per-frame driver. It returns while there is no weapon data, while the owner is inactive, or,
    /// in game scenes, while a main-character weapon has no main character. An unequipped, slotless
    /// or stunned weapon resets its timers; otherwise the start delay counts down and then Fire
    /// runs every frame.
    /// </summary>
    private void LateUpdate()
    {
        // 무기 정보조차 없다면?
        if(weaponInfo == null)
        {
            return;
        }

        // 메인캐릭터 스케일 수정시 1단계일 경우 혹시 무기의 오너가 이미 파괴된 상황이 오더라도 공격은 해줘라.
        if(weaponInfo.ownerUnit != null && !weaponInfo.ownerUnit.gameObject.activeSelf)
        {
            return;
        }

        // Actor 보다 LateUpdate 에서 호출되는 것이므로
        if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE
            || dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
		    if(weaponInfo.ownerUnit.unitType == eUnitType.MAINCHARACTER)
            {
                if(unitControlManagerInstance.MainCharacter == null)
                {
                    return;
                }    
            }
        }

        // 자동 공격 & 수동 공격 선택에 따라 달라짐.
        if(bEquiped == false || projectileSlotData == null || CheckState() == true)
        {
            // Resetting here means the first volley after an unequip or a stun comes on the first
            // firing frame, and any half-spent SKIP burst starts fresh.
            fCurrentTime = weaponInfo.fireSpeed;
            currentSkipTime = 0.0f;
            currentShotCount = 0;
            projectileDepthInterval = 0.01f;

            return;
        }

        // 장착 무기라고 해도 지연 공격.
        if(fireDelayTime > 0.0f)
        {
            // The frame that brings the delay to zero or below only counts down, and firing starts
            // on the next frame. The delay is not restored here.
            fireDelayTime -= GameTimer.smoothDeltaTime;
        }
        else
        {
            Fire();
        }
    }
}
