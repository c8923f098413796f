/*
 * Boss tentacle-slam skill on one randomly chosen leg, part 0 or 1, which plays LegAttack3. A
 * warning projectile is created at the main character's position moved 250 toward negative z, and
 * it is shown at casting time. At damageTime the warning is released, six explosion effects
 * scatter within plus or minus damageHalfRadius, and the main character takes the boss's attack
 * power if its x lies inside that band. The state ends after runTime; EndState releases any
 * remaining warning, lowers the animation bool and reports UseSkillend.
 */
using UnityEngine;

public class Kraken04State : TSkillState<eSKILL> {
	private int slotIndex;

	private string rangeEffectName = string.Empty;
	private string damageEffectName = string.Empty;

	private float damageHalfRadius;
	private float damageTime;
	private float castingTime;
	private float runTime;
	private float currentTime;

	private bool bShowEffect;
	private bool bDamage;

	private Projectile warnningEffect;
	private Vector3 effectPos = Vector3.zero;
	private Vector3 damageEffectPos = Vector3.zero;

	public Kraken04State() {
		m_eState = eSKILL.KRAKEN04;
	}

	public override void BeginState() {
		base.BeginState();

		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

		if (skill == null || UnitControlManager.Instance.CurrentBoss == null) {
			EndState();
			return;
		}

		rangeEffectName = skill.EffectName[0];
		damageEffectName = skill.EffectName[1];
		castingTime = skill.CastingTime;
		runTime = skill.RunTime;
		currentTime = 0.0f;

		damageHalfRadius = skill.Arg1[0];
		damageTime = skill.Arg1[1];

		bShowEffect = false;
		bDamage = false;

		// Integer Random.Range excludes the maximum, so this picks part 0 or 1.
		slotIndex = Random.Range(0, 2);

		if (UnitControlManager.Instance.CurrentBoss.enemyPart == null) {
			EndState();
			return;
		}

		if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy == null) {
			EndState();
			return;
		}
		UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.SetBool("LegAttack3", true);

		// The target spot is fixed here; later player movement does not move it.
		effectPos = UnitControlManager.Instance.MainCharacter.transform.position;
		effectPos.z -= 250f;

		gameSound.PlayOneShotAudio("Boss_Attack_Tentacle", eSoundType.FX);

		Projectile.InitData data = new Projectile.InitData();
		data.prefabName = rangeEffectName;
		data.moveSpeed = 0;
		data.owner = null;
		data.targetObj = null;
		// Created without an owner and scaled to 1.7; ShowEffect later calls SetActive(true) on it
		// at casting time.
		warnningEffect = UnitManager.Instance.CreateProjectile(data, false, false);
		if (warnningEffect != null) {
			warnningEffect.projectileCreateType = eProjectileCreateType.SKILLEFFECT;
			warnningEffect.transform.position = effectPos;
			warnningEffect.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		}
	}

	private void ShowEffect() {
		if (bShowEffect) {
			return;
		}

		if (currentTime >= castingTime) {
			if (warnningEffect != null) {
				warnningEffect.gameObject.SetActive(true);
				gameSound.PlayOneShotAudio("Boss_Attack_warn", eSoundType.FX);
			}
			bShowEffect = true;
		}
	}

	private void Damage() {
		if (bDamage) {
			return;
		}

		// damageTime comes from Arg1[1] and is measured from skill start, the same clock as
		// castingTime.
		if (currentTime >= damageTime) {
			gameSound.PlayOneShotAudio("Boss_Skill_Explosion", eSoundType.FX);

			if (warnningEffect != null) {
				warnningEffect.gameObject.SetActive(false);
				warnningEffect.Release();
				warnningEffect = null;
			}

			for (int index = 0; index < 6; ++index) {
				damageEffectPos = effectPos;
				// The radius is cut to an integer and the upper bound is excluded: a radius of
				// 150.7 gives offsets from -150 to 149.
				damageEffectPos.x += UnityEngine.Random.Range(-(int)damageHalfRadius, (int)damageHalfRadius);
				damageEffectPos.y += UnityEngine.Random.Range(-(int)damageHalfRadius, (int)damageHalfRadius);
				damageEffectPos.z -= 500f;
				HFEffectManager.Instance.PlayEffect(damageEffectName, true, null, damageEffectPos, Vector3.zero, Vector3.one, false);
			}
			
			// Only x is tested: effectPos.x 100 with radius 50 hits a player anywhere from x 50 to
			// 150, whatever its y.
			float mainCharacterPosX = UnitControlManager.Instance.MainCharacter.transform.position.x;
			if (mainCharacterPosX >= (float)(effectPos.x - damageHalfRadius) && mainCharacterPosX <= (float)(effectPos.x + damageHalfRadius)) {
				UnitControlManager.Instance.MainCharacter.HarmDamage((int)UnitControlManager.Instance.CurrentBoss.GetGameInfo.attackPower);
			}

			// Damage is applied at most once per skill.
			bDamage = true;
		}
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {
			EndState();
			return;
		}

		currentTime += GameTimer.smoothDeltaTime;

		ShowEffect();
		Damage();

		// currentTime was advanced before the effect and damage checks, so a damageTime past
		// runTime never hits.
		if (currentTime > runTime) {
			EndState();
			return;
		}
	}

	public override void EndState() {
		if (warnningEffect != null) {
			warnningEffect.gameObject.SetActive(false);
			warnningEffect.Release();
			warnningEffect = null;
		}

		if (UnitControlManager.Instance.CurrentBoss != null) {
			if (UnitControlManager.Instance.CurrentBoss.enemyPart != null && UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null) {
				UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.SetBool("LegAttack3", false);
			}

			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
