// Stand-in for UnityEngine.KeyCode: the keys the scripts read.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, A = 97, D = 100, S = 115, W = 119
	}
}
