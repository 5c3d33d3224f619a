// Stand-in of the Unity engine (UnityEngine.AnimationClip): a clip of the legacy animation system.
// The stand-in's clips hold no curves, so their length is 0; they keep the events added to them.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Replaced, never changed in place, so that a copy made by Instantiate keeps its own events.
		AnimationEvent[] mEvents = new AnimationEvent[0];

		public float length { get { return 0f; } }

		public void AddEvent(AnimationEvent evt)
		{
			AnimationEvent[] events = new AnimationEvent[mEvents.Length + 1];
			mEvents.CopyTo(events, 0);
			events[mEvents.Length] = evt;
			mEvents = events;
		}
	}
}
