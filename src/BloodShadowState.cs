/*
 * Runs a timed skill state that, after a cast animation, fires one homing projectile at a time at
 * a list of chosen targets. BeginState loads per-level values from the ST_SKILL passed in
 * m_arg[0], freezes other units and starts the cut-in. PostUpdateState is then called every frame
 * and drives all the timers. Once runTime elapses, SetTargetUnit builds the target list a single
 * time, and MakeProjectile walks that list with currentIndex as a cursor, one shot per 0.1 s.
 * EndState runs when currentTime passes castingTime and releases the position helper, the target
 * list and the tag lock.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class BloodShadowState : TSkillState<eSKILL>
{
	// data
	string[] effectName = new string[2];	
	/// <summary>
	/// Total state length in seconds, derived in BeginState from runTime plus room for every shot.
	/// </summary>
	float castingTime;
	/// <summary>
	/// Counts down from the table's CastingTime; at zero, AnimationEnd restores the character and
	/// the other units.
	/// </summary>
	float animEndTime;
	float runTime;
	float damage;
	float projectileSpeed;
	float currentTime;
	float scaleUpTime;
	float curFXCtreateTime;
	/// <summary>
	/// Number of projectile slots. SetTargetUnit decrements it while taking boss parts, so after
	/// targeting it holds only the slots left for the boss body.
	/// </summary>
	int targetCount;
	/// <summary>
	/// Reused: it is a source-list index while targets are chosen and then the firing cursor into
	/// targetUnit, which is why it is reset to 0 after targeting.
	/// </summary>
	int currentIndex;
	bool animEnd;
	bool updateInit;

	float damageRate;
	/// <summary>
	/// Fraction of a boss's, part's or big enemy's life dealt per projectile, set in SetTargetUnit
	/// by splitting damageRate over the slots.
	/// </summary>
	float bossDamageRate;
	float fxBlinkShowTime;
	/// <summary>
	/// Latches SetTargetUnit so the target list is built once per cast.
	/// </summary>
	bool setTarget;

	bool scale = true;
	float cutSceneTime = 2.0f;
	const float FXCtreateTerm = 0.1f;

	const float radius = 200f;

	System.Collections.Generic.List<BaseUnit> targetUnit = new System.Collections.Generic.List<BaseUnit>();

	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();

	public BloodShadowState() { m_eState = eSKILL.BLOOD_SHADOW; }

	public override void BeginState()
	{
		base.BeginState();

		// Level is 1-based; the clamped 0-based value indexes the per-level Arg arrays.
		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		if (level < 0)
			level = 0;

		ST_SKILL pInfo = (ST_SKILL) m_arg[0];
		scaleUpTime = pInfo.ScaleUpTime;
		animEndTime = pInfo.CastingTime;
		runTime = pInfo.RunTime;
		targetCount = (int)pInfo.Arg1[level];
		damage = pInfo.Arg2[level];
		projectileSpeed = pInfo.Arg3[level];
		damageRate = pInfo.Arg4[0];
		effectName[0] = pInfo.EffectName[0];
		effectName[1] = pInfo.EffectName[1];
		fxBlinkShowTime = pInfo.FxBlinkTime;
		currentTime = 0f;

		scale = true;
		cutSceneTime = 2.0f;
		curFXCtreateTime = 0;
		currentIndex = 0;
		// Leaves time for every shot after runTime, plus two extra intervals. For example, runTime
		// 1.0 and 5 targets give 1.0 + 7 * 0.1 = 1.7 s. It is computed before SetTargetUnit
		// decrements targetCount.
		castingTime = runTime + (targetCount + 2) * FXCtreateTerm;
		animEnd = false;
		// A fresh list is needed because EndState sets targetUnit to null.
		targetUnit = new System.Collections.Generic.List<BaseUnit>();
		setTarget = false;

		// EndState nulls the helper, so a state that is begun again needs a new one; updateInit
		// records whether Init succeeded.
		if (updatePosition == null)
			updatePosition = new MainCharcterUpdatePosition();
		updateInit = updatePosition.Init();


		UnitControlManager.Instance.SetAllUnitAction(false);
		UnitControlManager.Instance.MainCharacter.SetAnimation("ActSkill");
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(true);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(true);
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, true);

		gameSound.PlayOneShotAudio("KingLion_Skill_Start", eSoundType.FX);

		UnitControlManager.Instance.TagAble = false;
	}


	/// <summary>
	/// Accepts only positions at least 20 units inside the camera's native resolution on every
	/// side, so targets at the screen edge are skipped.
	/// </summary>
	bool IsInArea(Vector3 pos)
	{
		if ( pos.x < 20
		    || pos.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth - 20
		    || pos.y < 20
		    || pos.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight - 20)
			return false;

		return true;
	}

	void SetTargetUnit()
	{
		if (setTarget == true)
			return;

		if (targetUnit == null)
			targetUnit = new System.Collections.Generic.List<BaseUnit>();

		targetUnit.Clear();

		if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf == true)
		{
			// Divides before any parts are counted: damageRate 0.5 over 5 slots makes each shot
			// take 10% of the target's life.
			bossDamageRate = damageRate / targetCount;

			if (UnitControlManager.Instance.CurrentBoss.enemyPart != null)
			{
				// Each live, collidable, on-screen part with life data fills one slot; a part
				// already in the list still uses up a slot.
				for(int i = 0; i < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; i++)
				{
					if (targetCount <= 0)
					{
						setTarget = true;
						return;
					}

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

					if (!targetUnit.Contains(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy))
						targetUnit.Add(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy);

					targetCount--;
				}
			}

			// The remaining slots go to the boss body only if it has a collision collider and is
			// on screen; otherwise only the parts are fired at.
			if (UnitControlManager.Instance.CurrentBoss.collisionCollider == null)
			{
				setTarget = true;
				return;
			}

			if (IsInArea(UnitControlManager.Instance.CurrentBoss.transform.position) == false)
			{
				setTarget = true;
				return;
			}

			if (targetCount <= 0)
			{
				setTarget = true;
				return;
			}

			// The boss body is added once per leftover slot, so it can appear many times: with 5
			// slots and 2 valid parts it gets 3 shots.
			for (int i = 0; i < targetCount; i++)
			{
				targetUnit.Add(UnitControlManager.Instance.CurrentBoss);
			}

			setTarget = true;
		}
		else
		{
			// With nothing to target, the list is nulled and setTarget stays false, so the next
			// frame tries again; MakeProjectile does nothing while the list is null.
			if (UnitControlManager.Instance.EnemyList.Count <= 0 && UnitControlManager.Instance.BigEnemyList.Count <= 0)
			{
				targetUnit.Clear();
				targetUnit = null;
				currentIndex = 0;
				return;
			}

			if (targetUnit == null)
				targetUnit = new System.Collections.Generic.List<BaseUnit>();

			targetUnit.Clear();

			if (UnitControlManager.Instance.EnemyList.Count > 0)
			{
				// Slots cycle over EnemyList by index modulo its count: with 3 enemies and 5 slots
				// the indices are 0, 1, 2, 0, 1.
				for (int i = 0; i < targetCount; i++)
				{
					if (i < UnitControlManager.Instance.EnemyList.Count)
						currentIndex = i;
					else
						currentIndex = i % UnitControlManager.Instance.EnemyList.Count;
					
					
					// tmpIndex also counts null and inactive entries, so a slot whose index lands
					// on one of them adds nothing.
					int tmpIndex = 0;
					foreach (Enemy enemy in UnitControlManager.Instance.EnemyList)
					{
						if (enemy == null || enemy.gameObject.activeSelf == false)
						{
							tmpIndex++;
							continue;
						}
							
						if (currentIndex == tmpIndex)
						{
							targetUnit.Add(enemy);
							break;
						}
						
						tmpIndex++;			
					}
				}
			}

			if (UnitControlManager.Instance.BigEnemyList.Count > 0)
			{
				// Big enemies fill only the slots that regular enemies left, and their share of
				// damageRate is split over those slots.
				int diff = targetCount - targetUnit.Count;
				if (diff <= 0)
				{
					currentIndex = 0;
					setTarget = true;
					return;
				}

				bossDamageRate = damageRate / diff;

				for (int i = 0; i < diff; i++)
				{
					if (i < UnitControlManager.Instance.BigEnemyList.Count)
						currentIndex = i;
					else
						currentIndex = i % UnitControlManager.Instance.BigEnemyList.Count;

					
					int tmpIndex = 0;
					foreach (BigEnemy bigEnemy in UnitControlManager.Instance.BigEnemyList)
					{
						// Unlike the enemy loop, this loop does not count null entries, so indices
						// refer only to non-null big enemies.
						if (bigEnemy == null)
							continue;
						
						if (tmpIndex == currentIndex)
						{
							targetUnit.Add(bigEnemy);
							break;
						}
						
						tmpIndex++;			
					}
				}
			}

			// Rewinds the cursor so MakeProjectile starts at the first target.
			currentIndex = 0;

			setTarget = true;
		}
	}

	/// <summary>
	/// Runs once: after animEndTime seconds it ends the scale and skill animations, lets units act
	/// again and sets UnbeatableBySkill on the character.
	/// </summary>
	void AnimationEnd()
	{
		if (animEnd == true)
			return;

		animEndTime -= GameTimer.smoothDeltaTime;
		
		if (animEndTime <= 0)
		{			
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
			UnitControlManager.Instance.SetAllUnitAction(true);
			UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
			animEnd = true;
		}
	}

	

	/// <summary>
	/// Fires at most one projectile per call, once curFXCtreateTime has built up to FXCtreateTerm,
	/// and then advances currentIndex; it stops once the cursor passes the end of targetUnit.
	/// </summary>
	void MakeProjectile()
	{
		if (targetUnit == null)
			return;

		if (targetUnit.Count <= 0)
			return;

		if (currentIndex >= targetUnit.Count)
			return;

		curFXCtreateTime += GameTimer.smoothDeltaTime;
		
		if (curFXCtreateTime >= FXCtreateTerm)
		{
			if (targetUnit[currentIndex] != null)
			{
				int stateNum = 0;

				Vector3 pos = targetUnit[currentIndex].transform.position;

				// Integer Random.Range excludes the upper bound, so rand runs from 0 to 7. Cases 0
				// to 3 are the diagonals and 4 to 7 the axes, each radius away from the target.
				int rand = Random.Range(0, 8);
				
				if (rand == 0)
				{
					pos.x += radius;
					pos.y -= radius;
				}
				else if (rand == 1)
				{
					pos.x += radius;
					pos.y += radius;
				}
				else if (rand == 2)
				{
					pos.x -= radius;
					pos.y -= radius;
				}
				else if (rand == 3)
				{
					pos.x -= radius;
					pos.y += radius;
				}
				else if (rand == 4)
				{
					pos.x += radius;
				}
				else if (rand == 5)
				{
					pos.x -= radius;
				}
				else if (rand == 6)
				{
					pos.y += radius;
				}
				else if (rand == 7)
				{
					pos.y -= radius;
				}

				// Spawns at or right of the target use effectName[1]. Cases 6 and 7, straight
				// above or below, also count as right because x is unchanged.
				if (pos.x >= targetUnit[currentIndex].transform.position.x)
					stateNum = 1;

				Projectile.InitData initData = new Projectile.InitData();
				initData.prefabName = effectName[stateNum];
				initData.moveSpeed = projectileSpeed;
				initData.owner = UnitControlManager.Instance.MainCharacter;
				initData.targetObj = targetUnit[currentIndex].gameObject;

				// Normal enemies take the flat per-level damage, while bosses, boss parts and big
				// enemies take their level's life times bossDamageRate.
				float tmpDamage = damage;
				if (targetUnit[currentIndex].unitType == eUnitType.BOSS)
				{
					Boss boss = targetUnit[currentIndex].gameObject.GetComponent<Boss>();
					if (boss != null)
					{
						if (boss.skillTargetObj != null)
							initData.targetObj = boss.skillTargetObj;
						tmpDamage = boss.BossInfo.Life[boss.GetGameInfo.level - 1] * bossDamageRate;
					}
				}
				else if (targetUnit[currentIndex].unitType == eUnitType.ENEMY_PART)
				{
					Enemy enemy = targetUnit[currentIndex].gameObject.GetComponent<Enemy>();
					if (enemy != null)
						tmpDamage = enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1] * bossDamageRate;
				}
				else if (targetUnit[currentIndex].unitType == eUnitType.BIG_ENEMY)
				{
					BigEnemy bigEnemey = targetUnit[currentIndex].gameObject.GetComponent<BigEnemy>();
					if (bigEnemey != null)
						tmpDamage = bigEnemey.EnemyInfo.Life[bigEnemey.GetGameInfo.level - 1] * bossDamageRate;
				}

				Projectile projectile = UnitManager.Instance.CreateProjectile(initData, true, false);

				if (projectile != null)
				{
					projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_TARGET;
					projectile.transform.position = pos;
					projectile.OwnDamage = tmpDamage;

					Vector3 initPos = projectile.transform.position;
					Vector3 targetPos = targetUnit[currentIndex].transform.position;

					Vector3 dir = targetPos - initPos;
					dir.z = 0f;
					dir.Normalize();

					// Looks along +z with dir as the up vector, so the projectile's up axis points
					// at the target in the XY plane.
					projectile.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), dir);

					projectile.SetFire(true);
				}
			}

			// The cursor advances even when the slot is null, so a missing target still uses up
			// one interval.
			curFXCtreateTime = 0f;
			currentIndex++;
		}
	}

	public override void PostUpdateState()
	{
		currentTime += GameTimer.smoothDeltaTime;
		
		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;
		runTime -= GameTimer.smoothDeltaTime;

		fxBlinkShowTime -= GameTimer.smoothDeltaTime;

		// Ends the scale-up once; on that frame the else branch skips the position update.
		if (scaleUpTime <= 0 && scale == true)
		{
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(false);
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(true);
			scale = false;
		}
		else if (updateInit == true)
		{
            updatePosition.UpdataCharacterPosX();
            updatePosition.UpdataCharacterPosY();
		}
		
		// Once the timer expires, the cut-in hide is requested on every later frame.
		if (cutSceneTime <= 0)
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);

		if (fxBlinkShowTime <= 0)
			updatePosition.ShowBlinkEffect();
		
		AnimationEnd();

		// Targeting and firing wait until runTime has elapsed.
		if (runTime <= 0)
		{
			SetTargetUnit();
			MakeProjectile();
		}
		
		if (currentTime > castingTime)
		{
			EndState();
			return;
		}
	}

	public override void EndState()
	{			
		if (updateInit)
            updatePosition.End();
		// Dropped here and recreated in BeginState.
		updatePosition = null;

		cutSceneTime = 2f;
		UnitControlManager.Instance.TagAble = true;

		if (targetUnit != null)
		{
			targetUnit.Clear();
			targetUnit = null;
		}

		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
