/*
 * Builds an enemy from a data-table row and runs it through spawn, combat, death and pooling.
 * Create (first spawn) and ReUse (pooled respawn) derive level-indexed life, attack power and
 * attack speed, build or reset the weapon, apply an immediate skill, attach booster effects and
 * queue hidden drop items, then leave the unit hidden with firing off until Show(true). Each frame
 * Update runs the base unit update, a timed body-rush skill trigger, the attack animation and the
 * hit timers. HarmDamage refreshes the life bar and calls ForceDie at zero life. ForceDie pays
 * experience and score, releases the queued drops and finally raises onEnemyDie with the part
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : BaseUnit
{
	/// <summary>
	/// Stays -1 until Create stores createIndex.
	/// </summary>
	int myIndex = -1;
	
	public int Myindex
	{
		get { return myIndex; }
		set { myIndex = value; }
	}

	/// <summary>
	/// Supplies the per-level lists (Life, AttackPower, AttackSpeed, ShotCount, SkipTime, GainExp,
	/// GainScore); level is 1-based, so every lookup uses level - 1 and level 1 reads element 0.
	/// </summary>
	UnityEngine.DataTable.ST_ENEMY enemyInfo;
	public UnityEngine.DataTable.ST_ENEMY EnemyInfo
	{
		get { return enemyInfo; }
		set { enemyInfo = value; }
	}

	Weapon weapon;
	public Weapon GetWeapon
	{
		get { return weapon; }
		set { weapon = value; }
	}
	
	public Transform mainWeaponSlot = null;
	public Transform[] boosterSlot = null;

	public string explosionEffect = "";
	
	/// <summary>
	/// Filled by PreMakeDropItem and drained by MakeDropItem on death; Release sets it to null and
	/// PreMakeDropItem builds a new queue.
	/// </summary>
	Queue<Item> dropItems = new Queue<Item>();
	public EnemyLifeUI lifeUI = null;
	public string attackAniName = "";
	UnityEngine.DataTable.ST_SKILL skill;
	public UnityEngine.DataTable.ST_SKILL Skill
	{
		get{return skill;}
		set{skill = value;}
	}

	string normalBooster = "EnemyBooster";
	/// <summary>
	/// The collider list.
	/// 0:MainCollider
	/// </summary>
	public Collider2D[] collider2DList = null;
	
	/// <summary>
	/// Stun adds frame time here until it exceeds UnitState.arg[0].
	/// </summary>
	float checkTime = 0.0f;					// Stun, Poison time

	bool hitMove = false;					// 애니메이션 인터럽트 여부.
	public bool HitMove
	{
		get{return hitMove;}
		set{hitMove = value;}
	}

	/// <summary>
	/// CheckHitMove counts this up while hitMove is set; once it passes 0.5 seconds hitMove is
	/// cleared.
	/// </summary>
	float hitTime = 0.0f;
	
	bool showHitEffect = false;					// 히트 효과 보이기 여부
	public bool ShowHitEffect
	{
		get{return showHitEffect;}
		set{showHitEffect = value;}
	}

	/// <summary>
	/// CheckShowHitEffect counts this up until it reaches the constant ShowHitEffectInterval, then
	/// clears showHitEffect.
	/// </summary>
	float showHitEffectTime = 0.0f;
	
	int partIndex = 0;
	public int PartIndex
	{
		get{return partIndex;}
		set{partIndex = value;}
	}

	float currentTime = 0.0f;

	/// <summary>
	/// Elapsed time toward SkillActTime, advanced only by ActSkillTimer.
	/// </summary>
	float currentSkillActTime = 0.0f;

	/// <summary>
	/// Only overwritten when the Life list has an entry for the level, so a missing entry leaves
	/// the previous value (0 after Create).
	/// </summary>
	int totalLife = 0;

	/// <summary>
	/// Set together with visibility by Show and ShowParts; ActSkillTimer does nothing while it is
	/// false.
	/// </summary>
	bool actTimeSkill = false;

	string explosionEffectName = "Explosion";
	/// <summary>
	/// Range with int bounds excludes the maximum, giving 0 to 3; PlayExplosion draws a new value
	/// on every call.
	/// </summary>
	int explosionEffectNum = UnityEngine.Random.Range(0, 4);

	int collideDamage = 0;

	/// <summary>
	/// Snapshot of property taken at the end of Create and ReUse; ReUse restores it before Init so
	/// changes made during the previous life do not carry over.
	/// </summary>
	eUnitProperty orignProperty;

	/// <summary>
	/// Clears hit movement and hit effect state and caches both characters from the control
	/// manager; both Create and ReUse start here.
	/// </summary>
	void InitData()
	{
		InitInstance();
		hitMove = false;
		hitTime = 0;
		showHitEffect = false;
		showHitEffectTime = 0;
		mainCharacter = UnitControlManager.Instance.MainCharacter;
		subCharacter = UnitControlManager.Instance.SubCharacter;
	}
	
	Effect boosterEffect = null;
	List<Effect> boosterEffects = new List<Effect>();
	Effect destroyEffect = null;

	/// <summary>
	/// Tracked effects are stopped and the list emptied, so a following MakeBooster starts from an
	/// empty list instead of stacking on old entries.
	/// </summary>
	private void StopBoosterEffects()
	{
		for(int i = 0; i < boosterEffects.Count; i++)
		{
			if(boosterEffects[i] != null)
			{
				hfEffectManagerInstance.StopEffect(boosterEffects[i]);
			}
		}
		boosterEffects.Clear();
	}
	
	public void Create(UnityEngine.DataTable.ST_ENEMY createData, eUnitType type, int createIndex, int level = 1)
	{
		InitData();
		myIndex = createIndex;
		enemyInfo = createData;
		unitType = type;
		totalLife = 0;
		if(unitType == eUnitType.ENEMY)
		{
			if(enemyInfo.Life != null  &&  enemyInfo.Life.Count > level - 1)
			{
				// Enemies gain 5% of base life per stage count; for example Life[0] = 100 and
				// StageCount = 4 give 100 + 0.2 * 100 = 120, with the cast dropping any fraction.
				totalLife = (int)(enemyInfo.Life[level - 1] + (stageManagerInstance.StageCount * 0.05f) * enemyInfo.Life[level - 1]);
			}
		}
		else if(unitType == eUnitType.ENEMY_PART  ||  unitType == eUnitType.ENEMY_SUMMON)
		{
			if(enemyInfo.Life != null  &&  enemyInfo.Life.Count > level - 1)
			{
				// Parts and summons use the table value without stage scaling.
				totalLife = enemyInfo.Life[level - 1];
			}
		}
		
		GameInfo gameInfo = new GameInfo();
		gameInfo.level = level;
		gameInfo.life = totalLife;

		if(enemyInfo.AttackPower != null  &&  enemyInfo.AttackPower.Count > level - 1)
		{
			gameInfo.attackPower = enemyInfo.AttackPower[level - 1];
		}

		if(enemyInfo.AttackSpeed != null  &&  enemyInfo.AttackSpeed.Count > level - 1)
		{
			gameInfo.attackSpeed = enemyInfo.AttackSpeed[level - 1];
		}
		
		// Init must run before MakeWeapon, which reads GetGameInfo.level and attackSpeed.
		Init(gameInfo);
		
		MakeWeapon();
		PreCreateProjectile();
		SetSkill();
		MakeBooster(normalBooster);
		
		// The unit starts hidden, with boosters off and no firing; a later Show(true) turns it on.
		ShowBooster(false);
		Show(false);
		SetFire(false);
		
		PreMakeDropItem();
		
		// Pushes the freshly cleared hitMove flag into the state machine so the AI does not keep a
		// hit reaction from earlier.
		stateMachine.SetBoolValue("HitMove".GetHashCode(), hitMove);
		
		orignProperty = property;

		if(lifeUI != null)
		{
			lifeUI.Init(totalLife);
			lifeUI.SetHP(totalLife);
		}
	}
	
	/// <summary>
	/// Respawns a pooled enemy, keeping the enemyInfo and unitType set by Create. The GameObject is
	/// reactivated first, and the existing weapon is reset instead of rebuilt.
	/// </summary>
	public void ReUse(int level = 1)
	{
		this.gameObject.SetActive(true);
		InitData();
		if(unitType == eUnitType.ENEMY)
		{
			if(enemyInfo.Life != null  &&  enemyInfo.Life.Count > level - 1)
			{
				totalLife = (int)(enemyInfo.Life[level - 1] + (stageManagerInstance.StageCount * 0.05f) * enemyInfo.Life[level - 1]);
			}
		}
		else if(unitType == eUnitType.ENEMY_PART  ||  unitType == eUnitType.ENEMY_SUMMON)
		{
			if(enemyInfo.Life != null  &&  enemyInfo.Life.Count > level - 1)
			{
				totalLife = enemyInfo.Life[level - 1];
			}
		}
		
		GameInfo gameInfo = new GameInfo();
		gameInfo.level = level;
		gameInfo.life = totalLife;

		if(enemyInfo.AttackPower != null  &&  enemyInfo.AttackPower.Count > level - 1)
		{
			gameInfo.attackPower = enemyInfo.AttackPower[level - 1];
		}

		if(enemyInfo.AttackSpeed != null  &&  enemyInfo.AttackSpeed.Count > level - 1)
		{
			gameInfo.attackSpeed = enemyInfo.AttackSpeed[level - 1];
		}
		
		// Restored before Init so Init sees the property the enemy had when it was set up.
		property = orignProperty;
		Init(gameInfo);
		
		ResetMaterial();
		
		ResetWeapon();
		SetSkill();
		StopBoosterEffects();
		MakeBooster(normalBooster);
		stateMachine.SetBoolValue("HitMove".GetHashCode(), hitMove);
		Show(false);
		SetFire(false);
		PreMakeDropItem();
		
		orignProperty = property;

		if(lifeUI != null)
		{
			lifeUI.Init(totalLife);
			lifeUI.SetHP(totalLife);
		}
	}
	
	/// <summary>
	/// Only runs when the row names a weapon. SKIP shots take the per-level shot count and skip
	/// time, and CONTINUE zeroes both. The weapon is placed at the origin of mainWeaponSlot and
	/// left unequipped until SetFire(true).
	/// </summary>
	void MakeWeapon()
	{
		if(!string.IsNullOrEmpty(enemyInfo.WeaponName))
		{
			Weapon.WeaponData data = new Weapon.WeaponData();
			data.prefabName = enemyInfo.WeaponName;
			data.level = this.GetGameInfo.level;
			data.fireSpeed = this.GetGameInfo.attackSpeed;
			data.ownerUnit = this;

			data.shotType = (eWeaponShotType)enemyInfo.ShotType;
			if(data.shotType == eWeaponShotType.SKIP)
			{
				data.shotCount = enemyInfo.ShotCount[GetGameInfo.level - 1];
				data.skipTime = enemyInfo.SkipTime[GetGameInfo.level - 1];
			}
			else if(data.shotType == eWeaponShotType.CONTINUE)
			{
				data.shotCount = 0;
				data.skipTime = 0f;
			}
			
			weapon = unitManagerInstance.CreateWeapon(data);
			if(weapon != null)
			{
				weapon.gameObject.transform.parent = mainWeaponSlot;
				weapon.gameObject.transform.localPosition = Vector3.zero;
				weapon.Equiped = false;
				weapon.AttackAniName = attackAniName;
			}
		}
	}

	/// <summary>
	/// Rewrites the level-dependent values on the existing weapon: its SlotInfoCount comes from
	/// actSlotCount[level - 1] and its fire delay goes back to OrignFireDelayTime.
	/// </summary>
	void ResetWeapon()
	{
		if(weapon == null)
		{
			return;
		}

		weapon.WeaponInfo.level = this.GetGameInfo.level;
		weapon.WeaponInfo.fireSpeed = this.GetGameInfo.attackSpeed;
		weapon.SlotInfoCount = weapon.actSlotCount[GetGameInfo.level - 1];
		weapon.fireDelayTime = weapon.OrignFireDelayTime;

		if(weapon.WeaponInfo.shotType == eWeaponShotType.SKIP)
		{
			weapon.WeaponInfo.shotCount = enemyInfo.ShotCount[GetGameInfo.level - 1];
			weapon.WeaponInfo.skipTime = enemyInfo.SkipTime[GetGameInfo.level - 1];
		}
	}
	
	/// <summary>
	/// Does the same work as PreCreateProjectile but waits one frame after each resource load. The
	/// loop is bracketed by LoadingStep++ and LoadingStep--.
	/// </summary>
	public IEnumerator PreCreateProjectileCoroutine()
	{
		if(weapon != null  &&  unitManagerInstance != null)
		{
			if(gameSceneManagerInstance != null)
			{
				gameSceneManagerInstance.LoadingStep++;
			}
			
			for(int i = 0; i < weapon.projectileSlotData.Length; i++)
			{
				for(int j = 0; j < weapon.projectileSlotData[i].projectilePrefabName.Length; j++)
				{
					// The pool is looked up by the hash of the prefab name; only names not already
					// pooled get loaded.
					if(unitManagerInstance.IsInProjectilePool(weapon.projectileSlotData[i].projectilePrefabName[j].GetHashCode()) != null)
					{
						// 있음
					}
					else
					{
						// 없음
						Projectile.InitData projectileInfo = new Projectile.InitData();
						projectileInfo.prefabName = weapon.projectileSlotData[i].projectilePrefabName[j];
						
						if(projectileInfo == null)
						{
							continue;
						}
						
						unitManagerInstance.LoadProjectileResource(projectileInfo.prefabName);
						yield return 0;
					}
				}
			}
			
			if(gameSceneManagerInstance != null)
			{
				gameSceneManagerInstance.LoadingStep--;
			}
		}
	}
	
	/// <summary>
	/// Synchronous version: loads the resource for every projectile prefab name on every slot that
	/// is not yet in the pool, all within one call.
	/// </summary>
	void PreCreateProjectile()
	{
		if(weapon == null)
		{
			return;
		}
		
		if(unitManagerInstance == null)
		{
			return;
		}
		
		for(int i = 0; i < weapon.projectileSlotData.Length; i++)
		{
			for(int j = 0; j < weapon.projectileSlotData[i].projectilePrefabName.Length; j++)
			{
				if(unitManagerInstance.IsInProjectilePool(weapon.projectileSlotData[i].projectilePrefabName[j].GetHashCode()) != null)
				{
					// 있음
				}
				else
				{
					// 없음
					Projectile.InitData projectileInfo = new Projectile.InitData();
					projectileInfo.prefabName = weapon.projectileSlotData[i].projectilePrefabName[j];
					
					if(projectileInfo == null)
					{
						continue;
					}
					
					unitManagerInstance.LoadProjectileResource(projectileInfo.prefabName);
				}
			}
		}
	}

	/// <summary>
	/// A SkillIndex of 0 or less means no skill. An immediate skill is applied at once, and state
	/// 26 also arms SkillActTime from RunTime (truncated to int), which ActSkillTimer later reads.
	/// </summary>
	void SetSkill()
	{
		if(enemyInfo.SkillIndex > 0)
		{
			skill = dataManagerInstance.GetSkillTable(enemyInfo.SkillIndex);
			if(skill != null)
			{
				InitSkill(skill);
				if(skill.SkillType == 0)		// Immediate
				{
					UseSkillImmediate((eSKILL)skill.SkillState, this);
					if(skill.SkillState == 26)
					{
						SkillActTime = (int)skill.RunTime;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays one effect per booster slot, parented to that slot, and records each in
	/// boosterEffects; boosterEffect ends up holding the last one.
	/// </summary>
	void MakeBooster(string boosterName)
	{
		if(boosterSlot == null)
		{
			return;
		}
		
		for(int i = 0; i < boosterSlot.Length; i++)
		{
			boosterEffect = hfEffectManagerInstance.PlayEffect(boosterName, false, boosterSlot[i], boosterSlot[i].position, Vector3.zero, Vector3.one);
			boosterEffects.Add(boosterEffect);
		}
	}

	/// <summary>
	/// Sets Attack only when the object is active, has a unit object, the weapon is equipped and
	/// the row enables attack animation; nothing here sets it back to false.
	/// </summary>
	void PlayAtkAni()
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}

		if(unitObject == null  ||  weapon == null)
		{
			return;
		}
		
		if(!weapon.Equiped)
		{
			return;
		}

		if(!enemyInfo.IsAtkAni)
		{
			return;
		}

		unitObject.SetBool("Attack", weapon.Equiped);
	}

	/// <summary>
	/// If the queue still holds items from a life that ended without dropping them, they are kept
	/// and nothing new is created. Table rows that are missing or fail to create are skipped, and
	/// each created item is hidden until it drops.
	/// </summary>
	void PreMakeDropItem()
	{
		if(enemyInfo.Item.Count <= 0)
		{
			return;
		}
		
		if(dropItems == null)
		{
			dropItems = new Queue<Item>();
		}
		else
		{
			if(dropItems.Count > 0)
			{
				return;
			}
		}
		
		dropItems.Clear();
		for(int i = 0; i < enemyInfo.Item.Count; i++)
		{
			UnityEngine.DataTable.ST_ITEM data = dataManagerInstance.GetItemTable(enemyInfo.Item[i]);
			if(data != null)
			{
				Item item = unitManagerInstance.CreateItem(data);
				if(item == null)
				{
					continue;
				}
				
				item.Show(false);
				dropItems.Enqueue(item);
			}
		}
	}
	
	void MakeDropItem()
	{
		if(dropItems == null)
		{
			return;
		}
		
		if(dropItems.Count <= 0)
		{
			return;
		}
		
		// The count is read once before the loop because each Dequeue shrinks the queue.
		int count = dropItems.Count;
		
		float delayTime = 0.01f;
		for(int i = 0; i < count; i++)
		{
			// Staggers the drops: the first item gets 0.04 s, the next 0.07 s, then 0.10 s, and so
			// on.
			delayTime += 0.03f;
			dropItems.Dequeue().ReUse(delayTime, this.transform.position);
		}
	}
	
	public void SetFire(bool fire)
	{
		if(weapon == null)
		{
			return;
		}
		
		weapon.Equiped = fire;
	}
	
	/// <summary>
	/// Collider, active state, firing and the skill timer all switch together; ShowParts does the
	/// same but leaves the weapon alone.
	/// </summary>
	public void Show(bool show)
	{
		if(this.transform.collider2D != null)
		{
			this.transform.collider2D.enabled = show;
		}
		
		this.gameObject.SetActive(show);
		
		SetFire(show);
		
		actTimeSkill = show;
	}

	public void ShowParts(bool show)
	{
		if(this.transform.collider2D != null)
		{
			this.transform.collider2D.enabled = show;
		}
		
		this.gameObject.SetActive(show);

		actTimeSkill = show;
	}
	
	public void EnableAI(bool enable)
	{
		stateMachine.enabled = enable;
	}
	
	public void SetEnableCollider(bool enable)
	{
		if(this.transform.collider2D == null)
		{
			return;
		}
		
		this.transform.collider2D.enabled = enable;
	}
	
	/// <summary>
	/// Raised at the end of ForceDie with partIndex.
	/// </summary>
	public delegate void OnEnemyDie(int partsIndex);
	public OnEnemyDie onEnemyDie = null;
	
	public LinkedListNode<Enemy> listNode;
	
	/// <summary>
	/// Swaps the weapon prefab but keeps the current equipped state. The old weapon is released
	/// before the new one is created. If creation fails, weapon stays null and later weapon calls
	/// return early.
	/// </summary>
	public void ChangeMainWeapon(string weaponName, float weaponSpeed)
	{
		if(weapon == null)
		{
			return;
		}
		bool weaponEquiped = weapon.Equiped;
		
		Weapon.WeaponData data = new Weapon.WeaponData();
		data.prefabName = weaponName;
		weapon.Release();
		data.level = this.GetGameInfo.level;
		data.fireSpeed = weaponSpeed;
		data.ownerUnit = this;
		
		data.shotType = (eWeaponShotType)enemyInfo.ShotType;
		if(data.shotType == eWeaponShotType.SKIP)
		{
			data.shotCount = enemyInfo.ShotCount[GetGameInfo.level - 1];
			data.skipTime = enemyInfo.SkipTime[GetGameInfo.level - 1];
		}
		else if(data.shotType == eWeaponShotType.CONTINUE)
		{
			data.shotCount = 0;
			data.skipTime = 0f;
		}
		
		weapon = unitManagerInstance.CreateWeapon(data);
		if(weapon == null)
		{
			return;
		}
		
		weapon.gameObject.transform.parent = mainWeaponSlot.transform;
		weapon.gameObject.transform.localPosition = Vector3.zero;
		weapon.Equiped = weaponEquiped;
	}
	
	/// <summary>
	/// Returns true only when the object is active and has a unit object.
	/// </summary>
	public bool ChangeCharacterMoveAnim(bool move)
	{
		if(!this.gameObject.activeSelf)
		{
			return false;
		}
		if(unitObject == null)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Sets the ActSkill animator flag; returns false without change when inactive or without a
	/// unit object.
	/// </summary>
	public bool ChangeCharacterSkillAnim(bool actSkill)
	{
		if(!this.gameObject.activeSelf)
		{
			return false;
		}
		if(unitObject == null)
		{
			return false;
		}
		unitObject.SetBool("ActSkill", actSkill);
		return true;
	}
	
	public void ShowBooster(bool show)
	{
		if(boosterSlot == null)
		{
			return;
		}
		
		for(int i = 0; i < boosterSlot.Length; i++)
		{
			boosterSlot[i].gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// The early return on life &lt;= 0 keeps ForceDie from running twice for one enemy. The life
	/// bar is shown on the first hit and then updated.
	/// </summary>
	public override void HarmDamage(int nDamage)
	{
		// 내 life가 0이하면 아무것도 안함.
		if(GetGameInfo.life <= 0)
		{
			return;
		}
		
		base.HarmDamage(nDamage);
		
		if(lifeUI != null)
		{
			if(!lifeUI.gameObject.activeSelf)
			{
				lifeUI.Show(true);
			}
			lifeUI.SetHP(GetGameInfo.life);
		}
		
		SetHitEffectColor();
		
		if(GetGameInfo.life <= 0)
		{
			ForceDie();
		}
	}
	
	/// <summary>
	/// The buff is removed first so it cannot trigger again. Four projectiles are fired from this
	/// position, rotated 0, 90, 180 and 270 degrees about z, each dealing Arg1[level - 1] of the
	/// skill; it stops at the first projectile that fails to create.
	/// </summary>
	void BomberCross()
	{
		RemoveBuff(eSKILL.TRIGGER_BOMBER_CROSS);

		Projectile.InitData projectileInfo = new Projectile.InitData();

		projectileInfo.prefabName = skill.EffectName[0];

		projectileInfo.moveSpeed = 1000;
		projectileInfo.owner = null;
		projectileInfo.targetObj = null;
		
		for(int i = 0; i < 4; i++)
		{
			Projectile projectile = unitManagerInstance.CreateProjectile(projectileInfo, true, false);
			if(projectile == null)
			{
				return;
			}
			projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET;
			
			projectile.gameObject.layer = 24;
			
			projectile.OwnDamage = skill.Arg1[GetGameInfo.level - 1];
			// 회전..
			projectile.transform.rotation = Quaternion.identity;
			projectile.transform.Rotate(0, 0, 90 * i, Space.Self);
			
			Vector3 projectilePosition = base.transform.position;
			projectilePosition.z = 1000;
			projectile.transform.position = projectilePosition;
			projectile.SetChangeSpeedData(0.2f, 300f);
			
			projectile.SetFire(true);
		}
	}
	
	/// <summary>
	/// Plain enemies pick one of four explosion effects at random. A part also tells the current
	/// boss to change its goal and release this partIndex, and uses a double-size effect. A summon
	/// only plays the sound.
	/// </summary>
	public void PlayExplosion()
	{
		if(unitType == eUnitType.ENEMY)
		{
			explosionEffectNum = UnityEngine.Random.Range (0, 4);
			explosionEffectName = "Explosion";
			
			if(explosionEffectNum == 1)
			{
				explosionEffectName = "Explosion02";
			}
			else if(explosionEffectNum == 2)
			{
				explosionEffectName = "Explosion03";
			}
			else if(explosionEffectNum == 3)
			{
				explosionEffectName = "Explosion04";
			}
			
			hfEffectManagerInstance.PlayEffect(explosionEffectName, true, null, this.transform.position, Vector3.zero, Vector3.one);
			gameSound.PlayAudio("Die_Monster", false, eSoundType.FX);
		}
		else if(unitType == eUnitType.ENEMY_PART)
		{
			if(unitControlManagerInstance != null  &&  unitControlManagerInstance.CurrentBoss != null)
			{
				unitControlManagerInstance.CurrentBoss.SetGoalActChange();
				unitControlManagerInstance.CurrentBoss.EnemyPartsRelease(partIndex);
			}
			
			hfEffectManagerInstance.PlayEffect("BigEnemyExp", true, null, this.transform.position, Vector3.zero, new Vector3(2.0f, 2.0f, 2.0f));
			gameSound.PlayAudio("Boss_Skill_Explosion", false, eSoundType.FX);
		}
		else if(unitType == eUnitType.ENEMY_SUMMON)
		{
			gameSound.PlayAudio("Die_Monster", false, eSoundType.FX);
		}
	}
	
	/// <summary>
	/// Stops firing, then unparents every child of each projectile slot so they no longer follow
	/// this enemy's transform. It then pays experience, adds score to both the control manager and
	/// the current phase, stops boosters and fires the bomber cross if buffed. Drops are released
	/// except for summons, base.ForceDie runs, and the callback comes last.
	/// </summary>
	public override void ForceDie()
	{
		SetFire(false);

		if(weapon != null)
		{
			for(int i = 0; i < weapon.projectileSlotData.Length; i++)
			{
				if(weapon.projectileSlotData[i].slot == null)
				{
					continue;
				}
				
				if(weapon.projectileSlotData[i].slot.childCount <= 0)
				{
					continue;
				}
				
				while(weapon.projectileSlotData[i].slot.childCount > 0)
				{
					weapon.projectileSlotData[i].slot.GetChild(0).parent = null;
				}
			}
		}


		if(lifeUI != null)
		{
			lifeUI.Show(false);
		}

		PlayExplosion();

		// 경험치 올리기
		if(GetGameInfo.level - 1 < enemyInfo.GainExp.Count)
		{
			dataManagerInstance.GetInGameData.gainExp += enemyInfo.GainExp[GetGameInfo.level - 1];
		}
		
		// 스코어도 처리
		if(GetGameInfo.level - 1 < enemyInfo.GainScore.Count  &&  unitControlManagerInstance != null)
		{
			unitControlManagerInstance.SetScore(enemyInfo.GainScore[GetGameInfo.level - 1]);
		}
		
		// 페이즈 점수판 추가
		if(GetGameInfo.level - 1 < enemyInfo.GainScore.Count)
		{
			stageManagerInstance.CurrentGroup.CurrentNode.PhaseScore += enemyInfo.GainScore[GetGameInfo.level - 1];
		}
		
		StopBoosterEffects();
		
		if(BuffType.Contains(eSKILL.TRIGGER_BOMBER_CROSS))
		{
			BomberCross();
		}

		// 아이템 생성 - 메카드론은 제한적으로 생성..
		if(unitType != eUnitType.ENEMY_SUMMON)
		{
			MakeDropItem();
		}
		
		// color 다시 돌리기
		ReturnHitEffectColor();
		
		stageManagerInstance.CurrentGroup.CurrentNode.MakeDropItem(this.transform.position);
		base.ForceDie();
		
		if(onEnemyDie != null)
		{
			onEnemyDie(partIndex);
		}
	}
	
	/// <summary>
	/// Releases the base unit and the weapon, drops the queue reference and stops booster effects.
	/// </summary>
	public override void Release()
	{
		base.Release();
		
		if(weapon != null)
		{
			weapon.Release();
		}
		
		if(dropItems != null)
		{
			dropItems.Clear();
		}
		dropItems = null;
		
		StopBoosterEffects();
	}
	
	/// <summary>
	/// Once checkTime exceeds UnitState.arg[0], enemies and parts leave stun (summons only clear
	/// state) and firing resumes. Until then firing is forced off on every frame.
	/// </summary>
	void Stun()
	{
		checkTime += GameTimer.smoothDeltaTime;
		if(checkTime > (float)UnitState.arg[0])
		{
			if(unitType == eUnitType.ENEMY  ||  unitType == eUnitType.ENEMY_PART)
			{
				SetStun(false);
			}
			checkTime = 0.0f;
			SetFire(true);
			ClearUnitState();
		}
		else
		{
			SetFire(false);		// Enemy에선 녹이 슬기때문에 이 구문이 필요함.
		}
	}
	
	/// <summary>
	/// Parts never use hit movement. For other units the flag stays set in the state machine for
	/// 0.5 seconds of accumulated time, then is cleared.
	/// </summary>
	void CheckHitMove()
	{
		if(!hitMove  ||  unitType == eUnitType.ENEMY_PART)
		{
			return;
		}

		hitTime += GameTimer.smoothDeltaTime;
		if(hitTime <= 0.5f)
		{
			stateMachine.SetBoolValue("HitMove".GetHashCode(), hitMove);
		}
		else
		{
			hitMove = false;
			hitTime = 0.0f;
			stateMachine.SetBoolValue("HitMove".GetHashCode(), hitMove);
		}
	}
	
	void CheckShowHitEffect()
	{
		if(!showHitEffect)
		{
			return;
		}
		
		showHitEffectTime += GameTimer.smoothDeltaTime;
		if(showHitEffectTime >= dataManagerInstance.GetConstantValue().ShowHitEffectInterval)
		{
			showHitEffect = false;
			showHitEffectTime = 0.0f;
		}
	}
	
	/// <summary>
	/// Needs the unit shown, SkillActTime above zero and the TRIGGER_BODYRUSH buff. After
	/// SkillActTime seconds it loads the skill indexed by Arg1[0] of the current skill, turns the
	/// AI off and applies that skill; state 27 also sets SkillActDamage from Arg2[level - 1]. The
	/// timer then disarms until SkillActTime is set again.
	/// </summary>
	void ActSkillTimer()
	{
		if(!actTimeSkill)
		{
			return;
		}

		if(SkillActTime <= 0f)
		{
			return;
		}
		
		if(!BuffType.Contains(eSKILL.TRIGGER_BODYRUSH))
		{
			return;
		}
		
		currentSkillActTime += GameTimer.smoothDeltaTime;
		if(currentSkillActTime >= SkillActTime)
		{
			UnityEngine.DataTable.ST_SKILL skill = dataManagerInstance.GetSkillTable((int)this.skill.Arg1[0]);
			if(skill != null)
			{
				EnableAI(false);
				InitSkill(skill);
				UseSkillImmediate((eSKILL)skill.SkillState, skill, this);
				if(skill.SkillState == 27)
				{
					SkillActDamage = (int)skill.Arg2[GetGameInfo.level - 1];
				}
			}

			currentSkillActTime = 0f;
			SkillActTime = 0;
		}
	}
	
	/// <summary>
	/// Base updates run before the skill timer and animation; PlayAtkAni is skipped for parts.
	/// </summary>
	void Update()
	{
		PrevUpdate();
		
		PostUpdate();
		
		ActSkillTimer();
		
		if(unitType == eUnitType.ENEMY  ||  unitType == eUnitType.ENEMY_SUMMON)
		{
			PlayAtkAni();
		}

		CheckHitMove();
		CheckShowHitEffect();
	}
	
	/// <summary>
	/// Skipped while the game timer is paused.
	/// </summary>
	void LateUpdate()
	{
		if(GameTimer.Pause)
		{
			return;
		}
		
		if(this.GetHitEffect != null)
		{
			this.GetHitEffect.LateUpdate();
		}
	}
	
	
	Vector2 characterColliderPos;
	Vector2 colliderPos;
	
	Character mainCharacter = null;
	Character subCharacter = null;
	
	/// <summary>
	/// Ignores layer 20 and only handles layer 10. The main character is fetched again, and contact
	/// is skipped when it is inactive or both using a skill and unbeatable. With BODY_RUSH the
	/// enemy first takes its full remaining life as damage, then still deals attackPower
	/// (truncated) to the character.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}
		
		if(other == null)
		{
			return;
		}
		
		if(other.gameObject.layer == 20)
		{
			return;
		}

		if(other.gameObject.layer == 10)
		{
			if(unitControlManagerInstance == null)
			{
				return;
			}
			
			mainCharacter = unitControlManagerInstance.MainCharacter;
			if(mainCharacter == null  ||  !mainCharacter.gameObject.activeSelf  ||  (mainCharacter.ActSkill && mainCharacter.Unbeatable))
			{
				return;
			}
			
			if(BuffType.Contains(eSKILL.BODY_RUSH))
			{
				HarmDamage(GetGameInfo.life);
			}
			
			if(this.GetGameInfo == null)
			{
				return;
			}
			
			collideDamage = (int)GetGameInfo.attackPower;
			mainCharacter.HarmDamage(collideDamage);
		}
	}
	
	/// <summary>
	/// Repeats the contact damage on every physics step while overlapping. It first requires the
	/// cached main character to be neither using a skill nor unbeatable, then fetches it again and
	/// applies the same checks as OnTriggerEnter2D.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}

		if(other == null)
		{
			return;
		}

		if(!other.gameObject.activeSelf)
		{
			return;
		}

		if(other.gameObject.layer == 10)
		{
			if(mainCharacter != null)
			{
				if(!mainCharacter.ActSkill  &&  !mainCharacter.Unbeatable)
				{
					if(unitControlManagerInstance == null)
					{
						return;
					}
					
					mainCharacter = unitControlManagerInstance.MainCharacter;
					if(mainCharacter == null  ||  !mainCharacter.gameObject.activeSelf  ||  (mainCharacter.ActSkill && mainCharacter.Unbeatable))
					{
						return;
					}
					
					if(BuffType.Contains(eSKILL.BODY_RUSH))
					{
						HarmDamage(GetGameInfo.life);
					}
					
					if(this.GetGameInfo == null)
					{
						return;
					}
					
					collideDamage = (int)GetGameInfo.attackPower;
					mainCharacter.HarmDamage(collideDamage);
				}
			}
		}
	}
}
