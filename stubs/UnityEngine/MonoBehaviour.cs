// Stand-in of the Unity engine (UnityEngine.MonoBehaviour).
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
	}
}
