/*
 * Runs one battleship deck skill as a state of m_caller. BeginState takes the skill row from
 * m_arg[0] and the current boss, ends at once if either is missing, the boss is dead or it lacks
 * this weapon slot, and otherwise raises the slot's animator bool and unequips the slot's weapon.
 * PostUpdateState adds smoothed game time, calls OnFire once after CastingTime and ends at
 * RunTime. EndState lowers the bool, unequips the weapon, calls UseSkillend on the boss and
 * removes the state from its caller.
 */
using UnityEngine;

/// <summary>
/// Shared by the battleship's deck skills. The deck at weapon slot slotIndex opens (its animator
/// bool, "Battleship_DeckOpen"), readies during CastingTime, then acts (OnFire: its gun fires) until
/// RunTime, when the deck closes and the boss moves on.
/// </summary>
public class BattleShipReadyState : TSkillState<eSKILL>
{
    protected Boss boss;
    protected DataTable.ST_SKILL tbSkill;
    protected int slotIndex;

    private float castingTime;
    private float runTime;
    private float currentTime;
    private bool fire;

    public BattleShipReadyState(eSKILL state, int slot)
    {
        m_eState = state;
        slotIndex = slot;
    }

    public override void BeginState()
    {
        base.BeginState();

        tbSkill = (DataTable.ST_SKILL)m_arg[0];
        boss = UnitControlManager.Instance.CurrentBoss;
        if (tbSkill == null || boss == null || boss.GetGameInfo.life <= 0 || boss.bossWeaponInfo.Length <= slotIndex)
        {
            // With boss cleared, EndState skips closing a deck that was never opened.
            boss = null;
            EndState();
            return;
        }

        castingTime = tbSkill.CastingTime;
        runTime = tbSkill.RunTime;
        currentTime = 0f;
        fire = false;

        boss.unitObject.SetBool(boss.bossWeaponInfo[slotIndex].animName, true);
        SetWeapon(false);

        gameSound.PlayOneShotAudio("Battleship_DeckOpen", eSoundType.FX);
    }

    public override void PostUpdateState()
    {
        base.PostUpdateState();

        if (boss == null || boss.GetGameInfo.life <= 0)
        {
            EndState();
            return;
        }

        currentTime += GameTimer.smoothDeltaTime;

        // The fire flag keeps OnFire to one call; with CastingTime 1 and RunTime 3 the weapon
        // fires after about 1 s and the deck closes at 3 s.
        if (currentTime >= castingTime && !fire)
        {
            OnFire();
            fire = true;
        }

        if (currentTime >= runTime)
        {
            EndState();
        }
    }

    protected virtual void OnFire()
    {
        SetWeapon(true);
    }

    protected void SetWeapon(bool equip)
    {
        if (boss.bossWeaponInfo[slotIndex].weapon != null)
            boss.bossWeaponInfo[slotIndex].weapon.Equiped = equip;
    }

    public override void EndState()
    {
        if (boss != null)
        {
            boss.unitObject.SetBool(boss.bossWeaponInfo[slotIndex].animName, false);
            SetWeapon(false);
            boss.UseSkillend();
            // Clearing boss keeps a second EndState call from running UseSkillend again.
            boss = null;
        }

        base.EndState();
        m_caller.RemoveState(m_eState);
    }
}
