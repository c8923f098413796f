/*
 * Runs a timed full-power bonus. BeginState reads the skill row and optional overrides, saves the
 * score rate, and either doubles the score rate or raises the main character, its parts, the add
 * weapon and the sub character to the maximum level. It then plays a burst or a wing effect.
 * PostUpdateState counts down and reports the remaining time to the skill timer. EndState works
 * out which level to restore, undoes the changes and removes itself from its caller.
 */
using UnityEngine;


public class FullPowerState : TSkillState<eSKILL>
{
    /// <summary>
    /// Kept as a field so that PostUpdateState can reset the timer display to the table run time
    /// when the skill finishes.
    /// </summary>
    UnityEngine.DataTable.ST_SKILL skill;
	private bool bPause = false;
	private float runTime = 0;
	private float currentTime = 0;
	private int orignLevel = 1;
	/// <summary>
	/// Score rate captured at start; EndState and Release write it back, which undoes the doubling
	/// applied at maximum level.
	/// </summary>
	private float orignScoreRage = 1;
	private Animator effectAnimController;
	private Effect maxPowerWingEffect;
	/// <summary>
	/// True plays a one-shot sound and burst effect. False plays the looping wing effect, which
	/// PostUpdateState fades and EndState or Release stops.
	/// </summary>
	private bool showSkillActEffect = true;
	
	public FullPowerState() : base() {
		m_eState = eSKILL.FULL_POWER;
	}
	
