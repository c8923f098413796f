// Stand-in for UnityEngine.Screen: plain values (a 720x1280 portrait phone until SetResolution).
namespace UnityEngine
{
	public static class Screen
	{
		internal static int w = 720, h = 1280;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
	}
}
