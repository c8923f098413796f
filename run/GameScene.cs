// The game scenes' ("GameScene", "TutorialGameScene") objects and the prefabs they load: what the scene file holds
// beside the controller (the AI state groups units take from StateManager) and what the stage, phase and unit
// prefabs carry (phase names, wave groups with their states and actions, unit slots). Fields left null are wired by
// the engine as a scene or prefab would.
using FSM;
using UnityEngine;

public static partial class Scenes
{
	static void GameStage(GameObject root)
	{
		Child(root, "GameTimer").AddComponent<GameTimer>();
		Transform result = root.transform.Find("ResultUI");
		if (result != null)
			ResultView(result.GetComponent<ResultUI>());
		// the jewel and Ray shop the item stores find by name
		Child(root, "GamePropertyStoreUI").AddComponent<GamePropertyStoreUI>();
		LobbyPopups();
		WeaponPartsPrefabs();
		ShopPopups();
		// the chain gauge with its skill purchase panel (on the unit hub's UI), its skill button (fires the main
		// pilot's special skill and starts the count) and its buy button (hidden until the emptied gauge's count ends)
		GameObject units = Child(root, "UnitControlManager");
		units.AddComponent<UnitControlManager>();
		GameObject chain = Child(root, "ChainUI");
		ChainUI chainUI = chain.AddComponent<ChainUI>();
		Child(chain, "SkillPurchase").AddComponent<SkillPurchase>();
		chainUI.skillBtn = GuideButton(Child(chain, "SkillBtn"), units, "UseMainCharacterSkill");
		chainUI.skillBtn.AddComponent<BoxCollider2D>();
		chainUI.skillBuyBtn = GuideButton(Child(chain, "SkillBuyBtn"), chain, "BuyMainCharacterSkill");
		chainUI.skillBuyBtn.SetActive(false);
		chainUI.setCoolTime = 1; // one step of the count (2 s)
		TagButton(root);
		StoreView(root);
		PhaseResultUI phaseResult = Child(root, "PhaseResultUI").AddComponent<PhaseResultUI>();
		phaseResult.gradeTextObj = new Animator[4];
		for (int i = 0; i < phaseResult.gradeTextObj.Length; i++)
			phaseResult.gradeTextObj[i] = Child(phaseResult.gameObject, "Grade" + i).AddComponent<Animator>();
		AiGroups(root);
		UnitPrefabs();
		StagePrefabs();
	}

	// The results panel's rows: stars, exp bar cells, score digits (sprites), two material rewards, the level text.
	static void ResultView(ResultUI result)
	{
		GameObject view = result.gameObject;
		result.star = Children(view, "Star", 3);
		result.mystar = Sprites(view, "MyStar", 3);
		result.exp = Children(view, "Exp", 10);
		result.reward = Children(view, "Reward", 2);
		result.materialObj = Children(view, "Material", 2);
		result.levelText = new tk2dTextMesh[] { Child(view, "LevelText").AddComponent<tk2dTextMesh>() };
		result.materialText = new tk2dTextMesh[2];
		result.materialItem = new tk2dSprite[2];
		for (int i = 0; i < 2; i++)
		{
			result.materialText[i] = Child(result.reward[i], "Count").AddComponent<tk2dTextMesh>();
			result.materialItem[i] = Child(result.reward[i], "Icon").AddComponent<tk2dSprite>();
		}
		result.myScoreNumber = Sprites(view, "ScoreDigit", 9);
	}

	// The pilot tag button: the two pilots' tag sprites (animated) and each side's red and blue alarm marks.
	static void TagButton(GameObject root)
	{
		CharacterChange tag = Child(root, "CharacterChange").AddComponent<CharacterChange>();
		tag.tagAni1 = Child(tag.gameObject, "TagAni1").AddComponent<tk2dSpriteAnimator>();
		tag.tagAni1.gameObject.AddComponent<tk2dSprite>();
		tag.tagAni2 = Child(tag.gameObject, "TagAni2").AddComponent<tk2dSpriteAnimator>();
		tag.tagAni2.gameObject.AddComponent<tk2dSprite>();
		tag.alarmGroup01 = Children(tag.gameObject, "Alarm1_", 2);
		tag.alarmGroup02 = Children(tag.gameObject, "Alarm2_", 2);
	}

