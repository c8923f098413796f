// Stand-in for UnityEngine.Coroutine: a running coroutine (a stack of nested iterators) and what it waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal bool done;

		internal override bool keepWaiting { get { return !done; } }
	}
}
