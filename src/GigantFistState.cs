/*
 * Runs a timed skill state that plays the cast animation and cut-in and, when the state ends,
 * fires a spread of three projectiles from the character's weapon slot. BeginState loads per-level
 * damage and speed from the ST_SKILL in m_arg[0], freezes other units and caches the character's
 * child transforms. PostUpdateState advances the timers each frame and calls EndState once
 * currentTime reaches castingTime. EndState restores the character and the units before Fire
 * spawns the shots.
 */
using UnityEngine;
using static UnityEngine.DataTable;

public class GigantFistState : TSkillState<eSKILL> 
{
	//Data
	string effectName;
	string fistEffectName;
	float castingTime;
	float scaleUpTime;
	float damage;
	float moveSpeed;
	float currentTime;
	float damageRate;
	float fxBlinkShowTime;

	Projectile fistEffect;

	/// <summary>
	/// All transforms under the character's model, cached in BeginState so that MakeFistEffect can
	/// find the forearm bone by name.
	/// </summary>
	Transform[] children;

	bool updateInit;

	bool scale = true;
	float cutSceneTime = 2.0f;



	MainCharcterUpdatePosition updatePosition = new MainCharcterUpdatePosition();




	public GigantFistState() { m_eState = eSKILL.GIGANTFIST; }

	public override void BeginState()
	{
		base.BeginState();


		// Level is 1-based; the clamped 0-based value indexes the per-level Arg arrays.
		int level = UnitControlManager.Instance.MainCharacter.GetGameInfo.level - 1;
		if (level < 0)
			level = 0;

		ST_SKILL pInfo = (ST_SKILL) m_arg[0];
		effectName = pInfo.EffectName[0];
		fistEffectName = pInfo.EffectName[1];
		castingTime = pInfo.CastingTime;
		scaleUpTime = pInfo.ScaleUpTime;
		damage = pInfo.Arg1[level];
		moveSpeed = pInfo.Arg2[level];
		damageRate = pInfo.Arg3[0];
		fxBlinkShowTime = pInfo.FxBlinkTime;
		currentTime = 0f;

		scale = true;
		cutSceneTime = 2.0f;

		fistEffect = null;

		if (updatePosition == null)
			updatePosition = new MainCharcterUpdatePosition();
		// updateInit gates the per-frame position updates and the End call in EndState.
		updateInit = updatePosition.Init();


		UnitControlManager.Instance.SetAllUnitAction(false);
		gameSound.PlayOneShotAudio("activeSKILL", eSoundType.FX);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(true);
		gameSound.PlayOneShotAudio("Blackknight_Skill_Start", eSoundType.FX);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, true);

		children = UnitControlManager.Instance.MainCharacter.unitObject.gameObject.GetComponentsInChildren<Transform>();

		UnitControlManager.Instance.TagAble = false;
	}

	/// <summary>
	/// Builds a zero-speed, zero-damage effect projectile and parents it to the first child named
	/// "Bip001 R Forearm", with unit scale and no local rotation. It then leaves the projectile
	/// inactive.
	/// </summary>
	void MakeFistEffect()
	{
		Projectile.InitData initData = new Projectile.InitData();
		initData.prefabName = fistEffectName;
		initData.moveSpeed = 0;
		initData.owner = UnitControlManager.Instance.MainCharacter;
		initData.targetObj = null;

		fistEffect = UnitManager.Instance.CreateProjectile(initData, true, false);
	
		if (fistEffect == null)
			return;
				
		fistEffect.projectileCreateType = eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET;
		fistEffect.OwnDamage = 0;

		if (children == null)
			return;

		for(int i = 0; i < children.Length; i++)
		{
			if (children[i].name == "Bip001 R Forearm")
			{
				fistEffect.gameObject.transform.parent = children[i];
				fistEffect.gameObject.transform.position = children[i].position;
				fistEffect.gameObject.transform.localScale = Vector3.one;
				fistEffect.gameObject.transform.localPosition = children[i].localPosition;
				fistEffect.gameObject.transform.localRotation = Quaternion.identity;
				break;
			}
		}
		
		fistEffect.gameObject.SetActive(false);
	}

	public override void PostUpdateState()
	{
		currentTime += GameTimer.smoothDeltaTime;

		cutSceneTime -= GameTimer.smoothDeltaTime;
		scaleUpTime -= GameTimer.smoothDeltaTime;

		fxBlinkShowTime -= GameTimer.smoothDeltaTime;

		// Ends the scale-up once; on that frame the else branch skips the position update.
		if (scaleUpTime <= 0 && scale == true)
		{
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
			scale = false;
			UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleUpAnim(scale);
		}
		else if (updateInit == true)
		{
            updatePosition.UpdataCharacterPosX();
            updatePosition.UpdataCharacterPosY();
		}
	
		if (cutSceneTime <= 0)
			UnitControlManager.Instance.ShowCutScene(UnitControlManager.Instance.MainCharacter.cutInIndex - 1, false);
		
		if (fxBlinkShowTime <= 0)
			updatePosition.ShowBlinkEffect();

		// Uses >=, so the state ends on the first frame that currentTime reaches castingTime.
		if (currentTime >= castingTime)
		{
			EndState();
			return;
		}
	}

	void Fire()
	{
		// Shot 0 spawns at the weapon slot at prefab scale; shots 1 and 2 spawn 130 units to the
		// left and right, 100 units lower, at 0.77 scale.
		for (int i = 0 ; i < 3; i++)
		{
			Projectile.InitData initData = new Projectile.InitData();
			initData.prefabName = effectName;
			initData.moveSpeed = moveSpeed;
			initData.owner = UnitControlManager.Instance.MainCharacter;
			initData.targetObj = null;
			
			Projectile projectile = UnitManager.Instance.CreateProjectile(initData, true, false);

			// A failed create stops the loop, so the later shots in the spread are not made.
			if (projectile == null)
				return;

			Vector3 pos = UnitControlManager.Instance.MainCharacter.mainWeaponSlot.position;

			if (i == 1)
			{
				pos.x -= 130;
				pos.y -= 100;
				projectile.transform.localScale = new Vector3(0.77f, 0.77f, 0.77f);
			}
			else if (i == 2)
			{
				pos.x += 130;
				pos.y -= 100;
				projectile.transform.localScale = new Vector3(0.77f, 0.77f, 0.77f);
			}

			projectile.projectileCreateType = eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET;
			projectile.OwnDamage = damage;
			// Each shot carries both the flat per-level damage and the table's damage rate.
			projectile.OwnDamageRate = damageRate;
			projectile.transform.position = pos;
			projectile.SetFire(true);
		}	
	}

	public override void EndState()
	{
		if (updateInit)
            updatePosition.End();
		updatePosition = null;
			
		// The character and units are restored first, so the three shots appear only after the
		// cast has finished.
		UnitControlManager.Instance.MainCharacter.UnbeatableBySkill = true;
		UnitControlManager.Instance.MainCharacter.ChangeCharacterScaleDownAnim(scale);
		UnitControlManager.Instance.MainCharacter.ChangeCharacterSkillAnim(false);
		UnitControlManager.Instance.SetAllUnitAction(true);
		fistEffect = null;

		Fire();

		cutSceneTime = 3f;
		
		UnitControlManager.Instance.TagAble = true;
		base.EndState();
		m_caller.RemoveState(m_eState);
	}
}
