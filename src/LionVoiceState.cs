/*
 * Runs a timed area skill that, after a delay, hits the boss and its parts once and sweeps damage
 * over the enemies on screen. BeginState loads timings and damage from the ST_SKILL in m_arg[0]
 * and starts the cut-in and scale-up, and PostUpdateState drives every timer each frame. Once
 * currentTime passes damageTime, it plays the screen effects, calls BossDamage once and calls
 * Damage every frame, which hits a growing share of a snapshot of the enemy lists. SkillAnimEnd
 * restores the character after a fixed 2.37 s, and a last Damage call at castingTime hits whatever
 * the sweep has not yet reached.
 */
using UnityEngine;
using static UnityEngine.DataTable;
using System.Collections.Generic;

public class LionVoiceState : TSkillState<eSKILL>
{
	// data
	string effectName;
	string effectName02;
	float castingTime;
	/// <summary>
	/// Delay in seconds, taken from the table's RunTime, before any damage starts; it is also the
	/// start of the sweep window.
	/// </summary>
	float damageTime;
	/// <summary>
	/// Initial delay before the first sweep step. It is never reset, so once it expires, Damage
	/// hits on every call.
	/// </summary>
	float damageInterval;
	float damage;
	float currentTime;
	float scaleUpTime;
	/// <summary>
	/// Latches BossDamage and enables the follow-up hit effects on the boss.
	/// </summary>
	bool bossDamage;
	bool showEffect;
	bool animEnd;
	float hitEffectTime;
	/// <summary>
	/// Counts the follow-up boss hit effects, capped at 15.
	/// </summary>
	int hitEffectCount;
	bool updateInit;
	/// <summary>
	/// Cursors into the snapshot lists; every entry before them has already been processed.
	/// </summary>
	int currentHitEnemy;
	int currentHitBigEnemy;

	float damageRate;
	float fxBlinkShowTime;
	
	bool scale = true;
	float cutSceneTime = 2.0f;
	/// <summary>
	/// Fixed length of the cast animation, independent of the table's CastingTime.
	/// </summary>
	float animEndTime = 2.37f;


	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();

	/// <summary>
	/// Snapshots of the manager's enemy lists, taken on the first Damage call so the sweep's order
	/// and size stay fixed.
	/// </summary>
	List<Enemy> enemyList= new List<Enemy>();
	List<BigEnemy> bigEnemyList = new List<BigEnemy>();

	public LionVoiceState() { m_eState = eSKILL.LIONVOICE; }

	public override void BeginState()
	{
		base.BeginState();	

		currentHitEnemy = 0;	
		currentHitBigEnemy = 0;	

		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		if (level < 0)
			level = 0;

		ST_SKILL pInfo = (ST_SKILL) m_arg[0];
		castingTime = pInfo.CastingTime;
		scaleUpTime = pInfo.ScaleUpTime;
		damageTime = pInfo.RunTime;


		// Both values come from index 0 rather than from the level.
		damage = pInfo.Arg1[0];
		damageRate = pInfo.Arg2[0];


		effectName = pInfo.EffectName[0];
		effectName02 = pInfo.EffectName[1];

		fxBlinkShowTime = pInfo.FxBlinkTime;

		currentTime = 0f;

		scale = true;
		cutSceneTime = 2.0f;

		damageInterval = 0.04f;
		bossDamage = false;
		showEffect = false;

		animEndTime = 2.37f;
		animEnd = false;

		hitEffectTime = 0f;
		hitEffectCount = 0;


		if (updatePosition == null)
			updatePosition = new MainCharcterUpdatePosition();
		updateInit = updatePosition.Init();

	
		UnitControlManager.Instance.SetAllUnitAction(false);
		UnitControlManager.Instance.MainCharacter.SetAnimation("ActSkill");
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(true);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, true);

		gameSound.PlayOneShotAudio("KingLion_Skill_Start", eSoundType.FX);


		UnitControlManager.Instance.TagAble = false;


