/*
 * Moves the main character, its upgrade parts, an added weapon and any sub character to level 4,
 * marks the characters with the UPGRADE_LV4 buff, and ends in the same call. Weapon changes are
 * applied only when FULL_POWER is not active, and an optional second argument can suppress the
 * sound and effect.
 */
using UnityEngine;
using System;
using static UnityEngine.DataTable;

public class UpgradeLv4State : TSkillState<eSKILL>
{
    private ST_SKILL skill;

    private int upgradeLevel = 4;
    /// <summary>
    /// Defaults to true; a non-null bool passed as the second argument overrides it.
    /// </summary>
    private bool showEffect = true;

    public UpgradeLv4State()
    {
        m_eState = eSKILL.UPGRADE_LV4;
    }

    public override void BeginState()
    {
        base.BeginState();

        skill = (ST_SKILL)m_arg[0];

        if (skill == null)
        {
            EndState();
            return;
        }

        // Both fields are reset on every begin, because the instance keeps them between runs and
        // an earlier false would otherwise carry over.
        upgradeLevel = 4;
        showEffect = true;

        if (m_arg.Length >= 2)
        {
            if (m_arg[1] != null)
                showEffect = (bool)m_arg[1];
        }

        // Without a main character nothing is changed; the skill check above runs first.
        if (UnitControlManager.Instance.MainCharacter == null)
        {
            EndState();
            return;
        }

        // Level numbers are recorded on every part before any weapon visuals are touched.
        UnitControlManager.Instance.MainCharacter.GetGameInfo.level = upgradeLevel;
        if (UnitControlManager.Instance.MainCharacter.UpgradeParts != null)
        {
            UnitControlManager.Instance.MainCharacter.UpgradeParts.Level = upgradeLevel;
        }

        if (UnitControlManager.Instance.AddWeapon != null)
        {
            UnitControlManager.Instance.AddWeapon.GetGameInfo.level = upgradeLevel;
        }

        UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.UPGRADE_LV4);

        if (UnitControlManager.Instance.SubCharacter != null)
        {
            UnitControlManager.Instance.SubCharacter.GetGameInfo.level = upgradeLevel;
            if (UnitControlManager.Instance.SubCharacter.UpgradeParts != null)
            {
                UnitControlManager.Instance.SubCharacter.UpgradeParts.Level = upgradeLevel;
            }

            UnitControlManager.Instance.SubCharacter.AddBuff(eSKILL.UPGRADE_LV4);
        }
        
        // With FULL_POWER active, levels and buffs are still stored but weapons keep their current
        // level; only this branch calls ChangeWeaponLevel, SetTransform and Upgrade.
        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.FULL_POWER) != true)
        {
            UnitControlManager.Instance.MainCharacter.ChangeWeaponLevel(upgradeLevel);
            if (UnitControlManager.Instance.MainCharacter.UpgradeParts != null)
            {
                UnitControlManager.Instance.MainCharacter.UpgradeParts.SetTransform();
            }

            if (UnitControlManager.Instance.AddWeapon != null)
            {
                UnitControlManager.Instance.AddWeapon.Upgrade(upgradeLevel);
            }

            if (UnitControlManager.Instance.SubCharacter != null)
            {
                UnitControlManager.Instance.SubCharacter.ChangeWeaponLevel(upgradeLevel);
            }
        }

        if (showEffect == true)
        {
            // Falls back to the character's own transform when no effect slot is set.
            Transform effectSlot = UnitControlManager.Instance.MainCharacter.transform;
            if (UnitControlManager.Instance.MainCharacter.effectSlot != null)
            {
                effectSlot = UnitControlManager.Instance.MainCharacter.effectSlot;
            }
            gameSound.PlayOneShotAudio("UI_Upgrade", eSoundType.FX);
            HFEffectManager.Instance.PlayEffect("FX_Transform", true, effectSlot, Vector3.zero, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), false);
        }
        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
