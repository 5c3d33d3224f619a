// Stand-in of the Unity engine (UnityEngine.MonoBehaviour): a script component run by the frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		// Starts the coroutine method of that name (with one argument or none); StopCoroutine(string) can stop it.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null)
				Engine.StopCoroutines(this, null, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.mDone = true;
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null, null);
		}

		// Calls the method of that name after time seconds.
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}
	}
}
