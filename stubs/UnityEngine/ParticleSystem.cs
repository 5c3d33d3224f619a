// Stand-in of the Unity engine (UnityEngine.ParticleSystem): keeps its settings and whether it plays;
// no particle is made. It plays from Play until Stop or Pause.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool mPlaying;

		public ParticleSystem()
		{
			loop = true;
			startLifetime = 5f;
			startSize = 1f;
		}

		public bool loop { get; set; }
		public float startLifetime { get; set; }
		public float startSize { get; set; }

		// The length of one cycle in seconds.
		public float duration { get { return 5f; } }

		public bool isPlaying { get { return mPlaying; } }

		public void Play()
		{
			Play(true);
		}

		// withChildren: the particle systems under this one play too.
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.mPlaying = true;
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in Systems(true))
				ps.mPlaying = false;
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.mPlaying = false;
		}

		// Would remove the particles alive.
		public void Clear()
		{
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
