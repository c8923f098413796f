/*
 * Prepares a DataManager for stage testing before the stage scene runs. It loads saved data and
 * sets the two pilots, and either picks stageIndex or builds the node list of the Stage100 group.
 */
using UnityEngine;
using System;
public class DesignDataTable : MonoBehaviour
{
	public GameObject data;
    public int mainPilotIndex;
    public int subPilotIndex;
    public E e;
    public enum E
    {
        NONE = 0,
        SELECT = 1
    }
    public int stageIndex;
    public StageNode[] node;
    /// <summary>
    /// Resources path of the stage group that SELECT mode fills in.
    /// </summary>
    readonly string PATH = "Prefabs/Stage/Stage100";
		
	void Awake ()
    {
        Init();
	}

    void Init()
    {
        // The data object is kept across scene loads, so the stage scene finds this DataManager.
        DontDestroyOnLoad(data);
        DataManager dataMgr = data.GetComponent<DataManager>();
        dataMgr.LoadToPlayerPrefabs();
        dataMgr.GetInGameData.Init(true);
        dataMgr.GetInGameData.mainCharIndex = mainPilotIndex;
        dataMgr.GetInGameData.subCharIndex = subPilotIndex;

        if(e == E.NONE)
        {
            dataMgr.GetInGameData.stageSelectIndex = stageIndex;
        }
        else
        {
            dataMgr.GetInGameData.stageSelectIndex = 100;
            // The loaded prefab asset is changed in memory, so objects instantiated from it later
            // in the session get this node list.
            GameObject stage100 = Resources.Load(PATH) as GameObject;
            stage100.name = "Stage100";
            StageGroup group100 = stage100.GetComponent<StageGroup>();
            group100.nodeNameList.Clear();
            for(int i=0; i < node.Length; i++)
            {
                // Each name is the node's ToString up to its first space, so "A B" gives "A".
                string nodeName = node[i].ToString().Substring(0, node[i].ToString().IndexOf(" "));
                group100.nodeNameList.Add(nodeName);
            }
        }
    }
}
