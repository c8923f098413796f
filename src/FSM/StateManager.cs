/*
 * Pools StateGroup objects by the hash of their GameObject name. At Start it scans its child
 * groups, keeps each one as the template in stateMap, deactivates it and seeds its pool with the
 * template itself plus one clone. GetStateGroup hands out a pooled group, or clones the template
 * when the pool is empty. RemoveStateGroup reparents, deactivates and re-pools a group.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace FSM
{
	public class StateManager : MonoBehaviour
	{
		Dictionary<int, StateGroup> stateMap = new Dictionary<int, StateGroup>();
		Dictionary<int, Queue<StateGroup> > sleepState = new Dictionary<int, Queue<StateGroup>>();
		
		static StateManager instance = null;

		public static StateManager Instance
		{
			get
			{
				return instance;
			}
		}

		public Dictionary<int, StateGroup> StateMap
		{
			get {return stateMap; }
		}
		
		void Awake () {
			// Awake also hands this manager to every StateMachine through the static setter.
			instance = this;
			StateMachine.StateManager = this;
		}
		
		void OnDestroy()
		{
			instance = null;
		}
		
		void Start()
		{
			Init();
		}
		
		public void Init()
		{
			StateGroup[] groups = GetComponentsInChildren<StateGroup>();

			for (int i = 0, max = groups.Length; i < max; ++i)
			{
				int nKey = groups[i].name.GetHashCode(); 
				
				groups[i].enabled = false;
				groups[i].gameObject.SetActive(false);
				stateMap[ nKey] = groups[i];
				
				sleepState[nKey] = new Queue<StateGroup>();
				// The template itself is the first group handed out, so two requests succeed
				// before any clone is made on demand.
				sleepState[nKey].Enqueue(groups[i]);
				
				GameObject go = Instantiate(groups[i].gameObject) as GameObject;
				go.transform.parent = transform;
				// The name is copied so the clone hashes to the same key; otherwise Instantiate
				// would append a suffix to it.
				go.name = groups[i].name;
				
				sleepState[nKey].Enqueue(go.GetComponent<StateGroup>());
				
				go.SetActive(false);
			}
		}
		
		public StateGroup GetStateGroup(string key)
		{
			return GetStateGroup( key.GetHashCode());
		}
		
		public StateGroup GetStateGroup(int hashKey)
		{
			if(stateMap.ContainsKey(hashKey) == false)
			{
				Debug.LogError( gameObject.name + "  Not Found StateGroup");
				return null;
			}
			
			StateGroup group;
			
			if (sleepState.ContainsKey(hashKey) && sleepState[hashKey].Count > 0)
			{
				group = sleepState[hashKey].Dequeue();
			}
			else
			{
				StateGroup prefab = stateMap[ hashKey];
				
				GameObject go = Instantiate( prefab.gameObject) as GameObject;
				go.name = prefab.name;
				group = go.GetComponent<StateGroup>();
				group.transform.parent = transform;
			}
			
			group.gameObject.SetActive( true);
			group.enabled = true;

			return group;
		}
		
		public void RemoveStateGroup(StateGroup group)
		{
			group.transform.parent = transform;
			group.gameObject.SetActive( false);
			group.enabled = false;
			
			int nKey = group.name.GetHashCode();
			
			if( !sleepState.ContainsKey( nKey) )
				sleepState[nKey] = new Queue<StateGroup>();
			
			sleepState[nKey].Enqueue( group);
		}

		public void RemovePool(string name)
		{
			RemovePool( name.GetHashCode());
		}

		public void RemovePool(int keyCode)
		{
			if (!sleepState.ContainsKey(keyCode))
			{
				return;
			}

			// IsRemoveState stays true until this key's pool is empty, checked once per frame, and
			// then for one more frame. Nothing here dequeues, so the pool empties only through
			// GetStateGroup calls.
			StartCoroutine(RemoveRoolCoroutine(keyCode));
		}

		public bool IsRemoveState
		{
			get;
			set;
		}

		IEnumerator RemoveRoolCoroutine(int keyCode)
		{
			IsRemoveState = true;

			while (sleepState[keyCode].Count > 0)
			{
				yield return 0;
			}

			yield return 0;

			IsRemoveState = false;
		}
	}
}
