// Stand-in for UnityEngine.Handheld: full-screen movies end at once (there is no screen).
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
	}
}
