// Stand-in of the Unity engine (UnityEngine.Animation): the legacy animation component. It keeps its
// clips as named states and which of them play; it moves nothing. A state that doesn't loop has
// played out once its time reaches its length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> mStates = new List<AnimationState>();
		WrapMode mWrapMode;

		public Animation()
		{
			playAutomatically = true;
		}

		// The default clip, played by Play().
		public AnimationClip clip { get; set; }

		public bool playAutomatically { get; set; }

		public AnimationCullingType cullingType { get; set; }

		// Setting it sets the wrap mode of every state too.
		public WrapMode wrapMode
		{
			get { return mWrapMode; }
			set
			{
				mWrapMode = value;
				foreach (AnimationState state in mStates)
					state.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get { return mStates.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return mStates.Exists(Playing); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && Playing(state);
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState state = mStates.Find(s => s.clip == clip);
			if (state == null)
			{
				AddClip(clip, clip.name);
				state = this[clip.name];
			}
			return Play(state.name);
		}

		// Plays the state and stops the others of its layer; a state that already plays goes on from its time.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in mStates)
			{
				if (other != state && other.layer == state.layer)
					StopState(other);
			}
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		// Nothing is faded over time, so the state plays at once in full.
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		// Plays the state at the weight, beside the others.
		public void Blend(string animation, float targetWeight)
		{
			AnimationState state = this[animation];
			if (state == null)
				return;
			state.enabled = true;
			state.weight = targetWeight;
		}

		public void Stop()
		{
			foreach (AnimationState state in mStates)
				StopState(state);
		}

		public void Rewind()
		{
			foreach (AnimationState state in mStates)
				state.time = 0f;
		}

		// Would pose the object at the states' times; there is no pose to set.
		public void Sample()
		{
		}

		// Adds the clip as a state of that name, or gives the state of that name this clip.
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state != null)
			{
				state.clip = clip;
				return;
			}
			mStates.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return (state != null) ? state.clip : null;
		}

		public int GetClipCount()
		{
			return mStates.Count;
		}

		public void RemoveClip(string clipName)
		{
			mStates.RemoveAll(s => s.name == clipName);
		}

		// Over a copy of the states, so that the loop may add or remove clips.
		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(mStates).GetEnumerator();
		}

		bool Playing(AnimationState state)
		{
			if (!state.enabled)
				return false;
			WrapMode mode = (state.wrapMode != WrapMode.Default) ? state.wrapMode : mWrapMode;
			return mode == WrapMode.Loop || mode == WrapMode.ClampForever || state.time < state.length;
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.weight = 0f;
			state.time = 0f;
		}
	}
}
