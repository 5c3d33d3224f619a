// Stand-in of the Unity engine (UnityEngine.Coroutine): a running coroutine, stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		internal readonly string mMethodName;
		readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		object mWait;
		float mWaitUntil;
		int mFrame;
		internal bool mDone;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			mOwner = owner;
			mRoutine = routine;
			mMethodName = methodName;
			mStack.Push(routine);
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested in it.
		internal void Step()
		{
			while (mStack.Count > 0 && !mDone)
			{
				IEnumerator top = mStack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					mDone = true;
					return;
				}
				if (!more)
				{
					mStack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					mStack.Push((IEnumerator)current);
					continue;
				}
				mWait = current;
				mFrame = Time.frameCount;
				if (current is WaitForSeconds)
					mWaitUntil = Time.time + ((WaitForSeconds)current).mSeconds;
				return;
			}
			mDone = true;
		}

		// Whether what it waits on is over: in the frame's coroutine pass, or at the end of the frame.
		internal bool IsReady(bool endOfFrame)
		{
			if (mWait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || mFrame == Time.frameCount)
				return false;
			if (mWait is WaitForSeconds)
				return Time.time >= mWaitUntil;
			if (mWait is Coroutine)
				return ((Coroutine)mWait).mDone;
			if (mWait is WWW)
				return ((WWW)mWait).isDone;
			if (mWait is AsyncOperation)
				return ((AsyncOperation)mWait).isDone;
			return true;
		}
	}
}
