/*
 * Runs a screen-wide damage skill in timed phases driven by PostUpdateState. When the cut-in timer
 * expires, an effect plays above the weapon slot. Once currentTime passes damageTime, a
 * full-screen effect plays and the boss and its parts take one hit worth damageRate of their life.
 * Regular and big enemies are then hit progressively, so the last entries are reached at
 * castingTime. The enemy lists are snapshot on the first damage pass, and the currentHit counters
 * record how far each list has been hit. EndState runs after a final Damage pass.
 */
using UnityEngine;
using System.Collections.Generic;
using static UnityEngine.DataTable;

public class GuiltyDragonSkill : TSkillState<eSKILL>
{
	private string			effectName;
	private	string			effect2Name;
	private float			castingTime;		//캐스팅시간
	private float			damageTime;			//데미지 시작타임 
	private float			damageInterval;
	private float			damage;
	private float			currentTime;
	private float			scaleUpTime;
	private	bool			bossDamage;
	private bool			showEffect;
	
	private	bool			animEnd;

	/// <summary>
	/// Timer and count for the burst of explosions played on the boss after its hit.
	/// </summary>
	private	float			hitEffectTime;
	private	int				hitEffectCount;

	private bool			updateInit;

	private bool			scale = true;
	private bool			cutSceneEnd;
	private	float			cutSceneTime = 2f;
	
	private	float			animEndTime = 2.37f;

	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();

	/// <summary>
	/// Snapshots taken on the first Damage call, so later changes to the manager's lists do not
	/// shift the indices.
	/// </summary>
	List<Enemy>		enemyList = new List<Enemy>();
	List<BigEnemy>	bigEnemyList = new List<BigEnemy>();
	
	/// <summary>
	/// Count of entries already processed in each snapshot; Damage resumes from here on each call.
	/// </summary>
	private	int				currentHitEnemy;
	private	int				currentHitBigEnemy;

	private float			damageRate;
	private	float			fxBlinkShowTime;
	
	public	GuiltyDragonSkill()
	{
		m_eState = eSKILL.GUILTYDRAGON;
	}
	
	public	override void	BeginState()
	{
		base.BeginState();

		currentHitEnemy = 0;
		currentHitBigEnemy = 0;
		cutSceneEnd = false;

		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		
		if (level < 0) {
			level = 0;
		}

		ST_SKILL skill = (ST_SKILL)m_arg[0];
		
		castingTime = skill.CastingTime;
		scaleUpTime = skill.ScaleUpTime;
		
		damageTime = skill.RunTime;
		damage = skill.Arg1[0];
		damageRate = skill.Arg2[0];
		
		effectName = skill.EffectName[0];
		effect2Name = skill.EffectName[1];
		fxBlinkShowTime = skill.FxBlinkTime;
		
		currentTime = 0f;
		scale = true;
		// The weapon-slot effect starts when this expires, at 2.1 seconds rather than the field
		// initializer's 2.
		cutSceneTime = 2.1f;

		damageInterval = 0f;
		bossDamage	= false;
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
		gameSound.PlayOneShotAudio("GuiltyDragon_skill_Start",eSoundType.FX);

		UnitControlManager.Instance.TagAble = false;

		// Emptied so that Damage takes a fresh snapshot for this cast.
		enemyList.Clear();
		bigEnemyList.Clear();
	}
	
	public	override void	PostUpdateState()
	{
		currentTime += GameTimer.smoothDeltaTime;
		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;	
		fxBlinkShowTime -= GameTimer.smoothDeltaTime;
		
		if (scaleUpTime <= 0f && scale) {
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			scale = false;
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		}
		else if (updateInit)
		{
			updatePosition.UpdataCharacterPosX();
			updatePosition.UpdataCharacterPosY();
		}

		//드래곤 시작
		if (cutSceneTime <= 0f && cutSceneEnd == false && cutSceneEnd == false) {
			// cutSceneEnd makes this a one-time start: the cut-in is hidden once and the effect
			// spawns 100 above the weapon slot.
			cutSceneEnd = true;
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);

			Vector3 pos = UnitControlManager.Instance.MainCharacter.mainWeaponSlot.position;
			pos.y += 100f;
			HFEffectManager.Instance.PlayEffect(effectName, true, null, pos, Vector3.zero, Vector3.one);
		}

