/*
 * Raises the main character to the configured maximum level with an attack-up buff for the skill's
 * run time, then puts back the level it had before. The countdown stops once the stage is cleared.
 */
using UnityEngine;

public class AtkUpState : TSkillState<eSKILL>
{
	private bool bPause = false;
	private float runTime = 0;
	private float currentTime = 0;
	private int orignLevel = 1;
	
	public AtkUpState() : base() {
		m_eState = eSKILL.ATK_UP;
	}
	
	public override void BeginState() {
		base.BeginState();
		UnityEngine.DataTable.ST_SKILL skill = (UnityEngine.DataTable.ST_SKILL)m_arg[0];
		runTime = skill.RunTime;
		bPause = false;
		currentTime = 0;
		// Saved before the upgrade so that EndState can return the character to this level.
		orignLevel = UnitControlManager.Instance.MainCharacter.GetGameInfo.level;
		
		UnitControlManager.Instance.UpgradeCharacter(DataManager.Instance.GetConstantValue().MaxLevel, true) ;
		UnitControlManager.Instance.MainCharacter.AddBuff(eSKILL.ATK_UP);
		
		StageManager.Instance.onStageClear += OnStageClear;
	}
	
	public override void PostUpdateState() {
		base.PostUpdateState();
		if (bPause == true) return;
		
		// Time only adds up while not paused, so after a stage clear the buff lasts until Release
		// or another EndState call.
		if(currentTime > runTime) {
			EndState();
			return;
		}
		
		currentTime += GameTimer.smoothDeltaTime;
	}


	
	private void OnStageClear()
	{
		bPause = true;
	}
	
	public override void EndState() {
		StageManager.Instance.onStageClear -= OnStageClear;
		currentTime = 0;
		UnitControlManager.Instance.MainCharacter.RemoveBuff(eSKILL.ATK_UP);
		UnitControlManager.Instance.UpgradeCharacter(orignLevel, true);
		
		base.EndState();
		
		m_caller.RemoveState(m_eState);
	}
	
	public override void Release() {
		EndState();
	}
}
