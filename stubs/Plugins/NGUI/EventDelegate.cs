// Replaces NGUI's EventDelegate: a call, kept in a list, to a component's method by name (with parameters) or to a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument of the target method; Set fills one per parameter of the method.
	/// </summary>
	public class Parameter
	{
		public object value;
		public Type expectedType = typeof(void);
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCallback;

	public EventDelegate () { }

	public EventDelegate (Callback call) { Set(call); }

	public EventDelegate (MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCallback = null; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCallback = null; mParameters = null; }
	}

	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null) mParameters = MakeParameters();
			return mParameters;
		}
	}

	// A callback keeps its target and method name too, when its target is a component.
	void Set (Callback call)
	{
		mTarget = (call != null) ? call.Target as MonoBehaviour : null;
		mMethodName = (call != null) ? call.Method.Name : null;
		mParameters = null;
		mCallback = call;
	}

	public void Set (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCallback = null;
		mParameters = MakeParameters();
	}

	MethodInfo FindMethod ()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;

		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == mMethodName && !m.IsGenericMethodDefinition) return m;
			}
		}
		return null;
	}

	Parameter[] MakeParameters ()
	{
		MethodInfo method = FindMethod();
		if (method == null) return new Parameter[0];

		ParameterInfo[] infos = method.GetParameters();
		Parameter[] list = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; ++i)
		{
			list[i] = new Parameter();
			list[i].expectedType = infos[i].ParameterType;
		}
		return list;
	}

	/// <summary>
	/// Calls the callback, or the target's method with the parameters' values; false when there is
	/// nothing to call.
	/// </summary>
	public bool Execute ()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}

		MethodInfo method = FindMethod();
		if (method == null) return false;

		ParameterInfo[] infos = method.GetParameters();
		object[] args = new object[infos.Length];
		Parameter[] given = parameters;
		for (int i = 0; i < infos.Length; ++i)
		{
			object value = (i < given.Length) ? given[i].value : null;
			Type type = infos[i].ParameterType;
			if (value == null && type.IsValueType) value = Activator.CreateInstance(type);
			args[i] = value;
		}

		try
		{
			method.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;

		// The list may change while its delegates run; each entry is read when its turn comes.
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	static public void Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return;

		foreach (EventDelegate del in list)
		{
			if (del != null && del.mCallback != null && del.mCallback.Equals(callback)) return;
		}
		list.Add(new EventDelegate(callback));
	}

	/// <summary>
	/// Adds the delegate unless the list already holds one with the same callback, or the same
	/// target and method name.
	/// </summary>
	static public void Add (List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;

		foreach (EventDelegate del in list)
		{
			if (del == null) continue;
			if (del.mCallback != null || ev.mCallback != null)
			{
				if (del.mCallback != null && del.mCallback.Equals(ev.mCallback)) return;
			}
			else if (del.mTarget == ev.mTarget && del.mMethodName == ev.mMethodName)
			{
				return;
			}
		}
		list.Add(ev);
	}
}