	public override void BeginState() {
		base.BeginState();

        skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

        if (skill == null)
        {
            EndState();
            return;
        }

		runTime = skill.RunTime;
		bPause = false;
		currentTime = 0;
		orignScoreRage = UnitControlManager.Instance.ScoreRate;
		showSkillActEffect = true;
		effectAnimController = null;
		maxPowerWingEffect = null;
		
		// Optional arguments: index 1 picks the effect style and index 2 replaces the table run
		// time. Both are read only when at least three arguments are passed.
		if (m_arg.Length >= 3)
		{
			if (m_arg[1] != null)
			{
				showSkillActEffect = (bool)m_arg[1];
			}

			if (m_arg[2] != null)
			{
				runTime = (float)m_arg[2];
			}
		}
		
		// A zero or negative run time, such as an override of 0f, ends the skill before any level
		// or score change is made.
		if (runTime <= 0 || UnitControlManager.Instance.MainCharacter == null)
		{
			EndState();
			return;
		}
		
		orignLevel = DataManager.Instance.GetInGameData.mainOrignLevel;
		int maxLevel = DataManager.Instance.GetConstantValue().MaxLevel;
		
		// A character that is already at maximum level gets a doubled score rate instead; for
		// example, a rate of 1.5 becomes 3 until EndState restores 1.5.
		if (orignLevel >= maxLevel) {
			UnitControlManager.Instance.ScoreRate *= 2;
		} else {
			// Each part that can be null is checked first, and each one raised here is lowered
			// again in EndState.
			UnitControlManager.Instance.MainCharacter.GetGameInfo.level = maxLevel;
			
			UnitControlManager.Instance.MainCharacter.ChangeWeaponLevel(maxLevel);
			
			if (UnitControlManager.Instance.MainCharacter.UpgradeParts != null)
			{
				UnitControlManager.Instance.MainCharacter.UpgradeParts.Level = maxLevel;
				UnitControlManager.Instance.MainCharacter.UpgradeParts.SetTransform();
			}
			
			if (UnitControlManager.Instance.AddWeapon != null)
			{
				UnitControlManager.Instance.AddWeapon.GetGameInfo.level = maxLevel;
				UnitControlManager.Instance.AddWeapon.Upgrade(maxLevel);
			}
			
			UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.FULL_POWER);
			
			if (UnitControlManager.Instance.SubCharacter != null)
			{
				UnitControlManager.Instance.SubCharacter.GetGameInfo.level = maxLevel;
				UnitControlManager.Instance.SubCharacter.ChangeWeaponLevel(maxLevel);
				
				if (UnitControlManager.Instance.SubCharacter.UpgradeParts != null)
				{
					UnitControlManager.Instance.SubCharacter.UpgradeParts.Level = maxLevel;
				}
				UnitControlManager.Instance.SubCharacter.AddBuff(eSKILL.FULL_POWER);
			}

            // Effects attach to the character's effect slot when it has one, and to its own
            // transform otherwise.
            Transform effectSlotTransform = UnitControlManager.Instance.MainCharacter.transform;
            if (UnitControlManager.Instance.MainCharacter.effectSlot != null)
            {
                effectSlotTransform = UnitControlManager.Instance.MainCharacter.effectSlot;
            }

            if (showSkillActEffect == true)
            {
                gameSound.PlayOneShotAudio("UI_Upgrade", eSoundType.FX);
                HFEffectManager.Instance.PlayEffect("FX_MaxPowerEffect", true, effectSlotTransform, Vector3.zero, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), false);
            }
            else
            {
                // The handle is kept only for the wing effect, because only that effect is stopped
                // and animated later.
                maxPowerWingEffect = HFEffectManager.Instance.PlayEffect("FX_MaxPower_Wing", false, effectSlotTransform, Vector3.zero, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), true);
                if (maxPowerWingEffect != null)
                {
                    effectAnimController = maxPowerWingEffect.sprite.gameObject.GetComponent<Animator>();
                }
            }

		    // The handler is subscribed only in this branch. Removing a delegate that was never
		    // added does nothing, so the unsubscribe in EndState is harmless on the other path.
		    StageManager.Instance.onStageClear += OnStageClear;
        }
	}
	
	public override void PostUpdateState() {
		base.PostUpdateState();
		if (bPause == true) return;

		// With runTime 10, the DisAppear trigger is set on every frame from currentTime 9.5
		// onward, so the wing animation can fade before EndState stops it.
		if (showSkillActEffect == false && effectAnimController != null && currentTime >= runTime - 0.5f)
		{
			effectAnimController.SetTrigger("DisAppear");
		}
		
		if(currentTime >= runTime) {
            if (skill != null)
            {
                // Resets this skill's timer slot to the full table run time, not to any override,
                // before ending.
                SetSkillTimer(UnitControlManager.Instance.skillinfo.maxPowerIndex, skill.RunTime);
            }
			EndState();
			return;
		}
		currentTime += GameTimer.smoothDeltaTime;

		// Reports the time left each frame, for example 10 − 3.2 = 6.8 seconds.
		SetSkillTimer(UnitControlManager.Instance.skillinfo.maxPowerIndex, (runTime - currentTime));
	}
	
	private void OnStageClear()
	{
		bPause = true;
	}
	
	public override void EndState() {
		if (UnitControlManager.Instance.MainCharacter != null) {
		// Picks the level to restore. An original level at or above the maximum returns to the
		// maximum. Otherwise the upgrade buffs are checked in rising order, so the highest one
		// present wins: LV2 and LV4 give 4. With no upgrade buff, the level read in BeginState is
		// used.
		if (DataManager.Instance.GetInGameData.mainOrignLevel >= DataManager.Instance.GetConstantValue().MaxLevel) {
			orignLevel = DataManager.Instance.GetConstantValue().MaxLevel;
		} else {

			if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV2))
			{
				orignLevel = 2;
			}

			if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV3))
			{
				orignLevel = 3;
			}

			if (UnitControlManager.Instance.MainCharacter.BuffType.Contains(eSKILL.UPGRADE_LV4))
			{
				orignLevel = 4;
			}
		}
		UnitControlManager.Instance.MainCharacter.GetGameInfo.level = orignLevel;
		
		UnitControlManager.Instance.MainCharacter.ChangeWeaponLevel(orignLevel);
		
		if (UnitControlManager.Instance.MainCharacter.UpgradeParts != null)
		{
			UnitControlManager.Instance.MainCharacter.UpgradeParts.Level = orignLevel;
			UnitControlManager.Instance.MainCharacter.UpgradeParts.SetTransform();
		}
		
		if (UnitControlManager.Instance.AddWeapon != null)
		{
			UnitControlManager.Instance.AddWeapon.GetGameInfo.level = orignLevel;
			UnitControlManager.Instance.AddWeapon.Upgrade(orignLevel);
		}
		UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.FULL_POWER);

        if (UnitControlManager.Instance.SubCharacter != null)
        {
            UnitControlManager.Instance.SubCharacter.GetGameInfo.level = orignLevel;
            UnitControlManager.Instance.SubCharacter.ChangeWeaponLevel(orignLevel);

            if (UnitControlManager.Instance.SubCharacter.UpgradeParts != null)
            {
                UnitControlManager.Instance.SubCharacter.UpgradeParts.Level = orignLevel;
            }
            UnitControlManager.Instance.SubCharacter.RemoveBuff(eSKILL.FULL_POWER);
        }
		}

		if (showSkillActEffect == false && maxPowerWingEffect != null)
		{
			HFEffectManager.Instance.StopEffect(maxPowerWingEffect);
		}

		StageManager.Instance.onStageClear -= OnStageClear;
		currentTime = 0;

		UnitControlManager.Instance.ScoreRate = orignScoreRage;
		
		base.EndState();
		
		m_caller.RemoveState(m_eState);
	}
	
	/// <summary>
	/// Removes the buffs, stops the wing effect and restores the score rate, but unlike EndState it
	/// leaves the levels as they are.
	/// </summary>
	public override void Release() {

        if (UnitControlManager.Instance.MainCharacter != null)
            UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.FULL_POWER);

        if (UnitControlManager.Instance.SubCharacter != null)
        {           
            UnitControlManager.Instance.SubCharacter.RemoveBuff(eSKILL.FULL_POWER);
        }

		if (showSkillActEffect == false && maxPowerWingEffect != null)
		{
			HFEffectManager.Instance.StopEffect(maxPowerWingEffect);
		}

		StageManager.Instance.onStageClear -= OnStageClear;
		currentTime = 0;

		UnitControlManager.Instance.ScoreRate = orignScoreRage;

		base.EndState();

		m_caller.RemoveState(m_eState);
	}
}