	// The in-run item store (its button is on the life gauge): three items (43-45, as the lobby's shop sells them)
	// with toggle, cursor, lock mark, price and count rows, and two stage-material slots. A press on an item selects
	// it in the group and flips the item's own toggle (outside the group, whose SelectedIndex = -1 turns its buttons
	// off), which shows the skill mark that BuySkill buys.
	static void StoreView(GameObject root)
	{
		GameStoreUI store = Child(root, "GameStoreUI").AddComponent<GameStoreUI>();
		GameObject view = store.gameObject;
		store.skillInfo = new GameStoreUI.SkillInfo[3];
		store.toggleBtn = new tk2dUIToggleButton[3];
		tk2dUIToggleButton[] select = new tk2dUIToggleButton[3];
		store.cursor = Children(view, "Cursor", 3);
		for (int i = 0; i < 3; i++)
		{
			GameObject item = Child(view, "Item" + i);
			select[i] = item.AddComponent<tk2dUIToggleButton>();
			store.toggleBtn[i] = item.AddComponent<tk2dUIToggleButton>();
			GameStoreUI.SkillInfo info = new GameStoreUI.SkillInfo();
			info.skillIndex = 43 + i;
			info.iconLock = Child(item, "Lock");
			info.skill = Child(item, "Skill");
			item.AddComponent<tk2dUIItem>();
			store.toggleBtn[i].onStateGO = info.skill;
			store.toggleBtn[i].offStateGO = Child(item, "Off");
			store.skillInfo[i] = info;
			store.priceObject.Add(Child(item, "Price"));
			store.countObject.Add(Child(item, "Count"));
			store.itemPriceText.Add(store.priceObject[i].AddComponent<tk2dTextMesh>());
			store.itemCountText.Add(store.countObject[i].AddComponent<tk2dTextMesh>());
		}
		store.toggleGroup = view.AddComponent<tk2dUIToggleButtonGroup>();
		store.toggleGroup.AddNewToggleButtons(select);
		for (int i = 0; i < 2; i++)
		{
			GameStoreUI.MaterialItem material = new GameStoreUI.MaterialItem();
			material.back = Child(view, "Material" + i);
			material.material = Child(material.back, "Icon").AddComponent<tk2dSprite>();
			material.cntText = Child(material.back, "Count").AddComponent<tk2dTextMesh>();
			store.materialItemList.Add(material);
		}
		view.SetActive(false);
	}

	// The boss raid popup's four grade rows (S, A, B, C: points, the mark of the reached grade, rewards) and its
	// six point digits.
	static void BossRaidView()
	{
		BossRaidPopup raid = Prefab<BossRaidPopup>("Prefabs/Popup/BossRaidPopup");
		if (raid.gradeMark[0] != null)
			return;
		raid.titleText = Part(raid, "Title").gameObject.AddComponent<tk2dTextMesh>();
		raid.raidCountText = Part(raid, "RaidCount").gameObject.AddComponent<tk2dTextMesh>();
		raid.closeText = Part(raid, "Close").gameObject.AddComponent<tk2dTextMesh>();
		raid.raidTimeText = Part(raid, "RaidTime").gameObject.AddComponent<tk2dTextMesh>();
		raid.rewardGradeText = Part(raid, "RewardGrade").gameObject.AddComponent<tk2dTextMesh>();
		raid.descText = Part(raid, "Desc").gameObject.AddComponent<tk2dTextMesh>();
		for (int i = 0; i < raid.gradeMark.Length; i++)
		{
			BossRaidPopup.GradeMark mark = new BossRaidPopup.GradeMark();
			Transform row = Part(raid, "Grade" + i);
			mark.gradePointText = Part(row, "Point").gameObject.AddComponent<tk2dTextMesh>();
			mark.selected = Part(row, "Selected").gameObject;
			mark.jewelRewardText = Part(row, "Jewel").gameObject.AddComponent<tk2dTextMesh>();
			mark.itemRewardCountText = Part(row, "ItemCount").gameObject.AddComponent<tk2dTextMesh>();
			mark.itemReward02CountText = Part(row, "Item2Count").gameObject.AddComponent<tk2dTextMesh>();
			mark.itemReward = Part(row, "Item").gameObject.AddComponent<tk2dSprite>();
			mark.itemReward02 = Part(row, "Item2").gameObject.AddComponent<tk2dSprite>();
			raid.gradeMark[i] = mark;
		}
		foreach (GameObject digit in PrefabParts("Prefabs/Popup/BossRaidPopup", "Digit", 6))
			raid.numSpriteList.Add(digit.GetComponent<tk2dSprite>());
	}

