/*
 * Drives a boss rolling-rush skill as a per-frame state machine. BeginState records the boss's
 * start position and rotation, makes it unhittable, enables its skill collider and picks a tilt
 * whose up axis points away from the player. PostUpdateState first blends into that tilt, then for
 * one second lets LateUpdateState keep re-aiming at the player. After that the boss rushes along
 * the locked direction until it leaves the screen margin, reappears behind its start and homes
 * back to it. Finally the rotation blends back over half a second, and EndState restores the boss
 * and removes the state from its caller.
 */
using UnityEngine;

public class GiantMantis_04State : TSkillState<eSKILL> 
{
    /// <summary>
    /// FIRST is the outward rush and SECOND the return to the start; BeginState sets FIRST before
    /// the first update.
    /// </summary>
    private enum eRollingStep
    {
        NONE = 0,
        FIRST = 1,
        SECOND = 2,
        END = 3,
    }

    private string effectName;
    private bool showEffect;

    /// <summary>
    /// Seconds counted once the initial tilt is reached; the first second of it is the aiming
    /// window.
    /// </summary>
    private float currentTime;

    /// <summary>
    /// Boss position when the skill began; both the teleport point and the return target are
    /// derived from it.
    /// </summary>
    private Vector3 orignPos = Vector3.zero;
    /// <summary>
    /// Position the movement steps add to; it is written back to the boss each frame, so it must be
    /// resynced after the teleport.
    /// </summary>
    private Vector3 curPos = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;
    private Vector3 moveDir = Vector3.zero;
    private float moveSpeed;
    /// <summary>
    /// Added to moveSpeed once per frame rather than per second, so acceleration depends on frame
    /// count: from a base speed of 100, ten rushing frames give 400.
    /// </summary>
    private float moveSpeedRate = 30f;

    private bool rotate;
    /// <summary>
    /// Set once the boss is back at its start (or dead); switches PostUpdateState from movement to
    /// the final rotation blend.
    /// </summary>
    private bool rollingStop;
    private GiantMantis_04State.eRollingStep rollingSetp;

    private Effect rushEffect = null;

    private Quaternion orignRot;
    private Quaternion targetRot;
    private Quaternion currentRot;
    /// <summary>
    /// Used as a Lerp parameter, not a rate: it grows by a fixed step each call and Quaternion.Lerp
    /// clamps it at 1.
    /// </summary>
    private float rotSpeed;

    /// <summary>
    /// True once the initial tilt toward targetRot is complete; nothing else in PostUpdateState
    /// runs before that.
    /// </summary>
    private bool toTargetRot;

    /// <summary>
    /// Seconds left for blending back to orignRot after the rush; EndState is called when it runs
    /// out.
    /// </summary>
    private float orignRotTime;

    public GiantMantis_04State()
    {
        m_eState = eSKILL.GIANTMANTIS_04;
    }

