// Stand-in for UnityEngine.ParticleSystem: plain values, emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		public float duration { get { return 5f; } }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Empty here; Unity removes live particles.
		/// </summary>
		public void Clear() { }
	}
}