	static GameObject[] Sprites(GameObject parent, string name, int count)
	{
		GameObject[] sprites = Children(parent, name, count);
		foreach (GameObject sprite in sprites)
			sprite.AddComponent<tk2dSprite>();
		return sprites;
	}

	// The scene's state manager: the AI state groups that units ask for by name (aiName).
	static void AiGroups(GameObject root)
	{
		GameObject manager = Child(root, "StateManager");
		CharacterMove move = Child(manager, "CharacterMove").AddComponent<CharacterMove>();
		move.moveType = CharacterMove.MoveType.MainMove;
		move.unitKey.hashKey = "Unit".GetHashCode();
		move.moveValueKey.hashKey = "MoveValue".GetHashCode();
		Group(move.gameObject, State(true, move));
		ProjectileMove(manager);
		// a special skill's shot that turns after its target, for as long as a shot flies (a still move holds the state)
		ProjectileGuidAction guide = Child(manager, "ProjectileTarget").AddComponent<ProjectileGuidAction>();
		guide.guidType = ProjectileGuidAction.GuidType.Targetting;
		guide.unitKey.hashKey = "Unit".GetHashCode();
		guide.moveSpeedKey.hashKey = "MoveSpeed".GetHashCode();
		MoveAction hold = guide.gameObject.AddComponent<MoveAction>();
		hold.ID = 1;
		hold.moveType = MoveAction.MoveType.Direction;
		hold.time = 10f;
		Group(guide.gameObject, State(true, guide, hold));
		// dropped items fall towards the player
		MoveAction fall = Child(manager, "ItemDrop").AddComponent<MoveAction>();
		fall.moveType = MoveAction.MoveType.Direction;
		fall.moveSpeed = 150f;
		fall.moveDirection = -Vector3.up;
		fall.time = 10f;
		Group(fall.gameObject, State(true, fall));
		manager.AddComponent<StateManager>();
	}

	// Projectiles fly straight along their own rotation at the speed their weapon gives them (game and lobby).
	static void ProjectileMove(GameObject manager)
	{
		MoveAction fly = Child(manager, "ProjectileMove").AddComponent<MoveAction>();
		fly.moveType = MoveAction.MoveType.Direction;
		fly.moveSpeedKey.hashKey = "MoveSpeed".GetHashCode();
		fly.moveDirection = Vector3.up;
		fly.time = 10f;
		Group(fly.gameObject, State(true, fly));
	}

	// Stages 1..8 (st_stage_info), the tutorial game's stage 0 and the boss raid's stage: each a StageGroup with its phases; each phase a
	// StageNode whose wave group creates an enemy and flies it into the player's fire.
	static void StagePrefabs()
	{
		for (int stage = 0; stage <= 8; stage++)
			StagePrefab("Stage" + stage, (eMapType)stage);
		StagePrefab("BossRaid1", eMapType.SpaceMap);
		BossStage();
	}

	static void StagePrefab(string name, eMapType map)
	{
		StageGroup group = Prefab<StageGroup>("prefabs/Stage/" + name);
		group.mapType = map;
		group.nodeNameList = new System.Collections.Generic.List<string> { name + "_1", name + "_2" };
		group.dropItemTableIndex = new int[] { 1, 2 };
		group.enemyIndex = new System.Collections.Generic.List<int> { 1 };
		Phase(group.nodeNameList[0], 1);
		Phase(group.nodeNameList[1], 2);
	}

	static void Phase(string name, int enemyIndex)
	{
		StageNode node = Prefab<StageNode>("Prefabs/StagePhase/" + name);
		node.excellentTime = 10f;
		node.niceTime = 20f;
		node.maxEnemyCount = 1;
		GameObject wave = Part(node, "Wave").gameObject;
		CreateEnemyAction create = wave.GetComponent<CreateEnemyAction>();
		create.enemyIndex = enemyIndex;
		create.level = 1;
		create.stateValueKey.hashKey = "Enemy".GetHashCode();
		Wave(wave, create, create.stateValueKey);
	}

