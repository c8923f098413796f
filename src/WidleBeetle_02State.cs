/*
 * Runs a boss horn attack on weapon slots 2 and 3. It starts the horn animation with both weapons
 * unequipped and equips them once the run time has passed. When the casting time is reached it
 * ends the state, unequipping them and reporting the skill finished.
 */
using UnityEngine;

public class WidleBeetle_02State : TSkillState<eSKILL> 
{
    private float castingTime;
    private float currentTime;
    private float attackSpeed;
    private float runTiem;

    /// <summary>
    /// Indices into bossWeaponInfo, so the boss needs at least four entries.
    /// </summary>
    private int slotIndex01 = 2;
    private int slotIndex02 = 3;

    public WidleBeetle_02State()
    {
        m_eState = eSKILL.WILDBEETLE_02;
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
        runTiem = tbSkill.RunTime;
        attackSpeed = tbSkill.Arg1[0];

        currentTime = 0f;

        slotIndex01 = 2;
        slotIndex02 = 3;

        UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Horn", true);

        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
        UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

        gameSound.PlayOneShotAudio("WBeetle_Attack_Wing", eSoundType.FX);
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

        // Here RunTime opens the firing window and CastingTime closes it: with RunTime 0.5 and
        // CastingTime 3, the weapons fire from 0.5 s to 3 s. Equip state and fire speed are
        // reapplied every frame inside the window.
        if (currentTime >= runTiem)
        {
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = true;
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = true;

            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.WeaponInfo.fireSpeed = attackSpeed;
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.WeaponInfo.fireSpeed = attackSpeed;
        }

        // When CastingTime is not above RunTime, the weapons are equipped and unequipped in the
        // same frame.
        if (currentTime >= castingTime)
        {
            EndState();
            return;
        }
    }

    public override void EndState()
    {
        if (UnitControlManager.Instance.CurrentBoss != null)
        {
            UnitControlManager.Instance.CurrentBoss.unitObject.SetBool("Horn", false);

            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex01].weapon.Equiped = false;
            UnitControlManager.Instance.CurrentBoss.bossWeaponInfo[slotIndex02].weapon.Equiped = false;

            UnitControlManager.Instance.CurrentBoss.UseSkillend();
        }

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
