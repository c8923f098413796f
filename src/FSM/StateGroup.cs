/*
 * Runs a graph of states: Play queues the root indices, and each LateUpdate ends states that are
 * done, tests the children of the rest and begins queued states at the end of the pass.
 * enableStateCount is begun minus ended states, and reaching zero raises onStateGroupEnd, which
 * StateMachine wires to schedule the group's removal. Init must precede Play to reset the counter,
 * queue and states.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	public class StateGroup : MonoBehaviour
	{
		public delegate void OnGroupEndHandler( StateGroup group);
		public OnGroupEndHandler onStateGroupEnd;
		
		public StateMachine parentMachine;
		public List<BaseState> stateList = new List<BaseState>();
		public List<int> root = new List<int>();
		public bool saveToManager = true;
		
		/// <summary>
		/// Begun (dequeued) minus ended states; zero ends the group.
		/// </summary>
		private int enableStateCount = 0;
		/// <summary>
		/// Pending state indices, drained only at the end of LateUpdate so states start after the
		/// current pass.
		/// </summary>
		private Queue<int> addState = new Queue<int>();

		public enum TimeMode
		{
			LocalTime,
			GroupTime,
			RELATIVE = LocalTime,	// counted from the parent state's begin
		}

		public TimeMode timeMode;
		
		[HideInInspector]
		public float startTime = 0f;

		public HashCodePair layer = new HashCodePair();
		
		public Dictionary<int, int> intValue = new Dictionary<int, int>();
		public Dictionary<int, float> floatValue = new Dictionary<int, float>();
		public Dictionary<int, bool> boolValue = new Dictionary<int, bool>();
		public Dictionary<int, MonoBehaviour> monoValue = new Dictionary<int, MonoBehaviour>();
		public Dictionary<int, object> objectValue = new Dictionary<int, object>();

		public void Init()
		{
			enableStateCount = 0;
			addState.Clear();
			
			for (int i = 0; i < stateList.Count; i++)
			{
				stateList[i].Init();
			}
			
			// Only intValue is cleared; the other stores keep their values across Init.
			intValue.Clear();
		}

		public void Play()
		{
			if( timeMode == TimeMode.GroupTime)
			{
				for( int i = 0; i < stateList.Count; i++)
				{
					// GroupTime starts every state's timer here, giving all states one shared
					// origin.
					startTime = GameTimer.time;
					stateList[i].StartTimer();
				}
			}

			for (int i = 0; i < root.Count; i++)
			{
				AddState(root[i]);
			}
		}
		
		void Update()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				if (stateList[i].Enable)
				{
					stateList[i].Update();
				}
			}
		}
		
		void LateUpdate()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				if (stateList[i].Enable)
				{
					stateList[i].LateUpdate();

					// A childless state ends here once it either doesn't wait to finish or has
					// finished; other states go on to have their children tested.
					if( !stateList[i].waitToFinish)
					{
						if (stateList[i].childIndex.Count == 0)
						{
							RemoveState(i);
							continue;
						}
					}
					else if( stateList[i].IsFinish())
					{
						if (stateList[i].childIndex.Count == 0)
						{
							RemoveState(i);
							continue;
						}
					}
					
					ConditionCheck( i);
				}
			}
			
			while (addState.Count > 0)
			{
				int index = addState.Dequeue();
				
				stateList[index].BeginState();
				
				// LocalTime starts the children's timers when their parent begins.
				if( timeMode == TimeMode.LocalTime)
				{
					for( int i = 0; i < stateList[index].childIndex.Count; i++)
					{
						int childStateID = stateList[index].childIndex[i];
						BaseState child = stateList[childStateID];
						child.StartTimer();
					}
				}
				
				enableStateCount++;
			}
			
			// An empty root list ends the group on its first LateUpdate, since nothing was ever
			// begun.
			if( enableStateCount == 0)
			{
				if( onStateGroupEnd != null)
				{
					onStateGroupEnd(this);
				}
			}
		}
		
		/// <summary>
		/// While the parent hasn't finished, only children with ignoreFinish are tested. Any
		/// passing child ends the parent; ChoiceOnlyOne stops at the first pass in childIndex
		/// order.
		/// </summary>
		void ConditionCheck(int stateID)
		{
			bool finishState = true;
			if (stateList[stateID].waitToFinish)
			{
				if (!stateList[stateID].IsFinish())
				{
					finishState = false;
				}
			}
			
			bool removeState = false;
			
			for (int i = 0; i < stateList[stateID].childIndex.Count; ++i)
			{
				int childStateID = stateList[stateID].childIndex[i];
				
				BaseState child = stateList[childStateID];
				
				if ((finishState == false) && (child.ignoreFinish == false))
				{
					continue;
				}

				if (child.CheckCondition())
				{
					// A disabled child is queued once per frame; an already enabled one gets
					// BeginState again at once, leaving the counter unchanged.
					if( !child.Enable)
					{
						if( !addState.Contains(childStateID))
							AddState(childStateID);
					}
					else
					{
						child.BeginState();
					}

					removeState = true;

					if( stateList[stateID].behaviourType == BaseState.BehaviourType.ChoiceOnlyOne)
						break;
				}
			}
			
			if (removeState)
			{
				RemoveState(stateID);
			}
		}
		
		void AddState(int stateID)
		{
			addState.Enqueue(stateID);
			return;
		}
		
		/// <summary>
		/// Called only for enabled states, from LateUpdate and ConditionCheck.
		/// </summary>
		void RemoveState(int stateID)
		{
			stateList[stateID].EndState();
			
			enableStateCount--;
		}

		//<group begin
		public void SetIntValue( int hashKey, int n) { intValue[ hashKey] = n;}
		/// <summary>
		/// Missing int keys return 0 silently; the float, bool and mono getters log an error
		/// instead.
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
		//< group end
	}
}
