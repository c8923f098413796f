/*
 * Swaps the main character's weapon for a wide laser for a limited time, then switches back to the
 * character's normal weapon. The laser's colour follows the character's property. The countdown
 * reports its time left to the skill timer and stops after a stage clear.
 */
using UnityEngine;

public class WideLaserState : TSkillState<eSKILL>
{
    UnityEngine.DataTable.ST_SKILL skill;
    private string weaponIndexRed;
    private string weaponIndexBlue;

	private bool bPause = false;
	private float runTime = 0;
	private float currentTime = 0;

	public WideLaserState() : base() {
		m_eState = eSKILL.WIDE_LASER;
	}
	
	public override void BeginState() {
		base.BeginState();

        int index = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;

        if(index < 0)
        {
            index = 0;
        }

        skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];

        if (skill == null)
        {
            EndState();
            return;
        }

        // Index 0 holds the red weapon key and index 1 the blue one. Any property other than BLUE
        // uses red.
        weaponIndexRed = skill.EffectName[0];
        weaponIndexBlue = skill.EffectName[1];
		runTime = skill.RunTime;

		bPause = false;
		currentTime = 0;
		
		// A non-null second argument replaces the table run time; for example, 3f makes a
		// three-second laser.
		if (m_arg.Length >= 2 && m_arg[1] != null)
		{
			runTime = (float)m_arg[1];
		}

		// A run time of zero or less ends the skill before the weapon is swapped.
		if (runTime <= 0 || UnitControlManager.Instance.MainCharacter == null)
		{
			EndState();
			return;
		}

        eUnitProperty prop = UnitControlManager.Instance.MainCharacter.property;
        string objKey = weaponIndexRed;

        if (prop == eUnitProperty.BLUE)
        {
            objKey = weaponIndexBlue;
        }

        // The character's current attack speed is passed through, so the swap keeps its rate of
        // fire.
        UnitControlManager.Instance.MainCharacter.ChangeMainWeapon(objKey, UnitControlManager.Instance.MainCharacter.GetGameInfo.attackSpeed);

		UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.WIDE_LASER);
		
		StageManager.Instance.onStageClear += OnStageClear;
		
		gameSound.PlayAudio("Item_Laser", false, eSoundType.FX);
	}
	
	public override void PostUpdateState() {
		base.PostUpdateState();
		if (bPause == true) return;
		
		// When time runs out, this skill's timer slot is reset to the full table run time before
		// the skill ends.
		if(currentTime >= runTime) {
			if (skill != null)
			{
				SetSkillTimer(UnitControlManager.Instance.skillinfo.wideLaserIndex, skill.RunTime);
			}
			EndState();
			return;
		}
		
		currentTime += GameTimer.smoothDeltaTime;
		
		SetSkillTimer(UnitControlManager.Instance.skillinfo.wideLaserIndex, (runTime - currentTime));
	}
	
	private void OnStageClear()
	{
		bPause = true;
	}
	
	public override void EndState() {
		StageManager.Instance.onStageClear -= OnStageClear;
		currentTime = 0;
		UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.WIDE_LASER);
		// Goes back to the weapon named in the character's info, whatever weapon was equipped
		// before the laser.
		UnitControlManager.Instance.MainCharacter.ChangeMainWeapon(UnitControlManager.Instance.MainCharacter.CharacterInfo.WeaponName, UnitControlManager.Instance.MainCharacter.GetGameInfo.attackSpeed);
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
	
	/// <summary>
	/// Release does exactly what EndState does, so the weapon and the buff are undone either way.
	/// </summary>
	public override void Release() {
		EndState();
	}
}
