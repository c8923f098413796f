/*
 * Drives a weapon part unit that carries one or more weapons, follows the main character
 * horizontally, and may fire a timed skill. Create or CreateSubWeapon fills a GameInfo from the
 * part's per-level tables, builds one weapon per WeaponInfo entry, and parents each weapon to a
 * slot. Each weapon starts unequipped until SetAttack turns it on. Upgrade and ChangeWeapon
 * re-read the level-indexed values for existing weapons. Every frame, Update calls FollowMove to
 * add a step to translatePos, and LateUpdate applies that step to the local position and clears
 * it. LateUpdate also advances the skill timer.
 */
using UnityEngine;
using System.Collections;
using static UnityEngine.DataTable;

public class WeaponParts : BaseUnit {
	/// <summary>
	/// Per-part skill setup. skillActTime is indexed by level - 1, and once actSkill is true the
	/// timer stops counting.
	/// </summary>
	[System.Serializable]
	public struct SkillInfo
	{
		public bool hasSkill;
		public int skillIndex;
		public float[] skillActTime;
		public bool actSkill;
	}
	
	private ST_WEAPON_PARTS characterPartsInfo;
	public ST_WEAPON_PARTS CharacterPartsInfo 
	{
		get { return characterPartsInfo; }
	}
	
	/// <summary>
	/// Only ROTATION_SHIELD parts receive the rotation triggers in SetTransform and Upgrade.
	/// </summary>
	public eWeaponPartsType weaponPartsType = eWeaponPartsType.WEAPON_SHOT;

	private bool isAttack;
	public bool IsAttack 
	{
		get { return isAttack; }
	}
	
	/// <summary>
	/// One entry per WeaponInfo row. An entry is null where weapon creation failed.
	/// </summary>
	private Weapon[] weapon;
	public Weapon[] GetWeapon
	{
		get{return weapon;}
		set{weapon = value;}
	}
	
	/// <summary>
	/// Parent transforms for the weapons, matched to WeaponInfo by index, so there must be at least
	/// as many slots as rows.
	/// </summary>
	public Transform[] weaponSlot;
	
	public Animator leftAnimController;
	public Animator rightAnimController;
	public bool attatchedToCharacter;

	public string leftUIWeaponIndex;
	public string rightUIWeaponIndex;
	public string centerUIWeaponIndex;
	
	public SkillInfo skillInfo;
	public GameObject[] effectSlot;

	private bool move;
	private float speed;
	private float speedAccel;
	/// <summary>
	/// Movement accumulated during Update, applied in LateUpdate and then reset.
	/// </summary>
	private Vector3 translatePos = Vector3.zero;
	private Vector3 distance = Vector3.zero;
	public bool Move
	{
		get{return move;}
		set{move = value;}
	}
	
	public float Speed
	{
		get{return speed;}
		set{speed = value;}
	}
	public float SpeedAccel
	{
		set{speedAccel = value;}
	}
	
	private float followSpeed;
	public float FollowSpeed
	{
		set{followSpeed = value;}
	}
	
	/// <summary>
	/// Level is 1-based. Attack power and speed come from the tables at level - 1 only when those
	/// tables are long enough; otherwise GameInfo keeps its defaults. Init runs before MakeWeapon
	/// because MakeWeapon reads the fire speed from GetGameInfo.
	/// </summary>
	public void Create(ST_WEAPON_PARTS createData, eUnitType eType, int level = 1)
	{
		this.InitInstance();
		
		if(this.characterPartsInfo == null)
		{
			this.characterPartsInfo = new ST_WEAPON_PARTS();
		}
		this.characterPartsInfo = createData;
		this.unitType = eType;
		
		GameInfo gameInfo = new GameInfo();
		gameInfo.level = level;
		// Life is set to -1 for weapon parts.
		gameInfo.life = -1;
		if(this.characterPartsInfo.AttackPower != null)
		{
			if(this.characterPartsInfo.AttackPower.Count > level - 1)
			{
				gameInfo.attackPower = this.characterPartsInfo.AttackPower[level - 1];
			}
		}
		if(this.characterPartsInfo.AttackSpeed != null)
		{
			if(this.characterPartsInfo.AttackSpeed.Count > level - 1)
			{
				gameInfo.attackSpeed = this.characterPartsInfo.AttackSpeed[level - 1];
			}
		}
		Init(gameInfo);

		MakeWeapon(level);
		SetSkill();
		move = true;
		translatePos = Vector3.zero;
		distance = Vector3.zero;
		moveValue = 0;
		speedValue = 0;
		followSpeedValue = 0;
	}
	
