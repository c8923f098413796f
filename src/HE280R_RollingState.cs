/*
 * Runs a boss rolling attack in phases. BeginState stores the boss's speed, position and rotation,
 * sets skill damage by level, enables the skill collider, lifts the model by 260, makes the boss
 * unhittable and starts the "Rolling" animation. PostUpdateState waits one second and hides enemy
 * parts 0 to 3, then aims at the main character and turns for 0.668 s. Next the boss accelerates
 * away until it leaves the area, reappears on the opposite side and homes back to its start.
 * Finally it rotates back for 0.5 s. EndState restores rotation, position and the model offset,
 * clears unhittability, reactivates part 0 and removes the state.
 */
using UnityEngine;
using System.Xml.Serialization;
using static UnityEngine.DataTable;

public class HE280R_RollingState : TSkillState<eSKILL>
{
	/// <summary>
	/// The steps are used in order: FIRST rolls outward, SECOND rolls back to the start, and
	/// EndState sets END.
	/// </summary>
	private enum eRollingStep {
		NONE,
		FIRST,
		SECOND,
		END
	};

	string effectName;
	float currentTime;
	float moveSpeed = 0.0f;
	bool readyRolling = false;
	bool rollingStop = false;
	bool showEffect = false;
	/// <summary>
	/// Set once the one-second wind-up is over. It is the switch between the two halves of
	/// PostUpdateState.
	/// </summary>
	bool hideWeapon = false;
	eRollingStep rollingSetp = eRollingStep.NONE;
	Vector3 orignPos = Vector3.zero;
	Vector3 curPos = Vector3.zero;
	Vector3 bossObjPos = Vector3.zero;
	Vector3 targetPos = Vector3.zero;
	Vector3 moveDir = Vector3.zero;
	Effect rushEffect;
	/// <summary>
	/// orignRot is the rotation at the start of the skill, targetRot faces along the roll, and
	/// currentRot is captured when the roll stops, for the turn back.
	/// </summary>
	Quaternion orignRot, targetRot, currentRot;
	float rotSpeed;
	float orignRotTime;
	/// <summary>
	/// True only after BeginState has applied the 260 lift, so EndState undoes rotation, height and
	/// lift only for a run that got that far.
	/// </summary>
	bool stateBegun = false;

	public HE280R_RollingState() : base() { m_eState = eSKILL.HE280R_ROLLING; }

	public override void BeginState() 
	{
		base.BeginState();
		// Cleared before the early exit so EndState does not undo a lift from an earlier run.
		stateBegun = false;
		rushEffect = null;

		ST_SKILL stSkill = m_arg[0] as ST_SKILL;
		
		if(stSkill == null || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0) {EndState();return;}
		
		effectName = stSkill.EffectName[0];

		currentTime = 0.0f;
		
		moveSpeed = UnitControlManager.Instance.CurrentBoss.moveSpeed;
		orignPos = UnitControlManager.Instance.CurrentBoss.transform.position;
		curPos = orignPos;
		bossObjPos = UnitControlManager.Instance.CurrentBoss.unitObject.gameObject.transform.localPosition;
		targetPos = Vector3.zero;
		moveDir = Vector3.zero;
		readyRolling = false;
		rollingStop = false;	
		showEffect = false;
		rollingSetp = eRollingStep.NONE;

		orignRot = UnitControlManager.Instance.CurrentBoss.transform.localRotation;
		hideWeapon = false;	
		orignRotTime = 0.5f;
		rotSpeed = 0.0f;
		



		// The skill damage comes from Arg1, indexed by level minus one: level 1 reads Arg1[0] and
		// level 3 reads Arg1[2].
		UnitControlManager.Instance.CurrentBoss.SkillActDamage = (int)stSkill.Arg1[UnitControlManager.Instance.CurrentBoss.GetGameInfo.level-1];

		if(UnitControlManager.Instance.CurrentBoss.skillCollisionCollider != null)
		{
			UnitControlManager.Instance.CurrentBoss.skillCollisionCollider.enabled = true;
		}

		// EndState subtracts the same 260 from the stored local position.
		bossObjPos.y += 260.0f;
		UnitControlManager.Instance.CurrentBoss.UnHitable = true;
		UnitControlManager.Instance.CurrentBoss.unitObject.gameObject.transform.localPosition = bossObjPos;
		stateBegun = true;
		gameSound.PlayOneShotAudio("HE280R_Attack_Rolling",eSoundType.FX);
		UnitControlManager.Instance.CurrentBoss.unitObject.SetBool(("Rolling"),true);
	}