	// A wave's first state: the unit the create action made (kept under its slot) is shown and flies in.
	static void Wave(GameObject wave, BaseAction create, HashCodePair slot)
	{
		EnemyEnableAction show = wave.GetComponent<EnemyEnableAction>();
		show.ID = 1;
		show.enemySlot = slot;
		show.enable = true;
		MoveAction move = wave.GetComponent<MoveAction>();
		move.ID = 2;
		move.moverKey = slot;
		move.moveType = MoveAction.MoveType.Target_Position;
		move.moveToPosition = new Vector3(240f, 600f, 0f);
		move.time = 1f;
		Group(wave, State(true, create, show, move));
		wave.GetComponent<StateGroup>().saveToManager = false;
	}

	// The last stage (boss icon in st_stage_info) ends with a boss phase: its wave creates boss 1 (pre-made while
	// the stage loads), shows it and flies it in; the phase clears when the boss is killed.
	static void BossStage()
	{
		StageGroup group = Prefab<StageGroup>("prefabs/Stage/Stage8");
		group.nodeNameList[1] = "Stage8_Boss";
		group.bossIndex = new System.Collections.Generic.List<int> { 1 };
		StageNode node = Prefab<StageNode>("Prefabs/StagePhase/Stage8_Boss");
		node.clearType = StageNode.ClearType.BossKill;
		node.excellentTime = 30f;
		node.niceTime = 60f;
		GameObject wave = Part(node, "Wave").gameObject;
		CreateBossAction create = wave.GetComponent<CreateBossAction>();
		create.bossIndex = 1;
		create.level = 1;
		create.stateValueKey.hashKey = "Boss".GetHashCode();
		Wave(wave, create, create.stateValueKey);
	}

	// The boss prefab: its body's trigger on the boss layer, the trigger of its body-hit skills (a child of its own, off
	// until a skill turns it on), and the items it drops when it dies (three coins).
	static void BossPrefab()
	{
		Boss boss = Prefab<Boss>("Prefabs/Boss/Boss1");
		boss.collisionCollider = new Collider2D[] { Collider(boss, (int)eLAYER.BOSS, 80f) };
		boss.skillCollisionCollider = Collider(Part(boss, "SkillCollider"), (int)eLAYER.BOSS, 80f);
		boss.itemIndex = new System.Collections.Generic.List<int> { 1 };
		boss.itemCount = new System.Collections.Generic.List<int> { 3 };
	}

	static T Prefab<T>(string path) where T : Component
	{
		return ((GameObject)Resources.Load(path)).GetComponent<T>();
	}

	// A child object of a prefab (a placeholder asset of its own under the prefab's path).
	static Transform Part(Component owner, string name)
	{
		Transform part = ((GameObject)Resources.Load(AssetPath(owner.transform) + "/" + name)).transform;
		part.parent = owner.transform;
		return part;
	}

	static string AssetPath(Transform t)
	{
		return t.parent == null ? "Prefabs/" + t.name : AssetPath(t.parent) + "/" + t.name;
	}

	static BaseState State(bool waitToFinish, params BaseAction[] actions)
	{
		BaseState state = new BaseState();
		state.waitToFinish = waitToFinish;
		state.actionList.AddRange(actions);
		return state;
	}

	// A state group of the given states; the first is its root. A prefab's group gets them anew on each load of the
	// scene, as a prefab holds its states once.
	static StateGroup Group(GameObject owner, params BaseState[] states)
	{
		StateGroup group = owner.GetComponent<StateGroup>() ?? owner.AddComponent<StateGroup>();
		group.stateList.Clear();
		group.root.Clear();
		for (int i = 0; i < states.Length; i++)
		{
			states[i].ID = i;
			states[i].parentGroup = group;
			group.stateList.Add(states[i]);
		}
		group.root.Add(0);
		return group;
	}

