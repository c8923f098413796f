// Stand-in for UnityEngine.WaitForSeconds: resumes a coroutine once the given scaled time has passed.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
