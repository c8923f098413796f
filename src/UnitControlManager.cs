/*
 * In-game unit hub. It holds the units UnitManager creates (pilots, weapon parts, enemies, big
 * enemies, items, projectiles, the boss and its drop items) and the in-game UI they report to
 * (life, boss HP, chain gauge, tag button, cut scenes, pilot faces). UnitManager creates units and
 * removes them by the list node each unit keeps. In the lobby it supplies the pilot previews.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the units of a stage and the in-game UI they report to. Pilots and weapon parts sit in
/// plain lists that ignore nulls and duplicates. Enemies, big enemies, items and projectiles sit in
/// linked lists, appended through a node each unit keeps, so the unit can be removed later by that
/// node. Init resets the per-game flags, chain gauge and UI after the pilots exist, and Release
/// clears every list and reference. TagCharacter swaps the main and sub pilots, GameBackgroundMove
/// shifts the background against the main pilot's x, and boss drop items wait in a queue until
/// MakeBossDropItem releases them.
/// </summary>
public class UnitControlManager : MonoBehaviour
{
	public delegate void OnGameOverHandler();
	/// <summary>
	/// Called by GameOver as its last step; when nothing is assigned, game over only stops the main
	/// pilot and disables tagging.
	/// </summary>
	public OnGameOverHandler onCharacterDie;

	/// <summary>
	/// Skill table indices of the item skills the states report their timers under.
	/// </summary>
	[System.Serializable]
	public class SkillIndexInfo
	{
		/// <summary>
		/// Filled by SetSkillIndexInfo; a field keeps its earlier value (the Inspector value or 0)
		/// when the skill table has no row for its state.
		/// </summary>
		public int magneticIndex;
		public int maxPowerIndex;
		public int wideLaserIndex;
	}
	public SkillIndexInfo skillinfo = new SkillIndexInfo();

	// UI (Inspector)
	public tk2dCamera gameCamera;
	public Animator cameraAnimator;
	public GameObject gameBoard;
	public LifeUI lifeUI;
	public BossUI bossUI;
	public ChainUI chainUI;
	public CharacterChange charChangeUI;
	public GameObject hitEffectImg;
	public GameObject[] cutScene = new GameObject[0];

	// Pilot face (Inspector)
	public Animator appearanceFace;
	public GameObject[] pilotFace = new GameObject[0];
	public GameObject[] pilotFaceGlass = new GameObject[0];
	public GameObject pilotFaceHitBack;
	public GameObject pilotFaceMissionFail;
	public tk2dSlicedSprite pilotPopup;
	public tk2dTextMesh pilotText;

	// 좌우 이동에 따라 배경이 반대로 움직이는 비율
	public float backgroundMoveRate = 0.1f;

	/// <summary>
	/// Set by every Awake, so the last one wins; OnDestroy clears it only while it still points at
	/// this object, so a newer instance is kept.
	/// </summary>
	private static UnitControlManager instance = null;
	public static UnitControlManager Instance
	{
		get { return instance; }
	}

	private List<Character> characterList = new List<Character>();
	private List<WeaponParts> weaponPartsList = new List<WeaponParts>();
	/// <summary>
	/// AddToEnemyList appends the node an enemy owns instead of a new one, so the enemy can be
	/// unlinked later by that node without a search.
	/// </summary>
	private LinkedList<Enemy> enemyList = new LinkedList<Enemy>();
	private LinkedList<BigEnemy> bigEnemyList = new LinkedList<BigEnemy>();
	private LinkedList<Item> itemList = new LinkedList<Item>();
	private LinkedList<Projectile> projectileList = new LinkedList<Projectile>();
	/// <summary>
	/// Items leave in the order they were added, which is the order MakeBossDropItem staggers them
	/// in.
	/// </summary>
	private Queue<Item> bossDropItem = new Queue<Item>();

	/// <summary>
	/// Cache of skill rows by index, filled by GetSkill and AddSkillToDic and emptied only by
	/// Release.
	/// </summary>
	private Dictionary<int, UnityEngine.DataTable.ST_SKILL> skillDic = new Dictionary<int, UnityEngine.DataTable.ST_SKILL>();
	private Dictionary<int, float> skillTimer = new Dictionary<int, float>();

	private ChainSystem chainSystem = new ChainSystem();

	/// <summary>
	/// The background whose start x is remembered; when StageManager switches to another
	/// background, that background's current x becomes the new origin.
	/// </summary>
	private Transform movedBackground;
	private float backgroundOrignX;

	#region Property
	public Character MainCharacter { get; set; }
	public Character SubCharacter { get; set; }
	public Character PreViewCharacter { get; set; }
	public Boss CurrentBoss { get; set; }
	public WeaponParts AddWeapon { get; set; }

	public LinkedList<Enemy> EnemyList { get { return enemyList; } }
	public LinkedList<BigEnemy> BigEnemyList { get { return bigEnemyList; } }
	public LinkedList<Item> ItemList { get { return itemList; } }
	public LinkedList<Projectile> ProjectileList { get { return projectileList; } }

	public int CreateEnemyIndex { get; set; }
	public bool TagAble { get; set; }
	/// <summary>
	/// Multiplies every score added through SetScore; Awake and Init put it back to 1.
	/// </summary>
	public float ScoreRate { get; set; }
	public int CurrentPilotFaceIndex { get; set; }
	/// <summary>
	/// Set by ShowCurrentFace(false) and cleared by ShowCurrentFace(true) or ShowAppearanceFace.
	/// </summary>
	public bool AppearanceFaceHideByBossPhase { get; set; }
	#endregion

	void Awake()
	{
		instance = this;
		ScoreRate = 1.0f;
		// This may return early while DataManager or its table is not ready, so Init runs it
		// again.
		SetSkillIndexInfo();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// 게임 시작 초기화. 캐릭터가 만들어진 뒤에 호출되어 UI를 현재 캐릭터에 맞춘다.
	/// </summary>
	public void Init()
	{
		DataManager dataManager = DataManager.Instance;

		// Tagging is allowed again here after Release or GameOver turned it off.
		TagAble = true;
		ScoreRate = 1.0f;
		CreateEnemyIndex = 0;
		AppearanceFaceHideByBossPhase = false;
		skillTimer.Clear();
		SetSkillIndexInfo();

		if (lifeUI != null)
		{
			lifeUI.Init(dataManager.GetInGameData.maxLife);
			lifeUI.SetGauge(dataManager.GetInGameData.currentLife);
		}

		if (chainUI != null)
			chainUI.Init();
		// The chain system is reset before the UI reads its step, so the gauge starts at the fresh
		// step.
		chainSystem.Init();
		if (chainUI != null)
			chainUI.SetChainStep(chainSystem.CurrentChainStep);

		if (bossUI != null)
			bossUI.gameObject.SetActive(false);

		for (int i = 0; i < cutScene.Length; ++i)
		{
			if (cutScene[i] != null)
				cutScene[i].SetActive(false);
		}

		ShowHitEffectImg(false);
		if (pilotPopup != null)
			pilotPopup.gameObject.SetActive(false);
		PilotFaceGlassInit();
		CharacterFaceUIHitBackShow(false);
		CurrentCharacterFaceUIMissionFail(false);

		if (charChangeUI != null)
			charChangeUI.Init();
	}

	public void Release()
	{
		enemyList.Clear();
		bigEnemyList.Clear();
		itemList.Clear();
		projectileList.Clear();
		characterList.Clear();
		weaponPartsList.Clear();
		bossDropItem.Clear();
		skillDic.Clear();
		skillTimer.Clear();

		MainCharacter = null;
		SubCharacter = null;
		PreViewCharacter = null;
		CurrentBoss = null;
		AddWeapon = null;
		// After Release, TagCharacter does nothing until Init runs again.
		TagAble = false;
	}

	// 아이템 스킬 인덱스는 스킬 테이블에서 찾는다.
	void SetSkillIndexInfo()
	{
		if (DataManager.Instance == null || DataManager.Instance.dataTable == null)
			return;

		List<UnityEngine.DataTable.ST_SKILL> skillTable = DataManager.Instance.dataTable.st_skill;
		// Walking from the last row to the first means the first row in table order wins when rows
		// share a state. For example, MAGNETIC rows at positions 2 and 5: position 5 is written
		// first, then position 2 overwrites it.
		for (int i = skillTable.Count - 1; i >= 0; --i)
		{
			if (skillTable[i].SkillState == (int)eSKILL.MAGNETIC)
				skillinfo.magneticIndex = skillTable[i].Index;
			else if (skillTable[i].SkillState == (int)eSKILL.FULL_POWER)
				skillinfo.maxPowerIndex = skillTable[i].Index;
			else if (skillTable[i].SkillState == (int)eSKILL.WIDE_LASER)
				skillinfo.wideLaserIndex = skillTable[i].Index;
		}
	}

	#region Unit List
	/// <summary>
	/// Null and already-listed pilots are ignored, so each pilot appears once.
	/// </summary>
	public void AddToCharacterList(Character character)
	{
		if (character == null || characterList.Contains(character))
			return;

		characterList.Add(character);
	}

	/// <summary>
	/// Linear search by CharacterInfo.Index that skips entries without info; it returns the first
	/// match or null.
	/// </summary>
	public Character FindCharacter(int index)
	{
		for (int i = 0; i < characterList.Count; ++i)
		{
			if (characterList[i] == null || characterList[i].CharacterInfo == null)
				continue;

			if (characterList[i].CharacterInfo.Index == index)
				return characterList[i];
		}
		return null;
	}

	public void AddToWeaponPartsList(WeaponParts weaponParts)
	{
		if (weaponParts == null || weaponPartsList.Contains(weaponParts))
			return;

		weaponPartsList.Add(weaponParts);
	}

	// 유닛은 자신의 노드를 가지고 있고, UnitManager는 그 노드로 리스트에서 제거한다.
	public void AddToEnemyList(Enemy enemy)
	{
		if (enemy == null)
			return;

		// The node is created once per enemy and reused for every later add.
		if (enemy.listNode == null)
			enemy.listNode = new LinkedListNode<Enemy>(enemy);

		// The node is appended only when it belongs to no list, so a second call adds nothing and
		// AddLast never gets a node that is already linked.
		if (enemy.listNode.List == null)
			enemyList.AddLast(enemy.listNode);
	}

	public void AddToBigEnemyList(BigEnemy enemy)
	{
		if (enemy == null)
			return;

		if (enemy.listNode == null)
			enemy.listNode = new LinkedListNode<BigEnemy>(enemy);

		if (enemy.listNode.List == null)
			bigEnemyList.AddLast(enemy.listNode);
	}

	public void AddToItemList(Item item)
	{
		if (item == null)
			return;

		if (item.thisNode == null)
			item.thisNode = new LinkedListNode<Item>(item);

		if (item.thisNode.List == null)
			itemList.AddLast(item.thisNode);
	}

	public void AddToProjectileList(Projectile projectile)
	{
		if (projectile == null)
			return;

		if (projectile.thisNode == null)
			projectile.thisNode = new LinkedListNode<Projectile>(projectile);

		if (projectile.thisNode.List == null)
			projectileList.AddLast(projectile.thisNode);
	}

	/// <summary>
	/// 페이즈 클리어시 남은 적을 터트리고 보상 없이 돌려보낸다.
	/// </summary>
	public void DestroyEnemy()
	{
		// The loop walks a copy, so it stays valid even if Release takes the enemy's node out of
		// enemyList.
		List<Enemy> enemies = new List<Enemy>(enemyList);
		for (int i = 0; i < enemies.Count; ++i)
		{
			// Inactive enemies get neither an explosion nor a Release.
			if (enemies[i] == null || !enemies[i].gameObject.activeSelf)
				continue;

			PlayExplosion(enemies[i].transform.position);
			enemies[i].Release();
		}

		List<BigEnemy> bigEnemies = new List<BigEnemy>(bigEnemyList);
		for (int i = 0; i < bigEnemies.Count; ++i)
		{
			if (bigEnemies[i] == null || !bigEnemies[i].gameObject.activeSelf)
				continue;

			PlayExplosion(bigEnemies[i].transform.position);
			bigEnemies[i].Release();
		}
	}

	void PlayExplosion(Vector3 pos)
	{
		if (HFEffectManager.Instance == null)
			return;

		// Without an effect manager the explosion is skipped and the enemy is still released.
		HFEffectManager.Instance.PlayEffect("Explosion", true, null, pos, Vector3.zero, Vector3.one, false);
	}
	#endregion

	#region Boss Drop Item
	public void AddToBossDropItem(Item item)
	{
		if (item == null)
			return;

		bossDropItem.Enqueue(item);
	}

	public void MakeBossDropItem(Vector3 pos)
	{
		// The first item waits 0.04 s and each later one 0.03 s more, so three items drop at 0.04,
		// 0.07 and 0.10 s. Null entries are skipped without adding to the delay.
		float delayTime = 0.01f;
		while (bossDropItem.Count > 0)
		{
			Item item = bossDropItem.Dequeue();
			if (item == null)
				continue;

			delayTime += 0.03f;
			item.ReUse(delayTime, pos);
		}
	}

	// 떨어지지 않은 아이템은 재사용 풀로 돌려보낸다.
	public void ClearBossDropItem()
	{
		while (bossDropItem.Count > 0)
		{
			Item item = bossDropItem.Dequeue();
			// Items are still dequeued when UnitManager is missing, so the queue is emptied either
			// way.
			if (item == null || UnitManager.Instance == null)
				continue;

			UnitManager.Instance.Remove(eUnitType.ITEM, item, true);
		}
	}
	#endregion

	#region Character Control
	public void ChangeMainCharacterMove(eCharacterMoveType type, Vector3 move)
	{
		if (MainCharacter == null)
			return;

		// LEFT gives -1 and RIGHT gives 1. IDLE and any other type give 0, which stops sideways
		// movement.
		int dir = 0;
		if (type == eCharacterMoveType.LEFT)
			dir = -1;
		else if (type == eCharacterMoveType.RIGHT)
			dir = 1;

		MainCharacter.ChangeUnitDir(MainCharacter.aiName, dir, move);
		MainCharacter.ChangeCharacterMoveAnim(type);

		// The sub pilot is told it is moving for every type except IDLE.
		if (SubCharacter != null)
			SubCharacter.SetSubCharacterMove(type != eCharacterMoveType.IDLE);
	}

	/// <summary>
	/// 메인 캐릭터가 화면 중앙에서 벗어난 만큼 배경을 반대로 밀어준다.
	/// </summary>
	public void GameBackgroundMove()
	{
		if (MainCharacter == null || gameCamera == null)
			return;

		if (StageManager.Instance == null || StageManager.Instance.CurrentBG == null)
			return;

		Transform background = StageManager.Instance.CurrentBG.transform;
		if (background != movedBackground)
		{
			movedBackground = background;
			backgroundOrignX = background.position.x;
		}

		Vector3 pos = background.position;
		// Offset is (half the native width − pilot x) × rate. For example, with a width of 640 and
		// the pilot at x 420 at rate 0.1: (320 − 420) × 0.1 = −10, so the background sits 10 left
		// of its origin.
		pos.x = backgroundOrignX + (gameCamera.nativeResolutionWidth * 0.5f - MainCharacter.transform.position.x) * backgroundMoveRate;
		background.position = pos;
	}

	/// <summary>
	/// 메인과 서브 조종사를 교체한다. 새 메인은 지금 메인의 자리와 크기, 추가 무기를 넘겨받는다.
	/// </summary>
	public void TagCharacter()
	{
		if (!TagAble || MainCharacter == null || SubCharacter == null)
			return;

		Character prevMain = MainCharacter;
		Character prevSub = SubCharacter;

		// The old main's place and scale are read before the swap, because the new main is moved
		// onto them.
		Vector3 mainPos = prevMain.transform.position;
		Vector3 mainScale = prevMain.transform.localScale;
		Vector3 subScale = prevSub.transform.localScale;

		// The old main is stopped and set to idle first, so it does not keep moving after it
		// becomes the sub.
		prevMain.ChangeUnitDir(prevMain.aiName, 0, Vector3.zero);
		prevMain.ChangeCharacterMoveAnim(eCharacterMoveType.IDLE);

		// unitType is swapped along with the two references, so the two always agree.
		prevMain.unitType = eUnitType.SUBCHARACTER;
		prevSub.unitType = eUnitType.MAINCHARACTER;
		MainCharacter = prevSub;
		SubCharacter = prevMain;

		MainCharacter.transform.position = mainPos;
		MainCharacter.transform.localScale = mainScale;
		// The new sub goes to its own subPosition but takes the old sub's scale.
		SubCharacter.transform.position = SubCharacter.subPosition;
		SubCharacter.transform.localScale = subScale;

		// The extra weapon moves to the new main's slot only when it is attached and that slot
		// exists; otherwise it stays where it was.
		if (AddWeapon != null && AddWeapon.attatchedToCharacter && MainCharacter.addWeaponSlot != null)
		{
			AddWeapon.transform.parent = MainCharacter.addWeaponSlot;
			AddWeapon.transform.localPosition = Vector3.zero;
		}

		// The face index is cutInIndex − 1, so cutInIndex 1 shows face 0.
		SetPilotFace(MainCharacter.cutInIndex - 1);

		if (StageManager.Instance != null && StageManager.Instance.tagText != null)
			StageManager.Instance.tagText.SetTrigger("Start");
	}

	// 스킬 컷씬 동안 적, 중간 보스, 보스의 AI를 멈추거나 다시 움직인다.
	public void SetAllUnitAction(bool act)
	{
		LinkedListNode<Enemy> enemyNode = enemyList.First;
		while (enemyNode != null)
		{
			SetUnitAction(enemyNode.Value, act);
			enemyNode = enemyNode.Next;
		}

		LinkedListNode<BigEnemy> bigEnemyNode = bigEnemyList.First;
		while (bigEnemyNode != null)
		{
			SetUnitAction(bigEnemyNode.Value, act);
			bigEnemyNode = bigEnemyNode.Next;
		}

		// The boss is included. SetUnitAction skips a null boss and any unit without a state
		// machine.
		SetUnitAction(CurrentBoss, act);
	}

	void SetUnitAction(BaseUnit unit, bool act)
	{
		if (unit == null || unit.stateMachine == null)
			return;

		if (act)
			unit.Resume();
		else
			unit.Puse();
	}

	public void SetAttackAllCharacter(bool attack)
	{
		if (MainCharacter != null)
			MainCharacter.SetAttack(attack);
		if (SubCharacter != null)
			SubCharacter.SetAttack(attack);
	}

	public void SetShowAllCharacter(bool show)
	{
		if (MainCharacter != null)
			MainCharacter.Show(show);
		if (SubCharacter != null)
			SubCharacter.ShowSelf(show);
	}

	public void UpgradeCharacter(int level, bool showEffect)
	{
		if (MainCharacter != null)
			MainCharacter.Upgrade(level, showEffect);
		// The sub pilot is always upgraded without the effect, even when showEffect is true.
		if (SubCharacter != null)
			SubCharacter.Upgrade(level, false);
	}

	public void RecoverLife(int life)
	{
		if (lifeUI == null)
			return;

		lifeUI.SetRecover(life);
	}

	public void SetRushMode(bool rush)
	{
		if (MainCharacter == null)
			return;

		MainCharacter.SetRushMode(rush);
	}

	// 구매한 아이템을 메인 캐릭터에 적용한다.
	public void ActBuyItemListBuff()
	{
		if (MainCharacter == null)
			return;

		List<int> buyItemList = DataManager.Instance.GetInGameData.buyItemList;
		for (int i = 0; i < buyItemList.Count; ++i)
		{
			UnityEngine.DataTable.ST_SKILL data = DataManager.Instance.GetSkillTable(buyItemList[i]);
			if (data == null)
				continue;

			// Each bought skill is set up on the main pilot before it is fired. Ids that are not
			// in the skill table are skipped.
			MainCharacter.InitSkill(data);
			MainCharacter.UseSkillImmediate(data);
		}
	}

	/// <summary>
	/// 연료가 다 떨어졌을 때. 씬 매니저가 넘겨준 onCharacterDie로 부활/실패 처리를 넘긴다.
	/// </summary>
	public void GameOver()
	{
		// Tagging is disabled and the pilot stopped before the callback, so the revive or fail
		// handling starts from a still pilot.
		TagAble = false;
		ChangeMainCharacterMove(eCharacterMoveType.IDLE, Vector3.zero);
		ShowHitEffectImg(false);

		if (onCharacterDie != null)
			onCharacterDie();
	}
	#endregion

	#region Skill
	public UnityEngine.DataTable.ST_SKILL GetSkill(int index)
	{
		UnityEngine.DataTable.ST_SKILL skill = null;
		if (skillDic.TryGetValue(index, out skill))
			return skill;

		// Only found rows are cached, so a missing index goes to the table again on every call.
		skill = DataManager.Instance.GetSkillTable(index);
		if (skill != null)
			skillDic.Add(index, skill);
		return skill;
	}

	public bool AddSkillToDic(UnityEngine.DataTable.ST_SKILL data)
	{
		if (data == null)
			return false;

		// The first row cached for an index is kept. The method returns true whether or not it
		// added the row.
		if (!skillDic.ContainsKey(data.Index))
			skillDic.Add(data.Index, data);
		return true;
	}

	// 아이템 스킬의 남은 시간
	public void SetSkillTimer(int index, float time)
	{
		// The indexer adds a new entry or overwrites an existing one.
		skillTimer[index] = time;
	}

	public void SetSkillCoolTimePuse(bool value)
	{
		if (chainUI == null)
			return;

		chainUI.PauseCoolCount = value;
	}
	#endregion

	#region Score
	public void SetScore(int score)
	{
		// The product is cut toward zero: 15 points at rate 1.5 gives 22.
		DataManager.Instance.GetInGameData.gainScore += (int)(score * ScoreRate);
	}

	public void SetCoin(int coin)
	{
		DataManager.Instance.GetInGameData.gainJewel += coin;
	}
	#endregion

	#region UI
	public void ShowUI(bool show)
	{
		if (gameBoard != null)
			gameBoard.SetActive(show);
		if (lifeUI != null)
			lifeUI.gameObject.SetActive(show);
		if (chainUI != null)
			chainUI.gameObject.SetActive(show);
		// The tag UI is shown or hidden only while a sub pilot exists; without one it keeps its
		// current state.
		if (charChangeUI != null && SubCharacter != null)
			charChangeUI.gameObject.SetActive(show);
	}

	// 상점 버튼을 눌리지 않게 막거나 다시 풀어준다.
	public void ShopUIBtnEnable(bool enable)
	{
		if (lifeUI == null || lifeUI.storeBtnAnimator == null)
			return;

		// Turning off the collider blocks touches on the store button and leaves it visible.
		Collider2D btnCollider = lifeUI.storeBtnAnimator.gameObject.collider2D;
		if (btnCollider != null)
			btnCollider.enabled = enable;
	}

	public void ShowBossUI(bool show, float hp)
	{
		if (bossUI == null)
			return;

		// Init runs only when showing, so hiding keeps the last HP.
		if (show)
			bossUI.Init(hp);
		bossUI.gameObject.SetActive(show);
	}

	public void SetBossHP(int hp)
	{
		if (bossUI == null)
			return;

		bossUI.SetHP(hp);
	}

	public void ResetChainGage()
	{
		chainSystem.ResetChainGage();
		if (chainUI != null)
			chainUI.SetChainStep(chainSystem.CurrentChainStep);
	}

	public void DecreaseChainStep()
	{
		chainSystem.DecreaseChainStep();
		if (chainUI != null)
			chainUI.SetChainStep(chainSystem.CurrentChainStep);
	}

	// 스킬 버튼: 메인 캐릭터의 필살기를 쓰고(게이지는 스킬이 줄인다) 쿨타임 카운트를 시작한다.
	public void UseMainCharacterSkill()
	{
		// The button is ignored while a skill is active. The cool-down runs as a coroutine on
		// chainUI itself.
		if (MainCharacter == null || MainCharacter.ActSkill)
			return;

		MainCharacter.UseMainSkill();
		if (chainUI != null)
			chainUI.StartCoroutine(chainUI.CoolCount());
	}

	public void ShowCutScene(int index, bool show)
	{
		// An out-of-range index or an empty slot is ignored.
		if (index < 0 || index >= cutScene.Length || cutScene[index] == null)
			return;

		cutScene[index].SetActive(show);
	}

	public void ShowHitEffectImg(bool show)
	{
		if (hitEffectImg == null)
			return;

		hitEffectImg.SetActive(show);
	}
	#endregion

	#region Pilot Face
	// 조종사 얼굴은 캐릭터의 cutInIndex - 1 로 찾는다.
	void SetPilotFace(int index)
	{
		// Only the face at index stays active. An out-of-range index, such as −1 from cutInIndex
		// 0, hides every face but is still stored.
		CurrentPilotFaceIndex = index;
		for (int i = 0; i < pilotFace.Length; ++i)
		{
			if (pilotFace[i] != null)
				pilotFace[i].SetActive(i == index);
		}
	}

	public void ShowAppearanceFace(int index)
	{
		SetPilotFace(index);

		if (appearanceFace == null)
			return;

		AppearanceFaceHideByBossPhase = false;
		appearanceFace.gameObject.SetActive(true);
		appearanceFace.SetTrigger("Start");
	}

	// 보스가 나오면 조종사 얼굴을 숨기고, 보스가 사라지면 다시 보여준다.
	public void ShowCurrentFace(bool show)
	{
		if (appearanceFace == null)
			return;

		// The flag is the inverse of show, recording that the face was hidden for the boss.
		AppearanceFaceHideByBossPhase = !show;
		appearanceFace.gameObject.SetActive(show);
	}

	public void ClearMissionPilotFace(int index)
	{
		SetPilotFace(index);
		// Glass cracks, the hit background and the fail mark are reset before the clear animation
		// plays.
		PilotFaceGlassInit();
		CharacterFaceUIHitBackShow(false);
		CurrentCharacterFaceUIMissionFail(false);

		if (appearanceFace != null)
		{
			appearanceFace.gameObject.SetActive(true);
			appearanceFace.SetTrigger("ClearMission");
		}
	}

	public void CurrentCharacterFaceUIHit(int index, bool hit)
	{
		if (index < 0 || index >= pilotFace.Length || pilotFace[index] == null)
			return;

		// Hit is set on the animator of that face's own object, if it has one.
		Animator faceAnimator = pilotFace[index].GetComponent<Animator>();
		if (faceAnimator != null)
			faceAnimator.SetBool("Hit", hit);
	}

	public void CurrentCharacterFaceUIMissionFail(bool fail)
	{
		if (pilotFaceMissionFail == null)
			return;

		pilotFaceMissionFail.SetActive(fail);
	}

	public void CharacterFaceUIHitBackShow(bool show)
	{
		if (pilotFaceHitBack == null)
			return;

		pilotFaceHitBack.SetActive(show);
	}

	// 부활 대기 시간 동안 얼굴 유리가 한 조각씩 깨진다.
	public void ShowPilotFaceGlass(int index)
	{
		if (index < 0 || index >= pilotFaceGlass.Length || pilotFaceGlass[index] == null)
			return;

		// Each piece is shown on its own, so pieces shown earlier stay visible.
		pilotFaceGlass[index].SetActive(true);
	}

	public void ShowAllPilotFaceGlass()
	{
		for (int i = 0; i < pilotFaceGlass.Length; ++i)
			ShowPilotFaceGlass(i);
	}

	public void PilotFaceGlassInit()
	{
		for (int i = 0; i < pilotFaceGlass.Length; ++i)
		{
			if (pilotFaceGlass[i] != null)
				pilotFaceGlass[i].SetActive(false);
		}
	}
	#endregion

	#region PreView (Lobby)
	/// <summary>
	/// 로비 미리보기 캐릭터를 바꾼다. 캐릭터는 UnitManager가 한번에 만들어 둔 목록에서 찾는다.
	/// </summary>
	public void SetPreViewCharacter(int characterIndex)
	{
		// The first call with an empty list has UnitManager create every pilot at once. Later
		// calls reuse them.
		if (characterList.Count == 0 && UnitManager.Instance != null)
			UnitManager.Instance.CreateAllCharacterList();

		Character character = FindCharacter(characterIndex);
		// An unknown index leaves the current preview as it is.
		if (character == null)
			return;

		if (PreViewCharacter != null && PreViewCharacter != character)
		{
			// The previous preview stops attacking and is hidden before the new one is activated
			// and starts attacking.
			PreViewCharacter.SetAttack(false);
			PreViewCharacter.gameObject.SetActive(false);
		}

		PreViewCharacter = character;
		PreViewCharacter.gameObject.SetActive(true);
		PreViewCharacter.SetAttack(true);
	}

	public void PreViewCharacterUpgrade(int index)
	{
		if (PreViewCharacter == null)
			return;

		// Upgrades the preview without the effect; nothing happens when there is no preview.
		PreViewCharacter.Upgrade(index, false);
	}
	#endregion
}
