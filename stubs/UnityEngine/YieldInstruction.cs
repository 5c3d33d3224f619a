// Stand-in of the Unity engine (UnityEngine.YieldInstruction): the base of what a coroutine can wait on.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