	// Unit prefabs (Resources "Prefabs/Character/...") as the lobby preview and the game scenes use them: the
	// booster effect's slot holds the booster object.
	public static void UnitPrefabs()
	{
		for (int i = 1; i <= 6; i++)
		{
			Character character = Prefab<Character>("Prefabs/Character/Character" + i);
			character.boosterSlot = Part(character, "boosterSlot");
			Part(character.boosterSlot, "Booster");
			character.mainPosition = new Vector3(240f, 150f, 0f);
			character.subPosition = new Vector3(180f, 100f, 0f);
			character.collisionCollider = Collider(character, (int)eUnitType.CHARACTER, 20f);
			character.itemCollisionCollider = Collider(Part(character, "ItemCollider"), (int)eUnitType.MAP, 40f);
			WeaponPrefab("Weapon_Character" + i, 0f, 1000f, (int)eLAYER.PLAYER_BULLET);
		}
		for (int i = 1; i <= 5; i++)
			WeaponPrefab("Weapon_Parts" + i, 0f, 1000f, (int)eLAYER.PLAYER_BULLET);
		for (int i = 1; i <= 3; i++)
		{
			Collider(Prefab<Enemy>("Prefabs/Enemy/Enemy" + i), (int)eLAYER.ENEMY, 30f);
			WeaponPrefab("Weapon_Enemy" + i, 180f, 300f, (int)eLAYER.ENEMY_BULLET);
		}
		Collider(Prefab<BigEnemy>("Prefabs/BigEnemy/BigEnemy1"), (int)eLAYER.BIG_ENEMY, 60f);
		WeaponPrefab("Weapon_BigEnemy1", 180f, 300f, (int)eLAYER.ENEMY_BULLET);
		BossPrefab();
		// the pilots' special-skill shots: straight on (fists, blade, shadows) or after their target (the eagle's birds)
		foreach (string shot in new string[] { "Effect_GIGANTFIST", "Effect_KINGBLADE", "Effect_BLOOD_SHADOW", "Effect_BLOOD_SHADOW_2", "Effect_EAGLE_EYES_2" })
		{
			Projectile projectile = Prefab<Projectile>("Prefabs/Projectile/" + shot);
			projectile.aiName = shot == "Effect_EAGLE_EYES_2" ? "ProjectileTarget" : "ProjectileMove";
			Collider(projectile, (int)eLAYER.PLAYER_BULLET, 20f);
		}
		foreach (UnityEngine.DataTable.ST_ITEM item in Resources.Load<DataTable>("DataTable").st_item)
		{
			Item drop = Prefab<Item>("Prefabs/Item/" + item.PrefabName);
			drop.aiName = "ItemDrop";
			Collider(drop, 17, 20f);
		}
	}

	// The 2D trigger a unit or projectile prefab carries on its own object (one, however often the scene loads), on
	// the unit's layer; a unit moves its own object.
	static CircleCollider2D Collider(Component owner, int layer, float radius)
	{
		owner.gameObject.layer = layer;
		if (owner is BaseUnit unit)
			unit.mover = unit.GetComponent<MovableObject>();
		CircleCollider2D collider = owner.GetComponent<CircleCollider2D>() ?? owner.gameObject.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		return collider;
	}

	// A weapon with one projectile slot at every level, firing the projectile "Bullet_<weapon>" at the given angle.
	static void WeaponPrefab(string name, float angle, float speed, int bulletLayer)
	{
		Weapon weapon = Prefab<Weapon>("Prefabs/Weapon/" + name);
		weapon.weaponLaunchType = eWeaponLaunchType.NORMAL;
		weapon.actSlotCount = new int[] { 1, 1, 1, 1, 1 };
		Weapon.ProjectileSlotData slot = new Weapon.ProjectileSlotData();
		slot.slot = Part(weapon, "Slot");
		slot.angle = angle;
		slot.projectileMoveSpeed = new float[] { speed, speed, speed, speed, speed };
		slot.projectileDamageRadius = new float[5];
		string bullet = "Bullet_" + name;
		slot.projectilePrefabName = new string[] { bullet, bullet, bullet, bullet, bullet };
		weapon.projectileSlotData = new Weapon.ProjectileSlotData[] { slot };
		Projectile projectile = Prefab<Projectile>("Prefabs/Projectile/" + bullet);
		projectile.aiName = "ProjectileMove";
		Collider(projectile, bulletLayer, 8f);
	}
}
