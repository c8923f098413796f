// Stand-in for UnityEngine.YieldInstruction: base of what a coroutine can yield; the runner waits while keepWaiting.
namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}
}