		//블링크스킬의 경우 효과만 보여주고 끄자
		if (fxBlinkShowTime <= 0f) {
			updatePosition.ShowBlinkEffect();
		}
		
		// ShowEffect and BossDamage act only once, while Damage runs every frame to advance the
		// progressive hits.
		if (damageTime < currentTime) {
			ShowEffect();
			BossDamage();
			Damage();
		}
		
		//마지막 피격 이펙트 
		if (bossDamage && hitEffectCount < 15 &&
		    UnitControlManager.Instance.CurrentBoss != null &&
		    UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf) {
			// After the boss hit, up to 15 explosions play at random offsets, one per 0.07
			// seconds, about 1.05 seconds in total.
			hitEffectTime += GameTimer.smoothDeltaTime;
			
			if (hitEffectTime >= 0.07f) {
				Vector3 pos = UnitControlManager.Instance.CurrentBoss.gameObject.transform.position;
				pos.x += Random.Range(-65, 65);
				pos.y += Random.Range(-35, 110);
				pos.z -= 30f;
				gameSound.PlayAudio("Hit",false,eSoundType.FX);
				HFEffectManager.Instance.PlayEffect("SkillExplosion", true, null, pos, Vector3.zero, Vector3.one);
				++hitEffectCount;
				hitEffectTime = 0f;
			}
		}
		
		SkillAnimEnd();
		
