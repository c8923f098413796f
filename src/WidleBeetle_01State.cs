/*
 * Runs a boss rifle skill on weapon slots 0 and 1. It plays the rifle animation and keeps both
 * weapons unequipped through the casting time. It then equips them at the table's fire speed until
 * the run time ends the state, and EndState unequips them and reports the skill finished.
 */
using UnityEngine;

public class WidleBeetle_01State : TSkillState<eSKILL> 
{
    private float castingTime;
    private float runTime;

    private float currentTime;

    private float attackSpeed;

    private bool fire;

    /// <summary>
    /// Fixed indices into the boss's bossWeaponInfo array for this skill; both entries must exist.
    /// </summary>
    private int slotIndex01 = 0;
    private int slotIndex02 = 1;

    public WidleBeetle_01State()
    {
        m_eState = eSKILL.WILDBEETLE_01;
    }

    public override void BeginState()
    {
        base.BeginState();

        DataTable.ST_SKILL tbSkill = (DataTable.ST_SKILL)m_arg[0];
        if (tbSkill == null || UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        castingTime = tbSkill.CastingTime;
        runTime = tbSkill.RunTime;
        // Arg1[0] is applied as the fire speed of both weapons before they are equipped.
        attackSpeed = tbSkill.Arg1[0];

        currentTime = 0f;

        fire = false;

        slotIndex01 = 0;
        slotIndex02 = 1;

        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rifle", true);

        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.WeaponInfo.fireSpeed = attackSpeed;
        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.WeaponInfo.fireSpeed = attackSpeed;

        gameSound.PlayOneShotAudio("WBeetle_Attack_Ready", eSoundType.FX);
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        if (UnitControlManager.Instance.CurrentBoss == null || UnitControlManager.Instance.CurrentBoss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;

        // Equips only once; with CastingTime 1 and RunTime 4, the weapons are active from 1 s
        // until 4 s.
        if (currentTime >= castingTime && !fire)
        {
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = true;
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = true;

            fire = true;
        }
        
        // If RunTime is not greater than CastingTime, the weapons are equipped and then unequipped
        // by EndState in the same frame.
        if (currentTime >= runTime)
        {
            EndState();
            return;
        }
    }

    public override void EndState()
    {
        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Rifle", false);

            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

            UnitControlManager.Instance.CurrentBoss.UseSkillend();
        }

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
