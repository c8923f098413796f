namespace FSM
{
	/// <summary>
	/// Helpers shared by the path movers: the point index for a progress ratio along a path, and an
	/// easing curve.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// Index of the path point reached at progress t (0 = first point, 1 = last point). Below 1 it
		/// stops short of the last point, so a mover that snaps to the end on finishing never jumps back.
		/// </summary>
		public static int GetPathIndex(int pathLength, float t)
		{
			if (pathLength <= 1 || t <= 0f)
				return 0;

			if (t >= 1f)
				return pathLength - 1;

			return (int)(t * (pathLength - 1));
		}

		/// <summary>
		/// Circular ease-in from start to end: slow at first, fastest at t = 1.
		/// </summary>
		public static float easeInCirc(float start, float end, float t)
		{
			end -= start;
			return -end * ((float)System.Math.Sqrt(1f - t * t) - 1f) + start;
		}
	}
}
