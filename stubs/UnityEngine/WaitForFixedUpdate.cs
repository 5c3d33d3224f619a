// Stand-in of the Unity engine (UnityEngine.WaitForFixedUpdate): a coroutine resumes at the next fixed step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
