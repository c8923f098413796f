/*
 * Moves the add weapon to a fixed point and pulls nearby enemy projectiles into it. Each
 * PostUpdateState call runs MoveToCenter, ActSkill and ReturnTo in that order. Each one acts only
 * in its own step, so a step change can carry on to the next step in the same frame. Captured
 * projectiles sit in absorberProjectileList, which is shared by capture, the eased pull and
 * cleanup. The skill ends only after the return finishes and every captured projectile has been
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WPAbsorberSkillState : TSkillState<eSKILL>
{
    /// <summary>
    /// Prefab name for the two effect projectiles, taken from the skill's first effect name.
    /// </summary>
    string fxProjectileName = string.Empty;
    /// <summary>
    /// One effect projectile per add-weapon effect slot. ClearProjectile sets the array to null,
    /// and BeginState recreates it.
    /// </summary>
    private Projectile[] fxProjectile = new Projectile[2];
    /// <summary>
    /// Used as the length of the return trip rather than as a delay.
    /// </summary>
    private float coolTime;
    private float runTime;
    private float castingTime;
    private float skillRadius;

    /// <summary>
    /// Start point of whichever lerp is running: the weapon's position before the move, then the
    /// center once it arrives.
    /// </summary>
    private Vector3 addWeaponPos = Vector3.zero;
    /// <summary>
    /// Local-space destination read from Arg2 x, y and z.
    /// </summary>
    private Vector3 centerPos = Vector3.zero;

    private float currentMoveTime;
    private float currentReturnTime;
    private float currentActSkillTime;

    /// <summary>
    /// Seconds each captured projectile takes to reach the weapon; capture also stops this long
    /// before runTime.
    /// </summary>
    private float magneticSpeed;
    private bool showEffect;

    private LinkedList<eAbsorberProjectile> absorberProjectileList = new LinkedList<eAbsorberProjectile>();

    /// <summary>
    /// One captured projectile with its own pull timer and fixed start and target points.
    /// </summary>
    private class eAbsorberProjectile
    {
        public Projectile projectileObj;
        public float currentTime;
        public Vector3 startPos;
        public Vector3 targetPos;
    }

    private enum eSKILLStep
    {
        MOVE_TO_CENTER = 0,
        ACT_SKILL = 1,
        RETURN_TO = 2,
        SKILL_END = 3,
    }

    private eSKILLStep skillStep;

    /// <summary>
    /// Z gap between the add weapon and the center, measured once at start and added to the capture
    /// points. A weapon at z 5 with a center at z 0 shifts them by +5.
    /// </summary>
    private float changeValueZ;

    public WPAbsorberSkillState() : base()
    {
        m_eState = eSKILL.WP_ABSORBER_SKILL;
    }

    public override void BeginState()
    {
        base.BeginState();

        UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

        // The weapon, the main character and the skill row are all needed, so without any of them
        // the skill ends straight away.
        if (UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null || UnitControlManager.Instance.AddWeapon == null || skill == null)
        {
            EndState();
            return;
        }

        coolTime = skill.CoolTime;
        runTime = skill.RunTime;
        castingTime = skill.CastingTime;
        skillRadius = skill.Arg1[0];

        centerPos.x = skill.Arg2[0];
        centerPos.y = skill.Arg2[1];
        centerPos.z = skill.Arg2[2];

        fxProjectileName = skill.EffectName[0];

        currentMoveTime = 0;
        currentReturnTime = 0;
        currentActSkillTime = 0;
        showEffect = false;
        magneticSpeed = 0.3f;

        skillStep = eSKILLStep.MOVE_TO_CENTER;

        addWeaponPos = UnitControlManager.Instance.AddWeapon.transform.localPosition;

        changeValueZ = UnitControlManager.Instance.AddWeapon.transform.position.z - centerPos.z;

        if(fxProjectile == null)
        {
            fxProjectile = new Projectile[2];
        }

        // A fresh list, so no captures carry over from an earlier use.
        absorberProjectileList = new LinkedList<eAbsorberProjectile>();
    }

    private void MoveToCenter()
    {
        if (skillStep != eSKILLStep.MOVE_TO_CENTER)
        {
            return;
        }

        // Once the casting time has passed, the weapon snaps to the center. The two effects are
        // spawned once, guarded by showEffect, and the step moves to capture.
        if (currentMoveTime >= castingTime)
        {
            if (showEffect == false)
            {
                UnitControlManager.Instance.AddWeapon.transform.localPosition = centerPos;

                addWeaponPos = UnitControlManager.Instance.AddWeapon.transform.localPosition;

                Projectile.InitData initData = new Projectile.InitData();
              
                initData.prefabName = fxProjectileName;
                initData.moveSpeed = 0;
                // Owned by the current boss, with no speed and no damage, so they act only as
                // visuals.
                initData.owner = UnitControlManager.Instance.CurrentBoss;
                initData.targetObj = null;

                for (int i = 0; i < 2; i++)
                {
                    fxProjectile[i] = UnitManager.Instance.CreateProjectile(initData, false, false);

                    if (fxProjectile[i] == null)
                    {
                        continue;
                    }

                    fxProjectile[i].projectileCreateType = eProjectileCreateType.SKILLEFFECT;
                    fxProjectile[i].OwnDamage = 0;

                    Transform tr = UnitControlManager.Instance.AddWeapon.effectSlot[i].transform;

                    Vector3 slotPos = UnitControlManager.Instance.AddWeapon.effectSlot[i].transform.position;
                    // Placed 10 units forward on z from each effect slot, and parented to it so
                    // they follow the weapon.
                    slotPos.z += 10f;

                    fxProjectile[i].gameObject.transform.parent = tr;
                    fxProjectile[i].gameObject.transform.position = slotPos;

                    fxProjectile[i].SetFire(true);
                    gameSound.PlayAudio("WP_absorber", false, eSoundType.FX);
                }

                showEffect = true;
                skillStep = eSKILLStep.ACT_SKILL;
               
            }

            return;
        }

        currentMoveTime += GameTimer.smoothDeltaTime;
        // Lerp clamps its factor to 0–1: with a casting time of 2, half a second in puts the
        // weapon a quarter of the way to the center.
        float percent = currentMoveTime / castingTime;

        Vector3 v = Vector3.Lerp(addWeaponPos, centerPos, percent);
        UnitControlManager.Instance.AddWeapon.transform.localPosition = v;

    }

    /// <summary>
    /// Stops one projectile from being captured twice across frames.
    /// </summary>
    bool FindFromAbsorberProjectileList(Projectile obj)
    {
        foreach (eAbsorberProjectile pro in absorberProjectileList)
        {     
            if(pro.projectileObj == null)
            {
                continue;
            }

            if (pro.projectileObj == obj)
            {
                return true;
            }
        }

        return false;
    }

    private void ActSkill()
    {
        if (skillStep != eSKILLStep.ACT_SKILL)
        {
            return;
        }

        // After runTime the effects are released and the step moves to return, but this frame
        // still counts time and pulls queued projectiles.
        if (currentActSkillTime >= runTime)
        {
            for (int i = 0; i < 2; i++)
            {
                if (fxProjectile[i] == null)
                {
                    continue;
                }

                fxProjectile[i].SetFire(false);
                fxProjectile[i].Release();                
            }
              
            skillStep = eSKILLStep.RETURN_TO;
        }

        currentActSkillTime += GameTimer.smoothDeltaTime;

        // Capture stops magneticSpeed before the end, so a projectile caught late still has time
        // to finish its pull. With runTime 5, capture stops at 4.7.
        if (currentActSkillTime < runTime - magneticSpeed)
        {
            foreach (Projectile pro in UnitControlManager.Instance.ProjectileList)
            {
                if (pro == null)
                {
                    continue;
                }

                if(pro.gameObject.activeSelf == false)
                {
                    continue;
                }

                if(FindFromAbsorberProjectileList(pro) == true)
                {
                    continue;
                }

                // Skips inactive projectiles, projectiles already captured, rockets, penetrating
                // and piercing shots, the skill's own effects, and anything fired by player-side
                // units. Projectiles with no owner can still be captured.
                if(pro.projectileActionType == eProjectileActionType.ROCKET || pro.projectileDamageType == eProjectileDamageType.PENETRATE || pro.projectileDamageType == eProjectileDamageType.PIERCING)
                {
                    continue;
                }

                if(pro == fxProjectile[0] || pro == fxProjectile[1])
                {
                    continue;
                }

                if(pro.Owner != null && (pro.Owner.unitType == eUnitType.MAINCHARACTER || pro.Owner.unitType == eUnitType.WEAPONPARTS || pro.Owner.unitType == eUnitType.SUBCHARACTER || pro.Owner.unitType == eUnitType.SUB_WEAPON))
                {
                    continue;
                }

                eAbsorberProjectile ap = new eAbsorberProjectile();
                ap.projectileObj = null;
                ap.currentTime = 0;
                ap.startPos = Vector3.zero;
                ap.targetPos = Vector3.zero;

                Vector3 v = pro.transform.position;
                Vector3 currentPos = UnitControlManager.Instance.AddWeapon.leftAnimController.transform.position;

                currentPos.z += changeValueZ;

                // Tests the left capture point first and falls back to the right one. A projectile
                // is taken if it is within skillRadius of either point, and it flies toward that
                // point.
                if (skillRadius < Vector3.Distance(v, currentPos))
                {
                    currentPos = UnitControlManager.Instance.AddWeapon.rightAnimController.transform.position;

                    currentPos.z += changeValueZ;
                }

                if (skillRadius >= Vector3.Distance(v, currentPos))
                {
                    // Its state machine is released so that its own movement no longer fights the
                    // eased pull.
                    pro.stateMachine.Release();

                    ap.projectileObj = pro;
                    ap.startPos = v;
                    ap.targetPos = currentPos;

                    absorberProjectileList.AddFirst(ap);
                }
            }
        }

        Absorbering();
    }

    /// <summary>
    /// Moves each captured projectile along an ease-in circle curve from its capture point to its
    /// target over magneticSpeed seconds. On the next frame after arriving, the projectile is
    /// destroyed.
    /// </summary>
    private void Absorbering()
    {
        if (absorberProjectileList.Count <= 0)
        {
            return;
        }

        // Finished entries are gathered and removed after the loop, because removing from a
        // LinkedList while enumerating it throws.
        LinkedList<eAbsorberProjectile> removeList = new LinkedList<eAbsorberProjectile>();
                       
        foreach (eAbsorberProjectile pro in absorberProjectileList)
        {
            if( pro.projectileObj == null)
            {
                continue;
            }

            if(pro.currentTime >= magneticSpeed)
            {
                pro.projectileObj.ForceDie();


                removeList.AddFirst(pro);
                continue;
            }

            pro.currentTime += GameTimer.smoothDeltaTime;
            float perc = pro.currentTime / magneticSpeed;

            // The factor is capped just below 1, so the eased position stays a hair short of the
            // target until the projectile dies.
            if (perc >= 1.0f)
            {
                perc = 0.9999f;
            }

            pro.projectileObj.transform.position = new Vector3(FSM.Util.easeInCirc(pro.startPos.x, pro.targetPos.x, perc), FSM.Util.easeInCirc(pro.startPos.y, pro.targetPos.y, perc), FSM.Util.easeInCirc(pro.startPos.z, pro.targetPos.z, perc));
        }

        if (removeList.Count > 0)
        {
            foreach (eAbsorberProjectile ap in removeList)
            {
                absorberProjectileList.Remove(ap);
            }
            removeList.Clear();
        }

    }

    private void ReturnTo()
    {
        if (skillStep != eSKILLStep.RETURN_TO)
        {
            return;
        }

        // After coolTime the weapon snaps to the main character's slot and the step becomes
        // SKILL_END. The lerp below still runs once with a factor of at least 1, which lands on
        // the same point.
        if (currentReturnTime >= coolTime)
        {
            UnitControlManager.Instance.AddWeapon.transform.localPosition = UnitControlManager.Instance.MainCharacter.addWeaponSlot.position;

            skillStep = eSKILLStep.SKILL_END;
        }

        currentReturnTime += GameTimer.smoothDeltaTime;
        float percent = currentReturnTime / coolTime;

        // Lerps from the center, which was stored in addWeaponPos on arrival, to the slot
        // position, which is read fresh each frame.
        Vector3 v = Vector3.Lerp(addWeaponPos, UnitControlManager.Instance.MainCharacter.addWeaponSlot.position, percent);
        UnitControlManager.Instance.AddWeapon.transform.localPosition = v;
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        MoveToCenter();

        ActSkill();

        ReturnTo();

        // The skill stays alive after the return until every captured projectile has finished its
        // pull.
        if (skillStep == eSKILLStep.SKILL_END)
        {
            if (absorberProjectileList.Count > 0)
            {
                Absorbering();
                return;
            }

            EndState();
        }
    }

    /// <summary>
    /// Destroys any projectiles still held, releases the effect projectiles, and gives movement and
    /// skill control back to the add weapon.
    /// </summary>
    private void ClearProjectile()
    {
        LinkedList<eAbsorberProjectile> removeList = new LinkedList<eAbsorberProjectile>();

        foreach (eAbsorberProjectile pro in absorberProjectileList)
        {
            if(pro.projectileObj == null)
            {
                continue;
            }

            pro.projectileObj.ForceDie();

            removeList.AddFirst(pro);
        }

        if (removeList.Count > 0)
        {
            foreach (eAbsorberProjectile ap in removeList)
            {
                absorberProjectileList.Remove(ap);
            }
            removeList.Clear();
        }

        absorberProjectileList.Clear();

        if (fxProjectile != null)
        {
            for (int i = 0; i < 2; i++)
            {
                if (fxProjectile[i] == null)
                {
                    continue;
                }

                fxProjectile[i].SetFire(false);
                fxProjectile[i].Release();
            }
        }

        // Set to null so that a later BeginState builds a new array.
        fxProjectile = null;

        if (UnitControlManager.Instance != null && UnitControlManager.Instance.AddWeapon != null)
        {
            UnitControlManager.Instance.AddWeapon.Move = true;
            UnitControlManager.Instance.AddWeapon.skillInfo.actSkill = false;
        }
    }

    public override void EndState()
    {
        ClearProjectile();

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
