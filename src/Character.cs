/*
 * Builds and runs one player-flown unit, either the main or the sub character, on top of BaseUnit.
 * Create reads the character's table row, scales its stats by the owned pilot upgrades, then
 * equips the main weapon, skills, star buffs, cosmetic parts and the main character's add weapon,
 * in that order. Respawn repeats most of those steps but keeps the existing weapon and level.
 * Damage, shields, level-down and game over run through HarmDamage, which shares currentLife in
 * the in-game data and the life gauge with the rest of the game. Each frame, Update counts down
 * the stun, hit-flash and two invincibility timers, all driven by GameTimer.smoothDeltaTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static UnityEngine.DataTable;

public class Character : BaseUnit
{
    public Vector3 mainPosition    = Vector3.zero;
    public Vector3 subPosition     = Vector3.zero;

    /// <summary>
    /// Table row assigned by Create. Every per-level stat read indexes its lists as level - 1, so
    /// this row must be set before UpdateCharacterInfo, MakeWeapon or Upgrade run. Release sets it
    /// back to null.
    /// </summary>
    private ST_CHARACTER characterInfo = null;
    /// <summary>
    /// Written to the state machine's "Dir" value by SetStateMachine and ChangeUnitDir. Both Create
    /// and InitData reset it to 0.
    /// </summary>
    private int direction              = 0; // 0 : 정지, -1 : 왼쪽, 1 : 오른쪽.

    /// <summary>
    /// Holds the last value given to SetAttack. Weapons created later copy it: star sub weapons and
    /// the add weapon get SetAttack(isAttack), and ChangeMainWeapon sets Equiped from it.
    /// </summary>
    private bool isAttack              = false;
    /// <summary>
    /// SetAttack sets this together with isAttack, but the property lets other code change it on
    /// its own.
    /// </summary>
    private bool isAttackAni           = false;

    private Weapon mainWeapon          = null;
    /// <summary>
    /// SetUpgradeParts creates this once and afterwards only shows it again. Level changes reach it
    /// through TransForm or its Level field.
    /// </summary>
    private UnitUpgradeParts upgradeParts = null;   // 겉치레 용도
    /// <summary>
    /// One entry per star weapon part, filled by SetStarBuff. An entry stays null when its table
    /// row is missing or flagged Sale. ForceDie releases the entries and drops the array.
    /// </summary>
    private WeaponParts[] subWeapon    = null;

    private ST_SKILL mainSkill         = null;
    private ST_SKILL subSkill          = null;
    /// <summary>
    /// Passed as cutInIndex - 1 to CurrentCharacterFaceUIHit, so a value of 1 targets face index 0.
    /// </summary>
    public int cutInIndex              = 0; // 스킬 컷인 사용 인덱스 

    /// <summary>
    /// When above 0, SetSkill applies the skill at
    /// unitControlManagerInstance.skillinfo.magneticIndex on every Create and Respawn.
    /// </summary>
    public int magneticLevel;
    private bool actMagnetic           = false;
    private float magneticRadius       = 0.0f;

    // Slot (Inspector)
    public Transform mainWeaponSlot    = null;
    /// <summary>
    /// Handed whole to WeaponParts.CreateSubWeapon for each star sub weapon.
    /// </summary>
    public Transform[] subWeaponSlot   = null;
    public Transform upgradePartsSlot  = null;
    /// <summary>
    /// MakeBooster resets the pose of this slot's first child after playing an effect into it, so
    /// the slot must have a child by then.
    /// </summary>
    public Transform boosterSlot       = null;
    public Transform rushEffectSlot    = null;
    public Transform addWeaponSlot     = null;
    /// <summary>
    /// SetStarBuff, SetClearMode and similar code place effects here when it is set, and on the
    /// character's own transform otherwise.
    /// </summary>
    public Transform effectSlot        = null;

    // Collider (Inspector)
    public CircleCollider2D collisionCollider = null;
    public CircleCollider2D itemCollisionCollider = null;

    // Inspector
    public string upgradePartsPrefabName = string.Empty;
    public int laserBeamDps              = 0; // 레이져빔 DPS (UI)
    
    // Effect
    private Effect boosterEffect       = null;
    /// <summary>
    /// Effect names passed to hfEffectManagerInstance.PlayEffect by MakeBooster and MakeRushEffect.
    /// </summary>
    private string normalBooster       = "CharacterBooster";
    private string rushBooster         = "CharacterBooster_Rush";
    private string clearBooster        = "CharacterBooster_Clear";
    private string rushEffect          = "Rush_Barrier";
    private string rushClearEffect     = "Rush_Barrier_Big_Red02";
    /// <summary>
    /// Only one barrier exists at a time. MakeRushEffect stops the previous one before playing a
    /// new one.
    /// </summary>
    private Effect rushBarrierEffect   = null;
    /// <summary>
    /// Assigned from outside through BuyShieldEffect. CheckBuff stops it once the shield's hit
    /// charges run out.
    /// </summary>
    private Effect buyShieldEffect     = null;
    /// <summary>
    /// Played by HarmDamage and stopped by InitData, CheckShowHitEffect or EffectRelease.
    /// </summary>
    private Effect sparkVioletEffect   = null;
    private Vector3 spartVioletEffectPos = Vector3.zero;
    private Effect appearanceRushEffect = null;
    /// <summary>
    /// A projectile used as a wing effect around the character. SetStarBuff creates it once, and
    /// Show, ShowSelf and ShowFXStarWing toggle its GameObject.
    /// </summary>
    private Projectile fxStarWing      = null;

    // Score
    private float scoreRate            = 1.0f;
    private float fScoreTime           = 0.0f;

    /// <summary>
    /// Seconds the STUN state has lasted. CheckStun compares it with UnitState.arg[0] and resets it
    /// to 0 when the stun ends.
    /// </summary>
    private float fCheckStunTime       = 0.0f;

    /// <summary>
    /// Written to the state machine's "Move" value. Only the sub character changes it.
    /// </summary>
    private bool subMove               = false; // 보조 캐릭터 이동

    private bool reduceLifePause       = false; // 작은 보스 보너스

    /// <summary>
    /// Mirrored into both the state machine and unitObject under "ActSkill" by
    /// ChangeCharacterSkillAnim.
    /// </summary>
    private bool actSkill              = false;

    private bool stun                  = false; // 캐릭터 마비
    private bool unbeatable            = false; // 무적 상태
    private float unbeatableTime       = 1.5f;  // 무적시간
    public bool UnbeatableBySkill { get; set; } // 스킬로 인해 무적상태가 되는 경우
    private float unbeatableTimeBySkill= 2.5f;  // 스킬로 인한 무적시간
    /// <summary>
    /// CheckUnbeatable and CheckUnbeatableBySkill share this flag, so whichever runs first turns
    /// the "Unbeatable" parameter on only once.
    /// </summary>
    private bool playUnbeatableAni     = false; // 무적상태동안 애니메이션 실행상태
    private bool showHitEffect         = false; // 충돌효과
    private float showHitEffectTime    = 0.2f;  // 충돌효과
    /// <summary>
    /// Collider radius recorded in Create and Respawn. SetRushMode(false) restores it after rush
    /// mode has tripled the radius.
    /// </summary>
    private float colliderOrignSize    = 0.0f;

    // Audio
    private int currentAudioIndex      = -1;

    public bool IsAttack { get { return isAttack; } }
    public bool IsAttackAni { get { return isAttackAni; } set { isAttackAni = value; } }
    public Weapon MainWeapon { 
                     get { return mainWeapon;   } 
                     set { mainWeapon = value;  } }
    public UnitUpgradeParts UpgradeParts {
                     get { return upgradeParts; }
    }
    public WeaponParts[] SubWeapon { 
                     get { return subWeapon;         } 
                     set { subWeapon = value;        } }
    public ST_SKILL MainSkill {
                     get { return mainSkill;   } 
                     set { mainSkill = value;  } }
    public ST_SKILL SubSkill {
                     get { return subSkill;    } 
                     set { subSkill = value;   } }
    public ST_CHARACTER CharacterInfo { get { return characterInfo; } }
    public int Direction { get { return direction; } set { direction = value; } }
    public bool ActMagnetic { get { return actMagnetic; }
        set { actMagnetic = value; }
    }
    public float MagneticRadius { get { return magneticRadius; }
        set { magneticRadius = value; }
    }
    public bool ReduceLifePause { get { return reduceLifePause; } set { reduceLifePause = value; } }
    public bool ActSkill { get { return actSkill; } set { actSkill = value; } }
    public bool Stun { get { return stun; } set { stun = value; } }
    public bool Unbeatable { get { return unbeatable; } set { unbeatable = value; } }
    public Effect BuyShieldEffect { get { return buyShieldEffect; } set { buyShieldEffect = value; } }
    public Effect AppearanceRushEffect { get { return appearanceRushEffect; } set { appearanceRushEffect = value; } }

    /// <summary>
    /// The setter adds to the current rate instead of replacing it. For example, with the rate at
    /// 1.0, assigning 0.5 leaves 1.5. Only InitData puts it back to 1.0.
    /// </summary>
    public float ScoreRate {
        get {
            return scoreRate;
        }
        set {
            scoreRate += value;
        }
    }

    private void InitData()
    {
        // Resets every per-life flag and timer to its default. Create and Respawn both call this
        // before Init.
        InitInstance();

        direction = 0;
        showHitEffectTime = 0.2f;
        showHitEffect     = false;

        fScoreTime = 0.0f;
        reduceLifePause = false;
        unbeatable = false;         
        unbeatableTime = 1.5f;      // 무적시간
        UnbeatableBySkill = false;  // 스킬로 인해 무적상태가 되는 경우
        unbeatableTimeBySkill = 2.5f;// 스킬로 인한 무적시간
        stun = false;
        fCheckStunTime = 0.0f;
        playUnbeatableAni = false;

        scoreRate = 1.0f;

        // Clears the screen hit overlay and the face-hit state, in case the previous life ended
        // during a hit flash.
        unitControlManagerInstance.ShowHitEffectImg(false);
        unitControlManagerInstance.CurrentCharacterFaceUIHit(cutInIndex - 1, false);

        if (sparkVioletEffect != null)
        {
            hfEffectManagerInstance.StopEffect(sparkVioletEffect);
        }
    }

    // 캐릭터를 생성하며 스탯을 세팅한다.
    public void Create(ST_CHARACTER createData, eUnitType eType, int star, int level = 1)
    {
        // The level indexes the Life, AttackPower and AttackSpeed lists as level - 1, so it must
        // lie between 1 and the shortest list's count. For example, with five Life entries, level
        // 6 returns before anything is assigned.
        if (level > createData.Life.Count ||
            level > createData.AttackPower.Count ||
            level > createData.AttackSpeed.Count || 
            level <= 0)
            return;

        this.characterInfo = createData;
        direction = 0;
        // The state group name that SetStateMachine and ChangeCharacterSkillAnim look up in the
        // state machine.
        aiName = "CharacterMove";

        unitType = eType;

        InitData();
        // Records the starting level for each role in the in-game data. Other unit types record
        // nothing.
        if (eType == eUnitType.MAINCHARACTER)
            dataManagerInstance.GetInGameData.mainOrignLevel = level;
        else if (eType == eUnitType.SUBCHARACTER)
            dataManagerInstance.GetInGameData.subOrignLevel = level;

        // A fresh GameInfo that carries only the level. UpdateCharacterInfo reads
        // GetGameInfo.level to fill in life, attack power and speed, so it runs after Init.
        GameInfo tmpInfo = new GameInfo();
        tmpInfo.level = level;
        Init(tmpInfo);
        UpdateCharacterInfo(true);
        SetStateMachine();
        MakeBooster(normalBooster);
        // MakeWeapon reads the attackSpeed that UpdateCharacterInfo just set, so the two must stay
        // in this order.
        MakeWeapon(level);
        SetSkill();
        SetStarBuff(star);
        SetUpgradeParts();
        SetAddWeapon();

        // Records the radius now, before any rush mode scaling.
        if (collisionCollider != null)
            colliderOrignSize = collisionCollider.radius;

        // The character starts hidden. Show(true) has to be called before it appears.
        Show(false);
    }

    public void UpdateCharacterInfo(bool init)
    {
        ST_UPGRADE_PILOT upInfo = null;
        // Linear search for the first pilot-upgrade row whose Index matches the character. If none
        // matches, the method returns and all stats stay as they were.
        for (int i = 0; i < DataManager.Instance.dataTable.st_upgrade_pilot.Count; ++i)
        {
            if (characterInfo.Index != DataManager.Instance.dataTable.st_upgrade_pilot[i].Index)
                continue;

            upInfo = DataManager.Instance.dataTable.st_upgrade_pilot[i];
            break;
        }

        if (upInfo == null)
            return;

        // For an owned character, each base value is raised by a fraction looked up at the owned
        // upgrade step. For example, with Life[level - 1] = 100, fuel step 2 and Fuel.Value[2] =
        // 0.2, life becomes 100 + 100 * 0.2 = 120, truncated to int. Life is written only when
        // init is true.
        int level = GetGameInfo.level;
        AccountData.AccountDataInfo.ChracterData ownerCharacter;
        ownerCharacter = dataManagerInstance.GetAccountData.FindCharacter(characterInfo.Index);

        if (ownerCharacter != null)
        {
            if(init)
                GetGameInfo.life = (int)(characterInfo.Life[level - 1] + (characterInfo.Life[level - 1] * upInfo.Fuel.Value[(int)ownerCharacter.fuel.Value]));
            GetGameInfo.attackPower = (float)(characterInfo.AttackPower[level - 1] + characterInfo.AttackPower[level - 1] * upInfo.Power.Value[(int)ownerCharacter.power.Value]);
            // Attack speed never takes an upgrade bonus, so both branches use the plain table
            // value.
            GetGameInfo.attackSpeed = characterInfo.AttackSpeed[level - 1];
            // propertyPower is written only here. For a character the account does not own, it
            // keeps whatever value it had before.
            GetGameInfo.propertyPower = (float)upInfo.Property.Value[(int)ownerCharacter.property.Value];
        }
        else
        {
            // Not owned by the account: the plain table values for this level, with no upgrade
            // scaling.
            if (init)
                GetGameInfo.life = characterInfo.Life[level - 1];
            GetGameInfo.attackPower = characterInfo.AttackPower[level - 1];
            GetGameInfo.attackSpeed = characterInfo.AttackSpeed[level - 1];
        }
    }

    // 캐릭터 리스폰를 위한 재초기화
    public void Respawn(int star)
    {
        // Passes the existing GameInfo back to Init, so the level reached before death carries
        // over. ResetWeapon updates the current weapon in place instead of creating a new one.
        InitData();
        Init(GetGameInfo);
        SetStateMachine();
        ResetWeapon(GetGameInfo.level);
        SetSkill();
        SetStarBuff(star);
        SetUpgradeParts();

        // Only the main character carries the add weapon. It is shown again, put back under
        // addWeaponSlot if it is marked as attached, and given the current attack state.
        if (unitControlManagerInstance.AddWeapon != null && unitType == eUnitType.MAINCHARACTER)
        {
            if (!unitControlManagerInstance.AddWeapon.gameObject.activeSelf)
                unitControlManagerInstance.AddWeapon.Show(true);
            if (unitControlManagerInstance.AddWeapon.attatchedToCharacter && addWeaponSlot != null)
                unitControlManagerInstance.AddWeapon.transform.parent = addWeaponSlot;
            unitControlManagerInstance.AddWeapon.SetAttack(isAttack);
        }
        ClearUnitState();
        ChangeCharacterMoveAnim(eCharacterMoveType.IDLE);

        if (collisionCollider != null)
            colliderOrignSize = collisionCollider.radius;

        // Unlocks input and tagging, clears the hit UI and resumes firing. Setting unbeatable last
        // starts the post-respawn invincibility that CheckUnbeatable counts down from 1.5 seconds.
        SetStun(false);
        inputManagerInstance.IsHold = false;
        unitControlManagerInstance.TagAble = true;
        unitControlManagerInstance.ShowHitEffectImg(false);
        unitControlManagerInstance.CurrentCharacterFaceUIHit(cutInIndex - 1, false);
        SetAttack(true);
        unbeatable = true;
    }

    /// <summary>
    /// Unlike Show, leaves the add weapon's visibility unchanged.
    /// </summary>
    public void ShowSelf(bool show)
    {
        if (this.gameObject == null)
            return;

        if (fxStarWing != null)
            fxStarWing.gameObject.SetActive(show);

        this.gameObject.SetActive(show);
    }

    // 캐릭터 메인, 보조 전부 화면에 표시 혹은 비표시
    public void Show(bool show)
    {
        if(this.gameObject == null)
            return;

        // Show also toggles the shared add weapon, so hiding the main character hides it too.
        if (unitControlManagerInstance.AddWeapon != null)
            unitControlManagerInstance.AddWeapon.Show(show);
        
        if (fxStarWing != null)
            fxStarWing.gameObject.SetActive(show);

        this.gameObject.SetActive(show);
    }

    // 캐릭터, 캐릭터 부품 미리생성
    public IEnumerator PreCreateProjectile()
    {
        // 무기 투사체
        if(mainWeapon != null)
        {
            // Asks the unit manager to pre-create one projectile for every prefab name in every
            // projectile slot. It yields a frame after each, so two slots with three names each
            // spread the work over six frames.
            for (int i = 0; i < mainWeapon.projectileSlotData.Length; ++i)
            {
                for (int j = 0; j < mainWeapon.projectileSlotData[i].projectilePrefabName.Length; ++j)
                {
                    Projectile.InitData info = new Projectile.InitData();
                    info.prefabName = mainWeapon.projectileSlotData[i].projectilePrefabName[j];

                    if (info == null)
                        continue;

                    unitManagerInstance.PreCreateProjectile(info);
                    yield return null;
                }
            }
        }
    }

    private void SetStateMachine()
    {
        // Does nothing unless a state machine with the "CharacterMove" group exists. Otherwise it
        // pushes the direction, a zero move vector, actSkill and stun, so the state machine
        // matches the freshly reset fields. Keys are the strings' GetHashCode values, so readers
        // must hash the same strings.
        if (stateMachine == null)
            return;
        if (stateMachine.FindStateGroup(aiName) == null)
            return;

        stateMachine.SetIntValue("Dir".GetHashCode(), direction);
        stateMachine.SetObjectValue("MoveValue".GetHashCode(), Vector3.zero);

        stateMachine.SetBoolValue("ActSkill".GetHashCode(), actSkill);

        stateMachine.SetBoolValue("Stun".GetHashCode(), stun);
    }

    // 무기 생성
    private void MakeWeapon(int level)
    {
        // Weapon settings come from the table row plus the attackSpeed that UpdateCharacterInfo
        // computed.
        Weapon.WeaponData weaponData = new Weapon.WeaponData();
        weaponData.prefabName        = characterInfo.WeaponName;

        Weapon addedWeapon = null;
        // When no weapon exists yet, a temporary Weapon component is added and assigned. It is
        // destroyed once CreateWeapon has returned the real weapon.
        if (mainWeapon == null)
            mainWeapon = addedWeapon = gameObject.AddComponent<Weapon>();

        weaponData.level             = level;
        weaponData.fireSpeed         = GetGameInfo.attackSpeed;
        weaponData.ownerUnit         = this;
        weaponData.shotType          = (eWeaponShotType)characterInfo.ShotType;

        // SKIP shots read the per-level shot count and skip time, and CONTINUE zeroes both. Any
        // other shot type leaves the WeaponData defaults.
        if (weaponData.shotType == eWeaponShotType.SKIP)
        {
            weaponData.shotCount = characterInfo.ShotCount[level - 1];
            weaponData.skipTime  = characterInfo.SkipTime[level - 1];
        }
        else if (weaponData.shotType == eWeaponShotType.CONTINUE)
        {
            weaponData.shotCount = 0;
            weaponData.skipTime  = 0;
        }

        // The created weapon replaces mainWeapon and may be null, in which case parenting is
        // skipped.
        mainWeapon                   = unitManagerInstance.CreateWeapon(weaponData);
        if (addedWeapon != null)
            Destroy(addedWeapon);
        if (mainWeapon != null)
        {
            // Places the weapon at the slot's origin with unit scale. It stays unequipped until
            // SetAttack(true).
            mainWeapon.gameObject.transform.parent = mainWeaponSlot;
            mainWeapon.gameObject.transform.localPosition = Vector3.zero;
            mainWeapon.gameObject.transform.localScale = Vector3.one;
            mainWeapon.Equiped           = false;
        }
    }

    private void ResetWeapon(int level)
    {
        // Updates the existing weapon's WeaponInfo in place for Respawn and does nothing when
        // there is no weapon.
        if (mainWeapon == null)
            return;

        mainWeapon.WeaponInfo.level      = level;
        mainWeapon.WeaponInfo.fireSpeed  = GetGameInfo.attackSpeed;
        mainWeapon.WeaponInfo.ownerUnit  = this;
        mainWeapon.WeaponInfo.shotType   = (eWeaponShotType)characterInfo.ShotType;

        if (mainWeapon.WeaponInfo.shotType == eWeaponShotType.SKIP)
        {
            mainWeapon.WeaponInfo.shotCount = characterInfo.ShotCount[level - 1];
            mainWeapon.WeaponInfo.skipTime  = characterInfo.SkipTime[level - 1];
        }
        else if (mainWeapon.WeaponInfo.shotType == eWeaponShotType.CONTINUE)
        {
            mainWeapon.WeaponInfo.shotCount = 0;
            mainWeapon.WeaponInfo.skipTime  = 0;
        }

        mainWeapon.gameObject.transform.parent = mainWeaponSlot;
        mainWeapon.gameObject.transform.localPosition = Vector3.zero;
        mainWeapon.gameObject.transform.localScale = Vector3.one;
        mainWeapon.Equiped = false;
    }

    // 하단부 이펙트 효과 생성
    private void MakeBooster(string boosterName)
    {
        if (boosterSlot == null)
            return;
        if (hfEffectManagerInstance == null)
            return;

        // Stops the current booster before playing the new one, so at most one booster runs. The
        // first child of the slot then gets a zero local pose.
        hfEffectManagerInstance.StopEffect(boosterEffect);
        boosterEffect = hfEffectManagerInstance.PlayEffect(boosterName, false, boosterSlot, boosterSlot.position, Vector3.zero, Vector3.one, true);
        boosterSlot.GetChild(0).transform.localPosition = Vector3.zero;
        boosterSlot.GetChild(0).transform.localRotation = Quaternion.identity;
        boosterSlot.GetChild(0).transform.localScale = Vector3.one;
    }

    private void MakeRushEffect(string name)
    {
        if (rushEffectSlot == null)
            return;

        // Replaces the current barrier with the named one under rushEffectSlot.
        hfEffectManagerInstance.StopEffect(rushBarrierEffect);
        rushBarrierEffect = hfEffectManagerInstance.PlayEffect(name, false, rushEffectSlot, rushEffectSlot.position, Vector3.zero, Vector3.one, false);
    }
    
    // 메인 및 서브스킬을 세팅한다.
    private void SetSkill()
    {
        // Skill
        if (characterInfo.MainSkillIndex > 0)
        {
            // An index of 0 or less means there is no skill. The table row goes through InitSkill
            // and is then stored for UseMainSkill. If the lookup fails, the previous mainSkill is
            // kept.
            ST_SKILL skillInfo = dataManagerInstance.GetSkillTable(characterInfo.MainSkillIndex);
            if (skillInfo != null)
            {
                InitSkill(skillInfo);
                mainSkill = skillInfo;
            }
        }

        if (characterInfo.SubSkillIndex > 0)
        {
            ST_SKILL skillInfo = dataManagerInstance.GetSkillTable(characterInfo.SubSkillIndex);
            if (skillInfo != null)
            {
                InitSkill(skillInfo);
                subSkill = skillInfo;
            }
        }

        // The magnetic skill is used immediately as soon as it is set up, rather than stored like
        // the main and sub skills.
        if(magneticLevel > 0)
        {
            ST_SKILL skillInfo = dataManagerInstance.GetSkillTable(unitControlManagerInstance.skillinfo.magneticIndex);
            if (skillInfo != null)
            {
                InitSkill(skillInfo);
                UseSkillImmediate((eSKILL)skillInfo.SkillState, skillInfo, this);
            }
        }
    }

    // Star 스탯을 세팅한다.
    private void SetStarBuff(int star)
    {
        // A star of 0 or less grants nothing. Star N uses the pilot row's StarSkill entry N - 1,
        // so star 3 reads index 2, and a star above the list count returns.
        if (star <= 0)
            return;

        List<StarSkillInfo> info = null;
        for (int i = 0; i < DataManager.Instance.dataTable.st_upgrade_pilot.Count; ++i)
        {
            if (characterInfo.Index != DataManager.Instance.dataTable.st_upgrade_pilot[i].Index)
                continue;

            info = DataManager.Instance.dataTable.st_upgrade_pilot[i].StarSkill;
            break;
        }

        if (info == null)
            return;

        if (star > info.Count)
            return;

        StarSkillInfo starInfo = info[star - 1];

        for (int i = 0; i < starInfo.Skill.Length; ++i)
        {
            ST_SKILL skillInfo = dataManagerInstance.GetSkillTable(starInfo.Skill[i]);
            if (skillInfo == null)
                continue;

            // SkillArg is divided by 100 before use, so a stored 150 becomes 1.5f.
            float skillArg = (float)(starInfo.SkillArg[i] / 100.0);
            InitSkill(skillInfo);
            UseSkillImmediate((eSKILL)skillInfo.SkillState, skillInfo, this, skillArg);
        }

        // 스타 보조무기
        if(subWeapon == null && starInfo.WeaponParts.Length > 0)
        {
            // Sub weapons are built only when none exist, so Respawn keeps the current ones unless
            // ForceDie has cleared them. The array length matches the part list, and skipped parts
            // leave null entries.
            subWeapon = new WeaponParts[starInfo.WeaponParts.Length];
            for (int i = 0; i < starInfo.WeaponParts.Length; ++i)
            {
                ST_WEAPON_PARTS weaponPartsInfo = dataManagerInstance.GetWeaponPartsTable(starInfo.WeaponParts[i]);
                if (weaponPartsInfo == null)
                    continue;
                // Parts flagged Sale are never equipped from star data.
                if (weaponPartsInfo.Sale == true)
                    continue;

                if (subWeapon[i] != null)
                {
                    subWeapon[i].Release();
                    subWeapon[i] = null;
                }

                subWeapon[i] = gameObject.AddComponent<WeaponParts>();
                // Each sub weapon takes its own level from WeaponLev at the same index as its
                // part.
                subWeapon[i].CreateSubWeapon(weaponPartsInfo, eUnitType.SUB_WEAPON, subWeaponSlot, starInfo.WeaponLev[i]);
                subWeapon[i].SetAttack(isAttack);
            }
        }

        // 스타 이펙트
        if (fxStarWing == null)
        {
            // Created once. The prefab name appends the star count, so star 2 loads
            // "FX_StarWing2". It gets zero speed and no target, and is then parented like a fixed
            // effect.
            Projectile.InitData projectileInfo = new Projectile.InitData();
            projectileInfo.prefabName = "FX_StarWing" + star.ToString();
            projectileInfo.moveSpeed = 0.0f;
            projectileInfo.owner = this;
            projectileInfo.targetObj = null;
            fxStarWing = UnitManager.Instance.CreateProjectile(projectileInfo, false, false);
            if (fxStarWing != null)
            {
                Transform parentTransform = transform;
                if(effectSlot != null)
                    parentTransform = effectSlot;
                // Tags the projectile as an FX effect. It is placed under effectSlot when that is
                // set, and under the character otherwise.
                fxStarWing.projectileCreateType = eProjectileCreateType.FX_EFFECT;
                fxStarWing.gameObject.transform.parent = parentTransform;
                fxStarWing.gameObject.transform.localPosition = Vector3.zero;
                fxStarWing.gameObject.transform.localRotation = Quaternion.identity;
                fxStarWing.gameObject.transform.localScale = Vector3.one;
                fxStarWing.gameObject.SetActive(true);
            }
        }
    }

    private void IncreaseScore()
    {
        if (unitType != eUnitType.MAINCHARACTER)
            return;

        if (reduceLifePause == true)
            return;

        if (dataManagerInstance.GetInGameData.currentLife <= 0)
            return;

        fScoreTime += GameTimer.smoothDeltaTime;
        if (fScoreTime >= 1.0f)
        {
            fScoreTime = 0.0f;
        }
    }

    // 캐릭터 파츠 생성 및 세팅
    private void SetUpgradeParts()
    {
        // Once created, the parts are reused and only shown again. An empty prefab name means the
        // character has no parts.
        if (upgradeParts != null)
        {
            upgradeParts.Show(true);
            return;
        }

        if (upgradePartsPrefabName == string.Empty)
            return;

        // 업그레이드 파츠를 만든다.
        upgradeParts = unitManagerInstance.CreateUpgradeParts(upgradePartsPrefabName, GetGameInfo.level);
        if (upgradeParts == null)
            return;

        // 부모로 설정
        upgradeParts.gameObject.transform.parent = upgradePartsSlot;
        upgradeParts.gameObject.transform.localPosition = Vector3.zero;
        upgradeParts.gameObject.transform.localRotation = Quaternion.identity;
        upgradeParts.gameObject.transform.localScale = Vector3.one;

        upgradeParts.Show(true);
        // Applies the appearance for the current level after the parts are parented.
        upgradeParts.TransForm(GetGameInfo.level);
    }

    private void SetAddWeapon()
    {
        // Only the main character builds the add weapon. A mainWeaponPartsIndex of 0 or less
        // clears the shared AddWeapon reference on the control manager.
        if (unitType != eUnitType.MAINCHARACTER)
            return;

        if (unitControlManagerInstance == null)
            return;

        if (dataManagerInstance.GetInGameData.mainWeaponPartsIndex <= 0)
        {
            unitControlManagerInstance.AddWeapon = null;
            return;
        }

        // The add weapon is created at level 1 from the equipped weapon-parts row. Upgrade later
        // raises its level.
        unitControlManagerInstance.AddWeapon
            = unitManagerInstance.CreateCharacterParts(dataManagerInstance.GetWeaponPartsTable(dataManagerInstance.GetInGameData.mainWeaponPartsIndex)
                                                    , eUnitType.WEAPONPARTS, 1);

        if (unitControlManagerInstance.AddWeapon == null)
            return;

        // Attached add weapons follow addWeaponSlot, and the rest are detached to the scene root.
        if (unitControlManagerInstance.AddWeapon.attatchedToCharacter && addWeaponSlot != null)
            unitControlManagerInstance.AddWeapon.transform.parent = addWeaponSlot;
        else
            unitControlManagerInstance.AddWeapon.transform.parent = null;

        if (addWeaponSlot != null)
            unitControlManagerInstance.AddWeapon.gameObject.transform.position = addWeaponSlot.transform.position;
        unitControlManagerInstance.AddWeapon.gameObject.transform.localPosition = Vector3.zero;
        unitControlManagerInstance.AddWeapon.gameObject.transform.localScale    = Vector3.one;
        
        // Copies the character's current attack state, refreshes its transform and shows it.
        unitControlManagerInstance.AddWeapon.SetAttack(isAttack);
        unitControlManagerInstance.AddWeapon.SetTransform();
        unitControlManagerInstance.AddWeapon.Show(true);
    }

    private void CheckStun()
    {
        // Runs only for the main character while the STUN unit state is set. Until the elapsed
        // time exceeds UnitState.arg[0] seconds, it holds input, blocks tagging and stops attacks
        // every frame. For example, with arg 2 the stun ends on the first frame past 2 seconds.
        if (unitType != eUnitType.MAINCHARACTER)
            return;

        if (!CheckUnitState(eUnitState.STUN))
            return;

        fCheckStunTime += GameTimer.smoothDeltaTime;
        if (fCheckStunTime > (float)UnitState.arg[0])
        {
            // The stun has expired: input, tagging and attack are restored, the state is cleared
            // and the timer is reset.
            InputManager.Instance.IsHold = false;
            UnitControlManager.Instance.TagAble = true;
            stun = false;
            stateMachine.SetBoolValue("Stun".GetHashCode(), stun);
            SetAttack(true);
            SetStun(false);
            ClearUnitState();
            fCheckStunTime = 0;
        }
        else
        {
            InputManager.Instance.IsHold = true;
            UnitControlManager.Instance.TagAble = false;
            stun = true;
            stateMachine.SetBoolValue("Stun".GetHashCode(), stun);
            SetAttack(false);
        }
    }

    // 페이즈 클리어
    public void SetClearMode()
    {
        // The phase-clear look: a large barrier, the clear booster, a 1.5-scale
        // "FX_MaxPowerEffect" on effectSlot or the character, and the "Wing" sound.
        MakeRushEffect("Rush_Barrier_Big");
        MakeBooster(clearBooster);
        
        Transform tmpSlot = transform;
        if (effectSlot != null)
            tmpSlot = effectSlot;

        hfEffectManagerInstance.PlayEffect("FX_MaxPowerEffect", true, tmpSlot, Vector3.zero,
            Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), false);
        gameSound.PlayAudio("Wing", false, eSoundType.FX);
    }
    
    public void SetRushMode(bool rush)
    {
        if(rush)
        {
            // Entering rush sets the RUSH state, swaps the booster and barrier, triples the
            // collider radius (for example 10 to 30), lifts the unit 150 units and scales it to
            // 1.5.
            SetUnitState(eUnitState.RUSH);
            MakeBooster(rushBooster);
            MakeRushEffect(rushEffect);

            gameSound.PlayOneShotAudio("Event_CoinStage", eSoundType.FX);
            collisionCollider.radius *= 3.0f;   // 러쉬모드동안 충돌범위증가

            Vector3 tmpPosition         = this.gameObject.transform.position;
            tmpPosition.y              += 150.0f; // 화면안에서 적비행기와 부딪치지 않게.
            this.gameObject.transform.position      = tmpPosition;

            this.gameObject.transform.localScale    = new Vector3(1.5f, 1.5f, 1.5f);

        }
        else if(!rush)
        {
            // Leaving rush restores the recorded radius, lowers the unit by 150 and sets the scale
            // to 0.94. The position shift is relative, so true and false calls must alternate to
            // return the unit to its original height.
            ClearUnitState();
            hfEffectManagerInstance.StopEffect(rushBarrierEffect);
            MakeBooster(normalBooster);

            collisionCollider.radius      = colliderOrignSize;

            Vector3 tmpPosition         = this.gameObject.transform.position;
            tmpPosition.y              -= 150.0f;
            this.gameObject.transform.position      = tmpPosition;

            this.gameObject.transform.localScale    = new Vector3(0.94f, 0.94f, 0.94f);
        }
    }

    public void SetPhaseClear(bool clear)
    {
        // true plays the clear barrier and the rush booster with a reset pose, then the "Booster"
        // sound.
        if (clear)
        {
            MakeRushEffect(rushClearEffect);
            MakeBooster(rushBooster);
            boosterSlot.GetChild(0).transform.localPosition = Vector3.zero;
            boosterSlot.GetChild(0).transform.localRotation = Quaternion.identity;
            boosterSlot.GetChild(0).transform.localScale = Vector3.one;
            gameSound.PlayAudio("Booster", false, eSoundType.FX);
        }
        else if (!clear)
        {
            // false keeps the clear visuals while the current game or tutorial scene reports
            // clear. In any other scene type it falls straight through to restoring the normal
            // booster.
            if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (tutorialGameSceneManagerInstance.isClear)
                    return;
            }
            else if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (gameSceneManagerInstance.isClear)
                    return;
            }

            hfEffectManagerInstance.StopEffect(rushBarrierEffect);
            MakeBooster(normalBooster);
        }
    }

    public void ChangSubAnimLeft()
    {
        ChangeCharacterMoveAnim(eCharacterMoveType.LEFT);
    }
    public void ChangSubAnimRight()
    {
        ChangeCharacterMoveAnim(eCharacterMoveType.RIGHT);
    }

    // 유닛 방향 전환
    public bool ChangeUnitDir(string groupName, int dir, Vector3 value)
    {
        // Returns false and changes nothing when there is no state machine or the group is
        // missing. Otherwise it stores dir and pushes it, along with the move vector, into the
        // state machine.
        if (stateMachine == null)
            return false;

        if (stateMachine.FindStateGroup(groupName) == null)
            return false;

        direction = dir;
        stateMachine.SetIntValue("Dir".GetHashCode(), direction);
        stateMachine.SetObjectValue("MoveValue".GetHashCode(), value);
        
        return true;
    }

    // 캐릭터 이동 애니메이션
    public bool ChangeCharacterMoveAnim(eCharacterMoveType move)
    {
        // Writes the move type as the integer "Move" on unitObject. It refuses, returning false,
        // while the object is inactive or unitObject is missing.
        if (!this.gameObject.activeSelf)
            return false;
        if (unitObject == null)
            return false;

        unitObject.SetInteger("Move", (int)move);

        return true;
    }

    // 캐릭터 스킬 애니메이션
    public bool ChangeCharacterSkillAnim(bool act)
    {
        // Starting a skill stops attacks, faces forward, goes idle and lowers the chain step.
        // Ending one re-enables the collider that UseMainSkill disabled.
        if (!this.gameObject.activeSelf || unitObject == null || unitControlManagerInstance == null)
            return false;

        SetAttack(!act);

        if (act == true)
        {
            ChangeUnitDir(aiName, 0, Vector3.zero);
            ChangeCharacterMoveAnim(eCharacterMoveType.IDLE);
            unitControlManagerInstance.DecreaseChainStep();
        }
        else
        {
            if (collisionCollider != null)
                collisionCollider.enabled = true;
        }

        actSkill = act;

        unitObject.SetBool("ActSkill", actSkill);
        stateMachine.SetBoolValue("ActSkill".GetHashCode(), actSkill);

        // The add weapon hides while the character's skill runs, unless its own skill is active.
        // When the skill ends it reappears and resets its transform.
        if(unitControlManagerInstance.AddWeapon != null && !unitControlManagerInstance.AddWeapon.skillInfo.actSkill)
        {
            unitControlManagerInstance.AddWeapon.Show(!act);
            if(!act)
                unitControlManagerInstance.AddWeapon.SetTransform();
        }

        // The star wing is hidden while the skill runs and shown again when it ends.
        ShowFXStarWing(!act);

        return true;
    }

    public void ShowFXStarWing(bool show)
    {
        if (fxStarWing == null)
            return;

        fxStarWing.gameObject.SetActive(show);
    }

    public bool ChangeCharacterScaleUpAnim(bool scale)
    {
        if (!this.gameObject.activeSelf)
            return false;

        if (unitObject == null)
            return false;

        // The same inactive and missing-unitObject guard as the other animation setters, applied
        // to the "ScaleUp" bool.
        unitObject.SetBool("ScaleUp", scale);

        return true;
    }

    public bool ChangeCharacterScaleDownAnim(bool scale)
    {
        if (!this.gameObject.activeSelf)
            return false;

        if (unitObject == null)
            return false;

        unitObject.SetBool("ScaleDown", scale);

        return true;
    }

    public bool ChangeCharacterDieAnim(bool die)
    {
        if (!this.gameObject.activeSelf)
            return false;

        if (unitObject == null)
            return false;
        
        unitObject.SetBool("Die", die);

        return true;
    }

    /// <summary>
    /// The argument sets the "TimeOver" bool, despite being named die.
    /// </summary>
    public bool ChangeCharacterTimeOverAnim(bool die)
    {
        if (!this.gameObject.activeSelf)
            return false;
        
        if (unitObject == null)
            return false;

        unitObject.SetBool("TimeOver", die);

        return true;
    }

    // 보조무기 이동
    public void SetSubCharacterMove(bool act)
    {
        // Only the sub character reacts. Its "Move" state value follows act.
        if (unitType != eUnitType.SUBCHARACTER)
            return;

        subMove = act;
        stateMachine.SetBoolValue("Move".GetHashCode(), subMove);
    }

    // 쉴드, 데미지 무시 처리
    private int CheckBuff(int damage)
    {
        // With BUY_SHIELD on the main character, each hit uses one ProtectedDamage charge and is
        // reduced to 0. For example, with 2 charges the first two hits deal nothing, and the
        // second also stops the shield effects on the main and sub character. A third hit passes
        // its full damage through.
        if (BuffType.Contains(eSKILL.BUY_SHIELD))
        {
            if (unitType == eUnitType.MAINCHARACTER)
            {
                if (ProtectedDamage > 0)
                {
                    ProtectedDamage--;
                    damage = 0;
                }

                if (ProtectedDamage <= 0)
                {
                    ProtectedDamage = 0;

                    if (buyShieldEffect != null)
                    {
                        hfEffectManagerInstance.StopEffect(buyShieldEffect);
                    }

                    if (unitControlManagerInstance.SubCharacter != null && unitControlManagerInstance.SubCharacter.BuyShieldEffect != null)
                    {
                        hfEffectManagerInstance.StopEffect(unitControlManagerInstance.SubCharacter.BuyShieldEffect);
                    }
                }
            }
        }
        else if (BuffType.Contains(eSKILL.NO_DAMAGE_SHIELD))
        {
            // NO_DAMAGE_SHIELD is checked only when BUY_SHIELD is absent, and it zeroes every hit.
            damage = 0;
        }

        return damage;
    }

    public void EffectRelease()
    {
       
        // Stops each tracked effect that is set. The star wing reference is only dropped here, not
        // stopped.
        if (boosterEffect != null)
        {
            hfEffectManagerInstance.StopEffect(boosterEffect);
        }

        if (rushBarrierEffect != null)
        {
            hfEffectManagerInstance.StopEffect(rushBarrierEffect);
        }

        if (buyShieldEffect != null)
        {
            hfEffectManagerInstance.StopEffect(buyShieldEffect);
        }

        if (sparkVioletEffect != null)
        {
            hfEffectManagerInstance.StopEffect(sparkVioletEffect);
        }

        if (appearanceRushEffect != null)
        {
            hfEffectManagerInstance.StopEffect(appearanceRushEffect);
        }

        fxStarWing = null;
    }

    private void CheckLevelUpState()
    {
        // Runs only for the main character, and is skipped while the full-level, full-power or
        // wide-laser buffs are active. Otherwise it lowers a level-up buff by one step: LV4
        // becomes LV3, LV3 becomes LV2, and LV2 drops to level 1.
        if (unitType != eUnitType.MAINCHARACTER)
            return;
        if (BuffType.Contains(eSKILL.BUY_FULL_LEVELUP) ||
            BuffType.Contains(eSKILL.FULL_POWER) ||
            BuffType.Contains(eSKILL.WIDE_LASER))
            return;

        if (BuffType.Contains(eSKILL.UPGRADE_LV2) ||
             BuffType.Contains(eSKILL.UPGRADE_LV3) ||
             BuffType.Contains(eSKILL.UPGRADE_LV4))
        {
            if (BuffType.Contains(eSKILL.UPGRADE_LV2))
            {
                RemoveBuff(eSKILL.UPGRADE_LV2);
                // At LV2, level 1 is applied to the character, its weapon, its parts, the add
                // weapon and the sub character together.
                var bossLevel = 1;

                GetGameInfo.level = bossLevel;
                ChangeWeaponLevel(bossLevel);
                if (upgradeParts != null)
                {
                    upgradeParts.Level = bossLevel;
                    upgradeParts.SetTransform();
                }
                if (unitControlManagerInstance.AddWeapon != null)
                {
                    unitControlManagerInstance.AddWeapon.GetGameInfo.level = bossLevel;
                    unitControlManagerInstance.AddWeapon.Upgrade(bossLevel);
                }
                if (unitControlManagerInstance.SubCharacter != null)
                {
                    unitControlManagerInstance.SubCharacter.RemoveBuff(eSKILL.UPGRADE_LV2);
                    unitControlManagerInstance.SubCharacter.GetGameInfo.level = bossLevel;
                    unitControlManagerInstance.SubCharacter.ChangeWeaponLevel(bossLevel);
                    if (unitControlManagerInstance.SubCharacter.UpgradeParts != null)
                    {
                        unitControlManagerInstance.SubCharacter.UpgradeParts.Level = bossLevel;
                    }
                }
            }
            else if (BuffType.Contains(eSKILL.UPGRADE_LV3))
            {
                RemoveBuff(eSKILL.UPGRADE_LV3);
                if (unitControlManagerInstance.SubCharacter != null)
                {
                    unitControlManagerInstance.SubCharacter.RemoveBuff(eSKILL.UPGRADE_LV3);
                }
                // Lowering a step removes the higher buff from both characters and applies the
                // next lower one through UseSkill, using the skill that GetSkill returns for the
                // given index.
                UseSkill(eSKILL.UPGRADE_LV2, new object[] { UnitControlManager.Instance.GetSkill(46), false });
            }
            else if (BuffType.Contains(eSKILL.UPGRADE_LV4))
            {
                RemoveBuff(eSKILL.UPGRADE_LV4);
                if (unitControlManagerInstance.SubCharacter != null)
                {
                    unitControlManagerInstance.SubCharacter.RemoveBuff(eSKILL.UPGRADE_LV4);
                }
                UseSkill(eSKILL.UPGRADE_LV3, new object[] { UnitControlManager.Instance.GetSkill(47), false });
            }
        }
    }

    
    // 충돌시 체력 처리
    public override void HarmDamage(int nDamage)
    {
        // Damage is first adjusted by the in-game data's SetUnderPowerDamage.
        nDamage = dataManagerInstance.GetInGameData.SetUnderPowerDamage(nDamage);

        // When life is already at 0, the gauge is clamped and the hit is ignored.
        if (dataManagerInstance.GetInGameData.currentLife <= 0)
        {
            dataManagerInstance.GetInGameData.currentLife = 0;
            unitControlManagerInstance.lifeUI.SetGauge(0);
            return;
        }

        // While invincible, a hit does nothing at all: no level-down, no effects and no damage.
        if (unbeatable == true)
            return;
        
        // A hit that lands first steps the level down, then starts the 1.5-second invincibility.
        CheckLevelUpState(); // 보스에게 충돌시 레벨다운과 같은 효과

        if (!unbeatable)
            unbeatable = true;

        if (sparkVioletEffect != null)
        {
            hfEffectManagerInstance.StopEffect(sparkVioletEffect);
        }

        spartVioletEffectPos = transform.position;
        spartVioletEffectPos.z -= 400.0f; // 카메라에 걸리게끔..
        
        if (sparkVioletEffect == null)
        {
            sparkVioletEffect = hfEffectManagerInstance.PlayEffect("SparkViolet", false, transform, spartVioletEffectPos, Vector3.zero, Vector3.one, false);
        }

        // Starts the 0.2-second hit flash that CheckShowHitEffect counts down, along with the
        // screen hit overlay.
        showHitEffect = true;
        unitControlManagerInstance.ShowHitEffectImg(true);

        // 쉴드나 데미지 무시 처리
        nDamage = CheckBuff(nDamage);
        
        unitControlManagerInstance.CurrentCharacterFaceUIHit(cutInIndex - 1, true);

        if (currentAudioIndex > -1)
        {
            gameSound.Stop(currentAudioIndex);
        }
        currentAudioIndex = gameSound.PlayAudio("Clash", false, eSoundType.FX);

        // Only a hit with positive damage resets the life-recovery data before the gauge updates.
        dataManagerInstance.GetInGameData.currentLife -= nDamage;
        if (nDamage > 0)
            unitControlManagerInstance.lifeUI.InitRecoverData();
        unitControlManagerInstance.lifeUI.SetGauge(dataManagerInstance.GetInGameData.currentLife);

        // At zero life, the gauge empties at once and the "Unbeatable" flags are cleared on the
        // character and its parts before GameOver.
        if (dataManagerInstance.GetInGameData.currentLife <= 0)
        {
            dataManagerInstance.GetInGameData.currentLife = 0;
            unitControlManagerInstance.lifeUI.SetGaugeImmidiat(0.0f);
            unitObject.SetBool("Unbeatable", false);
            if (upgradeParts != null)
            {
                upgradeParts.unitObj.SetBool("Unbeatable", false);
            }
            GameOver();
        }
    }

    // 캐릭터 강제 사망
    public override void ForceDie()
    {
        unitObject.SetBool("Unbeatable", false);
        SetAttack(false);

        if (mainWeapon != null)
        {
            // Moves every child of each projectile slot to the scene root. The while loop always
            // takes child 0, and each reparent lowers childCount until the slot is empty.
            for (int i = 0; i < mainWeapon.projectileSlotData.Length; ++i)
            {
                if (mainWeapon.projectileSlotData[i].slot == null)
                    continue;
                if (mainWeapon.projectileSlotData[i].slot.childCount <= 0)
                    continue;

                while(mainWeapon.projectileSlotData[i].slot.childCount > 0)
                {
                    mainWeapon.projectileSlotData[i].slot.GetChild(0).parent = null;
                }
            }
        }

        if (upgradeParts != null)
        {
            upgradeParts.unitObj.SetBool("Unbeatable", false);
        }

        // Sub weapons are released and the array is dropped, so the next SetStarBuff builds new
        // ones.
        if (subWeapon != null)
        {
            for (int i = 0; i < subWeapon.Length; ++i)
            {
                if (subWeapon[i] == null)
                    continue;

                subWeapon[i].Release();
            }
        }
        subWeapon = null;

        // Puts both invincibility timers back to their starting values.
        unbeatable = false;
        unbeatableTime = 1.5f;      // 무적시간
        UnbeatableBySkill = false;  // 스킬로 인해 무적상태가 되는 경우
        unbeatableTimeBySkill = 2.5f;// 스킬로 인한 무적시간
        playUnbeatableAni = false;

        EffectRelease();

        // Removes the unit through the unit manager, then runs the base class's forced death.
        unitManagerInstance.Remove(unitType, null, true);
        ForceDieCharacter();
    }

    // 캐릭터 유닛 공격 ON/OFF
    public void SetAttack(bool attack)
    {
        // The attack state spreads to the main weapon's Equiped flag, every non-null sub weapon
        // and the shared add weapon.
        isAttack = attack;
        isAttackAni = attack;
        
        if (mainWeapon != null)
            mainWeapon.Equiped = attack;

        if (subWeapon != null)
        {
            for (int i = 0; i < subWeapon.Length; ++i)
            {
                if (subWeapon[i] == null)
                    continue;

                subWeapon[i].SetAttack(attack);   
            }
        }

        if (unitControlManagerInstance != null && unitControlManagerInstance.AddWeapon != null)
        {
            unitControlManagerInstance.AddWeapon.SetAttack(attack);
        }
    }

    public void SubWeaponSetAttact(bool attack)
    {
        // Toggles only the sub weapons. isAttack and the main weapon are left unchanged.
        if (subWeapon == null)
            return;

        for (int i = 0; i < subWeapon.Length; ++i)
        {
            if (subWeapon[i] == null)
                continue;

            subWeapon[i].SetAttack(attack);
        }
    }


    // 주무기 스킬 사용
    public void UseMainSkill()
    {
        // The collider is disabled for the skill. ChangeCharacterSkillAnim(false) enables it
        // again.
        if (mainSkill == null)
            return;
        
        if(collisionCollider != null)
            collisionCollider.enabled = false;

        UseSkill(mainSkill);
    } 

    // 애니메이션 트리거 세팅
    public void SetAnimation(string name)
    {
        if (unitObject == null)
            return;

        // Sets a named trigger on unitObject when it exists.
        unitObject.SetTrigger(name);
    }

    // 무기 교체
    public void ChangeMainWeapon(string weaponName, float weaponSpeed)
    {
        // Builds weapon settings as MakeWeapon does, from the current GetGameInfo level and attack
        // speed.
        Weapon.WeaponData weaponData = new Weapon.WeaponData();
        weaponData.prefabName        = weaponName;
        weaponData.level             = GetGameInfo.level;
        weaponData.fireSpeed         = GetGameInfo.attackSpeed;
        weaponData.ownerUnit         = this;
        weaponData.shotType          = (eWeaponShotType)characterInfo.ShotType;

        if (weaponData.shotType == eWeaponShotType.SKIP)
        {
            weaponData.shotCount      = characterInfo.ShotCount[GetGameInfo.level - 1];
            weaponData.skipTime       = characterInfo.SkipTime[GetGameInfo.level - 1];
        }
        else if (weaponData.shotType == eWeaponShotType.CONTINUE)
        {
            weaponData.shotCount      = 0;
            weaponData.skipTime       = 0;
        }

        // The old weapon is released and its GameObject destroyed before the new one is created.
        // If creation fails, mainWeapon is left null.
        if (mainWeapon != null)
        {
            mainWeapon.Release();
            Destroy(mainWeapon.gameObject);
        }

        mainWeapon                    = unitManagerInstance.CreateWeapon(weaponData);
        if (mainWeapon == null)
            return;

        mainWeapon.gameObject.transform.parent = mainWeaponSlot;
        mainWeapon.gameObject.transform.localPosition = Vector3.zero;
        // The new weapon fires at once if the character is currently attacking.
        mainWeapon.Equiped            = isAttack;
    }

    // 업그레이드 아이템에 의해 발사 타입, 발사체 속도 변경
    public void ChangeWeaponLevel(int level)
    {
        // Ignores a missing weapon and levels of 0 or less, but applies no upper bound. ShotCount,
        // SkipTime and actSlotCount are indexed at level - 1, so the level must fit every one of
        // those lists.
        if (mainWeapon == null)
            return;

        if (level <= 0)
            return;

        // UpdateCharacterInfo reads GetGameInfo.level, not this argument, so callers set that
        // level first, as Upgrade and CheckLevelUpState do. Passing true also resets life to the
        // table value.
        UpdateCharacterInfo(true);

        // The weapon is unequipped while its settings change, then re-equipped to match isAttack.
        mainWeapon.Equiped = false;

        mainWeapon.WeaponInfo.level = level;
        if (mainWeapon.WeaponInfo.shotType == eWeaponShotType.SKIP)
        {
            mainWeapon.WeaponInfo.shotCount = characterInfo.ShotCount[level - 1];
            mainWeapon.WeaponInfo.skipTime  = characterInfo.SkipTime[level - 1];
        }
        else if (mainWeapon.WeaponInfo.shotType == eWeaponShotType.CONTINUE)
        {
            mainWeapon.WeaponInfo.shotCount = 0;
            mainWeapon.WeaponInfo.skipTime  = 0;
        }

        // The active slot count comes from the per-level table, so level 3 uses actSlotCount[2].
        mainWeapon.SlotInfoCount = mainWeapon.actSlotCount[level - 1];
        
        mainWeapon.Equiped = isAttack;
    }

    // 파워업
    public void Upgrade(int level, bool showEffect = true)
    {
        // Uses the same level bounds as Create.
        if (level > characterInfo.Life.Count ||
            level > characterInfo.AttackPower.Count ||
            level > characterInfo.AttackSpeed.Count || 
            level <= 0)
            return;

        // The upgrade sound and the 1.5-scale "FX_Transform" effect play only in the game or
        // tutorial scene, and only when showEffect is true.
        if (dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE
            || dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            if (showEffect)
            {
                gameSound.PlayOneShotAudio("UI_Upgrade", eSoundType.FX);
                hfEffectManagerInstance.PlayEffect("FX_Transform", true, this.gameObject.transform, Vector3.zero, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), false);
            }
        }

        // The level is stored first, because UpdateCharacterInfo and ChangeWeaponLevel both read
        // it.
        GetGameInfo.level = level;
        
        UpdateCharacterInfo(true);
        ChangeWeaponLevel(level);

        if (upgradeParts != null)
        {
            upgradeParts.TransForm(level);
        }

        // Passes the new level on to the shared add weapon as well.
        if (unitControlManagerInstance != null && unitControlManagerInstance.AddWeapon != null)
            unitControlManagerInstance.AddWeapon.Upgrade(level);
    }

    // 릴리스
    public override void Release()
    {
        // After the base release, the character drops its table row and parts, and releases the
        // shared add weapon and clears its reference on the control manager.
        base.Release();

        characterInfo = null;
        upgradeParts = null;
        if (unitControlManagerInstance.AddWeapon != null)
            unitControlManagerInstance.AddWeapon.Release();
        unitControlManagerInstance.AddWeapon = null;

        // Sub weapon entries are only set to null here, without calling Release as ForceDie does.
        if (subWeapon != null)
        {
            for (int i = 0; i < subWeapon.Length; ++i)
            {
                if (subWeapon[i] == null)
                    continue;

                subWeapon[i] = null;
            }
        }
        subWeapon = null;
        fxStarWing = null;

        if (mainWeapon != null)
            mainWeapon.Release();

        EffectRelease();
    }

    // 캐릭터 사망 (비행기 터짐)
    public void GameOver()
    {
        // The explosion plays at the current world position with no parent. Then ActSkill is
        // raised in the state machine and the control manager's GameOver runs.
        hfEffectManagerInstance.PlayEffect("Explosion", true, null, this.gameObject.transform.position, Vector3.zero, Vector3.one, false);
    	gameSound.PlayAudio("Explosion1", false, eSoundType.FX);
		
		stateMachine.SetBoolValue("ActSkill".GetHashCode(), true);
        unitControlManagerInstance.GameOver();
    }

    private void CheckShowHitEffect()
    {
        // While the hit flash is active, the camera's "Shaking" trigger is set every frame. After
        // 0.2 seconds the spark effect stops, the timer resets and the hit UI clears.
        if (!showHitEffect)
            return;


        if (unitControlManagerInstance.cameraAnimator != null)
            unitControlManagerInstance.cameraAnimator.SetTrigger("Shaking");

        showHitEffectTime -= GameTimer.smoothDeltaTime;
        if (showHitEffectTime <= 0)
        {
            if (sparkVioletEffect != null)
            {
                hfEffectManagerInstance.StopEffect(sparkVioletEffect);
            }

            showHitEffectTime = 0.2f;
            showHitEffect = false;

            unitControlManagerInstance.ShowHitEffectImg(false);
            unitControlManagerInstance.CurrentCharacterFaceUIHit(cutInIndex - 1, false);
        }
    }

    private void CheckUnbeatable()
    {
        // The "Unbeatable" parameter is turned on once on the first frame, then the 1.5-second
        // timer counts down. At 60 frames per second it lasts about 90 frames, then the flag is
        // cleared and the timer reset.
        if (unbeatable != true)
            return;

        if (playUnbeatableAni == false)
        {
            unitObject.SetBool("Unbeatable", true);
            if (upgradeParts != null)
            {
                upgradeParts.unitObj.SetBool("Unbeatable", true);
            }
            playUnbeatableAni = true;
        }

        unbeatableTime -= GameTimer.smoothDeltaTime;
        if (unbeatableTime <= 0)
        {
            unitObject.SetBool("Unbeatable", false);
            if (upgradeParts != null)
            {
                upgradeParts.unitObj.SetBool("Unbeatable", false);
            }
            unbeatable = false;
            unbeatableTime = 1.5f;  // 무적시간
            playUnbeatableAni = false;
        }
    }

    private void CheckUnbeatableBySkill()
    {
        // The same countdown as CheckUnbeatable, but for skill invincibility, with a 2.5-second
        // timer driven by the UnbeatableBySkill property.
        if (UnbeatableBySkill != true)
            return;
        if (playUnbeatableAni == false)
        {
            unitObject.SetBool("Unbeatable", true);
            if (upgradeParts != null)
            {
                upgradeParts.unitObj.SetBool("Unbeatable", true);
            }
            playUnbeatableAni = true;
        }

        unbeatableTimeBySkill -= GameTimer.smoothDeltaTime;
        if (unbeatableTimeBySkill <= 0)
        {
            unitObject.SetBool("Unbeatable", false);
            if (upgradeParts != null)
            {
                upgradeParts.unitObj.SetBool("Unbeatable", false);
            }
            UnbeatableBySkill = false;  // 스킬로 인해 무적상태가 되는 경우
            unbeatableTimeBySkill = 2.5f;// 스킬로 인한 무적시간
            playUnbeatableAni = false;
        }
    }
    
    private void Update()
    {
        // The base class updates run first. Then the stun, hit-flash and both invincibility timers
        // advance in that order, each using GameTimer.smoothDeltaTime.
        PrevUpdate();
        PostUpdate();
        
        CheckStun();
        CheckShowHitEffect();
        CheckUnbeatable();
        CheckUnbeatableBySkill();
    }
}
