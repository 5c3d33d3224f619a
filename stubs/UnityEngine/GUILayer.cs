// Stand-in of the Unity engine (UnityEngine.GUILayer): lets a camera draw GUI elements; it draws nothing.
namespace UnityEngine
{
	public class GUILayer : Behaviour
	{
	}
}
