// Stand-in for UnityEngine.AudioSource: plain values; a looping source plays until stopped, a one-shot is over after its frame.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;
		int playFrame;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return playing && (loop || Time.frameCount == playFrame); } }

		public void Play() { playing = true; playFrame = Time.frameCount; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
}
