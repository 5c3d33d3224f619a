// Stand-in of the Unity engine (UnityEngine.AudioSource): plays a clip, as far as its state goes; no
// sound comes out. The stand-in's clips hold no samples, so a clip that doesn't loop has played out
// at once, and only a looping clip plays until stopped.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool mPlaying;
		bool mPaused;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
		}

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }

		public bool isPlaying
		{
			get { return mPlaying && loop && clip != null; }
		}

		public void Play()
		{
			mPlaying = true;
		}

		public void Stop()
		{
			mPlaying = false;
			mPaused = false;
		}

		public void Pause()
		{
			mPaused = mPlaying;
			mPlaying = false;
		}

		public void UnPause()
		{
			mPlaying = mPlaying || mPaused;
			mPaused = false;
		}

		// Would play the clip once at the point, from an object of its own.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}
}
