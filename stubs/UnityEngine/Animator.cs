// Stand-in for UnityEngine.Animator: keeps its parameters (triggers stay set), plays nothing, fires no events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		T Get<T>(string name) { return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public float GetFloat(string name) { return Get<float>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		/// <summary>
		/// Stays set here; Unity resets a trigger once a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void StopPlayback() { }
	}
}
