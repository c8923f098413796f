/*
 * Holds one stage's sequence of StageNode prefabs and plays them one at a time. Init starts two
 * coroutines. The first instantiates each named node under this object, hides it, wires the clear
 * callback and drop table index, and initializes it. The second pre-creates the listed enemies,
 * big enemies and bosses, then releases its loading step. StartStage shows and plays the node at
 * the current index, NextStage releases that node and moves on, and IsStageFinish tells whether
 * the current node is the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static UnityEngine.DataTable;



public class StageGroup : MonoBehaviour 
{
	public eMapType mapType;

    public int[] dropItemTableIndex;

	/// <summary>
	/// Resources folder prefix; each entry of nodeNameList is appended to it to load a node prefab.
	/// </summary>
	private const string path = "Prefabs/StagePhase/";

	public List<string> nodeNameList;

	public StageNode[] nodeList = null;

	public List<int> enemyIndex;

	public List<int> bigEnemyIndex;

	public List<int> bossIndex;

	private int currentIndex = 0;
	/// <summary>
	/// currentIndex selects the node in nodeList; currentStep counts StartStage calls and is not
	/// changed by NextStage.
	/// </summary>
	private int currentStep = 0;

	public int CurrentIndex
	{
		get { return currentIndex; }
	}

	public int CurrentStep
	{
		get { return currentStep; }
	}

	public StageNode CurrentNode
	{
		get
		{
			// Past the last node this returns null instead of throwing.
			if (nodeList.Length > currentIndex)
			{
				return nodeList[currentIndex];
			}
			return null;
		}
	}

	private string _backGround = "Cloud_BG";
	public string backGround
	{
		get
		{
			// The name is used by StageManager both as a resource path suffix and as its
			// dictionary key; SpaceMap_night reuses Space_BG and unlisted types fall back to
			// Cloud_BG.
			switch (mapType)
			{
				case eMapType.CloudMap:{_backGround = "Cloud_BG";}break; 

				case eMapType.CloudMap_night:{_backGround = "Cloud_night_BG";}break; 

				case eMapType.CityMap:{_backGround = "Citymap_BG";}break; 

				case eMapType.CityMap_night:{_backGround = "Citymap_night_BG";}break; 

				case eMapType.IceMap:{_backGround = "Icemap_BG";}break; 

				case eMapType.IceMap_night:{_backGround = "Icemap_night_BG";}break; 

				case eMapType.SpaceMap:{_backGround = "Space_BG";}break; 

				case eMapType.SpaceMap_night:{_backGround = "Space_BG";}break; 

				case eMapType.ForestMap:{_backGround = "Forest_BG";}break; 

				case eMapType.ForestMap_night:{_backGround = "Forest_night_BG";}break; 

				case eMapType.DesertMap:{_backGround = "Desert_BG";}break; 

				case eMapType.DesertMap_night:{_backGround = "Desert_night_BG";}break; 

				default:{_backGround = "Cloud_BG";}break; 
			}
			
			return _backGround;
		}
	}

	IEnumerator LoadStageNode(StageNode.OnStageNodeClearDelegate onClear)
	{
		nodeList = new StageNode[nodeNameList.Count];
		for (int i=0; i<nodeNameList.Count; ++i)
		{
			// Nodes load one per frame in list order, so nodeList index i matches nodeNameList
			// entry i.
			GameObject clone = (GameObject)Object.Instantiate( Resources.Load(path + nodeNameList[i]));
			clone.transform.parent = transform;
			clone.transform.localPosition = Vector3.zero;
			
			StageNode node = clone.GetComponent<StageNode>();
			if (node == null)
			{
				continue;
			}
			
			nodeList[i] = node;
			
			yield return 0;
		}
		
		// Runs once, after every node prefab has been instantiated.
		Resources.UnloadUnusedAssets();

        for (int i = 0; i < nodeList.Length; ++i)
        {
            nodeList[i].gameObject.SetActive(false);
            nodeList[i].onStageNodeClear = onClear;
            // When dropItemTableIndex is shorter than the node list, later nodes keep their own
            // DropItemTableIndex; with 2 entries and 3 nodes, node 2 is left as is.
            if (dropItemTableIndex.Length > i) nodeList[i].DropItemTableIndex = dropItemTableIndex[i];
            nodeList[i].Init();
            yield return 0;
        }
	}

	IEnumerator PreMakeEnemy()
	{
		for (int i = 0; i < enemyIndex.Count; ++i)
		{
			ST_ENEMY enemyInfo = DataManager.Instance.GetEnemyTable(enemyIndex[i]);
			if (enemyInfo == null)
			{
				continue;
			}
            Enemy enemy = UnitManager.Instance.PreCreateEnemy(enemyInfo, eUnitType.ENEMY, 1);

			// Yields a frame on every even index after 0, so with 5 ids the loop pauses at the
			// third and fifth; a skipped id does not yield because continue comes first.
			if (i > 0 && i % 2 == 0)
			{
				yield return 0;
			}
			StartCoroutine(enemy.PreCreateProjectileCoroutine());

            CameraManager.Instance.SetLoadingPercent(0.5f);
		}

		for (int i = 0; i < bigEnemyIndex.Count; ++i)
		{
			ST_BIG_ENEMY enemyInfo = DataManager.Instance.GetBigEnemyTable(bigEnemyIndex[i]);
			if (enemyInfo == null)
			{
				continue;
			}
			if (i > 0 && i % 2 == 0)
			{
				yield return 0;
			}
			BigEnemy bigEnemy = UnitManager.Instance.PreCreateBigEnemy(enemyInfo, 1);

			StartCoroutine(bigEnemy.PreCreateProjectileCoroutine());

            // Per big enemy, 5 is reported outside a boss raid and 0.5 in one; bosses below report
            // 10 or 1 the same way.
            if (!DataManager.Instance.GetGlobalGameData.IsBossRaid)
            {
                CameraManager.Instance.SetLoadingPercent(5);
            }
            else
            {
                CameraManager.Instance.SetLoadingPercent(0.5f);
            }
        }

        for (int i = 0; i < bossIndex.Count; ++i)
        {
            ST_BOSS enemyInfo = DataManager.Instance.GetBossTable(bossIndex[i]);
            if (enemyInfo == null)
            {
                continue;
            }
            Boss boss = UnitManager.Instance.PreCreateBoss(enemyInfo);

            if (i > 0 && i % 2 == 0)
            {
                yield return 0;
            }
            StartCoroutine(boss.PreCreateProjectileCoroutine());

            if (!DataManager.Instance.GetGlobalGameData.IsBossRaid)
            {
                CameraManager.Instance.SetLoadingPercent(10);
            }
            else
            {
                CameraManager.Instance.SetLoadingPercent(1);
            }
        }

		yield return new WaitForSeconds(0.1f);
		// Undoes the LoadingStep increment made in Init, only after all three loops and a short
		// wait have finished.
		if ( GameSceneManager.Instance != null )
			GameSceneManager.Instance.LoadingStep--;
	}
	
	public void Init(StageNode.OnStageNodeClearDelegate onClear)
	{
		// StartCoroutine runs LoadStageNode up to its first yield right away; the remaining nodes
		// load on later frames, so nodeList may still be filling when Init returns.
		StartCoroutine(LoadStageNode(onClear));
		currentIndex = 0;
		currentStep = 0;

		// Marks one pending loading step, cleared at the end of PreMakeEnemy.
		if ( GameSceneManager.Instance != null )
			GameSceneManager.Instance.LoadingStep++;

		StartCoroutine( PreMakeEnemy() );
	}

	public void StartStage()
	{
		// The first node is not given Init here because LoadStageNode already called Init on every
		// node.
		nodeList[currentIndex].gameObject.SetActive(true);
		nodeList[currentIndex].PlayStage();
		currentStep++;
	}

	public void NextStage()
	{
		// Later nodes get Init again below, on top of the call made while loading.
		nodeList[currentIndex].Release();
		nodeList[currentIndex].gameObject.SetActive(false);
		currentIndex++;
		// Running off the end calls Release and leaves currentIndex equal to the node count.
		if (nodeList.Length <= currentIndex)
		{
            Release();
        }
        else
        {
            nodeList[currentIndex].gameObject.SetActive(true);
            nodeList[currentIndex].Init();
            nodeList[currentIndex].PlayStage();
        }
	}

	public bool IsStageFinish()
	{
		// True when the current node is the last: with 3 nodes, currentIndex 2 gives 3 <= 3.
		if (nodeList.Length <= currentIndex + 1)
        {
            return true;
        }

		return false;
	}

	public void Release()
	{
		
	}
}