	/// <summary>
	/// Builds weapons under the caller's parent transforms and leaves move false, so the part does
	/// not follow the character. It reads AttackPower and AttackSpeed at level - 1 without a length
	/// check, so both tables must have at least that many entries.
	/// </summary>
	public void CreateSubWeapon(ST_WEAPON_PARTS createData, eUnitType eType, Transform[] parent, int level = 1)
	{
		this.InitInstance();
		
		if(this.characterPartsInfo == null)
		{
			this.characterPartsInfo = new ST_WEAPON_PARTS();
		}
		this.characterPartsInfo = createData;
		this.unitType = eType;
		
		GameInfo gameInfo = new GameInfo();
		gameInfo.level = level;
		gameInfo.life = -1;
		
		MakeWeapon_Sub(level, parent);
		this.AtkPower = this.characterPartsInfo.AttackPower[level - 1];
		move = false;
	}
	
	/// <summary>
	/// A coroutine that asks the unit manager to pre-create every projectile prefab named in each
	/// weapon's slot data, yielding once after each one to spread the work across frames.
	/// </summary>
	public IEnumerator PreCreateProjectile()
	{
		if(weapon == null)
		{
			yield break;
		}
		for(int i = 0, iend = weapon.Length; i < iend; i++)
		{
			if(weapon[i] == null)
			{
				continue;
			}
			for(int j = 0, jend = weapon[i].projectileSlotData.Length; j < jend; j++)
			{
				for(int k = 0, kend = weapon[i].projectileSlotData[j].projectilePrefabName.Length; k < kend; k++)
				{
					Projectile.InitData projectileInfo = new Projectile.InitData();
					projectileInfo.prefabName = weapon[i].projectileSlotData[j].projectilePrefabName[k];
					if(projectileInfo == null)
					{
						continue;
					}
					unitManagerInstance.PreCreateProjectile(projectileInfo);
					yield return 0;
				}
			}
		}
	}
	
	/// <summary>
	/// For SKIP weapons, shot count and skip time are read at level - 1. CONTINUE weapons use 0 for
	/// both. Any other shot type keeps the WeaponData defaults.
	/// </summary>
	private void MakeWeapon(int level)
	{
		this.weapon = new Weapon[this.characterPartsInfo.WeaponInfo.Count];
		for(int i = 0, iend = this.characterPartsInfo.WeaponInfo.Count; i < iend; i++)
		{
			Weapon.WeaponData weaponInfo = new Weapon.WeaponData();
			weaponInfo.prefabName = this.characterPartsInfo.WeaponInfo[i].WeaponName;

			if(weaponInfo == null)
			{
				continue;
			}
			float attackSpeedValue = this.GetGameInfo.attackSpeed;
			weaponInfo.level = level;
			weaponInfo.fireSpeed = attackSpeedValue;
			weaponInfo.ownerUnit = this;
			weaponInfo.shotType = (eWeaponShotType)this.characterPartsInfo.WeaponInfo[i].ShotType;
			if(weaponInfo.shotType == eWeaponShotType.SKIP)
			{
				weaponInfo.shotCount = this.characterPartsInfo.WeaponInfo[i].ShotCount[level -1];
				weaponInfo.skipTime = (float)this.characterPartsInfo.WeaponInfo[i].SkipTime[level -1];
			}
			else if(weaponInfo.shotType == eWeaponShotType.CONTINUE)
			{
				weaponInfo.shotCount = 0;
				weaponInfo.skipTime = 0.0f;
			}
			
			this.weapon[i] = unitManagerInstance.CreateWeapon(weaponInfo);
			if(this.weapon[i] != null)
			{
				// Each weapon is attached at the origin of its slot and starts unequipped until
				// SetAttack.
				this.weapon[i].gameObject.transform.parent = this.weaponSlot[i];
				this.weapon[i].gameObject.transform.localPosition = Vector3.zero;
				this.weapon[i].Equiped = false;
			}
		}
		isAttack = false;
	}
	
