/*
 * Drives a multi-part boss unit. It builds level-scaled stats, weapons, booster effects, attached
 * part enemies and pooled drop items, then feeds flags, callbacks, paths and counters into a
 * StateMachine that runs its AI. Create must run before Reuse, because Reuse restores goal counts
 * from the copy Create makes; both end hidden, and Show(true) re-inits from the current GameInfo
 * and pushes FSM values. The FSM calls back into CallUseSkill, ActChangeEnd and CallDestroy, while
 * other code toggles weapons through ControlMainWeapon, ControlPartsWeapon and SetAiCondition.
 * Damage goes through HarmDamage; at zero life a die animation or explosion sequence runs in
 * LateUpdate and ends in ForceDie, which pays out exp and score and releases the parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.DataTable;
using FSM;

public class Boss : BaseUnit
{

	#region - variables -

	/// <summary>
	/// Table row for this boss; its per-level lists (Life, AttackPower, AttackSpeed, GainExp,
	/// GainScore) are read at index level - 1, so level 1 uses entry 0.
	/// </summary>
	ST_BOSS bossInfo;
	List<Boss> partBossList = new List<Boss>();

	public ST_BOSS BossInfo
	{
		get { return bossInfo; }
		set { bossInfo = value; }
	}

	public List<Boss> PartBossList { get { return partBossList; } }

	/// <summary>
	/// Write-only; setting it true makes Update count up to bossAppearAtkStopTime and then turn the
	/// main character's attack back on.
	/// </summary>
	public bool BossAppearAtkStop { set { bossAppearAtkStop = value; } }

	[Serializable]
	public struct BoosterInfo
	{
		public Transform boosterSlot;
		public string normalBooster;
	}

	/// <summary>
	/// Inspector setup for one boss weapon; shotCount, skipTime and atkSpeed hold one value per
	/// level, read at index level - 1, and weapon is filled in by MakeWeapon.
	/// </summary>
	[Serializable]
	public struct BossWeaponInfo
	{
		public string weaponPrefabName;
		public eWeaponShotType shotType;
		public int[] shotCount;
		public float[] skipTime;
		public float[] atkSpeed;
		public Transform slot;
		public Weapon weapon;
		/// <summary>
		/// Skill weapons are skipped by ControlMainWeapon and SetBossMainAtkAnim but are still
		/// switched by SetAttack.
		/// </summary>
		public bool isSkill;
		public string animName;
		public string attackAnimName;
	}

	/// <summary>
	/// One attached part: an Enemy built from the enemy table row at index and placed under slot;
	/// its destroy effect and effectObj are shown when that part dies.
	/// </summary>
	[Serializable]
	public struct PartInfo
	{
		public int index;  // EnemyDataTable index;
		public Transform slot;
		public Enemy enemy;
		public bool isSkill;
		public bool isHide;
		public string destroyEffectName;
		public Vector3 destroyEffectScale;
		public GameObject effectObj;

		/// <summary>
		/// Handle of the playing destroy effect, kept so ReleaseParts can stop it.
		/// </summary>
		[HideInInspector]
		public Effect destroyEffect;
	}

	// 보스 AI;
	public string[] bossAIName;

	// 보스 죽을 때 파괴되는 파츠 정보;
	public PartInfo[] enemyPart;

	// 스킬 인덱스 - DataTable.ST_SKILL.Index 값;
	public int[] skillIndex;

	// 보스 무기 프리팹 이름;
	public BossWeaponInfo[] bossWeaponInfo;

	// 죽었을 때 하나씩 뱉는 아이템 리스트;
	public List<int> itemIndex;
	public List<int> itemCount;

	// 충돌 처리를 위한 콜라이더들;
	public Collider2D[] collisionCollider;
	public Collider2D skillCollisionCollider;

	// 죽는 모션 사용;
	public bool hasDieAni;
	public float dieAniTime;
	public int DieEffectCount = 50;
	public float bossAppearAtkStopTime = 3.5f;



	// 휴즈 - 이펙트 중에 보여줄 이펙트 오브젝트들;
	public GameObject[] actChangeEffectObj;
	public GameObject dieEffectObj;

	// 보스가 쓸때 스킬- 타겟 ;
	public GameObject skillTargetObj;

	// 보스의 부스터들;
	public BoosterInfo[] boosterInfo;

	// 보스 무기가 달릴 슬롯들;
	public Transform effectSlot;
	public Transform uiSlot;
	/// <summary>
	/// Per-stage hit counters for act changes; SetGoalActChange decrements the first positive
	/// entry, so the array is used up from left to right.
	/// </summary>
	public int[] actChangeGoalCount;

	public PathSystem pathSystem;

	public Color hitColor;

	/// <summary>
	/// Shared scratch position for all three explosion sequences; each sequence overwrites it
	/// before use.
	/// </summary>
	Vector3 bossHitEffectPos = Vector3.zero;
	bool bossAppearAtkStop = false;
	float curBossAppearAtkStopTime = 0f;

	/// <summary>
	/// True while the die animation plays; ExplosionEffect_DieAfterDieAni keeps spawning explosions
	/// until dieAniTime seconds have passed.
	/// </summary>
	bool dieAfterDieAni = false;
	float currentDieAniTime = 0;

	bool actChange = false;
	/// <summary>
	/// Set at zero life when there is no die animation; it drives ExplosionEffect_Die.
	/// </summary>
	bool bShowDieEffect = false;
	int showDieEffectCount = 0;
	float currentTime = 0;
	float currentRunAwayEffectTime = 0.0f;
	int showRunAwayEffectCount = 0;
	/// <summary>
	/// Skill table index of the last skill started by CallUseSkill; the trigger handlers use it to
	/// look up stun data. It is -1 before any skill.
	/// </summary>
	int currentSkillIndex = -1;

	bool move = true;
	/// <summary>
	/// Set by SetGoalActChange when a goal count reaches zero; cleared when the run-away bursts
	/// finish, on Show(false) and in ForceDie.
	/// </summary>
	bool showRunAwayEffect = false;



	float changePaseFirst = 0.8f;
	float changePaseSecond = 0.3f;
	bool bChangedPhase;

	/// <summary>
	/// Shared by all three explosion sequences so the kill sound plays once per sequence; each
	/// sequence clears it when it ends.
	/// </summary>
	bool playDieSound = false;

	Effect[] boosterEffect;

	string explosionEffectName;
	Vector3 explosionEffectScale;
	float dieEffectDelayTime;

	GameObject actChangeEffectPos;

	bool bUseSkill;

	// 강철이처럼 바늘 박혔을 때 때릴 수 없는 현상일 때 사용될 수 있도록 만듬;
	bool unHitable;
	public bool UnHitable
	{
		get { return unHitable; }
		set { unHitable = value; }
	}

	// 보스 AI 어레이에서 AI 조건 설정값을 가진다. 조건기 설정 정보 문서 참고;
	public int[] aiCondition;

	// 보스 아이템 DROP 이펙트 발생위치;
    public GameObject itemDropPosObj;

    public bool PathMovePause { get; set; }
	float pathMovePauseTime;
	bool startPathMovePause;

	// ActChange 할 때마다 제거 해 줘야 하는 카운트 값들을 초기화 하기 위한 변수;
	int[] orignActChangeGoalCount;

	public bool BuseSkill
	{
		get { return bUseSkill; }
		set { bUseSkill = value; }
	}

	public bool Move { get { return move; } set { move = value; } }

	#endregion


	#region - init -

	/// <summary>
	/// Resets the per-life flags and timers that Create and Reuse share; dieEffectDelayTime of 0.1
	/// sets the interval between explosion bursts, and the skill collider starts disabled.
	/// </summary>
	void InitData()
	{
		InitInstance();

		move = true;
		bUseSkill = false;
		dieAfterDieAni = false;
		playDieSound = false;
		dieEffectDelayTime = 0.1f;
        PathMovePause = false;
		pathMovePauseTime = 0f;
		startPathMovePause = false;

		bossAppearAtkStop = false;
		curBossAppearAtkStopTime = 0f;

		if (this.skillCollisionCollider != null)
			skillCollisionCollider.enabled = false;
	}


    /// <summary>
    /// Level is 1-based: level 2 reads Life[1], and when a list has no entry for the level the
    /// GameInfo field keeps its default. The goal counts are copied to orignActChangeGoalCount so
    /// Reuse can restore them. Booster, parts, weapons, skills and drop items are built after
    /// Init(tmpInfo); MakeParts and MakeWeapon read GetGameInfo.level.
    /// </summary>
    public void Create(ST_BOSS createData, int level = 1)
	{
		InitData();

		if (bossInfo == null)
			bossInfo = new ST_BOSS();
		
		bossInfo = createData;
		unitType =eUnitType.BOSS;
		
		GameInfo tmpInfo = new GameInfo();
		
		tmpInfo.level = level;
		if (bossInfo.Life != null && bossInfo.Life.Count > level -1)
			tmpInfo.life = bossInfo.Life[level -1];
		if (bossInfo.AttackPower != null && bossInfo.AttackPower.Count > level -1)
			tmpInfo.attackPower = bossInfo.AttackPower[level -1];
		if (bossInfo.AttackSpeed != null && bossInfo.AttackSpeed.Count > level -1)
			tmpInfo.attackSpeed = bossInfo.AttackSpeed[level -1];
		
		// With fewer AI names than the level, aiName is left as it was.
		if (bossAIName != null && bossAIName.Length  >= level)
			aiName = bossAIName[level -1];

		orignActChangeGoalCount = new int[actChangeGoalCount.Length];

		for (int i = 0; i < orignActChangeGoalCount.Length; i++)
			orignActChangeGoalCount[i] = actChangeGoalCount[i];

		this.transform.localRotation = Quaternion.identity;


		Init(tmpInfo);

		//각 적 유닛 부스터 만들기;
		MakeBooster();
		// 보스 파츠 정보 만들기;
		MakeParts();
		MakeWeapon();
		SetSkill();
		LoadDropItemResources();
		// 아이템 만들어서 떨구기;		
		PreMakeDropItem();
		
		SetStateMachine();

		Show(false);
	}

	/// <summary>
	/// Loads prefab resources for each drop item row that exists; the boss drop list is cleared
	/// here and again by PreMakeDropItem, which refills it.
	/// </summary>
	void LoadDropItemResources()
	{
		if (itemIndex.Count <= 0) return;

		unitControlManagerInstance.ClearBossDropItem();
		for (int i = 0 ; i < itemIndex.Count ; i++ )
		{
			ST_ITEM dropItem = dataManagerInstance.GetItemTable(itemIndex[i]);
			if (dropItem != null)
			{
				unitManagerInstance.LoadItemResource(dropItem.PrefabName);
			}
		}
	}

	/// <summary>
	/// Swaps AI only when the name is non-empty and different; the old machine is released and the
	/// component fetched again, and SetStateMachine later feeds values to it.
	/// </summary>
	void ResetStateMachine(string newAiName)
	{
		if (newAiName == string.Empty) return;
		if (aiName == newAiName) return;

		aiName = newAiName;
		stateMachine.Release();

		stateMachine = GetComponent<StateMachine>();
	}

	/// <summary>
	/// Rebuilds a pooled boss at a new level. Existing weapons are updated by ResetWeapon instead
	/// of being created, goal counts are restored from the copy Create made, parts are recreated or
	/// reused, and colliders turned off at death are turned back on.
	/// </summary>
	public void Reuse(int level)
	{
		InitData();
		unitType =eUnitType.BOSS;
		GameInfo tmpInfo = new GameInfo();
		
		tmpInfo.level = level;
		if (bossInfo.Life != null && bossInfo.Life.Count > level -1)
			tmpInfo.life = bossInfo.Life[level -1];
		if (bossInfo.AttackPower != null && bossInfo.AttackPower.Count > level -1)
			tmpInfo.attackPower = bossInfo.AttackPower[level -1];
		if (bossInfo.AttackSpeed != null && bossInfo.AttackSpeed.Count > level -1)
			tmpInfo.attackSpeed = bossInfo.AttackSpeed[level -1];
		
		if (bossAIName != null && bossAIName.Length  >= level)
			ResetStateMachine(bossAIName[level -1]);
		
		// Relies on orignActChangeGoalCount from Create having the same length.
		for (int i = 0; i < actChangeGoalCount.Length; i++)
			actChangeGoalCount[i] = orignActChangeGoalCount[i];

		this.transform.localRotation = Quaternion.identity;

		Init(tmpInfo);

		ResetMakeBooster();

		MakeParts();

		ResetWeapon();

		PreMakeDropItem();

		SetStateMachine();

		SetColliderEnable(true);	
		Show(false);
	}

	/// <summary>
	/// Pushes the boss's flags and callbacks into the FSM, keyed by the hash of each name string;
	/// it does nothing when there is no machine or no state group for aiName. Skill and act change
	/// callbacks are registered only when the boss has skills or goal counts.
	/// </summary>
	void SetStateMachine()
	{
		if (stateMachine == null) return;
		if (stateMachine.FindStateGroup (aiName) == null) return;

		stateMachine.SetBoolValue("Move".GetHashCode(), move);
		stateMachine.SetBoolValue("UseSkill".GetHashCode(), bUseSkill);

		if (skillIndex != null && skillIndex.Length > 0)
		{
			stateMachine.SetObjectValue("CallUseSkill".GetHashCode(), new MethodCallAction.OnMethodHandler(CallUseSkill));
		}

		if (hasDieAni)
			stateMachine.SetBoolValue("Die".GetHashCode(), dieAfterDieAni);

		if (actChangeGoalCount.Length > 0)
		{
			stateMachine.SetBoolValue("ActChange".GetHashCode(), actChange);
			stateMachine.SetObjectValue("ActChangeEnd".GetHashCode(), new MethodCallAction.OnMethodHandler(ActChangeEnd));
			stateMachine.SetObjectValue("CallDestroy".GetHashCode(), new MethodCallAction.OnMethodHandler(CallDestroy));
		}
		
		if (pathSystem != null)
		{		
			// Each path is stored under its own key hash so the AI can find it by key; null paths
			// are skipped.
			for (int i=0 ; i<pathSystem.pathIndexList.Count; ++i)
			{
				Path path =  pathSystem.GetPath(i);
				if ( path == null ) continue;
				stateMachine.SetObjectValue(path.key.hashKey , path );
			}
		}

		if (aiCondition != null)
		{
			for (int i = 0; i < aiCondition.Length; i++)
			{
				// Counters are exposed as aiCondition0, aiCondition1 and so on; InitAiCondition
				// and SetAiCondition write the same keys.
				string keyName = "aiCondition" + i.ToString();
				stateMachine.SetIntValue(keyName.GetHashCode(), aiCondition[i]);
			}
		}
	}

	// 보스 뒤짐과 식별하기 위한 파츠 정보 만들기;
	void MakeParts()
	{
		// Builds parts on the first call and reuses them afterward at the boss's level; rows
		// missing from the enemy table are skipped. Each part is parented to its slot with a reset
		// transform, reports death through OnEnemyPartsDie using PartIndex, and starts with AI off
		// until SetAttack or ControlPartsWeapon switches it on.
		for (int i = 0; i < enemyPart.Length; i++)
		{
			ST_ENEMY enemyTable = dataManagerInstance.GetEnemyTable(enemyPart[i].index);
			if (enemyTable == null ) continue;

			if (enemyPart[i].enemy == null)
			{
				enemyPart[i].enemy = unitManagerInstance.CreateEnemy( enemyTable, eUnitType.ENEMY_PART, GetGameInfo.level);
			}
			else
			{
				enemyPart[i].enemy.ReUse(GetGameInfo.level);
			}
			enemyPart[i].enemy.ShowParts(false == enemyPart[i].isHide);

			enemyPart[i].enemy.transform.parent = enemyPart[i].slot;
			enemyPart[i].enemy.transform.localPosition = Vector3.zero;
			enemyPart[i].enemy.transform.localRotation = Quaternion.identity;
			enemyPart[i].enemy.transform.localScale = Vector3.one;

			enemyPart[i].enemy.onEnemyDie = OnEnemyPartsDie;
			// A destroy effect scale with zero x or y is treated as unset and becomes (1, 1, 1).
			if (enemyPart[i].destroyEffectScale.x == 0 || enemyPart[i].destroyEffectScale.y == 0)
				enemyPart[i].destroyEffectScale = Vector3.one;
			enemyPart[i].enemy.PartIndex = i;

			if (enemyPart[i].effectObj != null)
				enemyPart[i].effectObj.SetActive(false);

			enemyPart[i].enemy.EnableAI(false);
		}
	}

	/// <summary>
	/// Called by a part when it dies, with the PartIndex set in MakeParts; plays the destroy effect
	/// attached to the slot and shows effectObj.
	/// </summary>
	void OnEnemyPartsDie(int partsIndex)
	{
		if (enemyPart == null) return;
		if (partsIndex >= enemyPart.Length) return;

		enemyPart[partsIndex].destroyEffect = HFEffectManager.Instance.PlayEffect(enemyPart[partsIndex].destroyEffectName, false, enemyPart[partsIndex].slot,
																	enemyPart[partsIndex].slot.position, Vector3.zero, enemyPart[partsIndex].destroyEffectScale , false);
		
		if (enemyPart[partsIndex].effectObj != null)
			enemyPart[partsIndex].effectObj.SetActive(true);
	}

	/// <summary>
	/// Hides every part's effectObj and stops any destroy effect still held; parts that never died
	/// have no handle and are skipped.
	/// </summary>
	void ReleaseParts()
	{
		if (enemyPart == null) return;
		if (enemyPart.Length <= 0 ) return;

		for (int i = 0; i < enemyPart.Length; i++)
		{
			if (enemyPart[i].effectObj != null)
				enemyPart[i].effectObj.SetActive(false);

			if (enemyPart[i].destroyEffect == null )
				continue;

			HFEffectManager.Instance.StopEffect(enemyPart[i].destroyEffect);
		}
	}

	/// <summary>
	/// Creates each configured weapon at the boss's level. Fire speed falls back to the boss table
	/// when the weapon has no atkSpeed entry for this level: at level 3 with a two-entry atkSpeed,
	/// 2 &lt;= 2, so AttackSpeed[2] is used. SKIP weapons take per-level shotCount and skipTime;
	/// CONTINUE weapons get zero for both.
	/// </summary>
	void MakeWeapon()
	{
		if (bossWeaponInfo == null ) return;
		if (bossWeaponInfo.Length <= 0) return;
		
		for (int i = 0; i < bossWeaponInfo.Length; i++)
		{
			if (string.IsNullOrEmpty(bossWeaponInfo[i].weaponPrefabName))
				continue;
			
			
			Weapon.WeaponData weaponData = new Weapon.WeaponData();
			weaponData.prefabName = bossWeaponInfo[i].weaponPrefabName;
			
			Weapon addedWeapon = null;
			// With no weapon yet, a Weapon component is added to this object and destroyed again
			// once CreateWeapon has returned the weapon that is kept.
			if (bossWeaponInfo[i].weapon == null)
			{
				bossWeaponInfo[i].weapon = addedWeapon = gameObject.AddComponent<Weapon>();
			}
			weaponData.level = GetGameInfo.level;
			weaponData.shotType = bossWeaponInfo[i].shotType;
			
			if ( bossWeaponInfo[i].atkSpeed.Length <= GetGameInfo.level - 1)
				weaponData.fireSpeed = bossInfo.AttackSpeed[GetGameInfo.level - 1];
			else
				weaponData.fireSpeed = bossWeaponInfo[i].atkSpeed[GetGameInfo.level - 1];
			
			weaponData.ownerUnit = this;
			
			if (weaponData.shotType == eWeaponShotType.SKIP)
			{
				if (bossWeaponInfo[i].shotCount != null && bossWeaponInfo[i].shotCount.Length > GetGameInfo.level - 1)
					weaponData.shotCount = bossWeaponInfo[i].shotCount[GetGameInfo.level - 1];
				if (bossWeaponInfo[i].skipTime != null && bossWeaponInfo[i].skipTime.Length > GetGameInfo.level - 1)
					weaponData.skipTime = bossWeaponInfo[i].skipTime[GetGameInfo.level - 1];
			}
			else if (weaponData.shotType == eWeaponShotType.CONTINUE)
			{
				weaponData.shotCount = 0;
				weaponData.skipTime = 0f;
			}
			
			bossWeaponInfo[i].weapon = unitManagerInstance.CreateWeapon(weaponData);
			if (addedWeapon != null) Destroy(addedWeapon);
			
			if (bossWeaponInfo[i].weapon == null)
				continue;
			
			// Each created weapon is parented to its slot at the slot's origin and starts
			// unequipped, so it fires only after something equips it.
			bossWeaponInfo[i].weapon.gameObject.transform.parent = bossWeaponInfo[i].slot;
			bossWeaponInfo[i].weapon.gameObject.transform.localPosition = Vector3.zero;
			
			bossWeaponInfo[i].weapon.AttackAniName = bossWeaponInfo[i].attackAnimName;
			bossWeaponInfo[i].weapon.Equiped = false;
		}
	}

	/// <summary>
	/// Coroutine that loads each projectile prefab named by the boss's weapons and not already
	/// pooled, yielding one frame per projectile slot. LoadingStep is raised at the start and
	/// lowered at the end.
	/// </summary>
	public IEnumerator PreCreateProjectileCoroutine()
	{
		if (this.bossWeaponInfo != null && bossWeaponInfo.Length > 0)
		{
			
			// BackGround 로딩씬에서 로딩 되어야 할 단계를 하나 올려쥼;
			if(gameSceneManagerInstance != null)
				gameSceneManagerInstance.LoadingStep ++;

			int i = 0;
			while (i < bossWeaponInfo.Length)
			{
				if (bossWeaponInfo[i].weapon == null || bossWeaponInfo[i].weapon.projectileSlotData == null)
				{
					i ++;
					continue;
				}
				
				for (int j = 0; j < bossWeaponInfo[i].weapon.projectileSlotData.Length; j++)
				{						
                    for (int k = 0; k < bossWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName.Length; k++)
                    {
						// The hash of the prefab name is the pool key; prefabs already in the pool
						// are skipped.
						if (unitManagerInstance.IsInProjectilePool(bossWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName[k].GetHashCode()) != null)
                            continue;
						// 미리 로딩해둬서 혹시 모를 버벅임 방지;
                        Projectile.InitData proData = new Projectile.InitData();
                        proData.prefabName = bossWeaponInfo[i].weapon.projectileSlotData[j].projectilePrefabName[k];

                        int nCount = bossWeaponInfo[i].weapon.prcreateProjectileCount;
                        if (nCount <= 0)
                            nCount = 1;

						unitManagerInstance.LoadProjectileResource(proData.prefabName);
                    }
					yield return 0;
				}
				i++;
			}

			// BackGround 로딩씬에서 로딩 되어야 할 단계를 하나 감소;
			if(gameSceneManagerInstance != null)
				gameSceneManagerInstance.LoadingStep --;
		}
	}
	
	/// <summary>
	/// Updates already created weapons in place for the current level with the same fire speed
	/// fallback and SKIP rules as MakeWeapon. The fire delay is restored from OrignFireDelayTime
	/// and SlotInfoCount is taken from actSlotCount[level - 1]. Slots with no weapon are skipped.
	/// </summary>
	void ResetWeapon()
	{
		if (bossWeaponInfo == null ) return;
		if (bossWeaponInfo.Length <= 0) return;
		
		for (int i = 0; i < bossWeaponInfo.Length; i++)
		{				
			if (bossWeaponInfo[i].weapon == null)
				continue;
			
			if ( bossWeaponInfo[i].atkSpeed.Length <= GetGameInfo.level - 1)
				bossWeaponInfo[i].weapon.WeaponInfo.fireSpeed = bossInfo.AttackSpeed[GetGameInfo.level - 1];
			else
				bossWeaponInfo[i].weapon.WeaponInfo.fireSpeed = bossWeaponInfo[i].atkSpeed[GetGameInfo.level - 1];
			
			bossWeaponInfo[i].weapon.fireDelayTime = bossWeaponInfo[i].weapon.OrignFireDelayTime;
			
			bossWeaponInfo[i].weapon.AttackAniName = bossWeaponInfo[i].attackAnimName;
			
			if (bossWeaponInfo[i].weapon.WeaponInfo.shotType == eWeaponShotType.SKIP)
			{
				if (bossWeaponInfo[i].shotCount != null && bossWeaponInfo[i].shotCount.Length > GetGameInfo.level - 1)
					bossWeaponInfo[i].weapon.WeaponInfo.shotCount = bossWeaponInfo[i].shotCount[GetGameInfo.level - 1];
				if (bossWeaponInfo[i].skipTime != null && bossWeaponInfo[i].skipTime.Length > GetGameInfo.level - 1)
					bossWeaponInfo[i].weapon.WeaponInfo.skipTime = bossWeaponInfo[i].skipTime[GetGameInfo.level - 1];
			}
			bossWeaponInfo[i].weapon.WeaponInfo.level = GetGameInfo.level;
			
			bossWeaponInfo[i].weapon.SlotInfoCount = bossWeaponInfo[i].weapon.actSlotCount[GetGameInfo.level -1];
			
			bossWeaponInfo[i].weapon.Equiped = false;
		}
	}


	/// <summary>
	/// Plays the booster effect in each slot and resets the slot's first child to the slot's
	/// origin; a null boosterInfo leaves boosterEffect null.
	/// </summary>
	void MakeBooster()
	{
		if (boosterInfo == null)  return; // 이펙트 셋팅 되어있는지 체크;
		
		boosterEffect = new Effect[boosterInfo.Length];		
		for (int i = 0; i < boosterInfo.Length; i ++)
		{
			boosterEffect[i] = hfEffectManagerInstance.PlayEffect(boosterInfo[i].normalBooster, false, boosterInfo[i].boosterSlot,
			                                                      boosterInfo[i].boosterSlot.position, Vector3.zero, Vector3.one, true );
			boosterInfo[i].boosterSlot.GetChild(0).transform.localPosition = Vector3.zero;
			boosterInfo[i].boosterSlot.GetChild(0).transform.localRotation = Quaternion.identity;
			boosterInfo[i].boosterSlot.GetChild(0).transform.localScale = Vector3.one;
		}
		
	}
	
	/// <summary>
	/// Same as MakeBooster, but it first reactivates each slot, which StopBooster deactivates, and
	/// it allocates boosterEffect if MakeBooster never did.
	/// </summary>
	void ResetMakeBooster()
	{
		if (boosterInfo == null  || boosterInfo.Length <= 0)  return; // 이펙트 셋팅 되어있는지 체크;
		if (boosterEffect == null)
			boosterEffect = new Effect[boosterInfo.Length];
		
		for (int i = 0; i < boosterInfo.Length; i ++)
		{
			boosterInfo[i].boosterSlot.gameObject.SetActive( true);
			boosterEffect[i] = hfEffectManagerInstance.PlayEffect(boosterInfo[i].normalBooster, false, boosterInfo[i].boosterSlot,
			                                                      boosterInfo[i].boosterSlot.position, Vector3.zero, Vector3.one, true );
			boosterInfo[i].boosterSlot.GetChild(0).transform.localPosition = Vector3.zero;
			boosterInfo[i].boosterSlot.GetChild(0).transform.localRotation = Quaternion.identity;
			boosterInfo[i].boosterSlot.GetChild(0).transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Deactivates every booster slot and stops its effect handle.
	/// </summary>
	public void StopBooster()
	{
		if (boosterInfo == null  || boosterInfo.Length <= 0) return; // 이펙트 셋팅 되어있는지 체크;

		for (int i = 0; i < boosterInfo.Length; i++)
		{
			boosterInfo[i].boosterSlot.gameObject.SetActive(false);
			if (boosterEffect[i] != null)
				hfEffectManagerInstance.StopEffect(boosterEffect[i]);
		}
	}

	/// <summary>
	/// Registers each skill whose table row exists; rows that are not found are skipped.
	/// </summary>
	void SetSkill()
	{
		if (skillIndex == null || skillIndex.Length <= 0) return;
		for (int i = 0; i < skillIndex.Length; i++)
		{
			ST_SKILL skillTable = dataManagerInstance.GetSkillTable(skillIndex[i]);
			if (skillTable == null ) continue;
			
			InitSkill(skillTable);
		}
	}

	
	/// <summary>
	/// Pre-creates hidden drop items and adds them to the boss drop list, clearing it first so a
	/// call from Reuse rebuilds it instead of adding to it. itemCount is matched to itemIndex by
	/// position: with itemIndex {10, 20} and itemCount {3}, three items of row 10 are made and row
	/// 20 is skipped.
	/// </summary>
	void PreMakeDropItem()
	{
		if (itemIndex.Count <= 0) return;

		unitControlManagerInstance.ClearBossDropItem();
		for (int i = 0 ; i < itemIndex.Count ; i++ )
		{
			ST_ITEM dropItem = dataManagerInstance.GetItemTable(itemIndex[i]);
			if (dropItem != null)
			{
				if (i >= itemCount.Count ) continue;
				for (int j = 0 ; j < itemCount[i] ; j++)
				{
					Item initItem = unitManagerInstance.CreateItem(dropItem);
					if (initItem == null) continue;
					initItem.Show(false);
					unitControlManagerInstance.AddToBossDropItem(initItem);
				}
			}
		}
	}

	/// <summary>
	/// Sets each non-skill weapon's attack animation bool to whether that weapon is equipped, or to
	/// true when act is set. The deck sound plays once for every weapon whose bool ends up true.
	/// Entries with an empty animName or no weapon are skipped.
	/// </summary>
	public void SetBossMainAtkAnim(bool act = false)
	{
		if (bossWeaponInfo == null ) return;
		if (bossWeaponInfo.Length <= 0) return;
		
		bool playSound = false;
		for (int i = 0; i < bossWeaponInfo.Length; i++)
		{
			playSound = false;
			if (bossWeaponInfo[i].animName == string.Empty) continue;
			if (bossWeaponInfo[i].weapon == null) continue;
			if (bossWeaponInfo[i].isSkill) continue;
			
			unitObject.SetBool(bossWeaponInfo[i].animName, bossWeaponInfo[i].weapon.Equiped);
			if (bossWeaponInfo[i].weapon.Equiped ) playSound = true;
			
			if (act) 
			{
				unitObject.SetBool(bossWeaponInfo[i].animName, true);
				playSound = true;
			}
			
			if (playSound)
			{
				gameSound.PlayAudio("Battleship_Deck1", false, eSoundType.FX);
			}
		}
	}
	
	#endregion

	#region - release -


	#endregion


	#region - control -

	/// <summary>
	/// Does nothing for a boss.
	/// </summary>
	public void EnableAI(bool enable)
	{
	}



	// 나오고 들어갈때 사용 되는 함수 - EnableAI가 사용되지 않고 이것을 사용함.;
	public void Show(bool show)
	{
		// Hiding stops all weapons and part fire, the boosters and the run-away effect. Showing
		// re-inits from the current GameInfo, pushes FSM values and restarts the boosters. In both
		// cases Move follows show and UseSkill is cleared, the boss HP bar follows show, and the
		// current face is shown only while the boss is hidden.
		this.gameObject.SetActive(show);
		if (show == false)
		{
			SetAttack(false);
			StopBooster();
			showRunAwayEffect = false;
		}
		else
		{
			Init(GetGameInfo);
			SetStateMachine();
			ResetMakeBooster();
		}
		
		// FSM State 부분;
		if (this != null)
		{
			move = show; bUseSkill = false;
			stateMachine.SetBoolValue("Move".GetHashCode(), move);
			stateMachine.SetBoolValue("UseSkill".GetHashCode(), bUseSkill);
		}
		unitControlManagerInstance.ShowBossUI(show, GetGameInfo.life);
		unitControlManagerInstance.SetBossHP(GetGameInfo.life);
		unitControlManagerInstance.ShowCurrentFace(!show);
	}


	/// <summary>
	/// Equips or unequips every weapon, skill weapons included, and switches every part's state
	/// machine and firing together.
	/// </summary>
	public void SetAttack(bool fire)
	{
		if (bossWeaponInfo != null)
		{
			for (int i = 0; i < bossWeaponInfo.Length; i++)
			{
				if (bossWeaponInfo[i].weapon == null) continue;
				bossWeaponInfo[i].weapon.Equiped = fire;
			}
		}

		if (enemyPart != null)
		{
			for (int i = 0; i < enemyPart.Length; i++)
			{
				if (enemyPart[i].enemy == null) continue;
				enemyPart[i].enemy.stateMachine.enabled = fire;
				enemyPart[i].enemy.SetFire(fire);
			}
		}
	}

	/// <summary>
	/// Equips or unequips the listed main weapons; skill weapons and indices past the end are
	/// ignored. While the boss is not moving, is in an act change or is dead, every non-skill
	/// weapon is stopped and the listed ones are forced off too, so a fire request then has no
	/// effect. With allStop set, all non-skill weapons are cleared before the listed ones are set.
	/// </summary>
	public void ControlMainWeapon(int[] index, bool fire, bool allStop = false)
	{
		if (bossWeaponInfo == null ) return;
		if (move == false || actChange || GetGameInfo.life <= 0)
		{
			allStop = true;
			fire = false;
		}

		if (allStop)
		{
			for (int i = 0; i < bossWeaponInfo.Length; i++)
			{
				if (bossWeaponInfo[i].weapon == null) continue;
				if (bossWeaponInfo[i].isSkill) continue;
				
				bossWeaponInfo[i].weapon.Equiped = false;
			}
		}
		
		for (int i = 0; i < index.Length; i++)
		{
			if (index[i] >= bossWeaponInfo.Length) continue;
			if (bossWeaponInfo[index[i]].weapon == null) continue;
			if (bossWeaponInfo[index[i]].isSkill) continue;

			bossWeaponInfo[index[i]].weapon.Equiped = fire;
		}
	}


	// AI 조건 컨트롤 하는거 시작;
	public void ControlPartsWeapon(int[] index, bool fire, bool allStop = false)
	{
		// Same gate as ControlMainWeapon, applied to parts: allStop disables every part's state
		// machine and fire, then each listed part gets AI and fire set to fire.
		if (enemyPart == null ) return;
		if (move == false || actChange || GetGameInfo.life <= 0)
		{
			allStop = true;
			fire = false;
		}
		
		if (allStop)
		{
			for (int i = 0; i < enemyPart.Length; i++)
			{
				if (enemyPart[i].enemy == null) continue;
				enemyPart[i].enemy.stateMachine.enabled=false;
				enemyPart[i].enemy.SetFire(false);
			}
		}

		for (int i = 0; i < index.Length; i++)
		{
			if (index[i] >= enemyPart.Length) continue;
			if (enemyPart[index[i]].enemy == null) continue;
			enemyPart[index[i]].enemy.EnableAI(fire);
			enemyPart[index[i]].enemy.SetFire(fire);
		}
	}

	/// <summary>
	/// Zeros every AI counter and pushes the zeros to the FSM.
	/// </summary>
	public void InitAiCondition()
	{
		if (this.aiCondition == null)
			return;

		for (int i = 0; i < aiCondition.Length; i++)
		{
			aiCondition[i] = 0;

			string keyName = "aiCondition" + i.ToString();
			stateMachine.SetIntValue(keyName.GetHashCode(), aiCondition[i]);
		}
	}

	/// <summary>
	/// Adds one to the counter at index and pushes the new count so AI conditions can test how
	/// often it happened; indices past the end are ignored.
	/// </summary>
	public void SetAiCondition(int index)
	{
		if (this.aiCondition == null)
			return;

		if (index >= aiCondition.Length) return;

		aiCondition[index]++;

		string keyName = "aiCondition" + index.ToString();
		stateMachine.SetIntValue(keyName.GetHashCode(), aiCondition[index]);
	}

    /// <summary>
    /// Starts a pause of time seconds; PathMovePause stays true until PathMovePauseControl clears
    /// it.
    /// </summary>
    public void SetPathMovePause(float time)
    {
        PathMovePause = true;
        pathMovePauseTime = time;
        startPathMovePause = true;
    }

    /// <summary>
    /// Counts the pause down in each LateUpdate while the boss moves. It ends only once the time is
    /// used up and no skill is running, so a skill in progress holds the pause past its time. While
    /// move is false the countdown does not run.
    /// </summary>
    void PathMovePauseControl()
	{
		if (startPathMovePause == false) return;
		if (move == false) return;

		pathMovePauseTime -= GameTimer.smoothDeltaTime;
		if (pathMovePauseTime <= 0 && bUseSkill == false)
		{
			PathMovePause = false;
			startPathMovePause = false;
		}
	}
	
    /// <summary>
    /// The HP bar is set before and after the base damage step. At zero life the main character is
    /// made unbeatable by skill, drop items spawn at itemDropPosObj or the boss position, weapons,
    /// colliders and movement stop, and either the die animation or the explosion sequence starts;
    /// both end in ForceDie. Parts still alive that have a life UI are forced to die with the boss.
    /// </summary>
    public override void HarmDamage(int nDamage)
    {
		if (gameObject.activeSelf == false || unitControlManagerInstance == null) return;

		this.unitControlManagerInstance.SetBossHP(GetGameInfo.life);
		
		SetHitEffectColor();

        base.HarmDamage(nDamage);

		this.unitControlManagerInstance.SetBossHP(GetGameInfo.life);

        if (GetGameInfo.life <= 0)
        {
			if (unitControlManagerInstance.MainCharacter != null)
				unitControlManagerInstance.MainCharacter.UnbeatableBySkill = true;

			Vector3 dropPos = this.transform.position;
			if (itemDropPosObj != null) dropPos = itemDropPosObj.transform.position;

            unitControlManagerInstance.MakeBossDropItem(dropPos);

            SetAttack(false);
            SetColliderEnable(false);
			move = false; stateMachine.SetBoolValue("Move".GetHashCode(), move);
			
			// A 1000-second pause; with move now false, PathMovePauseControl returns before
			// counting it down.
			startPathMovePause = true;
			pathMovePauseTime = 1000;

            if (hasDieAni)
            {
				if (unitObject != null)
				{
					dieAfterDieAni = true;
					stateMachine.SetBoolValue("Die".GetHashCode(), dieAfterDieAni);
					unitObject.SetBool("Die", true);
				}
            }
            else
            {
                bShowDieEffect = true;
            }

            if (enemyPart != null)
            {
                for (int i = 0; i < enemyPart.Length; i++)
                {
                    if (enemyPart[i].enemy == null) continue;
                    if (enemyPart[i].enemy.GetGameInfo.life <= 0) continue;
                    if (enemyPart[i].enemy.lifeUI == null) continue;
                    enemyPart[i].enemy.ForceDie();
                }
            }
        }
    }
	
	/// <summary>
	/// Called by the FSM; the FSM's skillIndex value is read as a position in the skillIndex array.
	/// UseSkill is set before the position is checked, so it is on even when the position is out of
	/// range and no skill starts.
	/// </summary>
	public void CallUseSkill()
	{
		if (skillIndex == null || skillIndex.Length <= 0) return;
		
		bUseSkill = true;
		stateMachine.SetBoolValue("UseSkill".GetHashCode(), bUseSkill);
		
		int useSkillIndex = stateMachine.GetIntValue("skillIndex".GetHashCode());
		if (useSkillIndex < 0 || useSkillIndex >= skillIndex.Length)
		{ // 없는 스킬;
			return;
		}
		
		UseSkillImmediate(skillIndex[useSkillIndex]);
		// The table index, not the array position, is kept for the stun lookup in the trigger
		// handlers.
		currentSkillIndex = skillIndex[useSkillIndex];
	}
	
	/// <summary>
	/// Ends a skill. Movement comes back only if the boss is still alive, and both flags are pushed
	/// to the FSM.
	/// </summary>
	public void UseSkillend()
	{      
		if ( GetGameInfo.life > 0) move = true;
		bUseSkill = false;
		
		stateMachine.SetBoolValue("Move".GetHashCode(), move);
		stateMachine.SetBoolValue("UseSkill".GetHashCode(), bUseSkill);
	}
	


    /// <summary>
    /// Turns the body colliders and every part's colliders on or off; null body colliders are
    /// skipped. Death turns them off and Reuse turns them back on.
    /// </summary>
    public void SetColliderEnable(bool enable)
    {
        if (collisionCollider != null)
        {
            for (int i = 0; i < collisionCollider.Length; i++)
            {
                if (collisionCollider[i] == null)
                    continue;
                collisionCollider[i].enabled = enable;
            }
        }

        if (enemyPart != null)
        {
            for (int i = 0; i < enemyPart.Length; i++)
            {
                if (enemyPart[i].enemy == null)
                    continue;
                if (enemyPart[i].enemy.collider2DList != null)
                {
                    for (int j = 0; j < enemyPart[i].enemy.collider2DList.Length; j++)
                        enemyPart[i].enemy.collider2DList[j].enabled = enable;
                }
            }
            
        }

    }
	
	// 도망갈수 있는 상태 인지 보는함수, 목표치가 다채워졌을 경우, 도망;
	public void SetGoalActChange()
	{
		// Only the first positive counter is decremented per call. With counts {0, 2}, the first
		// call takes index 1 to 1 and the second takes it to 0. That stops both sides' attacks,
		// raises ActChange in the FSM and, when actChangeEffectObj[1] exists, starts the run-away
		// explosions at it.
		if (this.actChangeGoalCount.Length <= 0) return; // 도망갈수 있는 타입은 0이상;
		
		for (int i = 0; i < actChangeGoalCount.Length; i++)
		{
			if (actChangeGoalCount[i] <= 0) continue;
			// 각 파츠 중 도망할수 있는 상태이며, 목표치에 도달했으며, 보스 Decide;

			actChangeGoalCount[i]--;
			if (actChangeGoalCount[i] <= 0)
			{				
				if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null)
					unitControlManagerInstance.MainCharacter.SetAttack(false);
				SetAttack(false);
				actChange = true;
				
				stateMachine.SetBoolValue("ActChange".GetHashCode(), actChange);
				if (actChangeEffectObj != null && i < actChangeEffectObj.Length)
					if (actChangeEffectObj[i] != null)
					{
						showRunAwayEffect = true;
						actChangeEffectPos = actChangeEffectObj[i];
					}
			}
			break;
		}
	}
	
	/// <summary>
	/// Called by the FSM when the act change ends; restores the main character's attack and clears
	/// ActChange.
	/// </summary>
	public void ActChangeEnd()
	{
		if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null)
			unitControlManagerInstance.MainCharacter.SetAttack(true);

		// Action End Time은 화면 밖으로 나간 시간이기 때문에 메인 캐릭터 공격을 다시 ON 시켜줌;
	
		actChange = false;		
		stateMachine.SetBoolValue("ActChange".GetHashCode(), actChange);
	}
	
	public void CallDestroy()
	{
		ForceDie();
	}
	
	/// <summary>
	/// Unparents every child of each projectile slot and turns off the skill collider and run-away
	/// effect. It then adds exp and score from this level's table entries and plays the blink, the
	/// bomb effect at dieEffectObj or the boss position, and the sound. Finally it hides the boss
	/// UI and releases all parts, nulling their references so the next MakeParts creates new ones,
	/// before restoring the hit color and the base death.
	/// </summary>
	public override void ForceDie()
    {
		for (int i = 0; i < this.bossWeaponInfo.Length; i++)
		{
			if (this.bossWeaponInfo[i].weapon == null) continue;
			for (int j = 0; j < bossWeaponInfo[i].weapon.projectileSlotData.Length; j++)
			{
				if (bossWeaponInfo[i].weapon.projectileSlotData[j].slot == null) continue;
				if (bossWeaponInfo[i].weapon.projectileSlotData[j].slot.childCount <= 0) continue;
				// Each pass moves child 0 out, so the loop ends once the slot is empty.
				while (bossWeaponInfo[i].weapon.projectileSlotData[j].slot.childCount > 0)
				{
					bossWeaponInfo[i].weapon.projectileSlotData[j].slot.GetChild(0).parent = null;
				}
			}
		}

		showRunAwayEffect = false;
		
		if (this.skillCollisionCollider != null)
			skillCollisionCollider.enabled = false;


        // GainExp and GainScore are indexed by level - 1 like the other per-level lists.
        this.dataManagerInstance.GetInGameData.gainExp += bossInfo.GainExp[GetGameInfo.level - 1];
		unitControlManagerInstance.SetScore(bossInfo.GainScore[GetGameInfo.level - 1]);
        StageManager.Instance.CurrentGroup.CurrentNode.PhaseScore += bossInfo.GainScore[GetGameInfo.level - 1];

		unitControlManagerInstance.ShowCurrentFace(true);
		
		// FX Flickering;
		Vector3 flickeringPos = new Vector3(240f, 400f, 50f);
		hfEffectManagerInstance.PlayEffect("FX_Blink", true, null, flickeringPos, 
		                                   Vector3.zero, Vector3.one, false);

		Vector3 dieEffectPos = transform.position;
		if (dieEffectObj != null) dieEffectPos = dieEffectObj.transform.position;

		// Boss UI Off;
		unitControlManagerInstance.ShowBossUI(false, 0.0f);

		// Boss SFX;
		hfEffectManagerInstance.PlayEffect("BossBomb", true, null, dieEffectPos, 
		                                   Vector3.zero, Vector3.one, false);
		gameSound.PlayAudio("Die_BossBigExp", false, eSoundType.FX);
		
		for (int i = 0; i < enemyPart.Length; i++)
		{
			if (this.enemyPart[i].slot == null) continue;
			if (this.enemyPart[i].enemy == null) continue;
			this.enemyPart[i].enemy.Release();
			this.enemyPart[i].enemy = null;
		}
		
		ReturnHitEffectColor();
		ReleaseParts();
		base.ForceDie();		
	}
	
	// 조각을 지우기만 해주는 함수;
	public void EnemyPartsRelease(int index)
	{
		// Drops the reference to one part without releasing it, so Release, ForceDie and SetAttack
		// skip it and the next MakeParts creates a new one.
		if (enemyPart.Length <= 0) return;
		if (enemyPart.Length <= index) return;
		if (enemyPart[index].enemy == null ) return;
		
		enemyPart[index].enemy = null;
	}
	
    
    /// <summary>
    /// Base release runs first, then each remaining part is released and every booster effect
    /// handle is stopped.
    /// </summary>
    public override void Release()
    {
		base.Release();

		if (this.enemyPart != null)
		{
			for (int i = 0 ; i < enemyPart.Length ; i++)
			{
				if (this.enemyPart[i].enemy == null) continue;
				this.enemyPart[i].enemy.Release();	
				this.enemyPart[i].enemy = null;
			}
		}

		if (boosterEffect != null)
		{
			for (int i = 0; i < boosterEffect.Length; i++)
				hfEffectManagerInstance.StopEffect(boosterEffect[i]);
		}
    }



	#endregion


	#region - etc func -


	/// <summary>
	/// Map-layer and inactive colliders are ignored. While the skill collider is on, touching the
	/// main character deals SkillActDamage and, for a STUN skill, stuns it with Arg2[0] of that
	/// skill. Body contact deals attackPower once if any body collider is enabled; the loop checks
	/// only that some collider is on, not which one was touched. Both hits can land in one call,
	/// and a character with ActSkill set takes neither.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (gameObject.activeSelf == false) return;
		if (other == null) return;
		if (other.gameObject.layer == (int)eUnitType.MAP) return;
		if (other.gameObject.activeSelf == false) return;

		if (skillCollisionCollider != null && skillCollisionCollider.enabled)
		{
			// 몬스터와 아이템은 제외 - 보스의 몸체와 충돌 했을 때 스킬-발동 되도록;
			if (other.gameObject.layer == (int)eUnitType.CHARACTER)
			{
				if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null) 
				{
                    if (unitControlManagerInstance.MainCharacter.gameObject.activeSelf && !unitControlManagerInstance.MainCharacter.ActSkill)
					{
						unitControlManagerInstance.MainCharacter.HarmDamage(SkillActDamage);

						// 스턴 줘야 하는 상황;
						if (unitControlManagerInstance.GetSkill(currentSkillIndex).SkillState == (int)eSkillState.STUN)
						{
							unitControlManagerInstance.MainCharacter.SetUnitState(eUnitState.STUN, unitControlManagerInstance.GetSkill(currentSkillIndex).Arg2[0]);
                            unitControlManagerInstance.MainCharacter.SetStun(true);
                            gameSound.PlayOneShotAudio("WBeetle_Attack_HornBody_Hit", eSoundType.FX);
                        }
					}
				}
			}
		}

		if (collisionCollider != null)
		{
			for (int i = 0 ; i < collisionCollider.Length ; i ++)
			{
				if (collisionCollider[i] == null) continue;
				if (collisionCollider[i].enabled == false) continue;

				if (other.gameObject.layer == (int)eUnitType.CHARACTER)
				{
					if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null) 
					{
                        if (unitControlManagerInstance.MainCharacter.gameObject.activeSelf && !unitControlManagerInstance.MainCharacter.ActSkill)
							unitControlManagerInstance.MainCharacter.HarmDamage((int)GetGameInfo.attackPower);
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Same rules as OnTriggerEnter2D, applied on every physics step the overlap lasts, so contact
	/// keeps dealing damage.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (gameObject.activeSelf == false) return;
		if (other == null) return;
		if (other.gameObject.activeSelf == false) return;
		if (other.gameObject.layer == (int)eUnitType.MAP) return;

		if (skillCollisionCollider != null && skillCollisionCollider.enabled)
		{
			// 몬스터와 아이템은 제외 - 보스의 몸체와 충돌 했을 때 스킬-발동 되도록;

			if (other.gameObject.layer == (int)eUnitType.CHARACTER)
			{
				if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null)
				{
                    if ( unitControlManagerInstance.MainCharacter.gameObject.activeSelf && !unitControlManagerInstance.MainCharacter.ActSkill)
					{
						unitControlManagerInstance.MainCharacter.HarmDamage(SkillActDamage);

						// 스턴 줘야 하는 상황;
						if (unitControlManagerInstance.GetSkill(currentSkillIndex).SkillState == (int)eSkillState.STUN)
						{
							unitControlManagerInstance.MainCharacter.SetUnitState(eUnitState.STUN, unitControlManagerInstance.GetSkill(currentSkillIndex).Arg2[0]);
                            unitControlManagerInstance.MainCharacter.SetStun(true);
                            gameSound.PlayOneShotAudio("WBeetle_Attack_HornBody_Hit", eSoundType.FX);
                        }
					}
				}
			}
		}

		if (collisionCollider != null)
		{
			for (int i = 0 ; i < collisionCollider.Length ; i ++)
			{
				if (collisionCollider[i] == null) continue;
				if (collisionCollider[i].enabled == false) continue;

				if (other.gameObject.layer == (int)eUnitType.CHARACTER)
				{
					if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null) 
					{
                        if (unitControlManagerInstance.MainCharacter.gameObject.activeSelf && !unitControlManagerInstance.MainCharacter.ActSkill)
							unitControlManagerInstance.MainCharacter.HarmDamage((int)GetGameInfo.attackPower);
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Runs while the die animation plays. Every frame it spawns one explosion of a random variant
	/// at scale 1.5, offset 200 toward the camera on z, -200 to 199 on x and -150 to 39 on y from
	/// the die point. After dieAniTime seconds it resets and calls ForceDie.
	/// </summary>
	void ExplosionEffect_DieAfterDieAni()
	{
		if (dieAfterDieAni == false) return;
		
		if (playDieSound == false)
		{
			gameSound.PlayOneShotAudio("Boss_Kill", eSoundType.FX);
			playDieSound = true;
		}
		
		SetBossMainAtkAnim(false);
		
		currentDieAniTime += GameTimer.smoothDeltaTime;
		explosionEffectName = "Explosion";
		
		// With ints the upper bound is excluded, so 0 to 3 map to the four variants and 0 keeps
		// "Explosion".
		int effNameInt = UnityEngine.Random.Range(0, 4);		
		if (effNameInt == 1)
			explosionEffectName = "Explosion02";
		else if (effNameInt == 2)
			explosionEffectName = "Explosion03";
		else if (effNameInt == 3)
			explosionEffectName = "Explosion04";

		if (dieEffectObj != null)
			bossHitEffectPos = dieEffectObj.transform.position;
		else
			bossHitEffectPos = this.transform.position;
		
		bossHitEffectPos.z -= 200.0f;
		bossHitEffectPos.x += UnityEngine.Random.Range(-200, 200);
		bossHitEffectPos.y += UnityEngine.Random.Range(-150, 40);

		explosionEffectScale = new Vector3(1.5f, 1.5f, 1.5f);
		hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, bossHitEffectPos, 
		                                   Vector3.zero, explosionEffectScale, false);

		if (currentDieAniTime >= dieAniTime )
		{
			playDieSound = false;			
			dieAfterDieAni = false; currentDieAniTime = 0;
			ForceDie();
		}
	}

	/// <summary>
	/// Spawns one burst every dieEffectDelayTime seconds (0.1 after InitData). With dieEffectObj,
	/// each burst is four explosions starting from the act change point, or from dieEffectObj when
	/// there is none, and it ends after 50 bursts, at least 5 seconds. Without it, each burst is
	/// one larger explosion near the boss and it ends after 30.
	/// </summary>
	void ExplosionEffect_RunAway()
	{
		if (showRunAwayEffect == false) return;

		if (playDieSound == false)
		{
			gameSound.PlayOneShotAudio("Boss_Kill", eSoundType.FX);
			playDieSound = true;
		}

		SetBossMainAtkAnim(false);

		currentRunAwayEffectTime += GameTimer.smoothDeltaTime;
		if (currentRunAwayEffectTime >= this.dieEffectDelayTime)
		{
			explosionEffectName = "Explosion";
			int effNameInt = UnityEngine.Random.Range(0, 4);		
			if (effNameInt == 1)
				explosionEffectName = "Explosion02";
			else if (effNameInt == 2)
				explosionEffectName = "Explosion03";
			else if (effNameInt == 3)
				explosionEffectName = "Explosion04";
			
			if (dieEffectObj != null)
			{
				if (actChangeEffectPos != null )
					bossHitEffectPos = actChangeEffectPos.transform.position;
				else
					bossHitEffectPos = dieEffectObj.transform.position;
				// The position is not reset inside this loop, so each offset adds to the last and
				// the four explosions drift outward, each 30 further on z.
				for (int i = 0 ; i < 4 ; i ++)
				{
					// x 랜던;
					bossHitEffectPos.x += UnityEngine.Random.Range(-150, 150);
					
					// y 랜던;
					bossHitEffectPos.y += UnityEngine.Random.Range(-100, 100);	

					// Z 오프셋 유니티 화면을 넓혀줌;
					bossHitEffectPos.z -= 30.0f;
					explosionEffectScale = Vector3.one;
					hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, bossHitEffectPos, 
					                                   Vector3.zero, explosionEffectScale, false);
				}
				
			}
			else 
			{
				bossHitEffectPos = this.transform.position;
				
				// x 랜던;
				bossHitEffectPos.x += UnityEngine.Random.Range(-100, 100);
				
				// y 랜던;
				bossHitEffectPos.y += UnityEngine.Random.Range(-50, 85);
				
				bossHitEffectPos.z -= 200.0f;
				explosionEffectScale = new Vector3(1.5f, 1.5f, 1.5f);
				hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, bossHitEffectPos, 
				                                   Vector3.zero, explosionEffectScale, false);
			}
			
			showRunAwayEffectCount ++;
			currentRunAwayEffectTime = 0;
			if (dieEffectObj != null)
			{
				if (showRunAwayEffectCount >= 50)
				{
					playDieSound = false; showRunAwayEffect = false; showRunAwayEffectCount = 0; 
				}
			}
			else
			{
				if (showRunAwayEffectCount >= 30)
				{
					playDieSound = false; showRunAwayEffect = false; showRunAwayEffectCount = 0; 
				}			
			}
		}
	}
	
	/// <summary>
	/// Explosion sequence for a boss without a die animation. It hides the boss UI, then at each
	/// delay spawns three explosions around dieEffectObj, each reset to that point, or one
	/// explosion near the boss. After DieEffectCount bursts (50 by default, at least 5 seconds at
	/// 0.1) it resets its state and calls ForceDie.
	/// </summary>
	void ExplosionEffect_Die()
	{
		if (bShowDieEffect == false ) return;

		if (playDieSound == false)
		{
			gameSound.PlayOneShotAudio("Boss_Kill", eSoundType.FX);
			playDieSound = true;
		}

		if (unitControlManagerInstance.bossUI != null)
			unitControlManagerInstance.bossUI.gameObject.SetActive(false);
		
		SetBossMainAtkAnim(false);
		
		currentTime += GameTimer.smoothDeltaTime;
		if (currentTime >= dieEffectDelayTime)
		{
			explosionEffectName = "Explosion";
			int effNameInt = UnityEngine.Random.Range(0, 4);		
			if (effNameInt == 1)
				explosionEffectName = "Explosion02";
			else if (effNameInt == 2)
				explosionEffectName = "Explosion03";
			else if (effNameInt == 3)
				explosionEffectName = "Explosion04";
			
			if (dieEffectObj != null)
			{
				for (int i = 0 ; i < 3 ; i ++)
				{
					bossHitEffectPos = dieEffectObj.transform.position;
					
					// x 랜던;
					bossHitEffectPos.x += UnityEngine.Random.Range(-150, 150);
					
					// y 랜던;
					bossHitEffectPos.y += UnityEngine.Random.Range(-150, 150);	
					
					// Z 오프셋 유니티 화면을 넓혀줌;
					bossHitEffectPos.z -= 30.0f;
					explosionEffectScale = Vector3.one;
					hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, bossHitEffectPos, 
					                                   Vector3.zero, explosionEffectScale, false);
				}			
			}
			else 
			{
				bossHitEffectPos = this.transform.position;
				
				// x 랜던;
				bossHitEffectPos.x += UnityEngine.Random.Range(-100, 100);
				
				// y 랜던;
				bossHitEffectPos.y += UnityEngine.Random.Range(-50, 85);
				
				bossHitEffectPos.z -= 200.0f;
				explosionEffectScale = new Vector3(1.5f, 1.5f, 1.5f);
				hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, bossHitEffectPos, 
				                                   Vector3.zero, explosionEffectScale, false);
			}
			showDieEffectCount ++;
			currentTime = 0;
			if (showDieEffectCount >= DieEffectCount)
			{
				dieAfterDieAni = false; currentDieAniTime = 0; bShowDieEffect = false;
				showDieEffectCount = 0;
				ForceDie();
			}
		}
	}
	
	/// <summary>
	/// Each sequence returns at once unless its own flag is set; they share playDieSound and
	/// bossHitEffectPos.
	/// </summary>
	void ShowExplosionEffect()
	{
		ExplosionEffect_DieAfterDieAni();
		ExplosionEffect_RunAway();
		ExplosionEffect_Die();
	}
	
	#endregion

	#region - unity func -

	// Update is called once per frame
	void Update()
	{
		PrevUpdate();	
		PostUpdate();	

		// Appearance lockout: once bossAppearAtkStopTime (3.5 s by default) has passed, the main
		// character may attack again and the timer resets.
		if (bossAppearAtkStop)
		{
			this.curBossAppearAtkStopTime += GameTimer.smoothDeltaTime;
			if (curBossAppearAtkStopTime >= bossAppearAtkStopTime)
			{
				if (unitControlManagerInstance != null && unitControlManagerInstance.MainCharacter != null)
					unitControlManagerInstance.MainCharacter.SetAttack(true);
				
				bossAppearAtkStop = false;
				curBossAppearAtkStopTime = 0f;
			}
		}
	}
	
	// LateUpdate is called after all Update functions have been called.
	void LateUpdate()
	{	
		// LateUpdateSkillFSM runs first; the rest is skipped once the object is inactive, for
		// example after Show(false) earlier in the frame.
		LateUpdateSkillFSM();	
		if (gameObject.activeSelf == false) return;
		ShowExplosionEffect();
		
		if (this.GetHitEffect != null)
			GetHitEffect.LateUpdate();

		PathMovePauseControl();
		
	}
	#endregion
}
