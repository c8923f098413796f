// Stand-in for UnityEngine.RuntimePlatform (the stand-in runs as a Linux player).
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