	/// <summary>
	/// The area is the camera's native resolution plus a 500 margin on each side. With a width of
	/// 1280, x below -500 or above 1780 counts as outside.
	/// </summary>
	bool IsInArea()
	{
		if(UnitControlManager.Instance.CurrentBoss.transform.position.x < -500.0f ||
		   UnitControlManager.Instance.CurrentBoss.transform.position.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth + 500.0f ||
		   UnitControlManager.Instance.CurrentBoss.transform.position.y < -500.0f ||
		   UnitControlManager.Instance.CurrentBoss.transform.position.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight + 500.0f)
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// Acts only in the gap between hideWeapon and readyRolling. rotSpeed grows by 0.4 per call, so
	/// the Lerp factor goes 0.4, 0.8, 1.2, and Quaternion.Lerp clamps the last value to 1, reaching
	/// targetRot on the third call.
	/// </summary>
	public void RotateToTaget()
	{
		if(hideWeapon == false || readyRolling == true) return;


		if(readyRolling == false)
		{
			if(targetRot.eulerAngles.z != UnitControlManager.Instance.CurrentBoss.transform.localRotation.eulerAngles.z)
			{
				rotSpeed += 0.4f;
				UnitControlManager.Instance.CurrentBoss.transform.localRotation = Quaternion.Lerp(orignRot, targetRot, rotSpeed);
			}
			else
				rotSpeed = 0.1f;
			return;
		}
	}


	public override void PostUpdateState() 
	{
		base.PostUpdateState();

		if(UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
		{
			UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rolling",false);
			rollingStop = true;
			EndState();
			return;
		}

		if(hideWeapon == false)
		{
			currentTime += GameTimer.smoothDeltaTime;
			if(currentTime >= 1.0f)
			{
				// Parts 0 to 3 are hidden for the roll.
				for(int i = 0; i < 4; i++)
					UnitControlManager.Instance.CurrentBoss.enemyPart[i].enemy.gameObject.SetActive(false);

				currentTime = 0.0f;
				hideWeapon  = true;


				// The fixed point (240, -100) is used when there is no main character.
				Vector3 bossDir = UnitControlManager.Instance.CurrentBoss.transform.position - new Vector3(240, -100, UnitControlManager.Instance.CurrentBoss.transform.position.z);
				if(UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null)
				{
					bossDir = UnitControlManager.Instance.CurrentBoss.transform.position - UnitControlManager.Instance.MainCharacter.transform.position;
				}
				bossDir.z = 0.0f;
				bossDir.Normalize();

				// With forward along +z and up along bossDir, the boss turns in the XY plane so
				// its up axis points away from the character.
				targetRot = Quaternion.LookRotation(new Vector3(0,0,1), bossDir);

				Vector3 orignBossPos = new Vector3(240, -100, UnitControlManager.Instance.CurrentBoss.transform.position.z);
				if(UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null)
				{
					orignBossPos = UnitControlManager.Instance.MainCharacter.transform.position;
				}

				Vector3 centerOrignPos = UnitControlManager.Instance.CurrentBoss.transform.position;

				// Direction from the boss toward the character, flattened to XY; the outward roll
				// follows it.
				moveDir  = (orignBossPos - centerOrignPos);
				moveDir.z = 0.0f;
				moveDir.Normalize();

				targetPos = orignPos + (moveDir*1000.0f);
			}

		}



		if(hideWeapon == true)
		{
			// currentTime was reset when the wind-up ended, so 0.668 s is counted from that point.
			currentTime += GameTimer.smoothDeltaTime;
			
			if(rollingStop == false)
			{
				if(currentTime >= 0.668f)
				{
					// The first frame past 0.668 s only arms the roll; movement starts on the next
					// frame.
					if(readyRolling == false)
					{
						readyRolling = true;
						rollingSetp = eRollingStep.FIRST;
					}	
					else
					{
						if(showEffect == false)
						{
							// The effect is created once, and its first child's transform is reset
							// to the slot's origin.
							rushEffect = HFEffectManager.Instance.PlayEffect(effectName,false,UnitControlManager.Instance.CurrentBoss.effectSlot, Vector3.zero, Vector3.zero, Vector3.one, true);
							UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localPosition = Vector3.zero;
							UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localRotation = Quaternion.identity;
							UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localScale = Vector3.one;
							showEffect = true;
						}



						if(rollingStop == false)
						{
							if(rollingSetp == eRollingStep.FIRST)
							{
								// Speed grows by 80 each frame, not each second. A starting speed
								// of 200 is 600 after five frames.
								moveSpeed += 80.0f;
								curPos += moveDir * GameTimer.smoothDeltaTime * moveSpeed;
								UnitControlManager.Instance.CurrentBoss.transform.position = curPos;

								if(IsInArea() == false)
								{
									// The boss jumps to the point 1000 units behind its start,
									// opposite to moveDir, and speed resets for the return.
									UnitControlManager.Instance.CurrentBoss.transform.position = orignPos - (moveDir*1000.0f);
									moveSpeed = UnitControlManager.Instance.CurrentBoss.moveSpeed;
									rollingSetp = eRollingStep.SECOND;
									curPos = UnitControlManager.Instance.CurrentBoss.transform.position;
								}
							}
							else if(rollingSetp == eRollingStep.SECOND)
							{
								// The direction is recomputed each frame, so the boss homes on the
								// start until it is within 30 units.
								if(Vector3.Distance(UnitControlManager.Instance.CurrentBoss.transform.position, orignPos) > 30.0f)
								{
									moveDir  = (orignPos - UnitControlManager.Instance.CurrentBoss.transform.position);
									moveDir.z = 0.0f;
									moveDir.Normalize();
									moveSpeed += 80.0f;
									curPos += moveDir * GameTimer.smoothDeltaTime * moveSpeed;
									UnitControlManager.Instance.CurrentBoss.transform.position = curPos;								
								}
								else
								{
									if(showEffect == true)
									{
										HFEffectManager.Instance.StopEffect(rushEffect);
										rushEffect = null;
									}

									UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rolling",false);
									rollingStop = true;

									// The rotation is captured here so the 0.5 s turn back starts
									// from the current pose.
									currentRot = UnitControlManager.Instance.CurrentBoss.transform.localRotation;
									UnitControlManager.Instance.CurrentBoss.transform.position = orignPos;
								}
							}
						}
					}
				}
				else
					RotateToTaget();
			}
			else
			{


				// Without a main character the turn back is skipped and the skill ends at once.
				if(UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null)
				{
					EndState();
					return;
				}


				// rotSpeed continues from its last value and adds 0.3 per frame, so the Lerp
				// usually reaches orignRot well before 0.5 s.
				orignRotTime -= GameTimer.smoothDeltaTime;
				if(orignRotTime > 0.0f)
				{
					rotSpeed += 0.3f;
					UnitControlManager.Instance.CurrentBoss.transform.localRotation = Quaternion.Lerp(currentRot, orignRot, rotSpeed);
				}
				else
				{
					EndState();
					return;
				}
					
			}		
		}		
	}
	
	public override void EndState() 
	{
		if(UnitControlManager.Instance.CurrentBoss != null)
		{
			if(stateBegun)
				UnitControlManager.Instance.CurrentBoss.transform.localRotation = orignRot;
		
			if(UnitControlManager.Instance.CurrentBoss.skillCollisionCollider != null)
			{
				UnitControlManager.Instance.CurrentBoss.skillCollisionCollider.enabled = false;
			}

			if(stateBegun)
			{
				// Only the height is reset to the start; x stays where the roll left it.
				curPos = UnitControlManager.Instance.CurrentBoss.transform.position;
				curPos.y = orignPos.y;
				UnitControlManager.Instance.CurrentBoss.transform.position   = curPos;
			}
			rollingSetp = eRollingStep.END;

			if(stateBegun)
			{
				bossObjPos.y -= 260.0f;
				UnitControlManager.Instance.CurrentBoss.unitObject.gameObject.transform.localPosition = bossObjPos;
			}
			stateBegun = false;
			UnitControlManager.Instance.CurrentBoss.UnHitable = false;
			// Only enemy part 0 is reactivated here.
			UnitControlManager.Instance.CurrentBoss.enemyPart[0].enemy.gameObject.SetActive(true);

			UnitControlManager.Instance.CurrentBoss.UseSkillend();
		}
		// Stops the effect if the skill ends while it is still playing, for example on death
		// during the roll.
		if(rushEffect != null)
			HFEffectManager.Instance.StopEffect(rushEffect);
		rushEffect = null;
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
