/*
 * Keeps active state groups keyed by the hash of each group's GameObject name, plus keyed int,
 * float, bool, MonoBehaviour and object values that conditions read. AddGroup takes groups from
 * the static StateManager pool, then parents, wires, initialises and plays them. Ending a group
 * only queues it; LateUpdate later disables it, unregisters it and pools it when saveToManager is
 * set. The static manager must be assigned before pool-backed calls, as StateManager's Awake does.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	public class StateMachine : MonoBehaviour
	{
		/// <summary>
		/// Shared by every machine and only settable through the property below.
		/// </summary>
		static StateManager stateManager = null;

		Dictionary<int, int> intValue = new Dictionary<int, int>();
		Dictionary<int, float> floatValue = new Dictionary<int, float>();
		Dictionary<int, bool> boolValue = new Dictionary<int, bool>();
		Dictionary<int, MonoBehaviour> monoValue = new Dictionary<int, MonoBehaviour>();
		Dictionary<int, object> objectValue = new Dictionary<int, object>();

		Dictionary<int, StateGroup> stateGroupDictionary = new Dictionary<int, StateGroup>();

		public static StateManager StateManager
		{
			set { stateManager = value; }
		}

		/// <summary>
		/// Checks the stores in the order int, float, bool, mono, object and returns the first hit
		/// boxed, so a key present in two stores reads as the earlier type; returns null if the key
		/// is absent.
		/// </summary>
		public object GetValue( int hashKey)
		{
			if(intValue.ContainsKey(hashKey) == true)
				return intValue[hashKey];
			if(floatValue.ContainsKey(hashKey) == true)
				return floatValue[hashKey];
			if(boolValue.ContainsKey(hashKey) == true)
				return boolValue[hashKey];
			if(monoValue.ContainsKey(hashKey) == true)
				return monoValue[hashKey];
			if(objectValue.ContainsKey(hashKey) == true)
				return objectValue[hashKey];

			return null;
		}

		public void SetIntValue( int hashKey, int n) { intValue[ hashKey] = n;}
		/// <summary>
		/// Absent int keys read as 0 without logging; the other typed getters log an error.
		/// </summary>
		public int GetIntValue( int hashKey) { return (intValue.ContainsKey(hashKey))? intValue[hashKey] : 0;}
		
		
		public void SetFloatValue( int hashKey, float f) { floatValue[ hashKey] = f;}
		public float GetFloatValue( int hashKey)
		{
			if(floatValue.ContainsKey(hashKey) == false)
			{
				Debug.LogError("floatValue.ContainsKey( " + hashKey + " ) == false");
				return 0f;
			}
			return floatValue[hashKey];
		}


		public void SetBoolValue( int hashKey, bool b) { boolValue[ hashKey] = b;}
		public bool GetBoolValue( int hashKey)
		{
			if(boolValue.ContainsKey(hashKey) == false)
			{
				Debug.LogError("boolValue.ContainsKey( " + hashKey + " ) == false");
				return false;
			}
			return boolValue[hashKey];
		}

		
		public void SetMonoValue( int hashKey, MonoBehaviour mono) { monoValue[ hashKey] = mono;}
		public MonoBehaviour GetMonoValue( int hashKey)
		{
			if(monoValue.ContainsKey(hashKey) == false)
			{
				Debug.LogError("monoValue.ContainsKey( " + hashKey + " ) == false");
				return null;
			}
			return monoValue[hashKey];
		}

		
		public void SetObjectValue( int hashKey, object o) { objectValue[ hashKey] = o;}
		public object GetObjectValue( int hashKey) { return (objectValue.ContainsKey(hashKey))? objectValue[hashKey] : null;}


		public int GetStateCount()
		{
			return stateGroupDictionary.Count;
		}
		
		void OnStateGroupEnd(StateGroup group)
		{
			RemoveGroup( group);
		}
		
		/// <summary>
		/// Filled by RemoveGroup and the group-end callback, and emptied in this machine's
		/// LateUpdate.
		/// </summary>
		Queue<StateGroup> removeGroup = new Queue<StateGroup>();
		
		void LateUpdate()
		{
			while (removeGroup.Count > 0)
			{
				StateGroup group = removeGroup.Dequeue();
				group.enabled = false;
				// Uses the same name-hash key that AddGroup registered the group under.
				stateGroupDictionary.Remove( group.name.GetHashCode());
				
				if( group.saveToManager)
				{
					stateManager.RemoveStateGroup(group);
				}
			}
		}
		
		public StateGroup FindStateGroup( string name)
		{
			int code = name.GetHashCode();
			return FindStateGroup( code);
		}
		
		public StateGroup FindStateGroup( int hashKey)
		{
			if (stateGroupDictionary.ContainsKey( hashKey) )
			{
				return stateGroupDictionary[ hashKey];
			}
			
			return null;
		}
		
		public void EnableStateGroupToLayer( int hashKey, bool enable)
		{
			foreach ( KeyValuePair<int, StateGroup> pair in stateGroupDictionary)
			{
				if( pair.Value.layer.hashKey == hashKey)
				{
					pair.Value.enabled = enable;
				}
			}

		}
		
		public void AddGroup(string name)
		{
			AddGroup( name.GetHashCode());
		}
		
		public void AddGroup( int hashKey)
		{
			StateGroup group = stateManager.GetStateGroup( hashKey);
			AddGroup( group, true);
		}
		
		/// <summary>
		/// If the name is already registered, the passed group goes back to the pool (when
		/// saveToManager is set) and the existing group replays. If the name is new, the group is
		/// registered, optionally parented here, has its end event hooked to RemoveGroup, and then
		/// runs Init and Play.
		/// </summary>
		public void AddGroup(StateGroup group, bool isChild = true)
		{
			group.gameObject.SetActive( true);
			group.enabled = true;
			
			int nKey = group.name.GetHashCode();
			
			if (stateGroupDictionary.ContainsKey(nKey))
			{
				if( group.saveToManager)
					stateManager.RemoveStateGroup( group);
				
				// Play without Init re-queues the roots while the earlier states and the counter
				// keep their values.
				stateGroupDictionary[nKey].Play();
			}
			else
			{
				stateGroupDictionary[nKey] = group;
				
				if( isChild)
					group.transform.parent = transform;
				
				group.onStateGroupEnd = OnStateGroupEnd;
				group.parentMachine = this;
				group.Init();
				group.Play();
			}
		}
		
		public void RemoveGroup(string name)
		{
			if (stateGroupDictionary.ContainsKey(name.GetHashCode()) == false)
			{
				return;
			}
			
			// Unknown names are ignored; known ones are only queued, so FindStateGroup still finds
			// them until the next LateUpdate.
			removeGroup.Enqueue(stateGroupDictionary[name.GetHashCode()]);
		}
		
		public void RemoveGroup(StateGroup group)
		{
			// There is no registration check: any group passed here is disabled in LateUpdate, and
			// pooled there if saveToManager is set.
			removeGroup.Enqueue( group);
		}

		
		public void SetEnable( string name, bool enable)
		{
			SetEnable( name.GetHashCode(), enable);
		}
		
		public void SetEnable( int hash, bool enable)
		{
			StateGroup group = FindStateGroup( hash);
			
			if( group == null)
				return;
			
			group.enabled = enable;
		}
		
		public void SetEnalbeAll(bool enable)
		{
			foreach ( KeyValuePair<int, StateGroup> pair in stateGroupDictionary)
			{
				pair.Value.enabled = enable;
			}
		}
		
		/// <summary>
		/// Pooled groups go back to the StateManager and the others are only deactivated; then
		/// registrations, pending removals and all five value stores are cleared.
		/// </summary>
		public void Release()
		{
			foreach ( KeyValuePair<int, StateGroup> pair in stateGroupDictionary)
			{
				if( pair.Value.saveToManager)
				{
					stateManager.RemoveStateGroup( pair.Value);
				}
				else
				{
					pair.Value.gameObject.SetActive( false);
					pair.Value.enabled = false;
				}
			}
			
			stateGroupDictionary.Clear();
			removeGroup.Clear();
			
			intValue.Clear();
			floatValue.Clear();
			boolValue.Clear();
			monoValue.Clear();
			objectValue.Clear();
		}
	}
}
