// Stand-in for UnityEngine.MonoBehaviour: script base with coroutines and Invoke (the life cycle is driven by Engine).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Carries only the coroutine and Invoke calls of Unity's MonoBehaviour, not its other members.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, null); }
		public void Invoke(string methodName, float time) { Coroutines.Invoke(this, methodName, time); }
	}
}