	private void MakeWeapon_Sub(int level, Transform[] parent)
	{
		this.weapon = new Weapon[this.characterPartsInfo.WeaponInfo.Count];
		for(int i = 0, iend = this.characterPartsInfo.WeaponInfo.Count; i < iend; i++)
		{
			Weapon.WeaponData weaponInfo = new Weapon.WeaponData();
			weaponInfo.prefabName = this.characterPartsInfo.WeaponInfo[i].WeaponName;

			if(weaponInfo == null)
			{
				continue;
			}
			weaponInfo.level = level;
			weaponInfo.fireSpeed = this.characterPartsInfo.AttackSpeed[level - 1];
			weaponInfo.ownerUnit = this;
			weaponInfo.shotType = (eWeaponShotType)this.characterPartsInfo.WeaponInfo[i].ShotType;
			if(weaponInfo.shotType == eWeaponShotType.SKIP)
			{
				weaponInfo.shotCount = this.characterPartsInfo.WeaponInfo[i].ShotCount[level -1];
				weaponInfo.skipTime = (float)this.characterPartsInfo.WeaponInfo[i].SkipTime[level -1];
			}
			else if(weaponInfo.shotType == eWeaponShotType.CONTINUE)
			{
				weaponInfo.shotCount = 0;
				weaponInfo.skipTime = 0.0f;
			}

			this.weapon[i] = unitManagerInstance.CreateWeapon(weaponInfo);
			if(this.weapon[i] != null)
			{
				this.weapon[i].gameObject.transform.parent = parent[i];
				this.weapon[i].gameObject.transform.localPosition = Vector3.zero;
				this.weapon[i].Equiped = false;
			}
		}
		isAttack = false;
	}
	
	/// <summary>
	/// Prepares the configured skill only in the in-game and tutorial scenes. A missing skill row
	/// is skipped.
	/// </summary>
	private void SetSkill()
	{
		if(this.skillInfo.hasSkill == false)
		{
			return;
		}
		if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE &&
			dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
		{
			return;
		}
		
		ST_SKILL skillInfo_ = dataManagerInstance.GetSkillTable(this.skillInfo.skillIndex);
		if(skillInfo_ == null)
		{
			return;
		}
		
		this.InitSkill(skillInfo_);
	}
	
