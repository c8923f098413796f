// Stand-in for the engine's coroutine and Invoke scheduler (internal): yield null, WaitForSeconds (scaled time),
// WaitForEndOfFrame, nested IEnumerator, Coroutine, and any YieldInstruction that keeps waiting (WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour mb, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, methodName = name };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); co.done = true; break; }
				if (co.done) break;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) co.resumeTime = Time.now + w.seconds;
				break;
			}
			if (!co.done) return;
			running.Remove(co);
			foreach (Coroutine waiting in running.ToArray())
				if (waiting.wait == (object)co && !waiting.done) Advance(waiting);
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForEndOfFrame) return false;
			if (co.wait is WaitForSeconds) return Time.frameCount >= co.resumeFrame && Time.now + 1e-5 >= co.resumeTime;
			if (co.wait is Coroutine other) return other.done;
			if (co.wait is YieldInstruction yi && yi.keepWaiting) return false;
			return Time.frameCount >= co.resumeFrame;
		}

		internal static void RunFrame()
		{
			foreach (Coroutine co in running.ToArray())
				if (!co.done && Ready(co)) Advance(co);
			foreach (var inv in invokes.ToArray())
				if (Time.now + 1e-5 >= inv.at)
				{
					invokes.Remove(inv);
					if (!inv.mb.destroyed) Engine.Call(inv.mb, inv.method);
				}
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine co in running.ToArray())
				if (!co.done && co.wait is WaitForEndOfFrame) Advance(co);
		}

		internal static void Stop(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)mb && (name == null || co.methodName == name)) { co.done = true; running.Remove(co); }
		}

		internal static void Invoke(MonoBehaviour mb, string method, float time) { invokes.Add((mb, method, Time.now + time)); }
		internal static void CancelInvokes(MonoBehaviour mb) { invokes.RemoveAll(i => i.mb == (object)mb); }
	}
}
