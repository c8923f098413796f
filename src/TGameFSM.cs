/// <summary>
/// This generic skill state machine caches one state per key in m_initState and runs the active
/// states held in m_lstCurrentState. AddState and RemoveState only queue keys. PrevUpdate applies
/// the queued adds (Init, BeginState, StartState), runs PrevUpdateState on every active state, then
/// applies the queued removes, releasing the first match for each. If a key is already active or
/// queued, AddState makes a running copy for Copy-type states, or restarts the cached instance for
/// Overlap-type states. The immediate variants act at once; LateUpdate and PostUpdate just forward
/// to the active states, and subclasses supply InitState.
/// </summary>
public abstract class TGameFSM<T> where T : System.IComparable, System.IConvertible, System.IFormattable
{
	public System.Collections.Generic.Dictionary<T, TSkillState<T>> m_initState = new System.Collections.Generic.Dictionary<T, TSkillState<T>>();
	public System.Collections.Generic.List<TSkillState<T>> m_lstCurrentState = new System.Collections.Generic.List<TSkillState<T>>();
	protected System.Collections.Generic.Queue<T> m_queueAddState = new System.Collections.Generic.Queue<T>();
	protected System.Collections.Generic.Queue<T> m_queueRemoveState = new System.Collections.Generic.Queue<T>();
	
	protected TGameFSM()
	{

	}

	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void LateUpdate()
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i) m_lstCurrentState[i].LateUpdateState();
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void PostUpdate()
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i) m_lstCurrentState[i].PostUpdateState();
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void PrevUpdate()
	{
		while (m_queueAddState.Count > 0)
		{
			T state = m_queueAddState.Dequeue();
			m_lstCurrentState.Add(m_initState[state]);
			m_initState[state].Init();
			m_initState[state].BeginState();
			m_initState[state].StartState();
		}

		for (int i = 0; i < m_lstCurrentState.Count; ++i) m_lstCurrentState[i].PrevUpdateState();

		while (m_queueRemoveState.Count > 0)
		{
			T state = m_queueRemoveState.Dequeue();

			for (int i = 0; i < m_lstCurrentState.Count; ++i)
			{
				if (m_lstCurrentState[i].State.Equals(state) == true)
				{
					m_lstCurrentState[i].Release();
					m_lstCurrentState.RemoveAt(i);
					break;
				}
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void RemoveStateImmediate(T state)
	{
		if (m_queueRemoveState.Contains(state) == true) return;

		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				m_lstCurrentState[i].Release();
				m_lstCurrentState.RemoveAt(i);
				break;
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void RemoveState(T state)
	{
		if (m_queueRemoveState.Contains(state) == true) return;
		m_queueRemoveState.Enqueue(state);
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void ReleaseState(T state)
	{
		if (m_initState.ContainsKey(state))
		{
			if (m_lstCurrentState.Contains(m_initState[state])) m_lstCurrentState.Remove(m_initState[state]);
			m_initState.Remove(state);
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void AddStateImmediate(T state, params object[] arg)
	{
		if (!m_initState.ContainsKey(state)) InitState(state);

		m_lstCurrentState.Add(m_initState[state]);
		m_initState[state].m_arg = arg;
		m_initState[state].m_caller = this;
		m_initState[state].Init();
		m_initState[state].BeginState();
		m_initState[state].StartState();
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void AddState_PrevStateIgnore(T state, params object[] arg)
	{
		bool isTrue = false;
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				isTrue = true;
				break;
			}
		}
		if (isTrue == true)
		{
			m_initState[state].BeginState();
			return;
		}
		if (!m_initState.ContainsKey(state)) return;

		m_initState[state].m_arg = arg;
		m_queueAddState.Enqueue(state);
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void AddState(T state, params object[] arg)
	{
		if (!m_initState.ContainsKey(state)) InitState(state);
		if (m_queueRemoveState.Contains(state) == true) return;

		if (CheckState(state) == true)
		{
			if (m_initState[state].m_behaviourType == TSkillState<T>.eBehaviourType.Copy)
			{
				TSkillState<T> stateInstance = m_initState[state].Copy();
				stateInstance.m_arg = arg;
				stateInstance.m_caller = this;
				m_lstCurrentState.Add(stateInstance);
				stateInstance.Init();
				stateInstance.BeginState();
				stateInstance.StartState();
			}
			else if (m_initState[state].m_behaviourType == TSkillState<T>.eBehaviourType.Overlap)
			{
				if (m_queueAddState.Contains(state) == false)
				{

					TSkillState<T> stateInstance = m_initState[state];
					stateInstance.Init();
					stateInstance.BeginState();
					stateInstance.StartState();
				}
			}

			return;
		}
		
		m_initState[state].m_arg = arg;
		m_initState[state].m_caller = this;
		m_queueAddState.Enqueue(state);
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void Clear()
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			m_lstCurrentState[i].EndState();
			m_lstCurrentState[i].Release();
		}
		m_lstCurrentState.Clear();
		m_queueAddState.Clear();
		m_queueRemoveState.Clear();
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public bool IsExists(T state)
	{
		return m_initState.ContainsKey(state);
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public bool CheckState(T state)
	{
		if (m_queueAddState.Contains(state) == true) return true;
		
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				if (m_queueRemoveState.Contains(state)) return false;
				return true;
			}
		}

		return false;
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public TSkillState<T> GetState(T state)
	{
		int count = m_lstCurrentState.Count;
		for (int i = 0; i < count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				return m_lstCurrentState[i];
			}
		}
		return null;
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void EndSkill(T state)
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				m_lstCurrentState[i].EndState();
				m_lstCurrentState[i].Release();
				m_lstCurrentState.RemoveAt(i);
				break;
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void ReleaseSkill(T state)
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_lstCurrentState[i].State.Equals(state) == true)
			{
				m_lstCurrentState[i].Release();
				m_lstCurrentState.RemoveAt(i);
				break;
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public void Release()
	{
		for (int i = 0; i < m_lstCurrentState.Count; ++i)
		{
			if (m_queueRemoveState.Contains(m_lstCurrentState[i].State)) continue;
			
			m_lstCurrentState[i].EndState();
		}
		m_lstCurrentState.Clear();

		m_queueAddState.Clear();
		m_queueRemoveState.Clear();
		m_initState.Clear();
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public int GetLstCount()
	{
		return m_queueAddState.Count;
	}

	public bool IsEmptyState()
	{
		return m_lstCurrentState.Count == 0;
	}

	public abstract void InitState(T state);
}
