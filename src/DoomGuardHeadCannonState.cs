/*
 * Boss skill state that turns a big enemy's child named Head, and weapon slots 7 and 8, toward the
 * main character during the casting time. After that it equips both slot weapons until the run
 * time passes, then unequips them and eases the head back to its starting rotation before ending.
 * BeginState finds the head and starts the effect on both slots. PostUpdateState calls
 * ToTargetRotation, runs the run-time check and only then advances currentTime. EndState reports
 * UseSkillend to the enemy before removing itself from its caller.
 */
using UnityEngine;

public class DoomGuardHeadCannonState : TSkillState<eSKILL> {
	private BigEnemy bigEnemy;
	private GameObject rotObj;
	private float rotSpeed;
	private float castingTime;
	private float runTime;
	private float currentTime;
	private Transform[] children;

	private Quaternion orignRot;
	private Quaternion currentRot;

	private bool fire;
	private bool fireStop;

	private int slotIndex01 = 7;
	private int slotIndex02 = 8;
	private string effectName;

	public DoomGuardHeadCannonState() {
		m_eState = eSKILL.DOOMGUARD_HEAD_CANNON;
	}

	public override void BeginState() {
		base.BeginState();

		UnityEngine.DataTable.ST_SKILL skillData = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		bigEnemy = (BigEnemy)m_arg[1];

		if (skillData == null || bigEnemy == null) {
			EndState();
			return;
		}

		castingTime = skillData.CastingTime;
		runTime = skillData.RunTime;
		effectName = skillData.EffectName[0];
		currentTime = 0.0f;
		rotSpeed = 0.1f;

		fire = false;
		fireStop = false;

		slotIndex01 = 7;
		slotIndex02 = 8;

		// Searches all descendant transforms and keeps the first one named Head; its rotation at
		// this moment is where the return lerp later ends.
		children = bigEnemy.GetComponentsInChildren<Transform>();

		if (children != null) {
			for (int index = 0; index < children.Length; ++index) {
				if (children[index].name == "Head") {
					rotObj = children[index].gameObject;
					orignRot = rotObj.transform.rotation;
					break;
				}
			}
		}

		// Without a head there is nothing to aim, so the skill ends before any effect is played.
		if (rotObj == null) {
			EndState();
			return;
		}

		HFEffectManager.Instance.PlayEffect(effectName, true, bigEnemy.bigEnemyWeaponInfo[slotIndex01].slot, bigEnemy.bigEnemyWeaponInfo[slotIndex01].slot.transform.position, Vector3.zero, Vector3.one, false);
		HFEffectManager.Instance.PlayEffect(effectName, true, bigEnemy.bigEnemyWeaponInfo[slotIndex02].slot, bigEnemy.bigEnemyWeaponInfo[slotIndex02].slot.transform.position, Vector3.zero, Vector3.one, false);
	}

	private void ToTargetRotation() {
		if (UnitControlManager.Instance == null) {
			EndState();
			return;
		}

		// Once casting time is reached the head stops tracking, and both weapons are equipped
		// exactly once.
		if (currentTime >= castingTime) {
			if (!fire) {
				bigEnemy.bigEnemyWeaponInfo[slotIndex01].weapon.Equiped = true;
				bigEnemy.bigEnemyWeaponInfo[slotIndex02].weapon.Equiped = true;
				fire = true;
			}
			return;
		}

		// Fallback aim point for when there is no main character; its z matches the head so the
		// flattening below leaves only x and y.
		Vector3 desire = new Vector3(240, -100, rotObj.transform.position.z);
		if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null) {
			desire = UnitControlManager.Instance.MainCharacter.transform.position;
		}

		Vector3 current = rotObj.transform.position;
		// Points from the target to the head and becomes the up axis of LookRotation with forward
		// +z, so the head's up side faces away from the player in the xy plane.
		Vector3 toTarget = current - desire;

		toTarget.z = 0;
		toTarget.Normalize();
		rotObj.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), toTarget);
		bigEnemy.bigEnemyWeaponInfo[slotIndex01].slot.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), toTarget);
		bigEnemy.bigEnemyWeaponInfo[slotIndex02].slot.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), toTarget);
		// Saved as the starting point of the return lerp.
		currentRot = rotObj.transform.rotation;
	}

	public override void PostUpdateState() {
		base.PostUpdateState();

		if (bigEnemy.GetGameInfo.life <= 0) {
			EndState();
			return;
		}

		ToTargetRotation();

		// After the run time the weapons are unequipped once, and each later frame moves the head
		// further back.
		if (currentTime >= runTime) {
			if (!fireStop) {
				bigEnemy.bigEnemyWeaponInfo[slotIndex01].weapon.Equiped = false;
				bigEnemy.bigEnemyWeaponInfo[slotIndex02].weapon.Equiped = false;
				fireStop = true;
			}

			if (UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null) {
				EndState();
				return;
			}

			if (!orignRot.Equals(rotObj.transform.rotation)) {
				// rotSpeed starts at 0.1, so the lerp factor runs 0.3, 0.5, 0.7, 0.9, 1.1; Unity's
				// Quaternion.Lerp clamps it to 1 from the fifth frame on.
				rotSpeed += 0.2f;
				rotObj.transform.rotation = Quaternion.Lerp(currentRot, orignRot, rotSpeed);
				bigEnemy.bigEnemyWeaponInfo[slotIndex01].slot.transform.rotation = Quaternion.Lerp(currentRot, orignRot, rotSpeed);
				bigEnemy.bigEnemyWeaponInfo[slotIndex02].slot.transform.rotation = Quaternion.Lerp(currentRot, orignRot, rotSpeed);
			}
			else {
				EndState();
				return;
			}
		}

		currentTime += GameTimer.smoothDeltaTime;
	}

	public override void EndState() {
		bigEnemy.UseSkillend();
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