    public override void BeginState()
    {
        base.BeginState();

        // m_arg[0] must be the skill's table row; a missing row, a missing boss or a dead boss
        // ends the state at once.
        DataTable.ST_SKILL tbSkill = (DataTable.ST_SKILL)m_arg[0];
        if (tbSkill == null || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        effectName = tbSkill.EffectName[0];

        showEffect = false;

        currentTime = 0f;

        moveSpeed = UnitControlManager.Instance.CurrentBoss.moveSpeed;
        moveSpeedRate = 30f;

        rotate = false;

        orignPos = UnitControlManager.Instance.CurrentBoss.transform.position;
        curPos = orignPos;
        targetPos = Vector3.zero;
        moveDir = Vector3.zero;

        rollingSetp = GiantMantis_04State.eRollingStep.NONE;
        rollingStop = false;

        orignRot = UnitControlManager.Instance.CurrentBoss.transform.localRotation;
        rotSpeed = 0.1f;

        toTargetRot = false;

        orignRotTime = 0.5f;

        // Damage per hit comes from Arg1 indexed by level minus one, so level 1 reads Arg1[0].
        UnitControlManager.Instance.CurrentBoss.SkillActDamage = (int)tbSkill.Arg1[UnitControlManager.Instance.CurrentBoss.GetGameInfo.level - 1];

        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rolling", true);

        // The boss cannot be hit for the whole rush; EndState clears this.
        UnitControlManager.Instance.CurrentBoss.UnHitable = true;

        rollingSetp = GiantMantis_04State.eRollingStep.FIRST;

        if (UnitControlManager.Instance.CurrentBoss.skillCollisionCollider != null)
        { 			
			UnitControlManager.Instance.CurrentBoss.skillCollisionCollider.enabled = true;
		}

        gameSound.PlayOneShotAudio("Gmantis_Attack_ThrilBody", eSoundType.FX);

        // Without a main character dir stays Vector3.one, which after flattening becomes (1,1,0)
        // normalized.
        Vector3 dir = Vector3.one;
        if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null)
        {
            dir = (UnitControlManager.Instance.CurrentBoss.transform.position - UnitControlManager.Instance.MainCharacter.transform.position);
        }

        dir.z = 0f;
        dir.Normalize();

        // Forward stays on +z and the up axis points from the player toward the boss, tilting the
        // boss within the screen plane.
        targetRot = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), dir);
    }

    /// <summary>
    /// Blends from orignRot to targetRot with a parameter that starts at 0.1 and rises 0.2 per call
    /// (0.3, 0.5, 0.7, 0.9, then 1.1 clamped to 1), so the tilt finishes in about five frames. It
    /// counts as done only when the z Euler angles match exactly; it then resets rotSpeed to 0.1
    /// for the later return blend.
    /// </summary>
    void ToTargetRotation()
    {
        if (toTargetRot)
            return;

        if (targetRot.eulerAngles.z != UnitControlManager.Instance.CurrentBoss.transform.localRotation.eulerAngles.z)
        {
            rotSpeed += 0.2f;
            UnitControlManager.Instance.CurrentBoss.transform.localRotation = Quaternion.Lerp(orignRot, targetRot, rotSpeed);
        }
        else
        {
            rotSpeed = 0.1f;
            toTargetRot = true;
        }
    }

    /// <summary>
    /// The boss counts as on screen while x and y stay within 300 units beyond the camera's native
    /// resolution on every side; with a width of 1280, an x above 1580 or below -300 is outside.
    /// </summary>
    bool IsInArea()
    {
        if (UnitControlManager.Instance.CurrentBoss.transform.position.x < -300f || UnitControlManager.Instance.CurrentBoss.transform.position.x > UnitControlManager.Instance.gameCamera.nativeResolutionWidth + 300f
            || UnitControlManager.Instance.CurrentBoss.transform.position.y < -300f || UnitControlManager.Instance.CurrentBoss.transform.position.y > UnitControlManager.Instance.gameCamera.nativeResolutionHeight + 300f)
        { 
            return false;
        }

        return true;
    }

    /// <summary>
    /// Acts only during the one-second aiming window. Each frame it turns the boss's up axis away
    /// from the player and aims moveDir from the boss toward the player, so the direction in force
    /// when the window closes is the one the rush keeps.
    /// </summary>
    public override void LateUpdateState()
    {
        if (rotate)
        { 
            // Fallback aim point used when there is no main character.
            Vector3 dir = new Vector3(240f, -100f, UnitControlManager.Instance.CurrentBoss.transform.position.z);
            if (UnitControlManager.Instance != null && UnitControlManager.Instance.MainCharacter != null)
            {
                dir = UnitControlManager.Instance.MainCharacter.transform.position;
            }

            Vector3 curPos = UnitControlManager.Instance.CurrentBoss.transform.position;

            Vector3 lookDir = curPos - dir;
            lookDir.z = 0f;
            lookDir.Normalize();

            moveDir = dir - curPos;
            moveDir.z = 0f;
            moveDir.Normalize();

            targetPos = orignPos + moveDir * 1000f;

            UnitControlManager.Instance.CurrentBoss.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), lookDir);
        }
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        // Death mid-skill stops the roll animation and ends at once, skipping the return blend.
        if (UnitControlManager.Instance.CurrentBoss != null && UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rolling", false);
            rollingStop = true;
            EndState();
            return;
        }

        // Called every frame, but returns immediately once the tilt is done.
        ToTargetRotation();

        if (toTargetRot)
        {
            if (!rollingStop)
            {
                currentTime += GameTimer.smoothDeltaTime;
                // During the first second only aiming happens; the rush starts on the first frame
                // after it.
                if (currentTime <= 1f)
                {
                    rotate = true;
                }
                else
                {
                    rotate = false;

                    if (rollingSetp == GiantMantis_04State.eRollingStep.FIRST)
                    {
                        if (!showEffect)
                        {
                            // Spawned once per rush under the boss's effect slot; the slot's first
                            // child then has its local transform reset so it sits exactly on the
                            // slot.
                            rushEffect = HFEffectManager.Instance.PlayEffect(effectName, false, UnitControlManager.Instance.CurrentBoss.effectSlot, Vector3.zero, Vector3.zero, Vector3.one, true);

                            UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localPosition = Vector3.zero;
                            UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localRotation = Quaternion.identity;
                            UnitControlManager.Instance.CurrentBoss.effectSlot.GetChild(0).transform.localScale = Vector3.one;
                            showEffect = true;
                        }

                        moveSpeed += moveSpeedRate;

                        // This frame's step is direction times frame time times the accelerated
                        // speed.
                        curPos += moveDir * GameTimer.smoothDeltaTime * moveSpeed;

                        UnitControlManager.Instance.CurrentBoss.transform.position = curPos;

                        // Leaving the margin teleports the boss 1000 units behind its start,
                        // resets the speed to the boss's base and begins the return; curPos is
                        // resynced so the next step starts from the new point.
                        if (!IsInArea())
                        {
                            UnitControlManager.Instance.CurrentBoss.transform.position = orignPos - moveDir * 1000f;
                            moveSpeed = UnitControlManager.Instance.CurrentBoss.moveSpeed;
                            rollingSetp = GiantMantis_04State.eRollingStep.SECOND;
                            curPos = UnitControlManager.Instance.CurrentBoss.transform.position;
                        }
                    }
                    else if (rollingSetp == GiantMantis_04State.eRollingStep.SECOND)
                    {
                        // The 30-unit tolerance ends the return. Direction is recomputed every
                        // frame so the boss homes on orignPos, and speed grows by 40 per frame
                        // instead of 30.
                        if (Vector3.Distance(UnitControlManager.Instance.CurrentBoss.transform.position, orignPos) > 30f)
                        { 
                            moveSpeed += moveSpeedRate + 10;

                            moveDir = orignPos - UnitControlManager.Instance.CurrentBoss.transform.position;
                            moveDir.z = 0f;
                            moveDir.Normalize();

                            curPos += moveDir * GameTimer.smoothDeltaTime * moveSpeed;
                            UnitControlManager.Instance.CurrentBoss.transform.position = curPos;
                        }
                        else
                        { 
                            // Runs once: showEffect guards the cleanup, and rollingStop, set
                            // below, moves later frames to the rotation branch.
                            if (showEffect)
                            { 
                                if (UnitControlManager.Instance.CurrentBoss.skillCollisionCollider != null)
		                        { 			
			                        UnitControlManager.Instance.CurrentBoss.skillCollisionCollider.enabled = false;
		                        }

                                HFEffectManager.Instance.StopEffect(rushEffect);
                                rushEffect = null;
                                showEffect = false;
                            }

                            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rolling", false);
                            rollingStop = true;

                            // The return blend starts from whatever rotation the rush ended with.
                            currentRot = UnitControlManager.Instance.CurrentBoss.transform.localRotation;
                        }
                    }
                }
            }
            else
            {
                // The return blend needs a main character; without one the state ends straight
                // away.
                if (UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null)
                {
                    EndState();
                    return;
                }

                orignRotTime -= GameTimer.smoothDeltaTime;
                if (orignRotTime > 0f)
                {
                    // rotSpeed was reset to 0.1 by ToTargetRotation, so the parameter goes 0.4,
                    // 0.7, 1.0. The original rotation is reached within three frames, while the
                    // state still waits out the full half second.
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

    /// <summary>
    /// Shared exit for death, early abort and normal completion. It restores the rotation, keeps
    /// the final x but snaps y back to the start height, makes the boss hittable, disables its
    /// skill collider and reports the skill over. It then stops the rush effect and detaches from
    /// the caller.
    /// </summary>
    public override void EndState()
    {
        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            UnitControlManager.Instance.CurrentBoss.transform.localRotation = orignRot;

            curPos = UnitControlManager.Instance.CurrentBoss.transform.position;
            curPos.y = orignPos.y;
            UnitControlManager.Instance.CurrentBoss.transform.position = curPos;

            UnitControlManager.Instance.CurrentBoss.UnHitable = false;
            if (UnitControlManager.Instance.CurrentBoss.skillCollisionCollider != null)
            {
                UnitControlManager.Instance.CurrentBoss.skillCollisionCollider.enabled = false;
            }
            UnitControlManager.Instance.CurrentBoss.UseSkillend();
        }

        HFEffectManager.Instance.StopEffect(rushEffect);
        rushEffect = null;

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
