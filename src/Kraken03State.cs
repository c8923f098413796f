/*
 * Boss laser skill on one randomly chosen leg, part 0 or 1. The leg plays LegAttack2, and after
 * effectShowTime a zero-damage aiming effect, tilted by three times a random angle, is created and
 * kept on the leg's tip. At castingTime that effect is killed, the leg switches to the weapon
 * named in EffectName[1], and its laser projectile is tilted by the angle, placed at the tip and
 * fired. CoolTime seconds later the leg's own weapon returns. Each frame PostUpdateState advances
 * time once, then calls ShowEffect, UpdataTraceProjectilePos and fire in that order, and it ends
 * the state after runTime.
 */
using UnityEngine;

public class Kraken03State : TSkillState<eSKILL> {
	private int slotIndex;
	/// <summary>
	/// Holds the skill weapon name until firing ends, then the leg's default weapon name.
	/// </summary>
	private string weaponIndex;
	private float effectShowTime;
	/// <summary>
	/// Loaded from CoolTime and counted down only after the shot, so it sets how long the laser
	/// weapon stays on.
	/// </summary>
	private float skillRunTime;
	private float castingTime;
	private float runTime;
	private float currentTime;

	private string effectName = string.Empty;

	private bool bShowEffect;
	private bool bFire;
	private bool bFireEnd;

	private Projectile traceProjectile;
	private Projectile projectile;

	/// <summary>
	/// Degrees about z: 5 to 10 for part 0 and -10 to -5 for part 1.
	/// </summary>
	private float laserAngle;

	private Transform[] children;

	public Kraken03State() {
		m_eState = eSKILL.KRAKEN03;
	}

	public override void BeginState() {
		base.BeginState();

		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

		if (skill == null || UnitControlManager.Instance.CurrentBoss == null) {
			EndState();
			return;
		}

		effectName = skill.EffectName[0];
		castingTime = skill.CastingTime;
		runTime = skill.RunTime;
		skillRunTime = skill.CoolTime;
		currentTime = 0.0f;

		weaponIndex = skill.EffectName[1];
		effectShowTime = skill.Arg1[1];

		bShowEffect = false;
		bFire = false;
		bFireEnd = false;

		// Integer Random.Range excludes the maximum, so this picks part 0 or 1; it must be set
		// before Angle is called.
		slotIndex = Random.Range(0, 2);
		laserAngle = Angle();

		traceProjectile = null;
		projectile = null;

		if (UnitControlManager.Instance.CurrentBoss.enemyPart == null) {
			EndState();
			return;
		}

		if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy == null) {
			EndState();
			return;
		}