	private float currentTime;
	/// <summary>
	/// While the part is active and attacking, adds smoothDeltaTime until the level's activation
	/// time is reached. For example, with skillActTime {5, 4} at level 2, the skill fires after 4
	/// seconds. When it fires, the part stops moving, is marked as having acted, and the timer
	/// resets.
	/// </summary>
	private void CheckActSkillTime()
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}
		
		if(dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.INGAME_SCENE &&
			dataManagerInstance.GetGlobalGameData.currentSceneType != GlobalData.eSceneType.TUTORIALGAME_SCENE)
		{
			return;
		}
		
		if(skillInfo.hasSkill == false || skillInfo.actSkill == true)
		{
			return;
		}
		
		if(isAttack == false)
		{
			return;
		}
		
		currentTime += GameTimer.smoothDeltaTime;
		if(currentTime >= skillInfo.skillActTime[GetGameInfo.level - 1])
		{
			move = false;
			skillInfo.actSkill = true;
			this.UseSkillImmediate(skillInfo.skillIndex);
			currentTime = 0.0f;
		}
	}
	
	/// <summary>
	/// When shown while no skill is active, the part snaps to the main character's position.
	/// </summary>
	public void Show(bool show)
	{
		this.gameObject.SetActive(show);

		if(show == true)
		{
			if(skillInfo.actSkill == false)
			{
				if(unitControlManagerInstance != null)
				{
					if(unitControlManagerInstance.MainCharacter != null)
					{
						this.transform.position = unitControlManagerInstance.MainCharacter.transform.position;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the attack flag and equips or unequips every existing weapon to match it.
	/// </summary>
	public void SetAttack(bool attack)
	{
		isAttack = attack;
		if(weapon != null)
		{
			int iend = weapon.Length;
			for(int i = 0; i < iend; i++)
			{
				if(weapon[i] != null)
				{
					weapon[i].Equiped = attack;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Creates a replacement weapon for every slot from one prefab. The old weapon is released only
	/// if the new one was created. The table fire speed is then overridden by weaponSpeed, and each
	/// new weapon takes the current attack state.
	/// </summary>
	public void ChangeMainWeapon(string prefabsName, float weaponSpeed)
	{
		Weapon.WeaponData mainWeaponinfo = new Weapon.WeaponData();
		mainWeaponinfo.prefabName = prefabsName;

		int iend = weapon.Length;
		for(int i = 0; i < iend; i++)
		{

			mainWeaponinfo.level = GetGameInfo.level;
			mainWeaponinfo.fireSpeed = GetGameInfo.attackSpeed;
			mainWeaponinfo.ownerUnit = this;
			mainWeaponinfo.shotType = (eWeaponShotType)characterPartsInfo.WeaponInfo[i].ShotType;
			if(mainWeaponinfo.shotType == eWeaponShotType.SKIP)
			{
				mainWeaponinfo.shotCount = this.characterPartsInfo.WeaponInfo[i].ShotCount[GetGameInfo.level -1];
				mainWeaponinfo.skipTime = (float)this.characterPartsInfo.WeaponInfo[i].SkipTime[GetGameInfo.level -1];
				Debug.Log("mainWeaponinfo.skipTime    "+this.characterPartsInfo.WeaponInfo[i].SkipTime[GetGameInfo.level -1]);
			}
			else if(mainWeaponinfo.shotType == eWeaponShotType.CONTINUE)
			{
				mainWeaponinfo.shotCount = 0;
				mainWeaponinfo.skipTime = 0.0f;
			}
			Weapon newWeapon = unitManagerInstance.CreateWeapon(mainWeaponinfo);

			if(newWeapon == null)
			{
				continue;
			}
			if(weapon[i] != null)
			{
				weapon[i].Release();
			}
			weapon[i] = newWeapon;
		
			this.weapon[i].gameObject.transform.parent = this.weaponSlot[i];
			this.weapon[i].gameObject.transform.localPosition = Vector3.zero;
			weapon[i].WeaponInfo.fireSpeed = weaponSpeed;
			weapon[i].Equiped = isAttack;
		}
	}
	
	/// <summary>
	/// Levels ≤ 0 are ignored. Each weapon is unequipped while its level, shot values and active
	/// slot count (actSlotCount[level - 1]) are updated, then it is re-equipped according to
	/// isAttack.
	/// </summary>
	public void ChangeWeapon(int level)
	{
		if(weapon == null)
		{
			return;
		}
		
		if(level <= 0)
		{
			return;
		}
		
		int iend = weapon.Length;
		for(int i = 0; i < iend; i++)
		{
			if(weapon[i] == null)
			{
				continue;
			}
			weapon[i].Equiped = false;
			weapon[i].WeaponInfo.level = level;
			if(weapon[i].WeaponInfo.shotType == eWeaponShotType.SKIP)
			{
				weapon[i].WeaponInfo.shotCount = characterPartsInfo.WeaponInfo[i].ShotCount[level - 1];
				weapon[i].WeaponInfo.skipTime = (float)characterPartsInfo.WeaponInfo[i].SkipTime[level - 1];
			}
			else if(weapon[i].WeaponInfo.shotType == eWeaponShotType.CONTINUE)
			{
				weapon[i].WeaponInfo.shotCount = 0;
				weapon[i].WeaponInfo.skipTime = 0.0f;
			}
			weapon[i].SlotInfoCount = weapon[i].actSlotCount[level - 1];
			weapon[i].Equiped = isAttack;
		}
	}
		 
	/// <summary>
	/// Replays the step animation for the current level on both animators. Levels above 4 match the
	/// last branch only when they equal the configured MaxLevel.
	/// </summary>
	public void SetTransform()
	{
		
		if(!this.gameObject.activeSelf)
		{
			return;
		}
		
		if(leftAnimController == null || rightAnimController == null)
		{
			return;
		}
		
		if(GetGameInfo.level == 1)
		{
			leftAnimController.SetTrigger("Transform00");
			rightAnimController.SetTrigger("Transform00");
		}
		else if(GetGameInfo.level == 2)
		{
			leftAnimController.SetTrigger("Step01");
			rightAnimController.SetTrigger("Step01");
		}
		else if(GetGameInfo.level == 3)
		{
			leftAnimController.SetTrigger("Step02");
			rightAnimController.SetTrigger("Step02");
		}
		else if(GetGameInfo.level == 4 || GetGameInfo.level == dataManagerInstance.GetConstantValue().MaxLevel)
		{
			leftAnimController.SetTrigger("Step03");
			rightAnimController.SetTrigger("Step03");
		}

		if(weaponPartsType != eWeaponPartsType.ROTATION_SHIELD)
		{
			return;
		}

		SetRotationSpeed(GetGameInfo.level);
	}

	/// <summary>
	/// Stats are reset through Init even when the part is inactive. Weapon and animation changes
	/// are applied only when it is active.
	/// </summary>
	public void Upgrade(int level)
	{
		
		GameInfo gameInfo = new GameInfo();
		gameInfo.level = level;
		gameInfo.life = -1;
		if(characterPartsInfo != null)
		{
			if(characterPartsInfo.AttackPower != null)
			{
				if(characterPartsInfo.AttackPower.Count > level - 1)
				{
					gameInfo.attackPower = characterPartsInfo.AttackPower[level - 1];
				}
			}
			if(characterPartsInfo.AttackSpeed != null)
			{
				if(characterPartsInfo.AttackSpeed.Count > level - 1)
				{
					gameInfo.attackSpeed = characterPartsInfo.AttackSpeed[level - 1];
				}
			}
		}
		Init(gameInfo);
		
		if(!this.gameObject.activeSelf)
		{
			return;
		}
		
		ChangeWeapon(level);
		
		if(leftAnimController == null || rightAnimController == null)
		{
			return;
		}
		
		if(level == 1)
		{
			leftAnimController.SetTrigger("Transform00");
			rightAnimController.SetTrigger("Transform00");
		}
		else if(level == 2)
		{
			leftAnimController.SetTrigger("Transform01");
			rightAnimController.SetTrigger("Transform01");
		}
		else if(level == 3)
		{
			leftAnimController.SetTrigger("Transform02");
			rightAnimController.SetTrigger("Transform02");
		}
		else if(level == 4 || level == dataManagerInstance.GetConstantValue().MaxLevel)
		{
			leftAnimController.SetTrigger("Transform03");
			rightAnimController.SetTrigger("Transform03");
		}

		if(weaponPartsType != eWeaponPartsType.ROTATION_SHIELD)
		{
			return;
		}

		SetRotationSpeed(level);
	}
	
	/// <summary>
	/// Fires the rotation trigger for the level on unitObject. This is skipped when unitObject is
	/// missing or disabled.
	/// </summary>
	private void SetRotationSpeed(int level)
	{
		if(unitObject == null)
		{
			return;
		}
		
		if(!unitObject.enabled)
		{
			return;
		}
		
		if(level == 1)
		{
			unitObject.SetTrigger("Rotation01");
		}
		else if(level == 2)
		{
			unitObject.SetTrigger("Rotation02");
		}
		else if(level == 3)
		{
			unitObject.SetTrigger("Rotation03");
		}
		else if(level == 4 || level == dataManagerInstance.GetConstantValue().MaxLevel)
		{
			unitObject.SetTrigger("Rotation04");
		}
	}
	
	/// <summary>
	/// Only accumulates the movement; LateUpdate applies it.
	/// </summary>
	private void MovePosition(Vector3 pos)
	{
		translatePos += pos;
	}
	
	float moveValue;
	float speedValue;
	float followSpeedValue;
	/// <summary>
	/// Only the horizontal gap to the main character counts. Within 35 units, speed drops to a
	/// third and the cap becomes that same value. Farther away, speedAccel is added to speed and
	/// the result is capped at followSpeed. The speed field itself is not changed, so the boost
	/// does not build up over frames.
	/// </summary>
	public void FollowMove()
	{
		if(attatchedToCharacter == true)
		{
			return;
		}
		
		if(move == false)
		{
			return;
		}
		
		if(unitControlManagerInstance == null)
		{
			return;
		}
		if(unitControlManagerInstance.MainCharacter == null)
		{
			return;
		}
		distance = unitControlManagerInstance.MainCharacter.transform.position - this.transform.position;
		distance.y = 0;
		distance.z = 0;
		
		speedValue = speed;
		followSpeedValue = followSpeed;
		if(distance.x > -35.0f && distance.x < 35.0f)
		{
			speedValue = speed / 3.0f;
			followSpeedValue = speedValue;
		}
		else
		{
			speedValue += speedAccel;
		}
		
		// For example, speed 300, accel 50 and followSpeed 320 give 350 capped to 320. A delta of
		// 0.02 then gives a 6.4 step.
		if(speedValue >= followSpeedValue)
		{
			speedValue = followSpeedValue;
		}
		
		moveValue = GameTimer.smoothDeltaTime * speedValue;
		
		// When the remaining gap is shorter than one step, the pending move is set to exactly the
		// gap so the part lands on the character's x without overshooting.
		if(distance.magnitude < moveValue)
		{
			this.MovePosition(distance);
			
			translatePos = distance;
			moveValue = 0;			
		}
		else
		{
			distance.Normalize();
			distance = distance * moveValue;
			this.MovePosition(distance);
		}
	}

	/// <summary>
	/// After the base release, each weapon is released and its GameObject destroyed.
	/// </summary>
	public override void Release()
	{
		base.Release();
		
		this.characterPartsInfo = null;
		if(weapon != null)
		{
			for(int i = 0, iend = this.weapon.Length; i < iend; i++)
			{
				if(weapon[i] == null)
				{
					continue;
				}
				weapon[i].Release();
				Destroy(weapon[i].gameObject);
			}
		}
	}
	
	/// <summary>
	/// The skill timer is checked even while movement is off. Only the movement is skipped.
	/// </summary>
	void LateUpdate()
	{
		CheckActSkillTime();
		
		if(move == false)
		{
			return;
		}
		transform.localPosition += translatePos;
		
		translatePos = Vector3.zero;
	}
	
 	/// <summary>
 	/// In game scenes, the animator is re-enabled, the part follows the character, and its y is
 	/// locked to the character's y while moving. In the main UI scene, the animator is disabled.
 	/// </summary>
 	void Update()
	{
		PrevUpdate();
		PostUpdate();
		
		if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE ||
			dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
		{
			if(unitObject != null && unitObject.enabled == false)
			{
				unitObject.enabled = true;
			}
			FollowMove();
			
			if(move)
			{
				currentPos = this.transform.position;
				if(unitControlManagerInstance.MainCharacter != null)
				{
					currentPos.y = unitControlManagerInstance.MainCharacter.transform.position.y;
				}
				this.transform.position = currentPos;
			}
		}
		else if(dataManagerInstance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.MAINUI_SCENE)
		{
			if(unitObject != null && unitObject.enabled == true)
			{
				unitObject.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Passes the depth to every existing weapon.
	/// </summary>
	public void SetProjectileDepth(float depth)
	{
		for(int i = 0; i < weapon.Length; i++)
		{
			if(weapon[i] == null)
			{
				continue;
			}
			weapon[i].SetProjectileDepth(depth);
		}	
	}
	
	/// <summary>
	/// Scratch position used by Update to lock y to the main character.
	/// </summary>
	Vector3 currentPos;
}
