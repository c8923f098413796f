/*
 * Runs a timed multi-target skill for the main character. BeginState reads the skill row from
 * m_arg[0], stops other units, and starts the scale-up animation and the cut-in. PostUpdateState
 * then drives every later step from countdown timers. When showEffectTime expires, SetTargetUnit
 * picks targets once and ShowEffect attaches one marker per target, 0.05 seconds apart. When
 * fireBirdRunTime expires, FireBird launches one homing projectile per target entry. targetUnit,
 * currentIndex and the once-only flags carry state between these steps, and EndState deactivates
 * the markers, clears the targets and removes the state from its caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static UnityEngine.DataTable;

public class EagleEyesState : TSkillState<eSKILL>
{
	private string			targetEffectName;
	private string			projectileName;

	private float			castingTime;
	private float			showEffectTime;
	private float			showEffectTerm;
	private	float			fireBirdRunTime;
	/// <summary>
	/// Remaining target slots. SetTargetUnit decrements it as boss parts are taken, then gives
	/// whatever is left to the boss or to big enemies.
	/// </summary>
	private int				targetCount;
	private float			projectileSpeed;
	private float			currentTime;
	private	float			scaleUpTime;

	private bool			showEffect;
	private bool			fire;

	private bool			scale = true;
	private bool			animEnd;

	/// <summary>
	/// Shared cursor into targetUnit: SetTargetUnit uses it as the insertion point for parts,
	/// ShowEffect as the next target to mark; each phase resets it to 0 when done.
	/// </summary>
	private int				currentIndex;

	/// <summary>
	/// A boss or big enemy can appear here several times, one entry per projectile it should
	/// receive.
	/// </summary>
	private List<BaseUnit>	targetUnit = new List<BaseUnit>();
	/// <summary>
	/// Marker effects made by ShowEffect, kept so that EndState can deactivate them.
	/// </summary>
	Queue<Projectile>		projectileList = new Queue<Projectile>();

	private	float			cutSceneTime = 2f;
	/// <summary>
	/// Horizontal offsets from x = 240 used by FireBird: even indices use valueX01, which grows by
	/// 50; odd indices use valueX02, which shrinks by 50. Projectiles therefore fan out alternately
	/// right and left.
	/// </summary>
	private float			valueX01;
	private float			valueX02;		

	private float			animEndTime = 2.467f;

	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();

	private bool			updateInit;
	Vector3					projectilePos = new Vector3();

	private float			damageRate;
	/// <summary>
	/// Per-entry share of damageRate when one boss or big enemy fills several slots.
	/// </summary>
	private	float			bossDamageRate;

	private	float			fxBlinkShowTime;

	private bool			setTarget;
	
	public	EagleEyesState()
	{
		m_eState = eSKILL.EAGLE_EYES;
	}
	
	public	override void	BeginState()
	{
		base.BeginState();		

		// Converts the level to a zero-based index into the per-level Arg1 and Arg3 arrays,
		// clamped at 0.
		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		if (level < 0) {
			level = 0;
		}
		ST_SKILL skill = (ST_SKILL)m_arg[0];
		
		castingTime = skill.CastingTime;
		scaleUpTime = skill.ScaleUpTime;

		// Targets are picked 0.3 seconds before the scale-up ends; with ScaleUpTime 1.5 that
		// happens at 1.2 seconds.
		showEffectTime = scaleUpTime - 0.3f;
		targetCount = (int)skill.Arg1[level];
		damageRate = skill.Arg2[0];
		projectileSpeed = skill.Arg3[level];

		targetEffectName = skill.EffectName[0];
		projectileName = skill.EffectName[1];
		fireBirdRunTime = skill.RunTime;

		fxBlinkShowTime = skill.FxBlinkTime;

		currentTime = 0f;
		scale = true;
		cutSceneTime = 2f;
		showEffectTerm = 0.05f;

		showEffect = false;
		fire = false;

		// animEndTime counts down from the casting time while currentTime counts up to it.
		// SkillAnimEnd, which runs before the end check, therefore restores units no later than
		// the frame that ends the state.
		animEndTime = skill.CastingTime;
		animEnd = false;

		currentIndex = 0;

		projectileList.Clear();

		valueX01 = 50;
		valueX02 = -valueX01;

		bossDamageRate = 0f;
	
		currentIndex = 0;

		setTarget = false;
		
		// EndState sets updatePosition to null, so a reused instance rebuilds it here.
		if (updatePosition == null)
			updatePosition = new MainCharcterUpdatePosition();

		// The result gates the per-frame position updates and the End call in EndState.
		updateInit = updatePosition.Init();
		
		projectilePos.y -= 120;

		// Other units stay frozen and tagging stays off until SkillAnimEnd re-enables both.
		UnitControlManager.Instance.SetAllUnitAction(false);
		UnitControlManager.Instance.MainCharacter.SetAnimation("ActSkill");
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(true);

		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, true);
		gameSound.PlayOneShotAudio("KingLion_Skill_Start", eSoundType.FX);
		
		UnitControlManager.Instance.TagAble = false;
	}

	/// <summary>
	/// Accepts only positions at least 20 units inside the camera's native resolution on every
	/// side, so targets near or past an edge are not picked.
	/// </summary>
	private bool IsInArea(Vector3 pos)
	{
		if (pos.x < 20 ||
			pos.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20 ||
			pos.y < 20 ||
			pos.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight - 20)
			return false;
		
		return true;
	}

	//한번만 잡을 수 있도록
	private void SetTargetUnit()
	{
		// PostUpdateState calls this every frame once showEffectTime expires; the flag makes
		// selection happen only once.
		if (setTarget)
			return;

		// With an active boss, parts that are active, have a collider and have life entries, and
		// that are in area, are taken first; the remaining slots all go to the boss itself.
		if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf)
		{
			if (UnitControlManager.Instance.CurrentBoss.enemyPart != null)
			{
				for (int i = 0; i < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; i++) 
				{	
					if (targetCount <= 0)
						return;
				
					if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy == null)
						continue;
					
					if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.activeSelf == false)
						continue;

					if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.collider2D == null)
						continue;

					if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.EnemyInfo.Life.Count <= 0)
						continue;

					if (IsInArea(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.transform.position) == false)
						continue;

					// currentIndex equals the number of parts taken so far, so parts keep their
					// array order.
					targetUnit.Insert(currentIndex, UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy);

					--targetCount;
					++currentIndex;
				}
			}

			// Selection is marked final before the boss checks, so an out-of-area boss or one
			// without a collider leaves only the parts.
			setTarget = true;
			currentIndex = 0;

			//보스
			if (UnitControlManager.Instance.CurrentBoss.collisionCollider == null)
				return;
			
			if (IsInArea(UnitControlManager.Instance.CurrentBoss.transform.position) == false)
				return;

			if (targetCount <= 0)
				return;

			//보스 한마리로만 잡히는군 쓰벌...
			bossDamageRate = damageRate / (float)targetCount;

			// Example: targetCount 5 with 2 parts taken leaves 3, so the boss gets 3 entries each
			// worth damageRate/3 of its life.
			for (int i = 0; i < targetCount; ++i) {
				targetUnit.Insert(i, UnitControlManager.Instance.CurrentBoss);
			}

			setTarget = true;
			currentIndex = 0;

			return;
		}

		//한마리도 없는데??
		if (UnitControlManager.Instance.EnemyList.Count <= 0 &&
		    UnitControlManager.Instance.BigEnemyList.Count <= 0)
		{
			targetUnit.Clear();
			return;
		}


		// Each pass adds the first active enemy not already chosen. At most min(targetCount,
		// EnemyList.Count) distinct enemies are added, and fewer if some are inactive.
		if (UnitControlManager.Instance.EnemyList.Count > 0)
		{
			for (int i = 0; i < targetCount; ++i) 
			{	
				if (i < UnitControlManager.Instance.EnemyList.Count)
				{
					foreach (Enemy enemy in UnitControlManager.Instance.EnemyList) 
					{
						if (enemy == null || enemy.gameObject.activeSelf == false)
							continue;

						if ( targetUnit.Contains(enemy) == false ) 
						{
							targetUnit.Add(enemy);
							break;
						}
					}
				}
				else
					break;
			}
		}
		
		//떼벽한마리를 50%, 중샹벽한마리를 50% 잡을수있도록..
		if (UnitControlManager.Instance.BigEnemyList.Count > 0)
		{
			// Slots left after the regular enemies go to big enemies round-robin. For example,
			// targetCount 6 with 4 enemies taken leaves 2, so a single big enemy gets 2 entries at
			// damageRate/2 each.
			int value = targetCount - targetUnit.Count;
			bossDamageRate = damageRate / (float)value;

			while (value > 0)
			{
				int j = 0;
				foreach (BigEnemy bigEnemy in UnitControlManager.Instance.BigEnemyList)
				{
					if (bigEnemy == null) 
						continue;
					
					targetUnit.Insert(targetUnit.Count + j, bigEnemy);
					++j;
					--value;
				}

				// Stops when a pass found no non-null big enemy, since value would then never
				// fall.
				if (j == 0)
					break;
			}
		}

		setTarget = true;
		currentIndex = 0;
	}

	private void ShowEffect()
	{
		if (showEffect)
			return;

		if (targetUnit.Count <= 0)
			return;

		// Marks one target per 0.05 seconds of game time; 4 targets take about 0.2 seconds.
		if (currentIndex >= targetUnit.Count)
			currentIndex = 0;
		
		if (targetUnit[currentIndex] != null) 
		{
			showEffectTerm -= GameTimer.smoothDeltaTime;

			if (showEffectTerm <= 0f) 
			{
				Vector3 pos = targetUnit[currentIndex].transform.position;
				Transform targetTransform = targetUnit[currentIndex].transform;

				if (targetUnit[currentIndex].unitType == eUnitType.BOSS) 
				{
					// Boss markers get a random offset, which spreads the boss's repeated entries
					// over its body.
					pos.x += Random.Range(-30f, 30f);
					pos.y += Random.Range(-50f, 150f);
				}

				Projectile.InitData initData = new Projectile.InitData();
				initData.prefabName = targetEffectName;
				initData.moveSpeed = 0f;
				initData.owner = UnitControlManager.Instance.MainCharacter;
				initData.targetObj = targetUnit[currentIndex].gameObject;
				
				Projectile projectile = UnitManager.Instance.CreateProjectile(initData, true);
				if (projectile != null)
				{
					projectile.gameObject.SetActive(true);
					// The marker moves 200 lower in z and is parented to the target, so it moves
					// with it.
					pos.z -= 200f;
					projectile.transform.parent = targetTransform;
					projectile.transform.position = pos;
					projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_EFFECT;

					projectile.transform.localScale = Vector3.one;
					projectileList.Enqueue(projectile);
				}
				
				showEffectTerm = 0.05f;
				
				++currentIndex;

				// After the last target, showEffect blocks further markers and the cursor returns
				// to 0.
				if (currentIndex >= targetUnit.Count)
				{
					showEffect = true;
					currentIndex = 0;
				}
			}
		}     
	}

	private void FireBird()
	{
		if (fire)
			return;

		if (targetUnit.Count <= 0)
			return;

		// Projectiles take the character's y and z; x is recomputed for each target.
		projectilePos = UnitControlManager.Instance.MainCharacter.transform.position;

		for (int i = 0; i < targetUnit.Count; ++i) 
		{
			if (targetUnit[i] == null)
				continue;

			projectilePos.x = 240f;
			
			// Offsets give x = 290, 190, 340, 140 for indices 0 to 3. Null entries skip before
			// this point, so they use up no offset, though parity still follows i.
			if (i % 2 == 0) {
				projectilePos.x += valueX01;
				valueX01 += 50f;
			}
			
			else {
				projectilePos.x += valueX02;
				valueX02 -= 50f;
			}
			
			Projectile.InitData initData = new Projectile.InitData();
			
			initData.prefabName = projectileName;
			initData.moveSpeed = projectileSpeed;
			initData.owner = UnitControlManager.Instance.MainCharacter;
			initData.targetObj = targetUnit[i].gameObject;
			
			float bossDamage = 0f;

			// Damage is a fraction of the target's life at its level. Bosses and big enemies use
			// the per-entry bossDamageRate, boss parts use the full damageRate, and any other unit
			// type gets 0.
			if (targetUnit[i].unitType == eUnitType.BOSS)
			{
				Boss boss = targetUnit[i].gameObject.GetComponent<Boss>();
				
				if (boss != null) {
					// The boss's skillTargetObj, when set, replaces the boss as the homing target.
					if (boss.skillTargetObj != null)
						initData.targetObj = boss.skillTargetObj;
					
					bossDamage = boss.BossInfo.Life[boss.GetGameInfo.level - 1] * bossDamageRate;
				}
			}
			else if (targetUnit[i].unitType == eUnitType.ENEMY_PART)
			{
				Enemy enemy = targetUnit[i].gameObject.GetComponent<Enemy>();
				
				if (enemy != null) {
					bossDamage = enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1] * damageRate;
				}
			}
			else if (targetUnit[i].unitType == eUnitType.BIG_ENEMY)
			{
				BigEnemy enemy = targetUnit[i].gameObject.GetComponent<BigEnemy>();
				
				if (enemy != null) {
					bossDamage = enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1] * bossDamageRate;
				}
			}

			Projectile projectile = UnitManager.Instance.CreateProjectile(initData, true);
			
			if (projectile == null)
				continue;
			
			projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_KILL;
			projectile.transform.position = projectilePos;
			projectile.OwnDamage = bossDamage;
			projectile.SetFire(true);
		}
		
		// Set after the loop, so each cast fires a single volley.
		fire = true;
	}

	private void SkillAnimEnd()
	{
		if (animEnd)
			return;
		
		animEndTime -= GameTimer.smoothDeltaTime;
		
		// Restores animation, unit actions and tagging, and grants UnbeatableBySkill. Setting
		// cutSceneTime to 3 pauses the per-frame cut-in hide for the next 3 seconds.
		if (animEndTime <= 0f) {
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
			UnitControlManager.Instance.SetAllUnitAction(true);
			UnitControlManager.Instance.TagAble = true;
			UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
			cutSceneTime = 3f;
			animEnd = true;
		}
	}
	
	public	override void	PostUpdateState()
	{
		// Every timer moves by the same smoothed delta, and each phase below starts when its own
		// timer crosses zero.
		currentTime += GameTimer.smoothDeltaTime;
		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;
		showEffectTime -= GameTimer.smoothDeltaTime;
		fireBirdRunTime -= GameTimer.smoothDeltaTime;
		fxBlinkShowTime -= GameTimer.smoothDeltaTime;

		
		//캐릭터 모션
		if (scaleUpTime <= 0f && scale) {
			// The scale switch happens once; the else branch skips the position update only on
			// that frame.
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			scale = false;
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		}
		else if (updateInit)
		{
			updatePosition.UpdataCharacterPosX();
			updatePosition.UpdataCharacterPosY();
		}
		
		if (cutSceneTime <= 0f) {
			// Repeated on every frame while the timer stays at or below zero.
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);
		}

		if (fxBlinkShowTime <= 0f) {
			updatePosition.ShowBlinkEffect();
		}

		if (showEffectTime <= 0f) {
			// Both run in the same frames; ShowEffect depends on SetTargetUnit having filled
			// targetUnit.
			SetTargetUnit();
			ShowEffect();
		}

		if (fireBirdRunTime <= 0f) {
			FireBird();
		}

		SkillAnimEnd();
		
		// The comparison is strict, so the state ends on the first frame past castingTime.
		if (currentTime > castingTime) {
			EndState();
			return;
		}
	}
	
	public	override void	EndState()
	{
		if (updateInit)
			updatePosition.End();
		
		updatePosition = null;

		if (projectileList != null)
		{
			// Only the marker effects are queued; the homing projectiles from FireBird are not
			// tracked here.
			while (projectileList.Count > 0) {
				Projectile projectile = projectileList.Dequeue();
				projectile.gameObject.SetActive(false);
			}
		}

		targetUnit.Clear();

		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
