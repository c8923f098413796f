// Stand-in for UnityEngine.Animation (legacy): keeps the last clip asked for, plays nothing (never "playing").
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		internal string lastPlayed;

		public bool Play() { return true; }
		public bool Play(string animation) { lastPlayed = animation; return true; }
		public void Stop() { }
		public bool isPlaying { get { return false; } }
	}
}