		if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject != null) {
			UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.SetBool("LegAttack2", true);

			// Descendant transforms of the leg; the second-to-last one is used as the anchor for
			// both the aiming effect and the laser.
			children = UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.GetComponentsInChildren<Transform>();
		}
	}

	private void ShowEffect() {
		// While the boss is not moving, an existing aiming effect is killed every frame.
		if (!UnitControlManager.Instance.CurrentBoss.Move) {
			if (traceProjectile != null)
				traceProjectile.ForceDie();
		}

		// Created at most once: later frames return as soon as the flag is set or an effect
		// exists.
		if (bShowEffect || traceProjectile != null)
			return;

		if (currentTime < effectShowTime) {
			return;
		}
		Projectile.InitData data = new Projectile.InitData();
		data.prefabName = effectName;
		data.moveSpeed = 0;
		data.owner = UnitControlManager.Instance.CurrentBoss;
		data.targetObj = null;
		traceProjectile = UnitManager.Instance.CreateProjectile(data, false, false);
		if (traceProjectile == null) {
			return;
		}

		traceProjectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT;
		traceProjectile.OwnDamage = 0;

		traceProjectile.transform.rotation = Quaternion.identity;

		// The aiming effect is tilted three times as far as the laser, e.g. 7 degrees gives 21.
		traceProjectile.gameObject.transform.Rotate(0, 0, laserAngle * 3f, Space.Self);

		// Without the child list the effect exists but is never fired or flagged, so the position
		// update leaves it where it was created.
		if (children == null) {
			return;
		}

		traceProjectile.SetFire(true);
		bShowEffect = true;
	}

	private void UpdataTraceProjectilePos() {
		if (traceProjectile == null || bShowEffect == false){
			return;
		}

		// z comes from the main character when present, otherwise from the boss, so the effect
		// sits at the player's depth.
		Vector3 pos = children[children.Length - 2].position;
		pos.z = UnitControlManager.Instance.CurrentBoss.transform.position.z;
		if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null) {
			pos.z = UnitControlManager.Instance.MainCharacter.gameObject.transform.position.z;
		}
		traceProjectile.gameObject.transform.position = pos;
	}

	private void fire() {
		if (bFireEnd) {
			return;
		}

		if (!bFire) {
			// If any lookup below fails, bFire stays false and the whole attempt, including the
			// weapon change, repeats next frame.
			if (currentTime >= castingTime) {
				if (traceProjectile != null) {
					traceProjectile.ForceDie();
				}

				if (UnitControlManager.Instance.CurrentBoss.enemyPart == null) {
					return;
				}

				if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy == null) {
					return;
				}

				UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.ChangeMainWeapon(weaponIndex, UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.GetGameInfo.attackSpeed);
				UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.SetFire(true);
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.GetWeapon != null) {
					projectile = UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.GetWeapon.projectileSlotData[0].slot.GetComponentInChildren<Projectile>();
				}
				if (projectile == null) {
					return;
				}

				projectile.transform.rotation = Quaternion.identity;
				projectile.gameObject.transform.localScale = Vector3.one;
				projectile.gameObject.transform.Rotate(0, 0, laserAngle, Space.Self);

				if (children == null) {
					return;
				}

				Vector3 pos = children[children.Length - 2].position;
				pos.z = UnitControlManager.Instance.CurrentBoss.transform.position.z;
				if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null) {
					pos.z = UnitControlManager.Instance.MainCharacter.gameObject.transform.position.z;
				}
				projectile.gameObject.transform.position = pos;
				projectile.SetFire(true);

				gameSound.PlayAudio("Item_Laser", false, eSoundType.FX);

				bFire = true;
			}
		}
		else if (bFire) {
			// Counts down from CoolTime; e.g. CoolTime 2 s keeps the laser weapon for about 2 s
			// after the shot.
			skillRunTime -= GameTimer.smoothDeltaTime;
			if (skillRunTime < 0) {
				if (UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null) {
					weaponIndex = UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.EnemyInfo.WeaponName;
					UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.SetFire(false);
					UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.ChangeMainWeapon(weaponIndex, UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.GetGameInfo.attackSpeed);
				}
				// Blocks every later call, so the weapon is restored once.
				bFireEnd = true;
			}
		}
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0 || UnitControlManager.Instance.MainCharacter == null) {
			EndState();
			return;
		}

		currentTime += GameTimer.smoothDeltaTime;

		ShowEffect();
		UpdataTraceProjectilePos();
		fire();


		if (currentTime > runTime) {
			EndState();
			return;
		}
	}

	/// <summary>
	/// The sign follows the leg, so the two legs tilt in opposite directions.
	/// </summary>
	private int Angle() {
		if (slotIndex == 0) {
            return Random.Range(5, 11);
        }
        else {
			return -Random.Range(5, 11);
		}
	}

	public override void EndState() {
		if (traceProjectile != null) {
			traceProjectile.ForceDie();
		}
		if (projectile != null) {
			projectile.ForceDie();
		}
		projectile = null;
		if (UnitControlManager.Instance.CurrentBoss != null) {
			if (UnitControlManager.Instance.CurrentBoss.enemyPart != null && UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy != null) {
				UnitControlManager.Instance.CurrentBoss.enemyPart[slotIndex].enemy.unitObject.SetBool("LegAttack2", false);
			}

			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