		if (currentTime > castingTime) {
			// A last Damage call, with complete capped at 1, hits the remaining entries before the
			// state ends.
			Damage();
			EndState();
			return;
		}
	}
	
	private	void	ShowEffect()
	{
		if (showEffect)
			return;

		// Fixed world position, independent of any unit.
		Vector3 pos = new Vector3(240f, 400f, 430f);
		HFEffectManager.Instance.PlayEffect(effect2Name, true, null, pos, Vector3.zero, Vector3.one);
		showEffect = true;
	}
	
	/// <summary>
	/// Accepts x in [-40, width+40) and y in [-40, height+50), which is looser than the screen
	/// itself.
	/// </summary>
	private bool IsInArea(Vector3 pos)
	{
		//하단이 어째서 - 40이 되어야하는가..
		if (pos.x < -40 ||
			pos.x >= UnitControlManager.Instance.gameCamera.nativeResolutionWidth + 40 ||
			pos.y < -40 ||
			pos.y >= UnitControlManager.Instance.gameCamera.nativeResolutionHeight + 50)
			return false;
		
		return true;
	}

	private void ShowSkillExplosionEffect(Vector3 pos)
	{
		Vector3 effectPos = pos;
		effectPos.z -= 50f;
		HFEffectManager.Instance.PlayEffect("SkillExplosion", true, null, effectPos, Vector3.zero, Vector3.one);
		gameSound.PlayOneShotAudio("Hit",eSoundType.FX);
	}

	private	void	BossDamage()
	{
		// Returns without setting the flag when there is no active boss, so it retries each frame.
		// Once a boss is active it runs exactly once, even if the boss is out of area.
		if (bossDamage)
			return;

		if ( UnitControlManager.Instance.CurrentBoss == null ||
		     UnitControlManager.Instance.CurrentBoss.gameObject.activeSelf == false )
			return;
		
		if (IsInArea(UnitControlManager.Instance.CurrentBoss.transform.position))
		{
			ShowSkillExplosionEffect(UnitControlManager.Instance.CurrentBoss.transform.position);
			// Example: life 10000 at damageRate 0.2 deals 2000.
			UnitControlManager.Instance.CurrentBoss.HarmDamage((int)(UnitControlManager.Instance.CurrentBoss.BossInfo.Life[UnitControlManager.Instance.CurrentBoss.GetGameInfo.level - 1] * damageRate));
		}
		
		if (UnitControlManager.Instance.CurrentBoss.enemyPart != null)
		{
			for (int i = 0; i < UnitControlManager.Instance.CurrentBoss.enemyPart.Length; i++) 
			{	
				if (UnitControlManager.Instance.CurrentBoss.enemyPart [i].enemy == null) 
					continue;
				
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.activeSelf == false)
					continue;
				
				if ( UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.EnemyInfo.Life.Count <= 0 )
					continue;
				
				if (IsInArea(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.transform.position) == false)
					continue;
				
				ShowSkillExplosionEffect(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.transform.position);
				UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.HarmDamage((int)(UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.EnemyInfo.Life[UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.GetGameInfo.level - 1] * damageRate));
			}
		}
		
		bossDamage = true;
	}
	
	private	void	Damage()
	{
		if (UnitControlManager.Instance.EnemyList == null ||
		    UnitControlManager.Instance.EnemyList.Count <= 0)
			return;
		
		// The snapshot is taken only while each copy is empty, so it happens once per cast.
		if (enemyList.Count == 0)
			enemyList.AddRange(UnitControlManager.Instance.EnemyList);
		if (bigEnemyList.Count == 0)
			bigEnemyList.AddRange(UnitControlManager.Instance.BigEnemyList);
		
		damageInterval -= GameTimer.smoothDeltaTime;
		
		if (damageInterval < 0f) {
			// Example: damageTime 1, castingTime 3, currentTime 2 gives complete 0.5. With 10
			// enemies, end is 5, so entries 0 to 4 are hit and later frames continue from 5.
			float	complete = (currentTime - damageTime) / (castingTime - damageTime);
			
			if (complete > 1f)
				complete = 1f;

			int end = (int)Mathf.Lerp(0, enemyList.Count, complete);
			
			//적 본체들(kill)
			while (currentHitEnemy < end) {
				Enemy enemy = enemyList[currentHitEnemy];

				//죽이는 이펙트와 함께 데미지 먹이자
				if (enemy != null && IsInArea(enemy.transform.position)) {
					int dam = (int)damage;

					// A matching property scales the damage, for example 100 with PropertyDamage
					// 1.5 deals 150.
					if (UnitControlManager.Instance.MainCharacter.property == enemy.property) {
						dam = (int)(damage * UnitControlManager.Instance.MainCharacter.CharacterInfo.PropertyDamage);
					}

					ShowSkillExplosionEffect(enemy.transform.position);
					enemy.HarmDamage(dam);
				}
				
				// The index advances even for null or out-of-area enemies, so they are skipped for
				// the rest of the cast.
				++currentHitEnemy;
			}

			end = (int)Mathf.Lerp(0, bigEnemyList.Count, complete);

			//중상벽
			while (currentHitBigEnemy < end) {
				BigEnemy enemy = bigEnemyList[currentHitBigEnemy];
				
				//죽이는 이펙트와 함께 데미지 먹이자
				if (enemy != null && IsInArea(enemy.transform.position)) {
					ShowSkillExplosionEffect(enemy.transform.position);
					// Big enemies lose damageRate of their life rather than the flat damage.
					enemy.HarmDamage((int)(enemy.EnemyInfo.Life[enemy.GetGameInfo.level - 1] * damageRate));
				}
				
				++currentHitBigEnemy;
			}
		}
	}

	private void SkillAnimEnd()
	{
		if (animEnd)
			return;
		
		// Uses its own fixed 2.37-second timer, independent of castingTime. ActSkill stays true
		// from here until EndState clears it.
		animEndTime -= GameTimer.smoothDeltaTime;
		
		if (animEndTime <= 0f) {
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
			UnitControlManager.Instance.MainCharacter.ActSkill = true;
			UnitControlManager.Instance.SetAllUnitAction(true);
			cutSceneTime = 3f;
			UnitControlManager.Instance.TagAble = true;
			UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
			animEnd = true;
		}
	}
	
	public	override void	EndState()
	{
		if (updateInit)
			updatePosition.End();
			
		UnitControlManager.Instance.MainCharacter.ActSkill = false;
		// Hidden again here because PostUpdateState hides the cut-in only once through
		// cutSceneEnd.
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);
		updatePosition = null;
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