		enemyList.Clear();
		bigEnemyList.Clear();
	}

	public override void PostUpdateState()
	{
		currentTime += GameTimer.smoothDeltaTime;

		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;

		fxBlinkShowTime -= GameTimer.smoothDeltaTime;

		if (scaleUpTime <= 0 && scale == true)
		{
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			scale = false;
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		}
		else if (updateInit == true)
		{
            updatePosition.UpdataCharacterPosX();
            updatePosition.UpdataCharacterPosY();
		}

		if (cutSceneTime <= 0)
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);

		if (fxBlinkShowTime <= 0)
			updatePosition.ShowBlinkEffect();
		
		if (damageTime < currentTime)
		{
			ShowEffect();
			BossDamage();
			Damage();
		}

		// After the boss hit, plays up to 15 explosions about 0.07 s apart at random points around
		// the boss. The x offset is -65 to 64, the y offset -35 to 109, and z is lowered by 30.
		if (bossDamage && hitEffectCount < 15 && UnitControlManager.Instance.CurrentBoss != null
			&& UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf)
		{
			hitEffectTime += GameTimer.smoothDeltaTime;

			if (hitEffectTime >= 0.07f)
			{
				Vector3 pos = UnitControlManager.Instance.CurrentBoss.gameObject.transform.position;
				pos.x += Random.Range(-65, 65);
				pos.y += Random.Range(-35, 110);
				pos.z -= 30f;
				
				gameSound.PlayAudio("Hit", false, eSoundType.FX);
				HFEffectManager.Instance.PlayEffect("SkillExplosion", true, null,
				                                    pos, Vector3.zero, Vector3.one);

				hitEffectCount++;
				hitEffectTime = 0f;
			}
		}

		SkillAnimEnd();


		// This final Damage call sees t clamped to 1, so every enemy left in the snapshot is
		// processed before the state ends.
		if (currentTime > castingTime)
		{
			Damage();
			EndState();
			return;
		}
	}

	void ShowEffect()
	{
		if (showEffect == true)
			return;

		// Both effects play once at a fixed world position, with the second one 60 units further
		// along z.
		Vector3 pos = new Vector3(240.0f, 400f, 400f);
		HFEffectManager.Instance.PlayEffect(effectName, true, null, 
		                                    pos, Vector3.zero, Vector3.one);

		pos.z += 60f;

		HFEffectManager.Instance.PlayEffect(effectName02, true, null, 
		                                    pos, Vector3.zero, Vector3.one);

		showEffect = true;
	}

	/// <summary>
	/// Looser than a plain screen check: accepts positions up to 40 units beyond the left, bottom
	/// and right edges and 50 units above the top, with exclusive upper bounds.
	/// </summary>
	bool IsInArea(Vector3 pos)
	{
		if ( pos.x < - 40 
			|| pos.x >= UnitControlManager.Instance.gameCamera.nativeResolutionWidth + 40 
		    || pos.y < - 40
		    || pos.y >= UnitControlManager.Instance.gameCamera.nativeResolutionHeight + 50)
			return false;

		return true;
	}

	void ShowSkillExplosionEffect(Vector3 pos)
	{
		Vector3 startPos = pos;
		startPos.z -= 50f;
		HFEffectManager.Instance.PlayEffect("SkillExplosion", true, null,
		                                    startPos, Vector3.zero, Vector3.one);

		gameSound.PlayOneShotAudio("Hit", eSoundType.FX);
	}

	void BossDamage()
	{																									
		if (bossDamage || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf == false)
			return;

		// The boss takes its level's life times damageRate, truncated to int, only while on
		// screen; its parts are still checked even when the boss body is not.
		if (IsInArea(UnitControlManager.Instance.CurrentBoss.transform.position))
		{
			ShowSkillExplosionEffect(UnitControlManager.Instance.CurrentBoss.transform.position);

			UnitControlManager.Instance.CurrentBoss.HarmDamage((int)(UnitControlManager.Instance.CurrentBoss.BossInfo.Life[UnitControlManager.Instance.CurrentBoss.GetGameInfo.level - 1] * damageRate));
		}

		if (UnitControlManager.Instance.CurrentBoss.enemyPart != null)
		{
			for(int i = 0; i < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; i++)
			{
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy == null)
					continue;

				if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.activeSelf == false)
					continue;

				if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.EnemyInfo.Life.Count <= 0)
					continue;

				if (IsInArea(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.transform.position) == false)
					continue;

				ShowSkillExplosionEffect(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.transform.position);

				UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.HarmDamage((int)(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.EnemyInfo.Life[UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.GetGameInfo.level - 1] * damageRate));
			}
		}


		// Set even if nothing was in range, so the boss phase never repeats.
		bossDamage = true;
	}

	void Damage()
	{
		// Nothing happens, big enemies included, while EnemyList is null or empty.
		if (UnitControlManager.Instance.EnemyList == null || UnitControlManager.Instance.EnemyList.Count <= 0)
			return;

		// A list is snapshotted only while it is empty, so a list that starts empty is filled on a
		// later call.
		if (enemyList.Count == 0)
			enemyList.AddRange(UnitControlManager.Instance.EnemyList);
		if (bigEnemyList.Count == 0)
			bigEnemyList.AddRange(UnitControlManager.Instance.BigEnemyList);

		damageInterval -= GameTimer.smoothDeltaTime;
		
		if (damageInterval < 0f )
		{						
			// t is the fraction of the damage window that has elapsed, and each maxHitCount is the
			// truncated count times t. With 10 enemies, damageTime 1, castingTime 3 and
			// currentTime 2, t is 0.5 and the first 5 entries have been processed.
			float t = (currentTime - damageTime) / (castingTime - damageTime);
			if (t > 1.0f)
				t = 1.0f;

			int maxHitCount1 = (int)Mathf.Lerp(0f, enemyList.Count, t);

			while (currentHitEnemy < maxHitCount1)
			{
				Enemy enemy = enemyList[currentHitEnemy];
				if (enemy != null && IsInArea(enemy.transform.position))
				{
					int damageTmp = (int)(damage);
					// Enemies that share the character's property take damage times
					// PropertyDamage.
					if(UnitControlManager.Instance.MainCharacter.property == enemy.property)
						damageTmp = (int)(damage*UnitControlManager.Instance.MainCharacter.CharacterInfo.PropertyDamage);
                    ShowSkillExplosionEffect(enemy.transform.position);

					enemy.HarmDamage(damageTmp);
				}
				// The cursor also advances past null or off-screen entries, so each snapshot entry
				// gets exactly one chance.
				currentHitEnemy++;
			}


			int maxHitCount2 = (int)Mathf.Lerp(0f, bigEnemyList.Count, t);

			while (currentHitBigEnemy < maxHitCount2)
			{
				BigEnemy bigEnemy = bigEnemyList[currentHitBigEnemy];
				if (bigEnemy != null && IsInArea(bigEnemy.transform.position))
				{
                    ShowSkillExplosionEffect(bigEnemy.transform.position);

					// Big enemies take a share of their level's life rather than flat damage.
					bigEnemy.HarmDamage((int)(bigEnemy.EnemyInfo.Life[bigEnemy.GetGameInfo.level - 1] * damageRate));
				}
				currentHitBigEnemy++;
			}
		}	

	}

	/// <summary>
	/// After animEndTime, restores the character and units, unlocks tagging and sets cutSceneTime
	/// to 3, so the per-frame cut-in hide in PostUpdateState pauses until that timer counts down
	/// again.
	/// </summary>
	void SkillAnimEnd()
	{
		if (animEnd == true)
			return;

		animEndTime -= GameTimer.smoothDeltaTime;

		if (animEndTime <= 0)
		{			
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
			UnitControlManager.Instance.SetAllUnitAction(true);
			cutSceneTime = 3f;
			UnitControlManager.Instance.TagAble = true;
			UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
			animEnd = true;
		}
	}

	public override void EndState()
	{
		if (updateInit)
            updatePosition.End();
		// Dropped here and recreated in BeginState.
		updatePosition = null;
			
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
