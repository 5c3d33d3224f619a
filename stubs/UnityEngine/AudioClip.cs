// Stand-in of the Unity engine (UnityEngine.AudioClip): a sound asset. The stand-in's clips hold no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
