// Stand-in of the Unity engine (UnityEngine.Behaviour).
namespace UnityEngine
{
	public class Behaviour : Component
	{
	}
}
