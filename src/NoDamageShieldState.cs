/*
 * Grants the main character the NO_DAMAGE_SHIELD buff and shows its effect, then ends at once;
 * unlike the bought shield it sets no ProtectedDamage value. It reuses the BuyShieldEffect slot,
 * so starting it stops whatever effect was stored there.
 */
using UnityEngine;
using System;
using static UnityEngine.DataTable;

public class NoDamageShieldState : TSkillState<eSKILL>
{
    private string effectName = string.Empty;
    public NoDamageShieldState()
    {
        m_eState = eSKILL.NO_DAMAGE_SHIELD;
    }

    public override void BeginState()
    {
        base.BeginState();
        ST_SKILL skill = (ST_SKILL)m_arg[0];

        // Missing skill data or main character ends the state before any buff is added.
        if (skill == null || UnitControlManager.Instance == null || UnitControlManager.Instance.MainCharacter == null)
        {
            EndState();
            return;
        }

        effectName = skill.EffectName[0];

        if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.NO_DAMAGE_SHIELD) == false)
            UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.NO_DAMAGE_SHIELD);

        UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.NO_DAMAGE_SHIELD);

        Vector3 effectPos = UnitControlManager.Instance.MainCharacter.unitObject.transform.position;
        // Same 50-unit negative z offset as the bought shield effect.
        effectPos.z -= 50.0f;

        if (UnitControlManager.Instance.MainCharacter.BuyShieldEffect != null)
        {
            HFEffectManager.Instance.StopEffect(UnitControlManager.Instance.MainCharacter.BuyShieldEffect);
        }

        UnitControlManager.Instance.MainCharacter.BuyShieldEffect = HFEffectManager.Instance.PlayEffect(effectName, false, UnitControlManager.Instance.MainCharacter.unitObject.transform, effectPos, Vector3.one, Vector3.one);

        EndState();
    }

    public override void EndState()
    {
        base.EndState();

        m_caller.RemoveState(m_eState);
    }
}
