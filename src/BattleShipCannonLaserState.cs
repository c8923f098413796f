using UnityEngine;

/// <summary>
/// BATTLESHIP_CANNON_LASER: the main cannon (weapon slot 3) opens and charges with EffectName[0]
/// and a warning during the casting time, then fires its laser until RunTime.
/// </summary>
public class BattleShipCannonLaserState : BattleShipReadyState
{
    public BattleShipCannonLaserState() : base(eSKILL.BATTLESHIP_CANNON_LASER, 3)
    {
    }

    public override void BeginState()
    {
        base.BeginState();

        if (boss == null)
            return;

        Transform slot = boss.bossWeaponInfo[slotIndex].slot;
        if (slot != null && tbSkill.EffectName != null && tbSkill.EffectName.Count > 0)
        {
            HFEffectManager.Instance.PlayEffect(tbSkill.EffectName[0], true, slot, slot.position, Vector3.zero, Vector3.one, false);
        }

        gameSound.PlayOneShotAudio("Boss_Attack_warn", eSoundType.FX);
    }
}
