/*
 * Runs a single-projectile skill. BeginState reads the skill row from m_arg[0], freezes other
 * units and shows the cut-in, and PostUpdateState advances countdown timers each frame. When the
 * 1.85-second cut-in timer expires, Fire launches one untargeted projectile from the weapon slot
 * carrying flat damage and a damage rate. Animation, unit actions and tagging are restored only in
 * EndState, when currentTime reaches castingTime.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class KingBladeSkill : TSkillState<eSKILL>
{
	private string			effectName;
	private float			castingTime;
	private float			scaleUpTime;
	private float			damage;
	private float			moveSpeed;
	private float			currentTime;
	private bool			updateInit;
	private bool			fire;
	private float			damageRate;
	
	private	float			fxBlinkShowTime;
	
	private bool			scale = true;
	private	float			cutSceneTime = 1.85f;
	
	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();

	//------------------------------------------
	//Method
	//------------------------------------------
	public	KingBladeSkill()
	{
		m_eState = eSKILL.KINGBLADE;
	}
	
	public	override void	BeginState()
	{
        base.BeginState();

		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		if (level < 0) {
			level = 0;
		}
		ST_SKILL skill = (ST_SKILL)m_arg[0];
		
		effectName = skill.EffectName[0];
		castingTime = skill.CastingTime;
		scaleUpTime = skill.ScaleUpTime;
		damage = skill.Arg1[0];
		moveSpeed = skill.Arg2[0];
		damageRate = skill.Arg3[0];
		
		fxBlinkShowTime = skill.FxBlinkTime;
		
		currentTime = 0f;
		scale = true;
		cutSceneTime = 1.85f;
		
		fire = false;
		
		if (updatePosition == null)
			updatePosition = new MainCharcterUpdatePosition();
		
		// The result gates the position updates and the End call.
		updateInit = updatePosition.Init();

		UnitControlManager.Instance.SetAllUnitAction(false);		
		gameSound.PlayOneShotAudio("activeSKILL",eSoundType.FX);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(true);
		gameSound.PlayOneShotAudio("KingBlade_skill_Start",eSoundType.FX);

		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, true);
		
		UnitControlManager.Instance.TagAble = false;
	}
	
	public	override void	PostUpdateState()
	{
		currentTime += GameTimer.smoothDeltaTime;
		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;
		fxBlinkShowTime -= GameTimer.smoothDeltaTime;
		
		// The scale switch happens once; the else branch skips position updates only on that
		// frame.
		if (scaleUpTime <= 0f && scale) {
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			scale = false;
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		}
		else if (updateInit)
		{
			updatePosition.UpdataCharacterPosX();
			updatePosition.UpdataCharacterPosY();
		}
		
		if (cutSceneTime <= 0f) {
			// The fire flag allows a single launch per cast, while the cut-in hide repeats on
			// every later frame.
			if (fire == false) {
				Fire();
				fire = true;
			}
			
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);
		}
		
		if (fxBlinkShowTime <= 0f) {
			updatePosition.ShowBlinkEffect();
		}
		
		// Uses >=, so the state ends on the frame currentTime reaches castingTime.
		if (currentTime >= castingTime) {
			EndState();
			return;
		}
	}
	
	private void Fire()
	{
		Projectile.InitData initData = new Projectile.InitData();
		
		initData.prefabName = effectName;
		initData.moveSpeed = moveSpeed;
		initData.owner = UnitControlManager.Instance.MainCharacter;
		initData.targetObj = null;
		
		Projectile projectile = UnitManager.Instance.CreateProjectile(initData, true);
		// If creation fails nothing launches, and PostUpdateState still sets fire, so no retry
		// follows.
		if (projectile == null) 
			return;
		
		Vector3 pos = UnitControlManager.Instance.MainCharacter.mainWeaponSlot.position;

		projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET;

		projectile.OwnDamage = damage;
		// Carries both the flat damage and the rate on the projectile.
		projectile.OwnDamageRate = damageRate;

		projectile.transform.position = pos;
		projectile.SetFire(true);
	}

	public	override void	EndState()
	{
		if (updateInit)
			updatePosition.End();
		
		updatePosition = null;

		// All restoring happens here, including UnbeatableBySkill, scale-down, and re-enabling
		// unit actions and tagging.
		UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
		UnitControlManager.Instance.SetAllUnitAction(true);
		UnitControlManager.Instance.TagAble = true;
		
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
