/*
 * Purchased skill that raises the main character straight to the MaxLevel from the constant table.
 * It first clears FULL_POWER and any UPGRADE_LV2 to LV4 buffs, then marks the character with its
 * own buff, records and applies MaxLevel, and ends in the same call it began. Every path through
 * BeginState reaches EndState, so the state never stays registered.
 */
using UnityEngine;
using System;
using static UnityEngine.DataTable;

public class BuyFullLevelUpState : TSkillState<eSKILL>
{
    /// <summary>
    /// Whether the level-up plays its visual effect; a non-null bool passed as the second argument
    /// overrides it.
    /// </summary>
    private bool showEffect = true;

    public BuyFullLevelUpState()
    {
        m_eState = eSKILL.BUY_FULL_LEVELUP;
    }

    public override void BeginState()
    {
        base.BeginState();

        ST_SKILL skill = (ST_SKILL)m_arg[0];

        // Bails out when the skill data or main character is missing, or when the purchase was
        // already applied, since the BUY_FULL_LEVELUP buff stays on the character.
        if (skill == null ||
            UnitControlManager.Instance == null ||
            UnitControlManager.Instance.MainCharacter == null ||
            UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.BUY_FULL_LEVELUP) == true)
        {
            EndState();
            return;
        }

        if (m_arg.Length >= 2)
        {
            if (m_arg[1] != null)
                showEffect = (bool)m_arg[1];
        }

        // Earlier level states are torn down before the max-level one is applied, so their buffs
        // do not remain alongside it.
        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.FULL_POWER) == true)
        {
            UnitControlManager.Instance.MainCharacter.ReleaseSkill(eSKILL.FULL_POWER);
        }

        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV2) == true)
        {
            UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.UPGRADE_LV2);
            UnitControlManager.Instance.MainCharacter.EndSkill(eSKILL.UPGRADE_LV2);
        }

        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV3) == true)
        {
            UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.UPGRADE_LV3);
            UnitControlManager.Instance.MainCharacter.EndSkill(eSKILL.UPGRADE_LV3);
        }

        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV4) == true)
        {
            UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.UPGRADE_LV4);
            UnitControlManager.Instance.MainCharacter.EndSkill(eSKILL.UPGRADE_LV4);
        }

        UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.BUY_FULL_LEVELUP);

        // The stored origin level and the live character are both set to the same MaxLevel value.
        DataManager.Instance.GetInGameData.SetCharacterOrignLevel(DataManager.Instance.GetConstantValue().MaxLevel);
        UnitControlManager.Instance.UpgradeCharacter(DataManager.Instance.GetConstantValue().MaxLevel, showEffect);

        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
