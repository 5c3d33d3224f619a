// Stand-in of the Unity engine (UnityEngine.AudioListener): the ears of the scene; it hears nothing.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
