/*
 * Drives a large enemy unit from creation through pooling reuse to death. Create or ReUse reads
 * per-level stats from the enemy table record and hands them to Init. They then register flags and
 * callbacks in the state machine under hashed names, set up weapons, skill, booster effects and
 * pre-built drop items, and leave the unit hidden. At runtime the state machine calls back into
 * CallUseSkill, UseSkillend and CallTransform, while LateUpdate advances the transform,
 * death-flash and path-pause timers. HarmDamage either calls ForceDie at once or starts a
 * one-second flashing death sequence that ends in ForceDie, which pays out rewards and releases
 * drops.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigEnemy : BaseUnit
{	
//------------------------------------------------------------------ Value
	[System.Serializable]
	public struct BigEnemyWeaponInfo
	{
		public string weaponPrefabName;
		public eWeaponShotType shotType;
		public int[] shotCount;
		public float[] skipTime;
		public float[] atkSpeed;
		public Transform slot;
		/// <summary>
		/// Filled in by MakeWeapon with the instance returned by CreateWeapon; entries left null
		/// are skipped by every weapon loop.
		/// </summary>
		public Weapon weapon;
		/// <summary>
		/// Skill weapons are never equipped or unequipped by ControlMainWeapon, only by SetFire.
		/// </summary>
		public bool isSkill;

		public string animName;
		public string attackAnimName;
	}
	[System.Serializable]
	public struct TransformAniInfo
	{
		/// <summary>
		/// When false, CallTransform is not registered with the state machine and both transform
		/// methods return at once.
		/// </summary>
		public bool hasTransformAni;
		public string transformAniName;
		public float transformAniTime;
	}

    /// <summary>
    /// Per-level table record; Life, AttackPower, AttackSpeed, GainExp and GainScore are indexed by
    /// level - 1.
    /// </summary>
    private UnityEngine.DataTable.ST_BIG_ENEMY enemyInfo = null;
    public UnityEngine.DataTable.ST_BIG_ENEMY EnemyInfo
	{
		get {return this.enemyInfo;}
		set {this.enemyInfo=value;}
	}
	
	/// <summary>
	/// One AI state-group name per level; level N uses entry N - 1 when the array is long enough.
	/// </summary>
	public string[] bigEnemyAIName;
    public BigEnemyWeaponInfo[] bigEnemyWeaponInfo;
    public int[] skillIndex;
    public Transform[] boosterSlot;
    public string explosionEffect;
    public bool checkCollider = false;

    public EnemyLifeUI lifeUI;
	
	public TransformAniInfo transformAniInfo;
	
	public bool hasDieAnim = false;
	public string dieAnimName;
	
	public FSM.PathSystem pathSystem = null;
	
	private bool move = true;
    public bool Move
	{
		get {return this.move;}
		set {this.move=value;}
	}
	
	/// <summary>
	/// Death flashing runs for dieAnimTime seconds and toggles the hit colour every
	/// dieAnimDelayTime seconds; InitData restores both start values.
	/// </summary>
	private float dieAnimTime = 1.0F;
	private float dieAnimDelayTime = 0.03F;
	private bool startDieAnim = false;
	private bool setHitEffectWhite = false;
	
	private UnityEngine.DataTable.ST_SKILL skill = null;
    public UnityEngine.DataTable.ST_SKILL Skill
	{
		get {return this.skill;}
		set {this.skill=value;}
	}
	/// <summary>
	/// Mirrored into the state machine under the hashed name "UseSkill" whenever it changes.
	/// </summary>
	private bool bUseSkill = false;
	public bool BUseSkill
	{
		get {return this.bUseSkill;}
		set {this.bUseSkill=value;}
	}
	
	private int totalLife = 0;
	
	private float currentTime = 0.0F;
	
	private float currentSkillActTime = 0.0F;
	
	private float currentTransformAniTime = 0.0F;
	private bool startTransform = false;
	private bool actTimeSkill = false;
	
	private int collideDamage = 0;
	
	/// <summary>
	/// Holds the effects started by MakeBooster so StopBooster can stop every one and empty the
	/// list.
	/// </summary>
	private List<Effect> boosterEffects = new List<Effect>();
	/// <summary>
	/// Items are built hidden in advance and stay queued until MakeDropItem releases them on death.
	/// </summary>
	private Queue<Item> dropItems = new Queue<Item>();
	
	private string normalBooster = "EnemyBooster";
	/// <summary>
	/// Property value captured after setup; ReUse puts it back before Init so a pooled unit starts
	/// from the same property.
	/// </summary>
	private eUnitProperty orignProperty;
	private int currentSkillIndex;

	private Vector2 characterColliderPos;
	private Vector2 colliderPos;

	/// <summary>
	/// Counts down in PathMovePauseControl once SetPathMovePause has started a pause.
	/// </summary>
	private float pathMovePauseTime;
	private bool startPathMovePause;
	public bool PathMovePause	{get;set;}
	public LinkedListNode<BigEnemy> listNode;
	
//------------------------------------------------------------------ Function
	void InitData()
	{
		// Resets every timer and flag so a pooled instance starts from the same state as a new
		// one; Create and ReUse both call this first.
		base.InitInstance();
		if(this.enemyInfo==null)	this.enemyInfo=new UnityEngine.DataTable.ST_BIG_ENEMY();
		// ReleaseMyData sets the queue to null, so a released instance gets a new queue here.
		if(this.dropItems==null)
			dropItems=new Queue<Item>();
		
		this.totalLife=0;
		this.currentTime=0;
		this.currentSkillActTime=0;
		this.currentTransformAniTime=0;
		this.startTransform=false;
		this.actTimeSkill=false;
		
		this.startDieAnim=false;
		this.dieAnimTime=1.0F;
		this.dieAnimDelayTime=0.03F;
		this.setHitEffectWhite=false;
		
		this.PathMovePause=false;
		this.pathMovePauseTime=0.0F;
		this.startPathMovePause=false;
	}

    /// <summary>
    /// Full setup for a fresh instance; pooled instances go through ReUse, which keeps existing
    /// weapons and only refreshes their stats.
    /// </summary>
    public void Create(UnityEngine.DataTable.ST_BIG_ENEMY createData, int level = 1)
    {
        InitData();

        this.enemyInfo = createData;

        this.unitType = eUnitType.BIG_ENEMY;

        totalLife = 0;
        // Life grows 5% per stage count: Life 1000 at stage count 4 gives 1000 + 4 * 0.05 * 1000 =
        // 1200, truncated to int. A missing entry leaves life at 0.
        if (this.enemyInfo.Life != null && this.enemyInfo.Life.Count > level - 1)
        {
            totalLife = (int)(this.enemyInfo.Life[level - 1] +
                              stageManagerInstance.StageCount * 0.05f * this.enemyInfo.Life[level - 1]);
        }

        GameInfo gameInfo = new GameInfo();
        gameInfo.level = level;
        gameInfo.life = totalLife;
        if (this.enemyInfo.AttackPower != null && this.enemyInfo.AttackPower.Count > level - 1)
        {
            gameInfo.attackPower = this.enemyInfo.AttackPower[level - 1];
        }

        if (this.enemyInfo.AttackSpeed != null && this.enemyInfo.AttackSpeed.Count > level - 1)
        {
            gameInfo.attackSpeed = this.enemyInfo.AttackSpeed[level - 1];
        }
	
		// The AI name must be set before Init and SetStateMachine, because SetStateMachine looks
		// up the state group by this name.
		if(bigEnemyAIName!=null && bigEnemyAIName.Length>=level) this.aiName=bigEnemyAIName[level-1];

        Init(gameInfo);
        SetStateMachine();

        // MakeWeapon reads GetGameInfo.level, so it only works after Init has stored gameInfo.
        MakeWeapon();
        SetSkill();

        MakeBooster(normalBooster);
        ShowBooster(false);
        SetFire(false);

        PreMakeDropItem();

        // Captured after Init and SetSkill so ReUse can restore this value.
        orignProperty = this.property;

        if (lifeUI != null)
        {
            lifeUI.Init(totalLife);
            lifeUI.SetHP(totalLife);
        }

        // Hides the unit and clears Move and UseSkill; the unit waits inactive until something
        // calls Show(true).
        Show(false);
    }

    /// <summary>
    /// Re-arms a pooled instance that already holds its table record and weapons. Life and stats
    /// are recomputed for the given level in the same way as Create.
    /// </summary>
    public void ReUse(int level = 1)
    {
        // The object is activated first, although Show(false) below deactivates it again before
        // this method returns.
        gameObject.SetActive(true);

        InitData();

        totalLife = 0;
        if (this.enemyInfo.Life != null && this.enemyInfo.Life.Count > level - 1)
        {
            totalLife = (int)(this.enemyInfo.Life[level - 1] +
                              stageManagerInstance.StageCount * 0.05f * this.enemyInfo.Life[level - 1]);
        }

        GameInfo gameInfo = new GameInfo();
        gameInfo.level = level;
        gameInfo.life = totalLife;
        if (this.enemyInfo.AttackPower != null && this.enemyInfo.AttackPower.Count > level - 1)
        {
            gameInfo.attackPower = this.enemyInfo.AttackPower[level - 1];
        }

        if (this.enemyInfo.AttackSpeed != null && this.enemyInfo.AttackSpeed.Count > level - 1)
        {
            gameInfo.attackSpeed = this.enemyInfo.AttackSpeed[level - 1];
        }

        // The property is restored before Init so that changes made during the last life do not
        // carry over.
        this.property = this.orignProperty;

        Init(gameInfo);
        SetStateMachine();


        ResetWeapon();

        SetSkill();

        // Old booster effects are stopped and cleared before new ones are made, so the effect list
        // does not grow with each reuse.
        StopBooster();
        MakeBooster(normalBooster);
        ShowBooster(false);
        Show(false);

        SetFire(false);

        PreMakeDropItem();

        orignProperty = this.property;

        if (lifeUI != null)
        {
            lifeUI.Init(totalLife);
            lifeUI.SetHP(totalLife);
        }
    }
	
	/// <summary>
	/// Sends the unit's flags, callbacks and paths into the state machine. Keys are GetHashCode of
	/// the name strings, so the state graph has to look up the same strings. Nothing is sent if
	/// there is no state machine or no state group for aiName.
	/// </summary>
	private void SetStateMachine()
	{
		if(this.stateMachine==null)	return;
		if(this.stateMachine.FindStateGroup(this.aiName)==null)	return;
			
		this.stateMachine.SetBoolValue("Move".GetHashCode(), this.move);
		this.stateMachine.SetBoolValue("UseSkill".GetHashCode(), this.bUseSkill);
        // CallUseSkill is only offered when there are skill indices for it to pick from.
        if (this.skillIndex != null && this.skillIndex.Length > 0)
        {
            this.stateMachine.SetObjectValue("CallUseSkill".GetHashCode(), new FSM.MethodCallAction.OnMethodHandler(CallUseSkill));
        }
		if(this.transformAniInfo.hasTransformAni)
		{
			this.stateMachine.SetObjectValue("CallTransform".GetHashCode(), new FSM.MethodCallAction.OnMethodHandler(CallTransform));
			this.stateMachine.SetBoolValue("startTransform".GetHashCode(), startTransform);
		}
		
		// Die always starts false here; HarmDamage sets it to true to enter the death state.
		this.stateMachine.SetBoolValue("Die".GetHashCode(), false);
		
		if(this.pathSystem!=null)
		{
			// Each path is stored under its own key hash so the state graph can reach it by key.
			for(int i=0;i<this.pathSystem.pathIndexList.Count;i++)
			{
				FSM.Path path	=	this.pathSystem.GetPath(i);
				this.stateMachine.SetObjectValue(path.key.hashKey, path);
			}
		}
	}


    /// <summary>
    /// Builds one weapon per slot that has a prefab name. Per-level values come from the slot's
    /// arrays, with fallback to the table record.
    /// </summary>
    void MakeWeapon()
	{
		if(this.bigEnemyWeaponInfo==null)	return;
		if(this.bigEnemyWeaponInfo.Length<=0)	return;

		for(int i=0;i<this.bigEnemyWeaponInfo.Length;i++)
		{
			if(string.IsNullOrEmpty(this.bigEnemyWeaponInfo[i].weaponPrefabName))	continue;

			Weapon.WeaponData weaponData = new Weapon.WeaponData();
			weaponData.prefabName = this.bigEnemyWeaponInfo[i].weaponPrefabName;

			Weapon addedWeapon = null;
			// When the slot has no weapon, a temporary Weapon component is added here and
			// destroyed after CreateWeapon, so the slot ends up holding the weapon CreateWeapon
			// returned.
			if(this.bigEnemyWeaponInfo[i].weapon==null)
				this.bigEnemyWeaponInfo[i].weapon = addedWeapon = gameObject.AddComponent<Weapon>();

			weaponData.level = GetGameInfo.level;
			weaponData.shotType = this.bigEnemyWeaponInfo[i].shotType;

            // If the slot has no fire speed for this level, the table's AttackSpeed is used: at
            // level 3 with a two-entry atkSpeed array, fireSpeed comes from
            // enemyInfo.AttackSpeed[2].
            if (this.bigEnemyWeaponInfo[i].atkSpeed.Length <= GetGameInfo.level - 1)
            {
                weaponData.fireSpeed = enemyInfo.AttackSpeed[GetGameInfo.level - 1];
            }
            else
            {
                weaponData.fireSpeed = this.bigEnemyWeaponInfo[i].atkSpeed[GetGameInfo.level - 1];
            }

			weaponData.ownerUnit = this;

			// SKIP weapons take shot count and skip time from the level tables when those entries
			// exist. CONTINUE weapons get zero for both.
			if(weaponData.shotType == eWeaponShotType.SKIP)
			{
				if(this.bigEnemyWeaponInfo[i].shotCount!=null && bigEnemyWeaponInfo[i].shotCount.Length>GetGameInfo.level-1)
					weaponData.shotCount = this.bigEnemyWeaponInfo[i].shotCount[GetGameInfo.level-1];
				if(this.bigEnemyWeaponInfo[i].skipTime!=null && bigEnemyWeaponInfo[i].skipTime.Length>GetGameInfo.level-1)
					weaponData.skipTime = this.bigEnemyWeaponInfo[i].skipTime[GetGameInfo.level-1];
			}
			else if(weaponData.shotType == eWeaponShotType.CONTINUE)
			{
				weaponData.shotCount = 0;
				weaponData.skipTime = 0.0F;
			}

			this.bigEnemyWeaponInfo[i].weapon = base.unitManagerInstance.CreateWeapon(weaponData);
			if(addedWeapon!=null)	Destroy(addedWeapon);
			if(this.bigEnemyWeaponInfo[i].weapon==null)	continue;

			// The weapon is attached under its slot at zero local offset, so it follows the slot's
			// transform.
			this.bigEnemyWeaponInfo[i].weapon.gameObject.transform.parent = this.bigEnemyWeaponInfo[i].slot;
			this.bigEnemyWeaponInfo[i].weapon.gameObject.transform.localPosition = Vector3.zero;

			this.bigEnemyWeaponInfo[i].weapon.AttackAniName = this.bigEnemyWeaponInfo[i].attackAnimName;

			// Weapons start unequipped; SetFire or ControlMainWeapon turns them on later.
			this.bigEnemyWeaponInfo[i].weapon.Equiped = false;
		}
	}

    /// <summary>
    /// Preloads the projectile prefabs of every built weapon, spread over frames. LoadingStep goes
    /// up on entry and down on exit, so the loading count stays raised until the whole coroutine
    /// has finished.
    /// </summary>
    public System.Collections.IEnumerator PreCreateProjectileCoroutine()
    {
        if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.LoadingStep += 1;
        }

        if (this.bigEnemyWeaponInfo != null && this.bigEnemyWeaponInfo.Length > 0)
        {
            for (int i = 0; i < this.bigEnemyWeaponInfo.Length; ++i)
            {
                if (this.bigEnemyWeaponInfo[i].weapon == null || this.bigEnemyWeaponInfo[i].weapon.projectileSlotData == null)
                    continue;

                for (int j = 0; j < this.bigEnemyWeaponInfo[i].weapon.projectileSlotData.Length; ++j)
                {
                    for (int k = 0; k < this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName.Length; ++k)
                    {
                        // Prefabs already present in the projectile pool are not loaded again.
                        if (this.unitManagerInstance.IsInProjectilePool(this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName[k].GetHashCode()) != null)
                        {
                            continue;
                        }

                        Projectile.InitData projectileInfo = new Projectile.InitData();
                        projectileInfo.prefabName = this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName[k];
                        int count = this.bigEnemyWeaponInfo[i].weapon.prcreateProjectileCount;
                        if (count <= 0) count = 1;

                        this.unitManagerInstance.LoadProjectileResource(projectileInfo.prefabName);
                    }
                    // Yields one frame after each projectile slot so loading does not all run in a
                    // single frame.
                    yield return 0;
                }
            }
        }

        if (GameSceneManager.Instance != null)
        {
            GameSceneManager.Instance.LoadingStep -= 1;
        }
	}

    /// <summary>
    /// ReUse path: refreshes the existing weapons for the current level instead of building new
    /// ones, using the same atkSpeed fallback as MakeWeapon.
    /// </summary>
    private void ResetWeapon()
    {
        if (this.bigEnemyWeaponInfo == null)
            return;

        if (this.bigEnemyWeaponInfo.Length <= 0)
            return;

        for (int i = 0; i < this.bigEnemyWeaponInfo.Length; i++)
        {
            if (this.bigEnemyWeaponInfo[i].weapon == null)
                continue;

            if (this.bigEnemyWeaponInfo[i].atkSpeed.Length <= GetGameInfo.level - 1)
            {
                this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.fireSpeed = enemyInfo.AttackSpeed[GetGameInfo.level - 1];
            }
            else
            {
                this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.fireSpeed = this.bigEnemyWeaponInfo[i].atkSpeed[GetGameInfo.level - 1];
            }

            // Restores the fire delay to its stored starting value, undoing any change from the
            // previous life.
            this.bigEnemyWeaponInfo[i].weapon.fireDelayTime = this.bigEnemyWeaponInfo[i].weapon.OrignFireDelayTime;

            this.bigEnemyWeaponInfo[i].weapon.AttackAniName = this.bigEnemyWeaponInfo[i].attackAnimName;

            if (this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.shotType == eWeaponShotType.SKIP)
            {
                if (this.bigEnemyWeaponInfo[i].shotCount != null &&
                    bigEnemyWeaponInfo[i].shotCount.Length > GetGameInfo.level - 1)
                    this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.shotCount =
                        this.bigEnemyWeaponInfo[i].shotCount[GetGameInfo.level - 1];

                if (this.bigEnemyWeaponInfo[i].skipTime != null &&
                    bigEnemyWeaponInfo[i].skipTime.Length > GetGameInfo.level - 1)
                    this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.skipTime =
                        this.bigEnemyWeaponInfo[i].skipTime[GetGameInfo.level - 1];
            }

            this.bigEnemyWeaponInfo[i].weapon.WeaponInfo.level = GetGameInfo.level;
            // Active slot count comes from the weapon's own per-level array at index level - 1.
            this.bigEnemyWeaponInfo[i].weapon.SlotInfoCount =
                this.bigEnemyWeaponInfo[i].weapon.actSlotCount[GetGameInfo.level - 1];

            this.bigEnemyWeaponInfo[i].weapon.Equiped = false;
        }
    }
	
	/// <summary>
	/// Loads the table's skill when SkillIndex is positive. A skill of type 0 is applied at once,
	/// and one particular skill state also arms the body-rush timer read by ActSkillTimer.
	/// </summary>
	private void SetSkill()
	{
		if(this.enemyInfo.SkillIndex>0)
		{
			this.skill = base.dataManagerInstance.GetSkillTable(this.enemyInfo.SkillIndex);
			if(this.skill!=null)
			{
                base.InitSkill(this.skill);

                if(this.skill.SkillType==0)
                {
                    base.UseSkillImmediate((eSKILL)this.skill.SkillState, this);
                    if(this.skill.SkillState == 26)
                    {
                        // SkillActTime is the delay ActSkillTimer waits before firing the
                        // follow-up skill; it is truncated to whole units.
                        this.SkillActTime = (int)this.skill.RunTime;
                    }
                }
            }
		}
	}
	
	/// <summary>
	/// Starts one booster effect per slot, parented to that slot, and records each effect for
	/// StopBooster.
	/// </summary>
	private void MakeBooster(string boosterName)
	{
        if (this.boosterSlot == null) return;

        for (int i = 0; i < this.boosterSlot.Length; ++i)
        {
            this.boosterEffects.Add(hfEffectManagerInstance.PlayEffect(boosterName, false,
                this.boosterSlot[i],
                this.boosterSlot[i].position, Vector3.zero, Vector3.one));
        }
	}

	private void StopBooster()
	{
		for(int i=0;i<this.boosterEffects.Count;i++)
			hfEffectManagerInstance.StopEffect(this.boosterEffects[i]);
		this.boosterEffects.Clear();
	}

    /// <summary>
    /// Builds the drop items once per life and hides them. If the queue still holds items from
    /// before, it is kept as it is and nothing new is built.
    /// </summary>
    private void PreMakeDropItem()
	{
		if(this.enemyInfo.ItemIndex.Count<=0)	return;

		if(this.dropItems==null)	this.dropItems=new Queue<Item>();
		if(this.dropItems.Count>0)	return;

		this.dropItems.Clear();
		
		for(int i=0;i<this.enemyInfo.ItemIndex.Count;i++)
		{
			UnityEngine.DataTable.ST_ITEM getItemTable = base.dataManagerInstance.GetItemTable(this.enemyInfo.ItemIndex[i]);
	        if(getItemTable != null)
	        {
				Item createdItem = base.unitManagerInstance.CreateItem(getItemTable);
               
				// Items the unit manager could not create are left out, so the queue can be
				// shorter than ItemIndex.
				if(createdItem == null)	continue;

				createdItem.Show(false);
				this.dropItems.Enqueue(createdItem);
	        }
		}
	}
	
	/// <summary>
	/// Releases every queued item at the unit's position, each with a longer start time. Three
	/// items get 0.04, 0.07 and 0.10 seconds.
	/// </summary>
	private void MakeDropItem()
	{
		if(this.dropItems.Count<=0)	return;
		
		int count = this.dropItems.Count;
		float effectAnimTime = 0.01F;
		for(int i=0;i<count;i++)
		{
			effectAnimTime+=0.03F;
			this.dropItems.Dequeue().ReUse(effectAnimTime,
                base.transform.position);
		}
	}
	
	/// <summary>
	/// Called by the state machine. It raises UseSkill, then uses the skill chosen by the machine's
	/// "skillIndex" int, which is an index into skillIndex and not a table key.
	/// </summary>
	public void CallUseSkill()
	{
        if (this.skillIndex == null || this.skillIndex.Length <= 0) return;

		this.bUseSkill = true;
		this.stateMachine.SetBoolValue("UseSkill".GetHashCode(), this.bUseSkill);

        int skillIndex = this.stateMachine.GetIntValue("skillIndex".GetHashCode());
        // Out-of-range choices still leave UseSkill raised; only UseSkillend lowers it.
        if (skillIndex < 0 || skillIndex >= this.skillIndex.Length) return;

        UnityEngine.DataTable.ST_SKILL setSkill = base.dataManagerInstance.GetSkillTable(this.skillIndex[skillIndex]);
        if (setSkill == null) return;

        base.UseSkillImmediate((eSKILL)setSkill.SkillState, setSkill, this);
        currentSkillIndex = this.skillIndex[skillIndex];
    }
	
	/// <summary>
	/// Ends a skill by restoring both movement and the UseSkill flag in the state machine.
	/// </summary>
	public void UseSkillend()
	{
		this.move = true;
		this.bUseSkill = false;
		this.stateMachine.SetBoolValue("Move".GetHashCode(), move);
		this.stateMachine.SetBoolValue("UseSkill".GetHashCode(), bUseSkill);
	}
	
	/// <summary>
	/// Equips or unequips every built weapon, skill weapons included.
	/// </summary>
	public void SetFire(bool fire)
	{
        if (this.bigEnemyWeaponInfo == null)
            return;

        for (int i = 0; i < this.bigEnemyWeaponInfo.Length; i++)
        {
            if (this.bigEnemyWeaponInfo[i].weapon == null)
                continue;

            this.bigEnemyWeaponInfo[i].weapon.Equiped = fire;
        }
	}
	
	/// <summary>
	/// Switches the listed weapon indices on or off. Skill weapons are never touched. If the unit
	/// cannot move or its life is below zero, every non-skill weapon is turned off and nothing is
	/// turned on.
	/// </summary>
	public void ControlMainWeapon(int[] index,bool fire, bool allStop=false)
	{
        if (this.bigEnemyWeaponInfo == null) return;

        if (!this.move || GetGameInfo.life<0)
        {
            allStop = true;
            fire = false;
        }

        if (allStop)
        {
            for (int i = 0; i < this.bigEnemyWeaponInfo.Length; i++)
            {
                if (this.bigEnemyWeaponInfo[i].weapon == null)
                    continue;

                if (this.bigEnemyWeaponInfo[i].isSkill == true)
                    continue;

                this.bigEnemyWeaponInfo[i].weapon.Equiped = false;
            }
        }

        for (int i = 0; i < index.Length; i++)
        {
            // Indices past the end of the weapon array are skipped.
            if (index[i] >= bigEnemyWeaponInfo.Length) continue;

            if (this.bigEnemyWeaponInfo[index[i]].weapon == null)
                continue;

            if (this.bigEnemyWeaponInfo[index[i]].isSkill == true)
                continue;

            this.bigEnemyWeaponInfo[index[i]].weapon.Equiped = fire;
        }

	}
	
	/// <summary>
	/// Besides visibility, this ties Move and the ActSkillTimer gate to the shown state and clears
	/// UseSkill. This is why units left hidden by Create and ReUse do not move or act.
	/// </summary>
	public void Show(bool show)
	{
		base.gameObject.SetActive(show);

		this.actTimeSkill = show;
		
		if (this != null)
		{
			this.move = show;
			this.bUseSkill = false;
			this.stateMachine.SetBoolValue("Move".GetHashCode(), this.move);
			this.stateMachine.SetBoolValue("UseSkill".GetHashCode(), this.bUseSkill);
		}
	}

	/// <summary>
	/// Turns the whole state machine component on or off; ActSkillTimer uses this to hand control
	/// to the triggered skill.
	/// </summary>
	public void EnableAI(bool enable)
	{
		stateMachine.enabled=enable;
	}
	
	public void ShowBooster(bool show)
	{
        if (this.boosterSlot == null) return;

        for (int i = 0; i < this.boosterSlot.Length; ++i)
        {
            this.boosterSlot[i].gameObject.SetActive(show);
        }
	}

	/// <summary>
	/// Starts a path pause lasting the given seconds; PathMovePauseControl ends it.
	/// </summary>
	public void SetPathMovePause(float time)
	{
		this.PathMovePause=true;
		this.pathMovePauseTime=time;
		this.startPathMovePause=true;
	}

    #region MonoBehaviour Func
    /// <summary>
    /// Ignores damage once life is zero or less. After damage it updates the life bar and hit
    /// colour, then either dies at once or starts the death animation, depending on hasDieAnim.
    /// </summary>
    public override void HarmDamage(int nDamage)
	{
        if (GetGameInfo.life <= 0)
            return;
		
		base.HarmDamage(nDamage);

        if (lifeUI != null)
        {
            // The life bar stays hidden until the first hit.
            if (!lifeUI.gameObject.activeSelf)
            {
                lifeUI.Show(true);
            }
            lifeUI.SetHP(GetGameInfo.life);
        }
		SetHitEffectColor();
		
		if(GetGameInfo.life<=0)
		{
            if (!this.hasDieAnim)
            {
                ForceDie();
                return;
            }

            // startDieAnim keeps the Die flag and explosion from being set off a second time while
            // the countdown runs.
            if (startDieAnim) return;

            if (this.stateMachine != null)
            {
                this.stateMachine.SetBoolValue("Die".GetHashCode(), true);
            }

            hfEffectManagerInstance.PlayEffect("Explosion", true, null, this.transform.position, Vector3.zero, Vector3.one);

            // From here DieAnimation, called from LateUpdate, flashes the unit and calls ForceDie
            // after dieAnimTime.
            startDieAnim = true;
        }
    }

	/// <summary>
	/// Final death: stops weapons, detaches projectiles and hands out rewards, then does effects,
	/// sound and drops. base.ForceDie runs last.
	/// </summary>
	public override void ForceDie()
	{
		this.SetFire(false);
        for (int i = 0; i < this.bigEnemyWeaponInfo.Length; ++i)
        {
            if (this.bigEnemyWeaponInfo[i].weapon == null)
                continue;

            for (int j = 0; j < this.bigEnemyWeaponInfo[i].weapon.projectileSlotData.Length; ++j)
            {
                if (this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].slot == null)
                    continue;

                if (this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].slot.childCount <= 0)
                    continue;

                // Repeatedly moves the first child to the scene root until the slot has no
                // children, so projectiles still in flight are not removed along with the weapon.
                while (this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].slot.childCount > 0)
                {
                    this.bigEnemyWeaponInfo[i].weapon.projectileSlotData[j].slot.GetChild(0).parent = null;
                }
            }
        }


        if (this.lifeUI != null)
        {
            this.lifeUI.Show(false);
        }


        // Experience and score are taken from the table entry for the current level.
        base.dataManagerInstance.GetInGameData.gainExp += this.enemyInfo.GainExp[GetGameInfo.level - 1];

		if(unitControlManagerInstance!=null)
			unitControlManagerInstance.SetScore(this.enemyInfo.GainScore[GetGameInfo.level-1]);

		// Score is also added to the current stage node, which then places its own drops below.
		StageNode phase = stageManagerInstance.CurrentGroup.CurrentNode;
		phase.PhaseScore += this.enemyInfo.GainScore[GetGameInfo.level-1];

		StopBooster();

        hfEffectManagerInstance.PlayEffect("BigEnemy_Explosion02", true, null,
            this.transform.position, Vector3.zero, new Vector3(2.0f, 2.0f, 2.0f));

        gameSound.PlayAudio("Die_BossBigExp", false, eSoundType.FX);

		MakeDropItem();

		this.ReturnHitEffectColor();
	
		phase.MakeDropItem(this.transform.position);

		base.ForceDie();
	}
	
	/// <summary>
	/// Cleanup shared by Release and ReleaseAll: releases weapons, removes unreleased drop items
	/// through the unit manager and stops the boosters. The queue is left null, which InitData and
	/// PreMakeDropItem handle.
	/// </summary>
	private void ReleaseMyData()
	{
        if (this.bigEnemyWeaponInfo != null)
			for(int i=0;i<this.bigEnemyWeaponInfo.Length;i++)
			{
				if(this.bigEnemyWeaponInfo[i].weapon==null)	continue;
				
				this.bigEnemyWeaponInfo[i].weapon.Release();
			}

        if (this.dropItems != null)
        {
            while (dropItems.Count > 0)
            {
                Item item = dropItems.Dequeue();
                unitManagerInstance.Remove(eUnitType.ITEM, item, true);
            }

            dropItems.Clear();
        }
		
		this.dropItems=null;
		
		StopBooster();
	}

	public override void Release()
	{
		base.Release();

		ReleaseMyData();
	}

	public void ReleaseAll()
	{
		base.ReleaseAll();

		ReleaseMyData();
	}
	
	/// <summary>
	/// One-shot timer for the body-rush follow-up. It only runs while the unit is shown, a
	/// SkillActTime is set, and the TRIGGER_BODYRUSH buff is active.
	/// </summary>
	private void ActSkillTimer()
	{
        if (!this.actTimeSkill || SkillActTime <= 0.0F || !this.BuffType.Contains(eSKILL.TRIGGER_BODYRUSH)) return;

        currentSkillActTime += GameTimer.smoothDeltaTime;


        if (currentSkillActTime >= SkillActTime)
        {
            // The follow-up skill's table key is the first Arg1 value of the skill loaded by
            // SetSkill.
            UnityEngine.DataTable.ST_SKILL createSkillData = dataManagerInstance.GetSkillTable((int)this.skill.Arg1[0]);
            if (createSkillData != null)
            {
                // The AI is turned off before the follow-up skill runs, and nothing in this class
                // turns it back on.
                this.EnableAI(false);
                this.InitSkill(createSkillData);
                UseSkillImmediate((eSKILL)createSkillData.SkillState, createSkillData, this);

                if(createSkillData.SkillState == 27)
                {
                    // For that skill state, collision damage is read from Arg2 at index level - 1.
                    this.SkillActDamage = (int)createSkillData.Arg2[GetGameInfo.level-1];
                }
            }
            currentSkillActTime = 0.0F;
            // Setting SkillActTime to zero stops the timer, so the follow-up fires only once per
            // arming.
            SkillActTime = 0.0F;
        }
	}

	/// <summary>
	/// Called by the state machine. It stops firing, starts the transform animation trigger and
	/// raises startTransform until TransfromTimer clears it.
	/// </summary>
	private void CallTransform()
	{
        if (this.unitObject == null || !this.transformAniInfo.hasTransformAni)
            return;

        this.SetFire(false);
        this.unitObject.SetTrigger(this.transformAniInfo.transformAniName);
        this.startTransform = true;
        this.stateMachine.SetBoolValue("startTransform".GetHashCode(), this.startTransform);

        gameSound.PlayAudio("Battleship_DeckOpen", false, eSoundType.FX);
	}

	/// <summary>
	/// Counts transform time and clears startTransform once transformAniTime is reached, letting
	/// the state machine move on.
	/// </summary>
	private void TransfromTimer()
	{
        if (!this.startTransform || this.unitObject == null || !this.transformAniInfo.hasTransformAni)
            return;

        this.currentTransformAniTime += GameTimer.smoothDeltaTime;
        if (this.currentTransformAniTime >= this.transformAniInfo.transformAniTime)
        {
            this.startTransform = false;
            this.stateMachine.SetBoolValue("startTransform".GetHashCode(), this.startTransform);
        }
	}

	/// <summary>
	/// Runs only after HarmDamage has started the death sequence. The hit colour flips every 0.03
	/// seconds, about 33 flips over the default one second, then ForceDie is called.
	/// </summary>
	private void DieAnimation()
	{
		if(!this.startDieAnim)	return;
		
		dieAnimTime-=GameTimer.smoothDeltaTime;
		dieAnimDelayTime-=GameTimer.smoothDeltaTime;
		if(this.dieAnimTime<=0.0F)
		{
			this.startDieAnim=false;
			this.ForceDie();
		}
		else if(this.dieAnimDelayTime<0.0F)
		{
			if(!this.setHitEffectWhite)
			{
				this.GetHitEffect.SetHitColor();
				this.setHitEffectWhite = true;
			}
			else
			{
				this.GetHitEffect.ColorReturn();
				this.setHitEffectWhite = false;
			}
			this.dieAnimDelayTime = 0.03F;
		}
	}

	/// <summary>
	/// A pause that has timed out is held while a skill is in use and ends on the first frame after
	/// UseSkill is cleared.
	/// </summary>
	private void PathMovePauseControl()
	{
		if(!this.startPathMovePause)	return;
		
		this.pathMovePauseTime-=GameTimer.smoothDeltaTime;
		if(this.pathMovePauseTime<=0.0F && this.bUseSkill==false)
		{
			this.PathMovePause=false;
			this.startPathMovePause=false;
		}
	}

	void Update()
	{
		PrevUpdate();
		PostUpdate();
		
		// Runs after the base per-frame updates. Unlike LateUpdate, nothing here checks
		// GameTimer.Pause.
		ActSkillTimer();
	}
	
	void LateUpdate()
	{
		// While the game timer is paused, the transform, death and path-pause timers all stand
		// still.
		if(GameTimer.Pause)	return;
		
		if(this.GetHitEffect!=null)	this.GetHitEffect.LateUpdate();

		this.TransfromTimer();

		this.DieAnimation();

		this.PathMovePauseControl();
	}
    #endregion

    #region MonoBehaviour Trigger Event Func
	/// <summary>
	/// Contact with layer 10 while the main character is active, not using a skill and not
	/// unbeatable deals this unit's attack power to the character. A body-rush buff also makes the
	/// unit take damage equal to its whole remaining life.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
        if (!gameObject.activeSelf) return;

        // Layer 20 contacts are ignored in both trigger handlers.
        if (other.gameObject.layer == 20) return;

		if(other.gameObject.layer == 10
            && base.unitControlManagerInstance!=null
            && base.unitControlManagerInstance.MainCharacter!=null
            && base.unitControlManagerInstance.MainCharacter.gameObject.activeSelf
            && !base.unitControlManagerInstance.MainCharacter.ActSkill
            && !base.unitControlManagerInstance.MainCharacter.Unbeatable)
		{
            if (this.BuffType.Contains(eSKILL.BODY_RUSH))
            {
                this.HarmDamage(GetGameInfo.life);
            }


            // Although HarmDamage above has already read GetGameInfo, this check stops the
            // attack-power read when it is null.
            if(this.GetGameInfo==null)	return;
			
			this.collideDamage=(int)this.GetGameInfo.attackPower;

			base.unitControlManagerInstance.MainCharacter.HarmDamage(collideDamage);
		}
	}
	
	/// <summary>
	/// Same rule as OnTriggerEnter2D, applied on each stay callback, so contact damage repeats for
	/// as long as the overlap lasts.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
        if (!gameObject.activeSelf) return;

        if (other == null) return;

	    if (other.gameObject.layer == 20) return;
        if (!other.gameObject.activeSelf) return;

        if(other.gameObject.layer == 10
            && base.unitControlManagerInstance!=null
            && base.unitControlManagerInstance.MainCharacter!=null
            && base.unitControlManagerInstance.MainCharacter.gameObject.activeSelf
            && !base.unitControlManagerInstance.MainCharacter.ActSkill
            && !base.unitControlManagerInstance.MainCharacter.Unbeatable)
		{
            if (this.BuffType.Contains(eSKILL.BODY_RUSH))
            {
                this.HarmDamage(GetGameInfo.life);
            }
			
            if(this.GetGameInfo==null)	return;
			
			this.collideDamage=(int)this.GetGameInfo.attackPower;

			base.unitControlManagerInstance.MainCharacter.HarmDamage(collideDamage);
		}
	}
    #endregion
}
