/*
 * Runs one bullet or skill projectile from setup to removal. Create loads an InitData, resets
 * per-shot state and picks a collision layer from the owner; SetFire launches at once, while
 * StartCasting parks the shot with its state machine off until CheckCastingTime launches it. Each
 * LateUpdate then handles leaving the screen, acceleration, the one-time speed change, trail
 * restore and timed removal. Trigger callbacks pass hit units to CheckCollision, which picks base
 * damage from owner and target; the per-target methods scale it by create and damage type, add
 * splash and effects, and remove the shot unless it penetrates or pierces.
 */
using UnityEngine;
using static UnityEngine.DataTable;

using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class Projectile : BaseUnit {

	public Transform pivot;

	/// <summary>
	/// Chooses the hit branch in EnemyDamage, BigEnemyDamage and BossDamage and the off-screen
	/// margins in IsInArea; a SHOW_UI shot is removed when casting ends instead of launching.
	/// </summary>
	[Header("총알/공격유닛 타입")]
	public eProjectileCreateType projectileCreateType;

	/// <summary>
	/// Selects per-frame movement extras (ROCKET, CHANGE_SPEED), the random turn after each hit
	/// (REFRACTION), path data for the state machine, and the LASER_BEAM damage and collider rules.
	/// </summary>
	[Header("총알 액션 타입")]
	public eProjectileActionType projectileActionType;

	/// <summary>
	/// PENETRATE and PIERCING shots survive hits, EXPLORSION adds splash, DESTROY_BULLET only
	/// collides with enemy bullets; other types call ForceDie after a damaging hit or, for
	/// SKILLEFFECT_TARGET, set a latch that IsInArea turns into ForceDie 0.4 s later.
	/// </summary>
	[Header("데미지 타입")]
	public eProjectileDamageType projectileDamageType;


	/// <summary>
	/// From the second piercing hit on, damage is multiplied by (1 - rate); within the 0.2–1 range
	/// a hit of 100 becomes 80 at 0.2 and 0 at 1. The first hit is never reduced.
	/// </summary>
	[ Header("관통 총알 데미지 감소 비율") , Range ( 0.2f , 1f) ]
	public float piercingReduceRate;

	/// <summary>
	/// Seconds a PENETRATE shot must keep overlapping one collider before OnTriggerStay2D hits it
	/// again; at 0.1 with 0.016 s frames the time reaches 0.112 on the 7th frame.
	/// </summary>
	[Header("관통 시 체크되는 텀"), Range ( 0.01f, 0.5f) ]
	public float penetrateTerm;

	/// <summary>
	/// Multiplier for every PENETRATE hit, so 100 base damage deals 150 at 1.5.
	/// </summary>
	[Header("관통 시 추가 데미지"), Range(1, 3f)]
	public float penetrateAtkRate;

	/// <summary>
	/// Scales the damage handed to ExplosionDamage, so a 200 hit at rate 0.5 splashes 100 on each
	/// enemy in range.
	/// </summary>
	[Header("범위 데미지 배율"), Range (0.01f, 2f)]
	public float explosionDamageRate;

	/// <summary>
	/// Effect played at the splash center and at each splashed enemy; an empty name skips the
	/// effect but not the splash damage.
	/// </summary>
	public string explosionEffectName;

	/// <summary>
	/// When false, the hit effect sits one collider height above the center of this projectile's
	/// own collider; when true it uses the target's position.
	/// </summary>
	[Header ( "HIT 이펙트를 총알이 아닌 대상 위치에 표시할 지" )]
	public bool attachHitEffect;

	/// <summary>
	/// 총알 경로 오브젝트
	/// projectileActionType == eProjectileActionType.PATH일 때(ai에서 이참조하기 때문에 public으로 만듬
	/// </summary>
	public FSM.PathSystem pathSystem;

	/// <summary>
	/// Set by SetFire and by the casting countdown; while false, LateUpdate runs only the casting
	/// countdown.
	/// </summary>
	bool bFire = false;
	public bool BFire {
		get { return bFire; }
	}

	public LinkedListNode<Projectile> thisNode;


	/// <summary>
	/// Fixed damage that replaces the computed value in several skill-effect branches and is the
	/// base damage of ownerless shots.
	/// </summary>
	private float ownDamage = 0F;
	public float OwnDamage {
		set { ownDamage = value; }
		get { return ownDamage; }
	}

	/// <summary>
	/// Fraction of a target's life for its current level dealt by life-based skill hits; life 2000
	/// at rate 0.3 gives 600.
	/// </summary>
	private float ownDamageRate = 0F;
	public float OwnDamageRate {
		set { ownDamageRate = value; }
		get { return ownDamageRate; }
	}
	/// <summary>
	/// Scratch damage written by CheckCollision and passed to the damage methods; it persists
	/// between hits, so a branch that assigns nothing reuses the previous hit's value.
	/// </summary>
	int damage;

	float currentTime = 0f;

	/// <summary>
	/// Per-collider overlap time for PENETRATE shots, cleared on each Create so a reused projectile
	/// starts every target at zero.
	/// </summary>
	Dictionary<Collider2D, float> penetrateTimes = new Dictionary<Collider2D, float>();

	ParticleSystem particle;

	TrailRenderer trailRenderer;

	/// <summary>
	/// Trail length from the prefab; SetFire zeroes trailRenderer.time to drop old trail points and
	/// LateUpdate restores this value once trailRendererTime counts down.
	/// </summary>
	float orignTrailRendererTime;

	float trailRendererTime;

	Vector3 enemyHitEffectPos = Vector3.zero;

	Enemy targetEnemy = null;

	BigEnemy targetBigEnemy = null;

	Projectile collideProjectile = null;

	float refractionAngle;

	//curved 타입의 이동체는 MachineOfAnimation을 사용하지 않기 때문에 각도를 따로 가지고 있는다

	Vector3 machineDirection = new Vector3(0F,1F,0F);

	//관통 타입의 이동체가 첫충돌인지 아닌지 판별하다
	bool piercingFirstCollision;

	int refractionDir = -1;

	/// <summary>
	/// Delay in seconds between a SKILLEFFECT_TARGET hit and ForceDie; IsInArea counts it down and
	/// puts it back to 0.4 afterwards.
	/// </summary>
	float skilleffectTargetDieTime = 0.4F;

	/// <summary>
	/// Latch set by SKILLEFFECT_TARGET hits of non-penetrating, non-piercing shots to start that
	/// delayed removal.
	/// </summary>
	bool skilleffectTargetColided;

	/// <summary>
	/// 캐스팅 이펙트 GameObject로 로드해서 넣어줘야
	/// </summary>
	public GameObject[ ] fxProjectileObj;

	public Collider2D mainCollider;

	/// <summary>
	/// Turned off during casting by ShowFXProjectileObj and back on at launch, so a charging shot
	/// cannot hit anything through them.
	/// </summary>
	public Collider2D[ ] castProjectileCollider;

	/// <summary>
	/// One-shot sound played when casting finishes and the shot launches.
	/// </summary>
	public string soundFXName;

	/// <summary>
	/// Settings for ROCKET shots; while bAccel is true, RocketUpdata adds accelRate to moveSpeed on
	/// every fired frame.
	/// </summary>
	[Serializable]
	public class RocketData {

		public float maxSpeed;

		public float accelRate = 10F;

		public bool bAccel = true;

	}

	public RocketData rocketData;

	/// <summary>
	/// Launch parameters handed to Create and kept for the shot's life; owner decides the collision
	/// layer and damage source, and targetObj limits SKILLEFFECT_KILL hits, and SKILLEFFECT_TARGET
	/// hits on big enemies, to that one object.
	/// </summary>
	public class InitData
	{
		public string prefabName;

		public float moveSpeed = 1000F;

		/// <summary>
		/// Radius for EXPLORSION splash, measured in the XY plane from the hit unit to each enemy.
		/// </summary>
		public float damageRadius;

		public BaseUnit owner;

		public GameObject targetObj;
	}

	/// <summary>
	/// New speed and delay for CHANGE_SPEED shots; by default the change comes after 0.5 s.
	/// </summary>
	public class ChangeSpeedData {
		
		public float changeSpeed;
		
		public float changeTime = 0.5F;
	}

	InitData initData;

	Transform[ ] childrenObj;

	/// <summary>
	/// Seconds left before a cast launches; it only counts down after StartCasting and only while
	/// positive.
	/// </summary>
	float castingTime = 0F;

	bool bStartCast = false;

	/// <summary>
	/// Seconds an FX_EFFECT shot stays fired before CheckFXProjecitle turns it off.
	/// </summary>
	float fxShowTime = 0F;

	float currentFXShowTime = 0F;

	public float CastingTIme {
		get { return castingTime; }
		set { castingTime = value; }
	}

	float checkChangeMoveSpeedTime = 0F;

	//속도가 변했는지 체크
	bool bChangedSpeed = false;

	ChangeSpeedData changeSpeedData = new ChangeSpeedData();

	string pathName;

	Vector3 bossHitEffectPos = Vector3.zero;

	Boss currentBoss;

	/// <summary>
	/// Scale of the FX_PropertyHit effect, twice the scale of the plain hit effect.
	/// </summary>
	Vector3 propertyHitScale = new Vector3(2F,2F,2F);

	public float FxShowTime {
		set { fxShowTime = value; }
	}
	/// <summary>
	/// Stat block reused by every Create with level 1, life -1 and zero attack; Release drops it
	/// and the next Create builds a new one.
	/// </summary>
	GameInfo gameInfo = new GameInfo ();

	public string PrefabName { get{ return initData.prefabName; } }
	public GameObject TargetObject {get{{ return initData.targetObj;}}}
	public BaseUnit Owner { get { return initData.owner;}}

	public InitData GetProjectileInfo { get { return initData; } }

	//unit을 강제로 없앨 때 사용한다
	public float DestroyTime
	{
		get;
		set;
	}

	/// <summary>
	/// Resets a new or pooled projectile for a shot: InitInstance and Init first, then speed,
	/// direction and trail lookup, then SetFire(false) hides it and pushes Fire = false to the
	/// state machine. With reUse true the first SetStateMachine call is skipped, though SetFire
	/// still makes one. The piercing flag, penetrate timers and speed-change latch are then
	/// cleared, and the layer is set last from initData's owner.
	/// </summary>
	public void Create(InitData data,  bool reUse = false )
	{

		InitInstance ();

		initData = data;

		bFire = false;

		unitType = eUnitType.PROJECTILE;
		

		// Restores the launch speed, since rocket or speed-change logic may have altered it on an
		// earlier use.
		moveSpeed = initData.moveSpeed;

		machineDirection = new Vector3(0F,1F,0F);

		// Release sets gameInfo to null, so a shot reused after Release gets a fresh block here.
		if(gameInfo == null) gameInfo = new GameInfo ();
		
		gameInfo.level = 1;
		gameInfo.life = -1;
		gameInfo.attackPower = 0F;
		gameInfo.attackSpeed = 0F;

		Init (gameInfo);

		// trailRenderer stays null when no trail is found, and every trail step in SetFire,
		// StartCasting and LateUpdate is then skipped.
		trailRenderer = GetComponentInChildren<TrailRenderer>();
		if(trailRenderer == null)
		{
			particle = this.GetComponent<ParticleSystem>();
			if(particle != null)
			{
				trailRenderer = particle.gameObject.GetComponentInChildren<TrailRenderer>();
			}

		}

		if(trailRenderer != null)
		{
			trailRendererTime = trailRenderer.time;
			orignTrailRendererTime = trailRenderer.time;
		}

		if(!reUse)
		{
			SetStateMachine();
		}

		SetFire (false);
		
		// The first-hit flag is only read inside PIERCING checks, so other types leave it alone.
		if(projectileDamageType == eProjectileDamageType.PIERCING)
		{
			piercingFirstCollision = false ;
		}

		bStartCast = false;
		penetrateTimes.Clear();
		InitChangeMoveSpeedUpdata(false);

		SetCollisionLayer ();
	}
	
	/// <summary>
	/// A shot already on the BULLET layer keeps it. Main character, weapon parts and sub weapon
	/// owners get PLAYER_BULLET, enemy, enemy part, boss and big enemy owners get ENEMY_BULLET, and
	/// mainCollider's object is moved to match; SUBCHARACTER and ownerless shots keep their prefab
	/// layer.
	/// </summary>
	public void SetCollisionLayer() {
		if(gameObject.layer == (int) eLAYER.BULLET)
			return;
		if(initData.owner == null) return;
		if(initData.owner.unitType == eUnitType.MAINCHARACTER || initData.owner.unitType == eUnitType.WEAPONPARTS || initData.owner.unitType == eUnitType.SUB_WEAPON) {

			gameObject.layer = (int) eLAYER.PLAYER_BULLET;
			if(mainCollider != null)
				mainCollider.gameObject.layer = (int) eLAYER.PLAYER_BULLET;

		}else if(initData.owner.unitType == eUnitType.ENEMY || initData.owner.unitType == eUnitType.ENEMY_PART || initData.owner.unitType == eUnitType.BOSS || initData.owner.unitType == eUnitType.BIG_ENEMY) {

			gameObject.layer = (int) eLAYER.ENEMY_BULLET;
			if(mainCollider != null)
				mainCollider.gameObject.layer = (int) eLAYER.ENEMY_BULLET;

		}
	}

	/// <summary>
	/// Pushes the shot's state into the state machine: Fire, Dir for REFRACTION, the start speed
	/// for CHANGE_SPEED, and each path of pathSystem under that path's own hash key. It stops early
	/// when there is no state machine or no state group named aiName, so prefabs without AI skip
	/// all of it.
	/// </summary>
	private void SetStateMachine()
	{

		if(stateMachine == null) {
			return;
		}

		if(stateMachine.FindStateGroup(aiName) == null) {
			return;
		}

		// The key is the hash of the string "Fire", so any reader must look it up by the same
		// hash.
		stateMachine.SetBoolValue("Fire".GetHashCode(), bFire);
		if(projectileActionType == eProjectileActionType.REFRACTION)
		{
			// REFRACTION shots start straight up on every call; Refraction later replaces this
			// with the rotated transform.up.
			machineDirection = new Vector3(0F,1F,0F);
			stateMachine.SetObjectValue("Dir".GetHashCode(), machineDirection);
		}
		if((projectileActionType ==  eProjectileActionType.CHANGE_SPEED)){
			
			ChangeUnitMoveSpeed(aiName , moveSpeed);		
		}	
			if( pathSystem != null ) {
				for(var i = 0; i< pathSystem.pathIndexList.Count ; i++) {
					var path = pathSystem.GetPath(i);
					stateMachine.SetObjectValue(path.key.hashKey, path);
				}
			}
	}

	/// <summary>
	/// Adds accelRate once per fired LateUpdate, so growth is per frame, not per second: from 1000
	/// at rate 10, 60 frames give 1600.
	/// </summary>
	private void RocketUpdata()
	{
		if(projectileActionType != eProjectileActionType.ROCKET) return;
		if(!rocketData.bAccel) return;

		moveSpeed += rocketData.accelRate;
		
		ChangeUnitMoveSpeed(aiName , moveSpeed);

	}
	
	/// <summary>
	/// Zeroes the speed-change timer and sets the latch: false re-arms the change, true marks it
	/// done.
	/// </summary>
	private void InitChangeMoveSpeedUpdata(bool change)
	{
		checkChangeMoveSpeedTime = 0F;
		bChangedSpeed = change;
	}

	/// <summary>
	/// Changes speed once per arming: after changeTime seconds of fired frames it sets moveSpeed to
	/// changeSpeed and latches. With changeTime 0.5 and changeSpeed 300, the shot switches to 300
	/// on the first frame where the timer reaches 0.5 s.
	/// </summary>
	private void ChangeMoveSpeedUpdata()
	{
		if(projectileActionType != eProjectileActionType.CHANGE_SPEED || bChangedSpeed) return; 

		checkChangeMoveSpeedTime += GameTimer.smoothDeltaTime;

		if(checkChangeMoveSpeedTime >= changeSpeedData.changeTime)
		{
			InitChangeMoveSpeedUpdata(true);
			
			moveSpeed = changeSpeedData.changeSpeed;
			
			ChangeUnitMoveSpeed(aiName , moveSpeed);

		}
	}

	/// <summary>
	/// Drops the stat block after base cleanup; Create builds a new one if the object is used
	/// again.
	/// </summary>
	public override void Release () {
		base.Release ();
		gameInfo = null;
	}

	/// <summary>
	/// With true it re-runs InitInstance and Init at the speed from initData; both paths then store
	/// the flag, push it to the state machine and show or hide the object. Zeroing the trail time
	/// on every call clears trail points left from earlier movement.
	/// </summary>
	public void SetFire(bool act)
	{
		if(act)
		{
			InitInstance ();

			//변경된 speed를 초기화해준다
			moveSpeed = initData.moveSpeed;
			
			Init (GetGameInfo);
			
		}
		
		bFire = act;
		
		SetStateMachine();
		
		gameObject.SetActive(act);
		
		if(trailRenderer != null)
		{
			trailRenderer.time = 0F;
		}
	}


	
	/// <summary>
	/// Shows the shot in its charging state: stats reset, Fire false, state machine disabled so it
	/// does not move, the cast animation for the level triggered, and FX objects and casting
	/// colliders hidden. CheckCastingTime launches it later, which needs CastingTIme above zero; a
	/// stateMachine must exist here.
	/// </summary>
	public void StartCasting(int level)
	{

		//변경된 speed를 초기화해준다
		moveSpeed = initData.moveSpeed;

		Init (GetGameInfo);

		bFire = false;

		SetStateMachine();
		
		stateMachine.enabled = false;
		
		gameObject.SetActive(true);
		
		SetCastingLevel(level);
		
		ShowFXProjectileObj(false);

		if(trailRenderer != null)
		{
			trailRenderer.time = 0F;
		}
		
		bStartCast = true;
	
	}

	/// <summary>
	/// Ignored unless the shot is CHANGE_SPEED. It clears the latch but not the timer, so time
	/// already counted still counts toward the new changeTime.
	/// </summary>
	public void SetChangeSpeedData(float time, float speed)
	{
		if(projectileActionType != eProjectileActionType.CHANGE_SPEED) return;

		changeSpeedData.changeTime = time;
		changeSpeedData.changeSpeed = speed;

		//데이터를 세팅하면 다시 초기화
		bChangedSpeed = false;
	}

	/// <summary>
	/// Sends the path name to the state machine under the Path key; ignored unless the shot is
	/// CHANGE_ANGLE with a pathSystem and a non-empty name.
	/// </summary>
	public void SetChangeAngleData( string name)
	{
		if(projectileActionType != eProjectileActionType.CHANGE_ANGLE || pathSystem == null || name == string.Empty) return;
		pathName = name;

		stateMachine.SetObjectValue("Path".GetHashCode(), pathName);

	}

	/// <summary>
	/// 등장 순서 디버깅용
	/// </summary>
	/// <param name="h">The height.</param>
	public void SetPivotDepth(float h)
	{
		if(pivot == null) return;

		// Adds to the current depth, so repeated calls accumulate.
		Vector3 newPos = pivot.transform.localPosition;
		newPos.z += h;
		pivot.transform.localPosition = newPos;
		
	}
	/// <summary>
	/// Change the casting effect  to dynamically adapt to given level
	/// </summary>
	/// <param name="level">Level.</param>
	private void SetCastingLevel(int level)
	{
		// Levels 1–4 fire the Cast01–Cast04 triggers; any other level, a SHOW_UI shot, or a
		// missing or disabled unitObject leaves the animation unchanged.
		if(projectileCreateType == eProjectileCreateType.SHOW_UI) return;

		if(unitObject == null) return;

		if(!unitObject.enabled) return;

		if(level == 1)
		{
			unitObject.SetTrigger("Cast01");
		}
		else if(level == 2)
		{
			unitObject.SetTrigger("Cast02");
		}
		else if(level == 3)
		{
			unitObject.SetTrigger("Cast03");
		}
		else if(level == 4)
		{
			unitObject.SetTrigger("Cast04");
		}
	}
	
	/// <summary>
	/// Re-arms the speed change so a pooled CHANGE_SPEED shot changes again on its next use, hides
	/// the shot through SetFire(false), then runs base removal.
	/// </summary>
	public override void ForceDie()
	{
		if(projectileActionType == eProjectileActionType.CHANGE_SPEED)
		{
			InitChangeMoveSpeedUpdata(false);
		}

		SetFire (false);
		
		base.ForceDie ();
	}
	
	/// <summary>
	/// Null slots are skipped; true enables both the FX objects and the casting colliders, false
	/// disables both.
	/// </summary>
	private void ShowFXProjectileObj(bool show)
	{
		if(fxProjectileObj != null)
		{
			for(int i=0; i< fxProjectileObj.Length; i++)
			{
				if(fxProjectileObj[i] == null) continue;
				fxProjectileObj[i].SetActive(show);
			}
		}

		if(castProjectileCollider != null)
		{
			for(int i=0; i< castProjectileCollider.Length; i++)
			{
				if(castProjectileCollider[i] == null) continue;
				castProjectileCollider[i].enabled = show;
			}
		}

	}

	/// <summary>
	/// Routes the sound to the tutorial or in-game scene manager by scene type; in other scenes
	/// nothing plays.
	/// </summary>
	private void PlayAudio(string soundNam, bool bLoop) 
	{	

		if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE) 
		{

			tutorialGameSceneManagerInstance.gameSound.PlayAudio(soundNam, bLoop, eSoundType.FX);

		}
		else if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE) 
		{


			gameSceneManagerInstance.gameSound.PlayAudio(soundNam, bLoop, eSoundType.FX);

		}
	}
	
	/// <summary>
	/// Same scene routing as PlayAudio, but as a one-shot sound.
	/// </summary>
	private void PlayOneShotAudio(string soundNam) 
	{
		
		if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE) 
		{
			
			tutorialGameSceneManagerInstance.gameSound.PlayOneShotAudio(soundNam, eSoundType.FX);
			
		}
		else if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE) 
		{
			
			gameSceneManagerInstance.gameSound.PlayOneShotAudio(soundNam, eSoundType.FX);
			
		}

	}


	/// <summary>
	/// Places SkillExplosion one collider height above the center of this projectile's collider, or
	/// at the transform position without a collider, moved 100 units toward negative z, and plays
	/// the monster-death sound.
	/// </summary>
	private void ShowSkillExplosionEffectToEnemy()
	{
		enemyHitEffectPos = this.transform.position;
		if(transform.collider2D != null) {
			enemyHitEffectPos = transform.collider2D.bounds.center;
			enemyHitEffectPos.y += transform.collider2D.bounds.size.y;
		}
		enemyHitEffectPos.z -= 100F;
			
		hfEffectManagerInstance.PlayEffect("SkillExplosion", true, null, enemyHitEffectPos, Vector3.zero, Vector3.one);

		PlayOneShotAudio("Die_Monster");
	}
	
	/// <summary>
	/// Positions the effect as ShowSkillExplosionEffectToEnemy does unless attachHitEffect moves it
	/// to the target. When both units have a property and the two differ, the larger FX_PropertyHit
	/// and its sound play; otherwise the plain Hit effect plays.
	/// </summary>
	private void ShowHitEffectToEnemy(BaseUnit targetUnit, bool isBigEnemy = false)
	{
		enemyHitEffectPos = this.transform.position;
		if(!attachHitEffect)
		{
			if(transform.collider2D != null) {
				enemyHitEffectPos = transform.collider2D.bounds.center;
				enemyHitEffectPos.y += transform.collider2D.bounds.size.y;
			}
		}
		else
		{
			enemyHitEffectPos = targetUnit.transform.position;
		}
		enemyHitEffectPos.z -= 100F;

		if(property != eUnitProperty.NONE && targetUnit.property != eUnitProperty.NONE && property != targetUnit.property)
		{
			hfEffectManagerInstance.PlayEffect("FX_PropertyHit", true, null, enemyHitEffectPos, Vector3.zero, propertyHitScale);

			PlayAudio("Ingame_PulsePropertyHit", false);
		}
		else {
			hfEffectManagerInstance.PlayEffect("Hit", true, null, enemyHitEffectPos, Vector3.zero, Vector3.one);
			PlayOneShotAudio("Hit");
		}
	}

	/// <summary>
	/// Replaces damage with a share of the target's life only for LASER_BEAM shots owned by the
	/// main character while WIDE_LASER is in its buffs and skill table entry 6 exists; otherwise
	/// damage returns unchanged. Life 1000 with Arg3[0] at 0.05 gives 50. The owner must not be
	/// null.
	/// </summary>
	private int SetLaserBeamDamage(float life, int damage)
	{
		if(projectileActionType != eProjectileActionType.LASER_BEAM ) return damage;
		if(initData.owner.unitType != eUnitType.MAINCHARACTER) return damage;
		if(unitControlManagerInstance == null) return damage;
		if(unitControlManagerInstance.MainCharacter == null) return damage;

		if(!unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.WIDE_LASER)) return damage;
		
		ST_SKILL skill = dataManagerInstance.GetSkillTable(6);
		if(skill == null) return damage;
		
		damage = (int) ( life * skill.Arg3[0] );


		return damage;
	}
	
	/// <summary>
	/// Adds the hit to the current stage node's running totals, main weapon and added weapon kept
	/// apart; hits from other owners are not counted.
	/// </summary>
	private void SetTotalDamage(int damage)
	{
		if(initData.owner == null) return;
		if(initData.owner.unitType == eUnitType.MAINCHARACTER)
		{
			stageManagerInstance.CurrentGroup.CurrentNode.TotalMainDamage += damage;
		}
		else if(initData.owner.unitType == eUnitType.WEAPONPARTS)
		{
			stageManagerInstance.CurrentGroup.CurrentNode.TotalAddWeaponDamage += damage;
		}
	}
	
	/// <summary>
	/// Applies one hit to a regular enemy. Enemies outside 0..width by 0..height of the native
	/// resolution are ignored, so off-screen units cannot be hit. SKILLEFFECT_KILL hits only
	/// targetObj and kills non-part enemies outright, SKILLEFFECT_KILL_NONETARGET does the same for
	/// any enemy, SKILLEFFECT_TARGET deals ownDamage, and other types take the scaled normal path.
	/// </summary>
	private void EnemyDamage(BaseUnit targetUnit, int damage)
	{
		
		targetEnemy = targetUnit as Enemy;
		if(targetEnemy == null) return;
		if(unitControlManagerInstance == null) return;
		if(targetEnemy.transform.position.x < 0F || 
		   targetEnemy.transform.position.x > unitControlManagerInstance.gameCamera.nativeResolutionWidth ||
		   targetEnemy.transform.position.y < 0F ||
		   targetEnemy.transform.position.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight ) return;
		
		if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL)
		{
			if(targetUnit.gameObject != initData.targetObj) return;
			
			ShowSkillExplosionEffectToEnemy();
			
			ExplosionDamage(targetEnemy, damage);

			if(targetEnemy.unitType == eUnitType.ENEMY_PART) targetEnemy.HarmDamage(damage);
			else targetEnemy.ForceDie();


			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				ForceDie();
			}					
			
		}
		else if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET)
		{
			ShowSkillExplosionEffectToEnemy();
			
			
			if(targetEnemy.unitType == eUnitType.ENEMY_PART) {
				// Parts lose ownDamageRate of their life for the current level; the Count check
				// keeps level - 1 inside the list, and when it fails the passed damage is used.
				if(targetEnemy.EnemyInfo.Life.Count > targetEnemy.GetGameInfo.level - 1)
				{
					damage = (int)((float)targetEnemy.EnemyInfo.Life[targetEnemy.GetGameInfo.level-1]*ownDamageRate);
					
				}
				targetEnemy.HarmDamage(damage);
			} else {
				
				// Non-part enemies are killed outright; ownDamage is only the value handed to the
				// splash below.
				damage = (int) ownDamage;
				targetEnemy.ForceDie();
			}
			ExplosionDamage(targetEnemy, damage);

			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				ForceDie();
			}					
		}
		else if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET)
		{
			ShowSkillExplosionEffectToEnemy();
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				// The shot is not removed here; the latch lets IsInArea remove it 0.4 s later.
				skilleffectTargetColided = true;
			}
			
			targetEnemy.HitMove = false;
			
			damage = (int)ownDamage;
			
			ExplosionDamage(targetEnemy, damage);
			targetEnemy.HarmDamage(damage);
		
		}
		else
		{
			// Laser life-scaling applies only to enemy parts whose life list covers their level.
			if(targetEnemy.unitType == eUnitType.ENEMY_PART && targetEnemy.EnemyInfo.Life.Count > targetEnemy.GetGameInfo.level - 1 ) {
				
				damage = SetLaserBeamDamage(targetEnemy.EnemyInfo.Life[targetEnemy.GetGameInfo.level-1], damage);	
				
			}
			if( projectileCreateType == eProjectileCreateType.SKILLEFFECT )
			{
				ShowSkillExplosionEffectToEnemy();
				
				damage = (int) ownDamage;   
				
				if(targetEnemy.unitType == eUnitType.ENEMY_PART && targetEnemy.EnemyInfo.Life.Count > targetEnemy.GetGameInfo.level - 1 ) {

					damage = (int) (  (float)targetEnemy.EnemyInfo.Life[targetEnemy.GetGameInfo.level-1] * ownDamageRate);
				}
			}

			// PENETRATE multiplies every hit; PIERCING keeps the first hit whole and reduces later
			// ones, counted across all targets because the flag belongs to the projectile.
			if(projectileDamageType == eProjectileDamageType.PENETRATE) {

				damage = (int)((float)damage * penetrateAtkRate);
			}
			
			if(projectileDamageType == eProjectileDamageType.PIERCING) {
				
				if(!piercingFirstCollision ) {
					
					piercingFirstCollision = true;
					
				}else {
					
					damage = (int) ((float) damage * (1F - piercingReduceRate ) );
					
				}
				
				
			}
			
			targetEnemy.HitMove = false;
			
			ExplosionDamage(targetEnemy, damage);
			
			targetEnemy.HarmDamage(damage);

			// Skipped when the hit left the enemy's life at 0 or below.
			if(targetEnemy.GetGameInfo.life > 0)
			{
				//한번 부딪힌 적은 Hit이펙트를 보여주지 않는다
				if(!targetEnemy.ShowHitEffect)
				{
					ShowHitEffectToEnemy(targetUnit);
					targetEnemy.ShowHitEffect = true;
				}
			}

			//토탈댐지
			SetTotalDamage(damage);
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				ForceDie();
			}					
		}

	}
	
	/// <summary>
	/// Same screen bounds and create-type split as EnemyDamage, with differences: SKILLEFFECT_KILL
	/// and SKILLEFFECT_TARGET both require targetObj and deal ownDamage without killing outright,
	/// SKILLEFFECT_KILL_NONETARGET goes through the normal path where its life-based damage is
	/// still scaled by PENETRATE and PIERCING, laser scaling applies to any big enemy, and the hit
	/// effect plays on every surviving hit.
	/// </summary>
	private void BigEnemyDamage(BaseUnit targetUnit, int damage)
	{
		
		
		targetBigEnemy = targetUnit as BigEnemy;
		
		if(targetBigEnemy == null) return;	
		if(unitControlManagerInstance == null) return;
		if(targetBigEnemy.transform.position.x < 0F || 
		   targetBigEnemy.transform.position.x > unitControlManagerInstance.gameCamera.nativeResolutionWidth ||
		   targetBigEnemy.transform.position.y < 0F ||
		   targetBigEnemy.transform.position.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight ) return;
		
		if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL)
		{
			if(targetUnit.gameObject != initData.targetObj) return;
			
			ShowSkillExplosionEffectToEnemy();
			
			damage = (int) ownDamage;
			
			ExplosionDamage(targetBigEnemy, damage);
			
			targetBigEnemy.HarmDamage(damage);
		
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				ForceDie();
			}
			
		}
		else if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET)
		{

			if(targetUnit.gameObject != initData.targetObj) return;
			ShowSkillExplosionEffectToEnemy();
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				skilleffectTargetColided = true;
			}

			damage = (int) ownDamage;
			
			ExplosionDamage(targetBigEnemy, damage);
			
			targetBigEnemy.HarmDamage(damage);
			
		}
		else
		{
			if(targetBigEnemy.EnemyInfo.Life.Count > targetBigEnemy.GetGameInfo.level - 1 ) {
				
				damage = SetLaserBeamDamage(targetBigEnemy.EnemyInfo.Life[targetBigEnemy.GetGameInfo.level-1], damage);	
				
			}
			
			if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET)
			{
				ShowSkillExplosionEffectToEnemy();
				if(targetBigEnemy.EnemyInfo.Life.Count > targetBigEnemy.GetGameInfo.level - 1 ) {
					damage = ( int) ( (float) targetBigEnemy.EnemyInfo.Life[targetBigEnemy.GetGameInfo.level-1]*ownDamageRate);
				}
				
			}
			if(projectileDamageType == eProjectileDamageType.PENETRATE) {
				damage = (int)((float)damage * penetrateAtkRate);
			}
			if(projectileDamageType == eProjectileDamageType.PIERCING) {
				
				if(!piercingFirstCollision ) {
					
					piercingFirstCollision = true;
					
				}else {
					
					damage = (int) ((float) damage * (1F - piercingReduceRate ) );
					
				}
				
				
			}
			
			ExplosionDamage(targetBigEnemy, damage);
			
			targetBigEnemy.HarmDamage(damage);
			
			if(targetBigEnemy.GetGameInfo.life > 0)
			{
				
				ShowHitEffectToEnemy(targetUnit, true);
				
			}
			
			
			SetTotalDamage(damage);
			
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING) {
				
				ForceDie();
				
			}
		}
	}

	/// <summary>
	/// Applies one hit to the boss that CheckCollision stored in currentBoss. A boss collider
	/// centred above the screen height cancels the hit, so a boss still partly above the screen
	/// cannot be damaged. An UnHitable boss takes nothing but still stops a non-penetrating,
	/// non-piercing shot.
	/// </summary>
	private void BossDamage(int damage)
	{
		
		if(unitControlManagerInstance == null) return;
		
		if(currentBoss == null) return;
		
		if(!currentBoss.gameObject.activeSelf) return;
		if(currentBoss.collisionCollider != null) {
			for(int i=0; i< currentBoss.collisionCollider.Length; i++) {
				if(currentBoss.collisionCollider[i].bounds.center.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight) return;
			}
		}
		if(currentBoss.UnHitable)
		{

			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING) {
				
				ForceDie();
				
			}
			return;
		}
		bossHitEffectPos = this.transform.position;
		
		if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET) {
			
			
			bossHitEffectPos.z -= 200F;
			
			hfEffectManagerInstance.PlayEffect("Explosion", true, null, bossHitEffectPos, Vector3.zero, Vector3.one);
			
			PlayOneShotAudio("Hit");
			
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
			{
				skilleffectTargetColided = true;
			}
			
			damage = (int) ownDamage;
			
			currentBoss.HarmDamage(damage);
			
		}else {
			
			if( currentBoss.BossInfo.Life.Count > currentBoss.GetGameInfo.level - 1 ) {
				
				
				damage = SetLaserBeamDamage(currentBoss.BossInfo.Life[currentBoss.GetGameInfo.level-1],damage);
				
				
				
			}
			
			
			// Piercing and penetrate scaling run before the create-type overrides below, so for
			// SKILLEFFECT_KILL, and for SKILLEFFECT_KILL_NONETARGET when the life list covers the
			// level, the final damage replaces the scaled value.
			if(projectileDamageType == eProjectileDamageType.PIERCING) {
				
				if(!piercingFirstCollision ) {
					
					piercingFirstCollision = true;
					
				}else {
					
					damage = (int) ((float) damage * (1F - piercingReduceRate ) );
					
				}
				
				
			}
			
			//관통타입
			if(projectileDamageType == eProjectileDamageType.PENETRATE) {
				
				
				damage = (int) ( (float) damage  * penetrateAtkRate);
			}
			
			
			//데미지 타입
			//SKILLEFFECT_KILL_NONETARGET
			//SKILLEFFECT_KILL
			
			if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET) {
				
				//데미지를 라이프의 %비율로
				if( currentBoss.BossInfo.Life.Count > currentBoss.GetGameInfo.level - 1 ) {
					
					damage = (int) ((float)currentBoss.BossInfo.Life[currentBoss.GetGameInfo.level-1]*ownDamageRate);
					
					
				}
				
			}else if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL){
				
				damage = (int) ownDamage;
				
			}
			
			currentBoss.HarmDamage(damage);
			
			SetTotalDamage(damage);
			
			// The hit sound and Hit_02 play only while the boss lives; the z offset here also
			// places the SKILLEFFECT_KILL explosion, which otherwise sits at the projectile's
			// depth.
			if(currentBoss.GetGameInfo.life > 0)
			{
				
				bossHitEffectPos.z -= 200F;
				
				PlayOneShotAudio("Hit");
				
				if(projectileCreateType != eProjectileCreateType.SKILLEFFECT)
				{
					hfEffectManagerInstance.PlayEffect("Hit_02", true, null, bossHitEffectPos, Vector3.zero, Vector3.one);
				}
			}
			
			if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL)
			{
				hfEffectManagerInstance.PlayEffect("Explosion", true, null, bossHitEffectPos, Vector3.zero, Vector3.one);
			}
			
			if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING) {
				
				ForceDie();
				
			}
		}
		
	}

	/// <summary>
	/// Hurts the player unless the stage is cleared in either scene manager or the character is
	/// using a skill or is unbeatable; in those cases the shot also survives. Piercing and
	/// penetrate scaling match the enemy paths.
	/// </summary>
	private void MainCharacterDamage(int damage)
	{
		if(tutorialGameSceneManagerInstance != null && tutorialGameSceneManagerInstance.isClear) return;
		if(gameSceneManagerInstance != null && gameSceneManagerInstance.isClear) return;

		if(unitControlManagerInstance == null || unitControlManagerInstance.MainCharacter == null)
		{
			return;
		}

		if(unitControlManagerInstance.MainCharacter.ActSkill) return;
		if(unitControlManagerInstance.MainCharacter.Unbeatable) return;
		if(unitControlManagerInstance.MainCharacter.UnbeatableBySkill) return;	
		
		
		if(projectileDamageType == eProjectileDamageType.PIERCING) {
			
			if(!piercingFirstCollision ) {
				
				piercingFirstCollision = true;
				
			}else {
				
				damage = (int) ((float) damage * (1F - piercingReduceRate ) );
				
			}
		}
		
		//관통타입
		if(projectileDamageType == eProjectileDamageType.PENETRATE) {
			
			damage = (int)((float)damage * penetrateAtkRate);
			
		}
		
		
		unitControlManagerInstance.MainCharacter.HarmDamage(damage);
		
		if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING)
		{
			ForceDie();
		}		
		
		
	}

	/// <summary>
	/// Splash for EXPLORSION shots: damage times explosionDamageRate goes to each enemy and big
	/// enemy within damageRadius of center, each with the explosion effect. With radius 150, an
	/// enemy 120 away is hit and one 200 away is skipped. If center is itself in a list, its
	/// distance is 0, so it takes the splash on top of the direct hit.
	/// </summary>
	private void ExplosionDamage( BaseUnit center,  int damage)
	{
		if(projectileDamageType != eProjectileDamageType.EXPLORSION) return;
		if(unitControlManagerInstance == null) return;

		damage = (int) (damage * explosionDamageRate);

		ShowExplosionEffect (null, center.gameObject.transform.position , Vector3.one);



		if(unitControlManagerInstance.EnemyList != null && unitControlManagerInstance.EnemyList.Count > 0)
		{
			foreach(Enemy enemyItem in unitControlManagerInstance.EnemyList)
			{
				if(enemyItem == null) continue;

				Vector3 dest = enemyItem.transform.position;
				
				Vector3 source = center.gameObject.transform.position;

				// Depth is dropped so units on different z layers are compared in 2D.
				dest.z = 0F;
				source.z = 0F;
				
				
				
				// A unit exactly at the radius is still hit, since only a strictly greater
				// distance is skipped.
				if(initData.damageRadius < Vector3.Distance(source, dest)) continue;
				
				ShowExplosionEffect (null, enemyItem.transform.position , Vector3.one);
				
				enemyItem.HarmDamage(damage);
				
				
			}
			
		}
		
		if(unitControlManagerInstance.BigEnemyList != null && unitControlManagerInstance.BigEnemyList.Count > 0)
		{
			foreach(BigEnemy enemyItem in unitControlManagerInstance.BigEnemyList)
			{
				if(enemyItem == null) continue;
				
				Vector3 dest = enemyItem.gameObject.transform.position ;
				
				Vector3 source =center.gameObject.transform.position ;

				dest.z = 0F;
				source.z = 0F;
				
				
				
				if(initData.damageRadius < Vector3.Distance(source, dest)) continue;
				
				ShowExplosionEffect (null, enemyItem.transform.position , Vector3.one);
				
				enemyItem.HarmDamage(damage);
				
				
			}
		}
	}

	
	/// <summary>
	/// Plays only in the in-game and tutorial scenes and only with a non-empty effect name, 200
	/// units toward negative z from pos.
	/// </summary>
	private void ShowExplosionEffect(Transform parent, Vector3 pos, Vector3 scale)
	{	
		if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE && 
		   dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE) return;
		
		if(explosionEffectName == string.Empty) return;
		
		pos.z -= 200F;
		
		hfEffectManagerInstance.PlayEffect(explosionEffectName,true,null,pos,Vector3.zero,scale);
	}


	/// <summary>
	/// After a hit, turns a REFRACTION shot by a random 10–35° to one side and sends the new facing
	/// to the state machine as Dir. Integer Random.Range excludes its upper bound, so refractionDir
	/// is 0 or 1 with equal chance; a 0 with a draw of -20 rotates the shot -20° about its own z
	/// axis.
	/// </summary>
	private void Refraction()
	{
		if(projectileActionType != eProjectileActionType.REFRACTION) return;
		
		refractionDir = UnityEngine.Random.Range ( 0 , 2);
		
		//refractionDir = 0-> 왼쪽 팅김
		//refractionDir = 1-> 오른쪽 팅김
		if(refractionDir == 0)
		{
			refractionAngle = UnityEngine.Random.Range(-35F , -10F);
		}
		else if(refractionDir == 1)
		{
			refractionAngle = UnityEngine.Random.Range(10F, 35F );
		}

		transform.Rotate ( 0F , 0F , refractionAngle , Space.Self);

		machineDirection = transform.up;

		stateMachine.SetObjectValue("Dir".GetHashCode(), machineDirection);
	}

	/// <summary>
	/// Chooses base damage and the target method. Ownerless shots use ownDamage and dispatch on the
	/// target's unit type. Player-side shots first handle enemy bullets, then take damage from the
	/// owner's attack stat, adjust it for properties and dispatch on the target's layer, turning
	/// REFRACTION shots after each hit. Enemy-side shots only hurt the main character, with the
	/// owner's attack power.
	/// </summary>
	private void CheckCollision(BaseUnit targetUnit)
	{		
		if(initData.owner == null)
		{
			damage = (int) ownDamage;
			
			if(targetUnit.unitType == eUnitType.MAINCHARACTER)
			{
				MainCharacterDamage( damage );
				
			}
			else if(targetUnit.unitType == eUnitType.ENEMY)
			{		
				EnemyDamage(targetUnit, damage);
			}
			else if(targetUnit.unitType == eUnitType.BIG_ENEMY)
			{		
				BigEnemyDamage(targetUnit, damage);
			}

		}
		//플레이어가 쏜 총알 투사체가 적에게 데미지를 줌
		else if(initData.owner.unitType == eUnitType.MAINCHARACTER || 
		        initData.owner.unitType == eUnitType.SUBCHARACTER || 
		        initData.owner.unitType == eUnitType.WEAPONPARTS ||
		        initData.owner.unitType == eUnitType.SUB_WEAPON)
		{
			if(unitControlManagerInstance == null) return;
			
			if(dataManagerInstance.GetInGameData.currentLife <= 0) return;
			
			// Enemy bullets hit by a skill shot are destroyed; the damage branches below check
			// only enemy, enemy part, big enemy and boss layers, so the enemy bullet itself takes
			// no damage.
			if(targetUnit.gameObject.layer == (int)eLAYER.ENEMY_BULLET)
			{				
				collideProjectile = targetUnit as Projectile;
				
				if(collideProjectile != null)
				{
					if(projectileCreateType == eProjectileCreateType.SKILLEFFECT || 
					   projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL ||
					   projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET || 
					   projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET)
					{
						
						if( collideProjectile.initData.owner == null ||
						   collideProjectile.initData.owner.unitType == eUnitType.ENEMY || 
						   collideProjectile.initData.owner.unitType == eUnitType.ENEMY_PART || 
						   collideProjectile.initData.owner.unitType == eUnitType.BOSS)
						{
							collideProjectile.ForceDie(); 
						}
					}
					
					/// <summary>
					/// DESTROY_BULLET -> 적 총알이랑 undodge 충돌했을 때 적 총알을 파괴시킬 수 있는 속성
					/// </summary>
					if(projectileDamageType == eProjectileDamageType.DESTROY_BULLET)
					{
						if(collideProjectile.initData.owner != null &&
						   (collideProjectile.initData.owner.unitType == eUnitType.ENEMY || 
						   collideProjectile.initData.owner.unitType == eUnitType.ENEMY_PART || 
						   collideProjectile.initData.owner.unitType == eUnitType.BOSS))
						{
							collideProjectile.ForceDie();	
							return;
						}
					}
					
				}
			}
			else
			{
				//충돌대상이 적 총알이 아니라면
				//DESTROY_BULLET은 충돌 x
				if(projectileDamageType == eProjectileDamageType.DESTROY_BULLET)
				{
					return;
				}
			}
			
			//데미지 설정
			if(initData.owner.unitType == eUnitType.MAINCHARACTER)
			{
				// When the looked-up character is null, damage keeps its previous value.
				if(unitControlManagerInstance.MainCharacter != null)
				{
					damage = (int)unitControlManagerInstance.MainCharacter.GetGameInfo.attackPower;
				}
			}
			else if(initData.owner.unitType == eUnitType.SUBCHARACTER)
			{
				if(unitControlManagerInstance.SubCharacter != null)
				{
					damage = (int)unitControlManagerInstance.SubCharacter.GetGameInfo.attackPower;
				}
				
			}
			else if(initData.owner.unitType == eUnitType.WEAPONPARTS)
			{
				if(unitControlManagerInstance.AddWeapon != null)
				{
					damage = (int)unitControlManagerInstance.AddWeapon.GetGameInfo.attackPower;
				}
			}
			else if(initData.owner.unitType == eUnitType.SUB_WEAPON)
			{
				// Sub weapons read AtkPower from the owner itself rather than from a unit-control
				// lookup.
				damage = (int)initData.owner.AtkPower;
			}
			
			// With WIDE_LASER active, a laser uses the main character's laserBeamDps in place of
			// the owner stat.
			if(projectileActionType == eProjectileActionType.LASER_BEAM && unitControlManagerInstance.MainCharacter != null && 
			   unitControlManagerInstance.MainCharacter.BuffType.Contains(eSKILL.WIDE_LASER))
			{
				damage = unitControlManagerInstance.MainCharacter.laserBeamDps;
			}
			
			if(targetUnit.gameObject.layer == (int)eLAYER.ENEMY || targetUnit.gameObject.layer == (int)eLAYER.ENEMY_PART)
			{
				
				// Matching properties multiply by PropertyDamage; differing ones multiply by
				// propertyPower plus the stage's propertyAdd (index stageSelectIndex - 1), or plus
				// 1 in boss raids. Damage 100 with propertyPower 0.5 and propertyAdd 1 becomes
				// 150.
				if(property != eUnitProperty.NONE && targetUnit.property != eUnitProperty.NONE && property == targetUnit.property) {
					if(unitControlManagerInstance.MainCharacter != null)
					{
						damage = damage * unitControlManagerInstance.MainCharacter.CharacterInfo.PropertyDamage;
					}
				}
				else if(property != eUnitProperty.NONE && targetUnit.property != eUnitProperty.NONE && property != targetUnit.property) {
					if(unitControlManagerInstance.MainCharacter != null)
					{
						if(!dataManagerInstance.GetGlobalGameData.IsBossRaid) {
							damage = (int)(damage * (unitControlManagerInstance.MainCharacter.GetGameInfo.propertyPower+dataManagerInstance.dataTable.st_stage_info[dataManagerInstance.GetInGameData.stageSelectIndex-1].propertyAdd));
						}else {
							damage = (int)(damage * (unitControlManagerInstance.MainCharacter.GetGameInfo.propertyPower+1F) );
						}
					}							
				}					
				EnemyDamage(targetUnit, damage);	

				Refraction();
				
			}
			else if(targetUnit.gameObject.layer == (int)eLAYER.BIG_ENEMY)
			{
				BigEnemyDamage(targetUnit, damage);
				
				Refraction();
			}
			else if(targetUnit.gameObject.layer == (int)eLAYER.BOSS)
			{
				// BossDamage reads the boss from this field, so it must be set first.
				currentBoss = unitControlManagerInstance.CurrentBoss;

				BossDamage(damage);
				
				Refraction();
				
			}
			
			
		}
		//적이 쏜 총알 투사체가 플레이어에게 데미지를 줌
		else if(initData.owner.unitType == eUnitType.ENEMY ||
		        initData.owner.unitType == eUnitType.ENEMY_PART ||
		        initData.owner.unitType == eUnitType.BOSS ||
		        initData.owner.unitType == eUnitType.BIG_ENEMY)
		{
			if(targetUnit == null)
			{				
				return;
			}

			if( targetUnit.unitType != eUnitType.MAINCHARACTER && targetUnit.unitType != eUnitType.WEAPONPARTS) return;

			if(unitControlManagerInstance == null || unitControlManagerInstance.MainCharacter == null)
			{
				return;
			}

			// A bullet sharing the main character's property is absorbed without damage, even when
			// it hit weapon parts; a bullet with a different property only deals damage when the
			// target is the main character itself.
			if(property == unitControlManagerInstance.MainCharacter.property)
			{
				if(projectileDamageType != eProjectileDamageType.PENETRATE && projectileDamageType != eProjectileDamageType.PIERCING) {
					ForceDie();
				}
			}
			else if(targetUnit.unitType == eUnitType.MAINCHARACTER )
			{
				if(initData.owner.unitType == eUnitType.ENEMY ||
				   initData.owner.unitType == eUnitType.ENEMY_PART)
				{
					targetEnemy = initData.owner as Enemy;
					if(targetEnemy == null)
					{
						return ;
					}
					if(targetEnemy.EnemyInfo == null)
					{
						return;
					}
					damage = (int)targetEnemy.GetGameInfo.attackPower;
				}
				else if(initData.owner.unitType == eUnitType.BIG_ENEMY )
				{
					targetBigEnemy = initData.owner as BigEnemy;
					if(targetBigEnemy == null)
					{
						return ;
					}
					if(targetBigEnemy.EnemyInfo == null)
					{
						return;
					}
					damage = (int)targetBigEnemy.GetGameInfo.attackPower;
				}
				else if(initData.owner.unitType == eUnitType.BOSS)
				{
					// Boss damage comes from the current boss rather than from the owner
					// reference.
					currentBoss = unitControlManagerInstance.CurrentBoss;
					if(currentBoss == null)
					{
						return ;
					}
					if(currentBoss.BossInfo == null)
					{
						return;
					}
					damage = (int)currentBoss.GetGameInfo.attackPower;
				}

				MainCharacterDamage ( damage );				
			}	
		}
	}

	/// <summary>
	/// True only for an active target lying at least 20 units inside each screen edge.
	/// </summary>
	private bool IsTargetInArea() {
		if(initData.targetObj == null) return false;

		if(!initData.targetObj.activeSelf) return false;

		if(unitControlManagerInstance == null) return false;
		if(initData.targetObj.transform.position.x < 20F || 
		   initData.targetObj.transform.position.x > unitControlManagerInstance.gameCamera.nativeResolutionWidth - 20F ||
		   initData.targetObj.transform.position.y < 20F ||
		   initData.targetObj.transform.position.y > unitControlManagerInstance.gameCamera.nativeResolutionHeight - 20F) return false;


		return true;
	}

	/// <summary>
	/// Counts castingTime down after StartCasting. On reaching zero it sets Fire and unparents the
	/// shot so it moves on its own, then either removes a SHOW_UI shot or shows the FX and
	/// colliders, re-enables and refreshes the state machine, starts the Move animation and plays
	/// soundFXName.
	/// </summary>
	private void CheckCastingTime()
	{
		if(!bStartCast) return;
		
		if(castingTime <= 0F) return;
		
		castingTime -= GameTimer.smoothDeltaTime;
		
		if(castingTime <= 0F)
		{
			bStartCast = false;
			bFire = true;
			
			transform.parent = null;
			
			if(projectileCreateType == eProjectileCreateType.SHOW_UI)
			{
				ForceDie();
			}
			else {
				ShowFXProjectileObj(true);
				
				stateMachine.enabled = true;
				SetStateMachine();
				
				if(unitObject != null && unitObject.enabled )
				{
					unitObject.SetBool("Move", true);
				}
				PlayOneShotAudio(soundFXName);
			}
			
		}
		
		
	}
		
		
	/// <summary>
	/// Layer 20 colliders are ignored. In the main UI scene only layer 18 matters, and it removes
	/// the shot. In game scenes, layer 18 removes non-laser, non-penetrating, non-piercing shots
	/// that are ownerless or not from the main character or sub weapon, with a hit effect; any
	/// other collider with a BaseUnit goes to CheckCollision. Other scenes do nothing.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		
		if(other == null) return;
		
		if(other.gameObject.layer == 20)
			return;
		
		if(dataManagerInstance == null)
		{
			// Logs the object name when the data manager is missing, then ignores the contact.
			Debug.Log("GameObject name " + base.gameObject.name);
			return;
		}

		if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
		{
			if(other.gameObject.layer == 18) {
				ForceDie();
			}
			
			return;
		}
		else if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE || 
		        dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
		{
			
			if(!other.gameObject.activeSelf) return;
			if(other.gameObject.layer == 18)
			{			
				
				{
					
					if(projectileActionType != eProjectileActionType.LASER_BEAM && 
					   projectileDamageType != eProjectileDamageType.PENETRATE && 
					   projectileDamageType != eProjectileDamageType.PIERCING &&
					   (initData.owner == null ||
					   (initData.owner.unitType != eUnitType.MAINCHARACTER &&
					   initData.owner.unitType != eUnitType.SUB_WEAPON))) 
					{
					   
						hfEffectManagerInstance.PlayEffect("Hit_3D", true, null, other.gameObject.transform.position, Vector3.zero, Vector3.one);
						
						PlayOneShotAudio("Hit");						
						
						ForceDie();
					}
				}
			}
			else
			{
				BaseUnit targetUnit = other.GetComponent<BaseUnit>();

				if(targetUnit != null)
				{
					CheckCollision(targetUnit);
				}
			}
		}
	}
	

	/// <summary>
	/// Repeats hits for PENETRATE shots: each overlapping collider builds up its own time and, once
	/// that reaches penetrateTerm, is hit through CheckCollision and reset to 0. A missing entry
	/// reads as 0, so the first stay frame starts the count. This comes on top of the
	/// OnTriggerEnter2D hit and does not check the scene type.
	/// </summary>
	void OnTriggerStay2D(Collider2D other) {
		if(other == null) return;
		
		if(!other.gameObject.activeSelf) return;
		#region 관통 타입
		if(projectileDamageType == eProjectileDamageType.PENETRATE) {
			float penetrateTime;
			penetrateTimes.TryGetValue(other, out penetrateTime);
			penetrateTime += GameTimer.smoothDeltaTime;
			penetrateTimes[other] = penetrateTime;
			
			if(penetrateTime >= penetrateTerm ) {
				
				
				BaseUnit targetUnit = other.GetComponent<BaseUnit>();
				
				
				
				if(targetUnit != null)
				{
					CheckCollision(targetUnit);
				}
				
				penetrateTimes[other] = 0F;
				
				
			}
		}
		#endregion
	}

	/// <summary>
	/// FX_EFFECT shots turn off once currentFXShowTime reaches fxShowTime; the check runs before
	/// the frame time is added, so with fxShowTime 0 the shot turns off on its first fired frame,
	/// and the counter restarts at 0 for reuse.
	/// </summary>
	void CheckFXProjecitle() {
		if(projectileCreateType != eProjectileCreateType.FX_EFFECT) return;
		if(currentFXShowTime >= fxShowTime)
		{
			currentFXShowTime = 0F;
			SetFire(false);
			return;
		}
		currentFXShowTime += GameTimer.smoothDeltaTime;
	}

	

	/// <summary>
	/// Removes shots that leave the play area; lasers and SKILLEFFECT shots are never removed here.
	/// Target and kill skills use a 400-unit margin on all sides and also run the 0.4 s delay after
	/// a SKILLEFFECT_TARGET hit; other shots in game scenes die beyond -40 or width+40 in x and
	/// -100 or height+50 in y, and in the main UI below -100 or at height-250 and above in y.
	/// </summary>
	void IsInArea()
	{
		if(projectileActionType == eProjectileActionType.LASER_BEAM || projectileCreateType == eProjectileCreateType.SKILLEFFECT) return;
		
		if(unitControlManagerInstance == null) return;
		
		if(projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET || projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL ||
		   projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET) 
		{
			if(transform.position.x <= -400 ||
			   transform.position.x >= unitControlManagerInstance.gameCamera.nativeResolutionWidth +400 ||
			   transform.position.y <= -400 ||
			   transform.position.y >= unitControlManagerInstance.gameCamera.nativeResolutionHeight+400)
			{
				ForceDie();
			}
			
			
			if(skilleffectTargetColided)
			{
				skilleffectTargetDieTime -= GameTimer.smoothDeltaTime;
				if(skilleffectTargetDieTime <= 0F)
				{
					ForceDie();
					
					
					// Resets the delay and latch so a pooled shot starts fresh.
					skilleffectTargetDieTime = 0.4F;
					
					skilleffectTargetColided = false;
				}
			}
		}
		else 
		{
			if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE ||
			   dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
			{	
				if(transform.position.x < -40F ||
				   transform.position.x >= unitControlManagerInstance.gameCamera.nativeResolutionWidth +40F ||
				   transform.position.y < -100F ||
				   transform.position.y >=unitControlManagerInstance.gameCamera.nativeResolutionHeight + 50F )
				{
					ForceDie();
				}
			}		
			else if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
			{
				if(transform.position.y < -100F ||
				   transform.position.y >= unitControlManagerInstance.gameCamera.nativeResolutionHeight - 250F )
				{
					ForceDie();
				}
				
			}			
		}		
				
	}

	/// <summary>
	/// Lets a main-character laser collide only while the main character is attacking; the owner
	/// must not be null.
	/// </summary>
	private void SetLaserBeamCollider() {
		if(projectileActionType != eProjectileActionType.LASER_BEAM) return;

		if(initData.owner.unitType != eUnitType.MAINCHARACTER) return;

		if(mainCollider == null) return;

		if(unitControlManagerInstance == null) return;

		if(unitControlManagerInstance.MainCharacter == null) return;

		mainCollider.enabled = unitControlManagerInstance.MainCharacter.IsAttack;
	}
	
	/// <summary>
	/// Halts entirely on pause. The casting countdown runs first because it is what sets bFire;
	/// every step after the bFire check runs only for launched shots.
	/// </summary>
	void LateUpdate () 
	{		
		
		
		if(GameTimer.Pause) return;
		
		CheckCastingTime();
		
		if(!bFire) return;
		
		IsInArea();
		
		RocketUpdata();
	
		ChangeMoveSpeedUpdata();
		
		#region 불타입 총알 라인 조정
		// Restores the trail once trailRendererTime runs out; the counter is then re-armed with
		// the original time, so later restores set the same value again.
		if(trailRenderer != null )
		{
			trailRendererTime -= GameTimer.smoothDeltaTime;
			if(trailRendererTime <= 0F)
			{
				trailRenderer.time = orignTrailRendererTime;
				trailRendererTime = orignTrailRendererTime;
			}
		}
		#endregion
		
		
		CheckFXProjecitle();

		//DestroyTime
		if(DestroyTime > 0F)
		{
			// A DestroyTime of 0 or less means no forced lifetime; a positive value removes the
			// shot after that many seconds, e.g. 2 at 60 fps after about 120 frames.
			DestroyTime -= GameTimer.smoothDeltaTime;
			if(DestroyTime <= 0F)
			{
				ForceDie();
			}
		}
	}
}
