/*
 * Creates, pools and retires runtime units by loading prefabs from Resources and instantiating
 * them: characters, weapon parts, enemies, mid-size enemies, bosses, projectiles, items, upgrade
 * parts and weapons. The enemy, mid-size enemy, projectile and item Create methods first take a
 * retired instance from a per-kind queue, keyed by table index or by the hash of a projectile's
 * prefab name, and instantiate only when that queue is empty. Bosses use a single pooled instance
 * per index instead of a queue. The PreCreate methods fill these pools ahead of time. Remove sends
 * a unit back to its pool, unlinks some kinds from UnitControlManager's lists, and raises
 * onEnemyRemove or onBossRemove; plain enemies leave EnemyList later, when LateUpdate drains
 * dieEnemyPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through the static Instance. Many methods read UnitControlManager.Instance and
/// DataManager.Instance without checking them, so both managers must exist before those methods
/// run.
/// </summary>
public class UnitManager : MonoBehaviour {

	/// <summary>
	/// 프리팹 경로 관리
	/// </summary>
	private readonly string CHARACTER_PREFAB_PATH = "Prefabs/Character/";
	/// <summary>
	/// Resources.Load gets one of these folder prefixes joined with a table row's PrefabName, so
	/// each prefab must sit at that relative path under a Resources folder, named without a file
	/// extension.
	/// </summary>
	private readonly string CHARACTERPARTS_PREFAB_PATH = "Prefabs/WeaponParts/";
	private readonly string BIGENEMY_PREFAB_PATH = "Prefabs/BigEnemy/";
	private readonly string ENEMY_PREFAB_PATH = "Prefabs/Enemy/";
	private readonly string BOSS_PREFAB_PATH = "Prefabs/Boss/";
	private readonly string PROJECTILE_PREFAB_PATH = "Prefabs/Projectile/";
	private readonly string WEAPON_PREFAB_PATH = "Prefabs/Weapon/";
	private readonly string ADDWEAPONEFFECT_PREFAB_PATH = "Prefabs/Effect/";
	private readonly string ITEM_PREFAB_PATH = "Prefabs/Item/";
	private readonly string WEAPONPARTS_PREFAB_PATH = "Prefabs/UpgradeParts/";

	/// <summary>
	/// 유닛 파괴에 따른 델리게이트
	/// </summary>
	public delegate void OnUnitRemoveHandler(BaseUnit removedEnemy, bool useKillCount = true);
	/// <summary>
	/// Raised by RemoveEnemy only for units of type ENEMY, and by RemoveBigEnemy for type BIG_ENEMY
	/// with useKillCount left at true. Subscribers receive the unit after it is already back in its
	/// reuse queue.
	/// </summary>
	public OnUnitRemoveHandler onEnemyRemove;
	public delegate void OnBossRemoveHandler();
	/// <summary>
	/// Raised by RemoveBoss before CurrentBoss is cleared, so handlers can still read the departing
	/// boss through UnitControlManager.Instance.CurrentBoss.
	/// </summary>
	public OnBossRemoveHandler onBossRemove;

	/// <summary>
	/// 인스턴스
	/// </summary>
	private static UnitManager instance = null;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
	/// it is destroyed. A second UnitManager waking later would overwrite it.
	/// </summary>
	public static UnitManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// 보스 유닛 인스턴스를 저장할 Pool
	/// </summary>
	public Dictionary<int, Boss> BossPool
	{
		// Returns the live dictionary, not a copy. A boss sits here only between PreCreateBoss or
		// RemoveBoss and the next CreateBoss call for its index.
		get { return bossPool; }
	}
	#region Variable
	/// <summary>
	/// 제거된 적 유닛을 리스트에서 빼기 위한 Queue
	/// </summary>
	private Queue<Enemy> dieEnemyPool = new Queue<Enemy>();

	/// <summary>
	/// 적 미리 생성을 위한 Index
	/// </summary>
	private int preCreateEnemyIndex = 0;

	/// <summary>
	/// 탄환 재사용을 위한 인스턴스
	/// </summary>
	private Projectile createdProjectile = null;

	/// <summary>
	/// 적 유닛 재사용을 위한 Pool
	/// </summary>
	private Dictionary<int, Queue<Enemy>> releaseEnemyPool = new Dictionary<int, Queue<Enemy>>();

	/// <summary>
	/// 중간 보스 유닛 재사용을 위한 Pool
	/// </summary>
	private Dictionary<int, Queue<BigEnemy>> releaseBigEnemyPool = new Dictionary<int, Queue<BigEnemy>>();

	/// <summary>
	/// 탄환 재사용을 위한 Pool
	/// </summary>
	private Dictionary<int, Queue<Projectile>> releaseProjectilePool = new Dictionary<int, Queue<Projectile>>();

	/// <summary>
	/// 아이템 재사용을 위한 Pool
	/// </summary>
	private Dictionary<int, Queue<Item>> releaseItemPool = new Dictionary<int, Queue<Item>>();

	/// <summary>
	/// 보스 유닛 인스턴스를 저장할 Pool
	/// </summary>
	private Dictionary<int, Boss> bossPool = new Dictionary<int, Boss>();

	/// <summary>
	/// 탄환 오브젝트
	/// </summary>
	private Dictionary<string, GameObject> projectileObject = new Dictionary<string, GameObject>();

	/// <summary>
	/// 아이템 오브젝트
	/// </summary>
	private Dictionary<string, GameObject> itemObject = new Dictionary<string, GameObject>();

	/// <summary>
	/// 적 오브젝트
	/// </summary>
	private Dictionary<string, GameObject> enemyObject = new Dictionary<string, GameObject>();

	/// <summary>
	/// 중간 보스 오브젝트
	/// </summary>
	private Dictionary<string, GameObject> bigEnemyObject = new Dictionary<string, GameObject>();
	#endregion

	#region Manage Event structure
	/// <summary>
	/// Registering in Awake makes Instance available to other components by the time their Start
	/// runs.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 모든 캐릭터 생성
	/// </summary>
	public void CreateAllCharacterList()
	{
		// Returns silently without UnitControlManager, because every character built here is
		// handed to its character list.
		if (UnitControlManager.Instance == null)		return;
		// Walks every row of the character table. Null rows, missing prefabs and prefabs without a
		// Character component are skipped, so the resulting list can be shorter than the table.
		for (int charcterArrayIndex =0; charcterArrayIndex < DataManager.Instance.dataTable.st_character.Count; charcterArrayIndex++)
		{
			//캐릭터 정보 가져오기
			UnityEngine.DataTable.ST_CHARACTER info = DataManager.Instance.dataTable.st_character[charcterArrayIndex];
			if (info == null)		continue;

			//캐릭터 프리팹 로드
			string prefabPath = CHARACTER_PREFAB_PATH + info.PrefabName;
			GameObject go = Resources.Load(prefabPath) as GameObject;
			if (go == null)			continue;

			//생성
			go = Instantiate(go) as GameObject;
			Character character = go.GetComponent<Character>();
			if (character == null)	continue;

			// Every table character is built here as MAINCHARACTER with star 5 and level 1.
			// CreateCharacter later finds these through FindCharacter and calls Create again with
			// the requested type, star and level.
			character.Create(info, eUnitType.MAINCHARACTER, 5, 1);       
			UnitControlManager.Instance.AddToCharacterList(character);
		}
	}

	/// <summary>
	/// 무기 파츠 미리 생성
	/// </summary>
	/// <param name="index">생성할 파츠 인덱스</param>
	public WeaponParts CreatePreWeaponPartsList(int index)
	{
		// Returns null without logging when UnitControlManager is missing, when the index has no
		// table row, or when the prefab is missing or has no WeaponParts component.
		if (UnitControlManager.Instance == null)		return null;

		UnityEngine.DataTable.ST_WEAPON_PARTS info = DataManager.Instance.GetWeaponPartsTable(index);
		if (info == null)		return null;
		
		//파츠 프리팹 로드
		string prefabPath = CHARACTERPARTS_PREFAB_PATH + info.PrefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)		return null;

		//생성
		go = Instantiate(go.gameObject) as GameObject;
		WeaponParts weaponParts = go.GetComponent<WeaponParts>();
		if (weaponParts == null)		return null;
		
		// unitObject is switched off before Create runs, so a part prepared ahead of time is
		// registered with UnitControlManager with that object disabled.
		if (weaponParts.unitObject != null)		weaponParts.unitObject.enabled = false;

		weaponParts.Create(info, eUnitType.WEAPONPARTS, 1);
		UnitControlManager.Instance.AddToWeaponPartsList(weaponParts);
		return weaponParts;
	}
	#endregion

	#region Create Unit
	/// <summary>
	/// 메인, 서브 캐릭터 둘다 생성
	/// </summary>
	public void CreateAllCharacter(int mainIndex, int subIndex, int mainStar = 1, int subStar = 1)
	{
		// Main and sub are independent: an index with no table row is skipped without stopping the
		// other. CreateCharacter reuses a character already built by CreateAllCharacterList when
		// one with the same index exists.
		UnityEngine.DataTable.ST_CHARACTER mainInfo = DataManager.Instance.GetCharacterUnitData(mainIndex);
		if (mainInfo != null)
		{
			CreateCharacter(mainInfo, eUnitType.MAINCHARACTER, mainStar);
		}

		UnityEngine.DataTable.ST_CHARACTER subInfo = DataManager.Instance.GetCharacterUnitData(subIndex);
		if (subInfo != null)
		{
			CreateCharacter(subInfo, eUnitType.SUBCHARACTER, subStar);
		}

		// MaxLife runs after both creation attempts, even if neither character was created.
		DataManager.Instance.GetInGameData.MaxLife();
	}

	/// <summary>
	/// 탄환 재생성
	/// </summary>
	public Projectile ReCreateProjectile(Projectile.InitData createData)
	{
		Projectile pj = null;
		int key = createData.prefabName.GetHashCode();
		
		//탄환 프리팹 로드
		string prefabPath = PROJECTILE_PREFAB_PATH + createData.prefabName;
		// Loads the prefab on every call without consulting projectileObject. The new projectile
		// goes straight onto UnitControlManager's projectile list instead of into
		// releaseProjectilePool.
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		pj = go.GetComponent<Projectile>();
		if (pj == null)	return null;
		// Renaming to the bare prefab name drops the "(Clone)" suffix that Unity appends on
		// Instantiate.
		pj.name = createData.prefabName;

		pj.Create(createData);
		UnitControlManager.Instance.AddToProjectileList(pj);
		return pj;
	}

	/// <summary>
	/// 적 생성
	/// </summary>
	/// <param name="info">생성할 적 정보</param>
	/// <param name="unitType">적 타입</param>
	/// <param name="level">생성 레벨</param>
	public Enemy PreCreateEnemy(UnityEngine.DataTable.ST_ENEMY info, eUnitType unitType, int level = 1)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateEnemy() info null",
				"Log.txt", true);
			return null;
		}
		
		GameObject enemyPrefab = null;
		if (enemyObject == null)	enemyObject = new Dictionary<string, GameObject>();
		// Prefabs are cached by PrefabName, and a failed load caches null too. A missing prefab is
		// therefore never reloaded on later calls; each of those calls logs an error and returns
		// null.
		if (enemyObject.ContainsKey(info.PrefabName))
		{
			enemyPrefab = enemyObject[info.PrefabName];
		}
		else
		{
			//적 프리팹 로드
			string prefabPath = ENEMY_PREFAB_PATH + info.PrefabName;
			enemyPrefab = Resources.Load(prefabPath) as GameObject;
			enemyObject.Add(info.PrefabName, enemyPrefab);
		}

		if (enemyPrefab == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + info.PrefabName,
				"Log.txt", true);
			return null;
		}

		//생성
		enemyPrefab = Instantiate(enemyPrefab) as GameObject;
		Enemy enemy = enemyPrefab.GetComponent<Enemy>();
		if (enemy == null) return null;
		// Pre-created enemies take their id from preCreateEnemyIndex, a counter that only grows
		// and is separate from the UnitControlManager.CreateEnemyIndex that CreateEnemy uses.
		enemy.Create(info, unitType, preCreateEnemyIndex, level);
		preCreateEnemyIndex++;

		//재사용, 파괴할 유닛 리스트에 추가
		int key = enemy.EnemyInfo.Index;
		if (releaseEnemyPool == null)	releaseEnemyPool = new Dictionary<int, Queue<Enemy>>();
		if (!releaseEnemyPool.ContainsKey(key)) releaseEnemyPool.Add(key, new Queue<Enemy>());
		enemy.transform.parent = null;
		// The enemy goes straight into the reuse queue and not into EnemyList. Example:
		// pre-creating three enemies of index 4 leaves a queue of 3 under key 4, so the next three
		// CreateEnemy calls for index 4 reuse them and the fourth instantiates.
		releaseEnemyPool[key].Enqueue(enemy);
		return enemy;
	}

	/// <summary>
	/// 중간 보스 미리 생성
	/// </summary>
	/// <param name="info">생성할 중간 보스 정보</param>
	/// <param name="level">생성 레벨</param>
	public BigEnemy PreCreateBigEnemy(UnityEngine.DataTable.ST_BIG_ENEMY info, int level = 1)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateBigEnemy() info null",
				"Log.txt", true);
			return null;
		}
		//적 프리팹 로드
		string prefabPath = BIGENEMY_PREFAB_PATH + info.PrefabName;
		// Unlike PreCreateEnemy, this loads the prefab on every call and does not use the
		// bigEnemyObject cache.
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		BigEnemy bigEnemy = go.GetComponent<BigEnemy>();
		if (bigEnemy == null)			return null;
		// No unit type is passed here; CreateBigEnemy sets BIG_ENEMY when it dequeues this
		// instance.
		bigEnemy.Create(info, level);

		//재사용, 파괴할 유닛 리스트에 추가
		int key = bigEnemy.EnemyInfo.Index;
		if (releaseBigEnemyPool == null)	releaseBigEnemyPool = new Dictionary<int, Queue<BigEnemy>>();
		if (!releaseBigEnemyPool.ContainsKey(key)) releaseBigEnemyPool.Add(key, new Queue<BigEnemy>());
		bigEnemy.transform.parent = null;
		// Queued at scene root without joining BigEnemyList; it is listed only once CreateBigEnemy
		// hands it out.
		releaseBigEnemyPool[key].Enqueue(bigEnemy);
		return bigEnemy;
	}

	#region Create Projectile
	/// <summary>
	/// 탄환 리소스 로드
	/// </summary>
	public void LoadProjectileResource(string prefabName)
	{
		// Returns at once for a name already cached. A failed load caches null, so that name is
		// not retried later.
		if (projectileObject.ContainsKey(prefabName))		return;
		//탄환 프리팹 로드
		string prefabPath = PROJECTILE_PREFAB_PATH + prefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		projectileObject.Add(prefabName, go);
	}

	public Projectile PreCreateProjectile(Projectile.InitData createData)
	{
		Projectile pj = null;
		// Projectile queues are keyed by the string hash of prefabName, so CreateProjectile and
		// RemoveProjectile find this queue only with the same name string.
		int key = createData.prefabName.GetHashCode();

		GameObject go = null;
		if (projectileObject == null)	projectileObject = new Dictionary<string, GameObject>();
		if (projectileObject.ContainsKey(createData.prefabName))
		{
			go = projectileObject[createData.prefabName];
		}
		else
		{
			//탄환 프리팹 로드
			string prefabPath = PROJECTILE_PREFAB_PATH + createData.prefabName;
			go = Resources.Load(prefabPath) as GameObject;
			projectileObject.Add(createData.prefabName, go);
		}

		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + createData.prefabName,
				"Log.txt", true);
			return null;
		}


		//생성
		go = Instantiate(go) as GameObject;
		pj = go.GetComponent<Projectile>();
		if (pj == null)	return null;

		// Create is called without the second argument that the reuse path of CreateProjectile
		// passes as true.
		pj.Create(createData);

		//재사용, 파괴할 유닛 리스트에 추가
		if (releaseProjectilePool == null)	releaseProjectilePool = new Dictionary<int, Queue<Projectile>>();
		if (!releaseProjectilePool.ContainsKey(key)) releaseProjectilePool.Add(key, new Queue<Projectile>());
		// Pooled immediately and left off the projectile list; CreateProjectile hands it out
		// later.
		releaseProjectilePool[key].Enqueue(pj);
		return pj;
	}
	#endregion

	/// <summary>
	/// 보스 생성
	/// </summary>
	/// <param name="info">생성할 보스 정보</param>
	public Boss PreCreateBoss(UnityEngine.DataTable.ST_BOSS info)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateBoss() info null",
				"Log.txt", true);
			return null;
		}
		//보스 프리팹 로드
		string prefabPath = BOSS_PREFAB_PATH + info.PrefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		Boss boss = go.GetComponent<Boss>();
		if (boss == null)			return null;
		// Always built at level 1 here; CreateBoss applies the real level through Reuse.
		boss.Create(info, 1);

		//재사용, 파괴할 유닛 리스트에 추가
		if (bossPool == null)	bossPool = new Dictionary<int, Boss>();
		// Only one boss per index is kept. If one is already pooled, the new instance is returned
		// to the caller but not stored here.
		if (!bossPool.ContainsKey(info.Index)) bossPool.Add(info.Index, boss);
		return boss;
	}
	#region Private Create Function
	
	/// <summary>
	/// 캐릭터 생성
	/// </summary>
	/// <param name="info">생성할 캐릭터 정보</param>
	/// <param name="eType">캐릭터 타입(Main, Sub)</param>
	/// <param name="level">생성할 레벨</param>
	private Character CreateCharacter(UnityEngine.DataTable.ST_CHARACTER info, eUnitType eType, int star, int level = 1)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreatePlayer() info null",
				"Log.txt", true);
			return null;
		}
		
		Character character = null;
		if (UnitControlManager.Instance != null)
		{
			// Looks up a character already built for this table index, so characters from
			// CreateAllCharacterList are reused instead of being instantiated again.
			character = UnitControlManager.Instance.FindCharacter(info.Index);
		}

		if (character == null)
		{
			//캐릭터 프리팹 로드
			string prefabPath = CHARACTER_PREFAB_PATH + info.PrefabName;
			GameObject go = Resources.Load(prefabPath) as GameObject;
			if (go == null)
			{
				LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
					"Log.txt", true);
				return null;
			}

			go = Instantiate(go) as GameObject;
			// The sub character is scaled to 60% only when freshly instantiated; one found through
			// FindCharacter keeps its current scale. Example: a prefab scale of (1,1,1) becomes
			// (0.6,0.6,0.6).
			if (eType == eUnitType.SUBCHARACTER)
			{
				Vector3 newScale = go.transform.localScale;
				newScale *= 0.6f;
				go.transform.localScale = newScale;
			}
			character = go.GetComponent<Character>();
		}
		
		if (character == null)	return null;
		// Create runs on both found and new characters, so the type, star and level given here
		// replace earlier values.
		character.Create(info, eType, star, level);
		if (eType == eUnitType.MAINCHARACTER)
		{
			UnitControlManager.Instance.MainCharacter = character;
			// The main character is moved to mainPosition first, because AddWeapon then copies
			// that just-set position.
			character.transform.position = character.mainPosition;
			if (UnitControlManager.Instance.AddWeapon != null)
			{
				UnitControlManager.Instance.AddWeapon.transform.position = character.transform.position;
			}
		}
		else if (eType == eUnitType.SUBCHARACTER)
		{
			UnitControlManager.Instance.SubCharacter = character;
			// The sub character is placed at subPosition. Characters of any other type are
			// returned without being registered or moved.
			character.transform.position = character.subPosition;
		}
		return character;
	}

	/// <summary>
	/// 캐릭터 파츠 생성
	/// </summary>
	/// <param name="info">생성할 파츠 정보</param>
	/// <param name="eType">파츠 타입</param>
	/// <param name="level">생성 레벨</param>
	public WeaponParts CreateCharacterParts(UnityEngine.DataTable.ST_WEAPON_PARTS info, eUnitType eType, int level = 1)
	{
		// Unlike CreatePreWeaponPartsList, this adds the part to no list and leaves unitObject as
		// the prefab has it; the caller keeps the returned part.
		if (UnitControlManager.Instance == null)		return null;

		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateCharacterParts() info null",
				"Log.txt", true);
			return null;
		}

		//파츠 프리팹 로드
		string prefabPath = CHARACTERPARTS_PREFAB_PATH + info.PrefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		WeaponParts weaponParts = go.GetComponent<WeaponParts>();
		if (weaponParts == null)		return null;
		weaponParts.Create(info, eType, level);
		return weaponParts;
	}

	/// <summary>
	/// 적 생성
	/// </summary>
	/// <param name="info">생성할 적 정보</param>
	/// <param name="unitType">적 타입</param>
	/// <param name="level">생성 레벨</param>
	public Enemy CreateEnemy(UnityEngine.DataTable.ST_ENEMY info, eUnitType unitType, int level = 1)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateEnemy() info null",
				"Log.txt", true);
			return null;
		}

		//재활용 리스트에 할당하려는 타입의 유닛이 있는지 확인
		Enemy createEnemy = null;
		if (releaseEnemyPool != null)
		{
			if (releaseEnemyPool.ContainsKey(info.Index))
			{
				if (releaseEnemyPool[info.Index].Count > 0)
				{
					//없다면 생성, 있다면 재사용
					createEnemy = releaseEnemyPool[info.Index].Dequeue();
					if (createEnemy != null)
					{
						createEnemy.EnemyInfo = info;
						createEnemy.unitType = unitType;
						// The counter is incremented before it is read, so a counter at 0 gives
						// this enemy Myindex 1.
						UnitControlManager.Instance.CreateEnemyIndex++;
						createEnemy.Myindex = UnitControlManager.Instance.CreateEnemyIndex;
						createEnemy.ReUse(level);
						// Only ENEMY units enter EnemyList and raise createEnemyCount. Units of
						// any other type are returned unlisted.
						if (unitType == eUnitType.ENEMY)
						{
							UnitControlManager.Instance.AddToEnemyList(createEnemy);
							DataManager.Instance.GetInGameData.createEnemyCount++;
						}
						return createEnemy;
					}
				}
			}
		}

		//프리팹 생성
		GameObject enemyPrefab = null;
		if (enemyObject == null)	enemyObject = new Dictionary<string, GameObject>();
		// Fallback when nothing is pooled; this uses the same null-caching prefab lookup as
		// PreCreateEnemy.
		if (enemyObject.ContainsKey(info.PrefabName))
		{
			enemyPrefab = enemyObject[info.PrefabName];
		}
		else
		{
			//적 프리팹 로드
			string prefabPath = ENEMY_PREFAB_PATH + info.PrefabName;
			enemyPrefab = Resources.Load(prefabPath) as GameObject;
			enemyObject.Add(info.PrefabName, enemyPrefab);
		}

		if (enemyPrefab == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + info.PrefabName,
				"Log.txt", true);
			return null;
		}
		
		//생성
		enemyPrefab = Instantiate(enemyPrefab) as GameObject;
		createEnemy = enemyPrefab.GetComponent<Enemy>();
		if (createEnemy == null) return null;
		UnitControlManager.Instance.CreateEnemyIndex++;
		// Fresh enemies draw their id from the same CreateEnemyIndex counter as reused ones.
		createEnemy.Create(info, unitType, UnitControlManager.Instance.CreateEnemyIndex, level);
		if (unitType == eUnitType.ENEMY)
		{
			UnitControlManager.Instance.AddToEnemyList(createEnemy);
			DataManager.Instance.GetInGameData.createEnemyCount++;
		}
		return createEnemy;
	}

	/// <summary>
	/// 중간 보스 생성
	/// </summary>
	/// <param name="info">생성할 적 정보</param>
	/// <param name="level">생성 레벨</param>
	public BigEnemy CreateBigEnemy(UnityEngine.DataTable.ST_BIG_ENEMY info, int level = 1)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateBigEnemy() info null",
				"Log.txt", true);
			return null;
		}

		//재활용 리스트에 할당하려는 타입의 유닛이 있는지 확인
		BigEnemy createEnemy = null;
		if (releaseBigEnemyPool != null)
		{
			if (releaseBigEnemyPool.ContainsKey(info.Index))
			{
				if (releaseBigEnemyPool[info.Index].Count > 0)
				{
					//없다면 생성, 있다면 재사용
					createEnemy = releaseBigEnemyPool[info.Index].Dequeue();
					if (createEnemy != null)
					{
						createEnemy.EnemyInfo = info;
						// A reused mid-size enemy is always forced to BIG_ENEMY, whatever type it
						// had before.
						createEnemy.unitType = eUnitType.BIG_ENEMY;
						createEnemy.ReUse(level);
						// Both reused and new mid-size enemies join BigEnemyList and raise
						// createEnemyCount, the same counter that plain enemies raise.
						UnitControlManager.Instance.AddToBigEnemyList(createEnemy);
						DataManager.Instance.GetInGameData.createEnemyCount++;
						return createEnemy;
					}
				}
			}
		}

		//프리팹 생성
		GameObject bigEnemyPrefab = null;
		// Unlike the enemy cache, a failed load returns before anything is stored, so a missing
		// prefab is retried on the next call.
		if (bigEnemyObject.ContainsKey(info.PrefabName))
		{
			bigEnemyPrefab = bigEnemyObject[info.PrefabName];
		}
		else
		{
			//적 프리팹 로드
			string prefabPath = BIGENEMY_PREFAB_PATH + info.PrefabName;
			bigEnemyPrefab = Resources.Load(prefabPath) as GameObject;
			if (bigEnemyPrefab == null)
			{
				LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
					"Log.txt", true);
				return null;
			}
			bigEnemyObject[info.PrefabName] = bigEnemyPrefab;
		}

		//생성
		bigEnemyPrefab = Instantiate(bigEnemyObject[info.PrefabName]) as GameObject;
		createEnemy = bigEnemyPrefab.GetComponent<BigEnemy>();
		if (createEnemy == null) return null;
		createEnemy.Create(info, level);
		UnitControlManager.Instance.AddToBigEnemyList(createEnemy);
		DataManager.Instance.GetInGameData.createEnemyCount++;
		return createEnemy;
	}

	/// <summary>
	/// 보스 유닛 생성
	/// </summary>
	public Boss CreateBoss(UnityEngine.DataTable.ST_BOSS info, int level)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateBoss() info null",
				"Log.txt", true);
			return null;
		}
		//재사용 가능한 유닛이 있다면 재사용 처리
		if (bossPool != null && bossPool.ContainsKey(info.Index) && bossPool[info.Index] != null)
		{
			// A pooled boss gets the new info and level, becomes CurrentBoss, and is removed from
			// bossPool, so the same instance cannot be handed out twice until RemoveBoss returns
			// it.
			bossPool[info.Index].BossInfo = info;
			bossPool[info.Index].unitType = eUnitType.BOSS;
			bossPool[info.Index].Reuse(level);
			UnitControlManager.Instance.CurrentBoss = bossPool[info.Index];
			bossPool.Remove(info.Index);
			return UnitControlManager.Instance.CurrentBoss;
		}

		//재사용 가능한 유닛이 없다면 생성 처리
		//보스 프리팹 로드
		string prefabPath = BOSS_PREFAB_PATH + info.PrefabName;
		// Fresh path: no boss is pooled for this index. The new boss enters bossPool only later,
		// through RemoveBoss.
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		Boss boss = go.GetComponent<Boss>();
		if (boss == null)			return null;
		boss.Create(info, level);
		UnitControlManager.Instance.CurrentBoss = boss;
		return boss;
	}

	#region Create Projectile
	/// <summary>
	/// 탄환 생성(풀링 처리)
	/// </summary>
	/// <param name="createData">생성 정보</param>
	/// <param name="addToList">리스트에 추가</param>
	public Projectile CreateProjectile(Projectile.InitData createData, bool addToList = true,
										bool autoRelease = false)
	{
		//재사용 가능한 탄환이 있다면 그것을 사용
		createdProjectile = null;
		// The key is the hash of prefabName, matching the key PreCreateProjectile and
		// RemoveProjectile use for the same name.
		int key = createData.prefabName.GetHashCode();
		if (releaseProjectilePool != null)
		{
			if (releaseProjectilePool.ContainsKey(key))
			{
				if (releaseProjectilePool[key].Count > 0)
				{
					//없을 경우 생성, 있을 경우 재사용
					createdProjectile = releaseProjectilePool[key].Dequeue();
					// A null entry at the head of the queue makes the call return null instead of
					// falling through to instantiation.
					if (createdProjectile == null)	return null;
					// Passes true as the second argument, which the fresh path below and
					// PreCreateProjectile do not.
					createdProjectile.Create(createData, true);
					// With addToList false the projectile stays off UnitControlManager's list, so
					// RemoveAllProjectile will not reach it.
					if (addToList) UnitControlManager.Instance.AddToProjectileList(createdProjectile);
					return createdProjectile;
				}
			}
		}

		GameObject go = null;
		if (projectileObject == null)	projectileObject = new Dictionary<string, GameObject>();
		// Same lookup as PreCreateProjectile: a name that failed to load is cached as null and
		// then logged on every later call.
		if (projectileObject.ContainsKey(createData.prefabName))
		{
			go = projectileObject[createData.prefabName];
		}
		else
		{
			//탄환 프리팹 로드
			string prefabPath = PROJECTILE_PREFAB_PATH + createData.prefabName;
			go = Resources.Load(prefabPath) as GameObject;
			projectileObject.Add(createData.prefabName, go);
		}

		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + createData.prefabName,
				"Log.txt", true);
			return null;
		}

		//생성처리
		go = Instantiate(go) as GameObject;
		createdProjectile = go.GetComponent<Projectile>();
		if (createdProjectile == null)	return null;
		createdProjectile.Create(createData);
		if (addToList) UnitControlManager.Instance.AddToProjectileList(createdProjectile);
		return createdProjectile;
	}
	#endregion

	#region Create Item
	/// <summary>
	/// 아이템 리소스 로드
	/// </summary>
	public void LoadItemResource(string prefabName)
	{
		// Same caching rule as LoadProjectileResource: names already cached return at once, and a
		// failed load is stored as null.
		if (itemObject.ContainsKey(prefabName))		return;

		string prefabPath = ITEM_PREFAB_PATH + prefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		itemObject.Add(prefabName, go);
	}

	public Item CreateItem(UnityEngine.DataTable.ST_ITEM info)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateItem() info null",
				"Log.txt", true);
			return null;
		}

		//재사용 가능한 유닛이 있다면 재사용 처리
		Item createItem = null;
		if (releaseItemPool != null)
		{
			if (releaseItemPool.ContainsKey(info.Index))
			{
				if (releaseItemPool[info.Index].Count > 0)
				{
					//없을 경우 생성, 있을 경우 재사용
					createItem = releaseItemPool[info.Index].Dequeue();
					if (createItem != null)
					{
						// Reuse only swaps ItemInfo and lists the item again. Create, which the
						// fresh path runs, is not called a second time.
						createItem.ItemInfo = info;
						UnitControlManager.Instance.AddToItemList(createItem);
						return createItem;
					}
				}
			}
		}

		GameObject go = null;
		if (itemObject == null)	itemObject = new Dictionary<string, GameObject>();
		if (itemObject.ContainsKey(info.PrefabName))
		{
			go = itemObject[info.PrefabName];
		}
		else
		{
			//아이템 프리팹 로드
			string prefabPath = ITEM_PREFAB_PATH + info.PrefabName;
			go = Resources.Load(prefabPath) as GameObject;
			itemObject.Add(info.PrefabName, go);
		}

		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + info.PrefabName,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		createItem = go.GetComponent<Item>();
		if (createItem == null)	return null;
		createItem.Create(info, 0.01f, Vector3.zero);
		// Fresh items join the item list the same way reused ones do.
		UnitControlManager.Instance.AddToItemList(createItem);
		return createItem;
	}
	#endregion

	#region Create UnitUpgradeParts
	/// <summary>
	/// 업그래이드 장비 생성
	/// </summary>
	/// <param name="prefabName">프리팹 이름</param>
	/// <param name="lev">생성 레벨</param>
	public UnitUpgradeParts CreateUpgradeParts(string prefabName, int lev)
	{
		//업그래이드 장비 프리팹 로드
		string prefabPath = WEAPONPARTS_PREFAB_PATH + prefabName;
		// No cache and no pool here: each call loads and instantiates a new upgrade part at the
		// given level.
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}

		//생성
		go = Instantiate(go) as GameObject;
		UnitUpgradeParts unitUpgradeParts = go.GetComponent<UnitUpgradeParts>();
		unitUpgradeParts.Create(lev);
		return unitUpgradeParts;
	}

	#endregion

	/// <summary>
	/// 무기 생성
	/// </summary>
	/// <param name="info">무기 정보 클래스</param>
	public Weapon CreateWeapon(Weapon.WeaponData info)
	{
		if (info == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "CreateWeapon() info null",
				"Log.txt", true);
			return null;
		}

		//프리팹 로드
		string prefabPath = WEAPON_PREFAB_PATH + info.prefabName;
		GameObject go = Resources.Load(prefabPath) as GameObject;
		if (go == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Load Faild : " + prefabPath,
				"Log.txt", true);
			return null;
		}
		go = Instantiate(go) as GameObject;
		Weapon weapon = go.GetComponent<Weapon>();
		// CreateWeapon runs only when a Weapon component is present; otherwise the method returns
		// null.
		if (weapon != null)
		{
			weapon.CreateWeapon(info);
		}
		return weapon;
	}

	#endregion
	#endregion

	#region Remove Unit
	/// <summary>
	/// 유닛 파괴
	/// </summary>
	public void Remove(eUnitType unitType, BaseUnit unit = null, bool useKillCount = true)
	{
		//타입에 따른 효과 지정
		if (unit != null) unit.transform.parent = null;
		// Clears the unit's parent first, so any unit that gets pooled sits at scene root, and
		// then dispatches on unitType. Types without a case do nothing.
		switch (unitType)
		{
			// Removing either character type destroys both the main and the sub character; unit is
			// ignored.
			case eUnitType.MAINCHARACTER:
			case eUnitType.SUBCHARACTER:
				DestroyAllCharacter();
				break;
			// All three enemy kinds go back to the enemy pool. The cast uses as, so a unit that is
			// not an Enemy becomes null and RemoveEnemy returns.
			case eUnitType.ENEMY:
			case eUnitType.ENEMY_PART:
			case eUnitType.ENEMY_SUMMON:
				if (unit != null) RemoveEnemy(unit as Enemy, useKillCount);
				break;
			case eUnitType.BIG_ENEMY:
				if (unit != null) RemoveBigEnemy(unit as BigEnemy);
				break;
			// Retires CurrentBoss whatever unit is passed.
			case eUnitType.BOSS:
				RemoveBoss();
				break;
			case eUnitType.PROJECTILE:
				// With no unit given, every listed projectile is made to die instead.
				if (unit != null)	RemoveProjectile(unit as Projectile);
				else RemoveAllProjectile();
				break;
			case eUnitType.ITEM:
				// A null unit is passed on unchanged; RemoveItem returns on null.
				RemoveItem(unit as Item);
				break;
		}
	}
	#region Remove Projectile
	/// <summary>
	/// Despite its name, a hit dequeues the projectile, so the caller takes it and it is no longer
	/// pooled.
	/// </summary>
	public Projectile IsInProjectilePool(int key)
	{
		if (releaseProjectilePool == null)	return null;
		if (releaseProjectilePool.ContainsKey(key))
		{
			if (releaseProjectilePool[key].Count > 0)
			{
				return releaseProjectilePool[key].Dequeue();
			}
			else return null;
		}
		return null;
	}
	#endregion
	#region Private Remove Function
	/// <summary>
	/// 메인 캐릭터 파괴
	/// </summary>
	private void DestroyMainCharacter()
	{
		if (UnitControlManager.Instance.MainCharacter == null)		return;
		// Unity's Destroy takes effect at the end of the current frame, so the object may still be
		// reached this frame even though the reference is cleared at once.
		Destroy(UnitControlManager.Instance.MainCharacter.gameObject);
		UnitControlManager.Instance.MainCharacter = null;
	}

	/// <summary>
	/// 서브 캐릭터 파괴
	/// </summary>
	private void DestroySubCharacter()
	{
		if (UnitControlManager.Instance.SubCharacter == null)		return;
		Destroy(UnitControlManager.Instance.SubCharacter.gameObject);
		UnitControlManager.Instance.SubCharacter = null;
	}

	/// <summary>
	/// 모든 캐릭터 파괴
	/// </summary>
	private void DestroyAllCharacter()
	{
		// Each step returns on its own when that character is already null, so calling this with
		// one or both missing is harmless.
		DestroyMainCharacter();
		DestroySubCharacter();
	}

	/// <summary>
	/// 적 유닛 파괴
	/// </summary>
	private void RemoveEnemy(Enemy enemy, bool useKillCount = true)
	{
		if (enemy == null || UnitControlManager.Instance.EnemyList == null) return;
		// Summons are accepted without the EnemyList check because they are never added to it;
		// every other type must already be listed.
		if (enemy.unitType != eUnitType.ENEMY_SUMMON && !UnitControlManager.Instance.EnemyList.Contains(enemy))		return;
		// Blocks double removal: an enemy still waiting in dieEnemyPool, or already in its release
		// queue, is ignored, so it is never queued twice.
		if (dieEnemyPool.Contains(enemy))		return;

		//재사용, 파괴할 유닛 리스트에 추가
		int key = enemy.EnemyInfo.Index;
		if (releaseEnemyPool == null)	releaseEnemyPool = new Dictionary<int, Queue<Enemy>>();
		if (!releaseEnemyPool.ContainsKey(key)) releaseEnemyPool.Add(key, new Queue<Enemy>());
		if (releaseEnemyPool[key].Contains(enemy))		return;
		enemy.transform.parent = null;
		// Back in the pool at once, so CreateEnemy can hand it out again before LateUpdate runs.
		releaseEnemyPool[key].Enqueue(enemy);

		if (enemy.unitType == eUnitType.ENEMY)
		{
			// Only ENEMY units are queued for delayed list removal and reported. Parts and summons
			// just return to the pool.
			dieEnemyPool.Enqueue(enemy);
			if(onEnemyRemove != null) onEnemyRemove(enemy, useKillCount);
		}
	}

	/// <summary>
	/// 중간 보스 유닛 파괴
	/// </summary>
	private void RemoveBigEnemy(BigEnemy enemy)
	{
		if (enemy == null || UnitControlManager.Instance.BigEnemyList == null) return;
		// Unlike RemoveEnemy, nothing here checks whether this instance is already in its release
		// queue.
		if (!UnitControlManager.Instance.BigEnemyList.Contains(enemy))		return;
		//재사용, 파괴할 유닛 리스트에 추가
		int key = enemy.EnemyInfo.Index;
		if (releaseBigEnemyPool == null)	releaseBigEnemyPool = new Dictionary<int, Queue<BigEnemy>>();
		if (!releaseBigEnemyPool.ContainsKey(key)) releaseBigEnemyPool.Add(key, new Queue<BigEnemy>());
		enemy.transform.parent = null;
		releaseBigEnemyPool[key].Enqueue(enemy);

		if (enemy.unitType == eUnitType.BIG_ENEMY)
		{
			// Unlisted at once through its stored node, with no deferral through LateUpdate.
			UnitControlManager.Instance.BigEnemyList.Remove(enemy.listNode);
			if (onEnemyRemove != null) onEnemyRemove(enemy);
		}
	}

	/// <summary>
	/// 보스 유닛 파괴
	/// </summary>
	private void RemoveBoss()
	{
		if (UnitControlManager.Instance.CurrentBoss == null)			return;
		//	파괴할 유닛 리스트에 추가
		if(bossPool == null) bossPool = new Dictionary<int, Boss>();
		// Keyed by BossInfo.Index. If a boss with that index is already pooled, the current one is
		// not stored.
		if (!bossPool.ContainsKey(UnitControlManager.Instance.CurrentBoss.BossInfo.Index))
			bossPool.Add(UnitControlManager.Instance.CurrentBoss.BossInfo.Index,
						 UnitControlManager.Instance.CurrentBoss.GetComponent<Boss>());

		if (onBossRemove != null) onBossRemove();
		UnitControlManager.Instance.CurrentBoss = null;
	}

	/// <summary>
	/// 발사체 삭제
	/// </summary>
	private void RemoveProjectile(Projectile projectile)
	{
		if (projectile == null)			return;
		// The projectile is unlinked through its stored node; it is queued for reuse whether or
		// not it was listed.
		if (UnitControlManager.Instance.ProjectileList.Contains(projectile))
			UnitControlManager.Instance.ProjectileList.Remove(projectile.thisNode);


		//재사용, 파괴할 유닛 리스트에 추가
		int key = projectile.PrefabName.GetHashCode();
		if (releaseProjectilePool == null)	releaseProjectilePool = new Dictionary<int, Queue<Projectile>>();
		if (!releaseProjectilePool.ContainsKey(key)) releaseProjectilePool.Add(key, new Queue<Projectile>());
		releaseProjectilePool[key].Enqueue(projectile);
	}

	/// <summary>
	/// 발사체 모두 삭제
	/// </summary>
	public void RemoveAllProjectile()
	{
		if (UnitControlManager.Instance.ProjectileList == null)		return;
		// An empty or missing list leaves nothing to do.
		if (UnitControlManager.Instance.ProjectileList.Count == 0)	return;

		LinkedListNode<Projectile> projectileNode = UnitControlManager.Instance.ProjectileList.First;
		while (projectileNode != null)
		{
			Projectile projectile = projectileNode.Value;
			// Next is read before the projectile is handled, so the walk continues even if
			// handling it unlinks its node.
			projectileNode = projectileNode.Next;
			// Null entries and the five skill-effect create types are left alone. Every other
			// projectile whose GameObject is active is told to ForceDie.
			if (projectile == null)
			{
			}
			else if (projectile.projectileCreateType == eProjectileCreateType.SKILLEFFECT)
			{
			}
			else if (projectile.projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL)
			{
			}
			else if (projectile.projectileCreateType == eProjectileCreateType.SKILLEFFECT_EFFECT)
			{
			}
			else if (projectile.projectileCreateType == eProjectileCreateType.SKILLEFFECT_TARGET)
			{
			}
			else if (projectile.projectileCreateType == eProjectileCreateType.SKILLEFFECT_KILL_NONETARGET)
			{
			}
			else if (projectile.gameObject.activeSelf)		projectile.ForceDie();
		}
	}

	/// <summary>
	/// 아이템 삭제
	/// </summary>
	private void RemoveItem(Item item)
	{
		if (item == null || UnitControlManager.Instance.ItemList == null) return;
		if (UnitControlManager.Instance.ItemList.Contains(item))
			UnitControlManager.Instance.ItemList.Remove(item.thisNode);

		//재사용, 파괴할 유닛 리스트에 추가
		int key = item.ItemInfo.Index;
		if (releaseItemPool == null)	releaseItemPool = new Dictionary<int, Queue<Item>>();
		if (!releaseItemPool.ContainsKey(key)) releaseItemPool.Add(key, new Queue<Item>());
		releaseItemPool[key].Enqueue(item);
	}
	#endregion
	#endregion

	/// <summary>
	/// Drops the enemy, projectile and item pools, the projectile, item and enemy prefab caches,
	/// and bossPool. Create and Remove paths that later find one of these null allocate a new
	/// dictionary.
	/// </summary>
	public void Release()
	{
		if (releaseEnemyPool != null)
		{
			releaseEnemyPool.Clear();
			releaseEnemyPool = null;
		}

		if (releaseProjectilePool != null)
		{
			releaseProjectilePool.Clear();
			releaseProjectilePool = null;
		}

		if (releaseItemPool != null)
		{
			releaseItemPool.Clear();
			releaseItemPool = null;
		}

		if (projectileObject != null)
		{
			projectileObject.Clear();
			projectileObject = null;
		}

		if (itemObject != null)
		{
			itemObject.Clear();
			itemObject = null;
		}

		if (enemyObject != null)
		{
			enemyObject.Clear();
			enemyObject = null;
		}

		if (bossPool != null)
		{
			bossPool.Clear();
			bossPool = null;
		}

		// With the caches cleared, prefabs that nothing else references become eligible for
		// unloading.
		Resources.UnloadUnusedAssets();
	}

	#region Unity Event Function
	/// <summary>
	/// Clears the static reference so Instance reports null once this component is gone.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}

	void LateUpdate()
	{
		// Needs UnitControlManager and its EnemyList; otherwise the queue is kept for a later
		// frame.
		if (dieEnemyPool.Count > 0 && UnitControlManager.Instance != null)
		{
			if (UnitControlManager.Instance.EnemyList != null)
			{
				while (dieEnemyPool.Count > 0)
				{
					Enemy dieEnemy = dieEnemyPool.Dequeue();
					// An enemy leaves EnemyList only when no queue exists for its index or its
					// queue still holds it. If CreateEnemy dequeued and reused it since
					// RemoveEnemy, it is left in EnemyList.
					if (releaseEnemyPool == null || !releaseEnemyPool.ContainsKey(dieEnemy.EnemyInfo.Index)
						|| releaseEnemyPool[dieEnemy.EnemyInfo.Index].Contains(dieEnemy))
						UnitControlManager.Instance.EnemyList.Remove(dieEnemy);
				}
			}
		}
	}
	#endregion
}
