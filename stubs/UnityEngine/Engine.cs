// Stand-in of the Unity engine: its frame loop and object registry, and the one public entry that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		class PendingDestroy
		{
			public Object target;
			public float time;
		}

		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<PendingDestroy> sDestroys = new List<PendingDestroy>();
		static readonly List<AsyncOperation> sLevelLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo[]> sMethods = new Dictionary<string, MethodInfo[]>();

		/// <summary>Game seconds that each frame advances the clock by (before Time.timeScale).</summary>
		public static float FrameSeconds { get; set; }

		/// <summary>Folder under which Application's data paths and the PlayerPrefs file lie.</summary>
		public static string DataFolder { get; set; }

		/// <summary>Folder that Resources.Load reads from.</summary>
		public static string ResourcesFolder { get; set; }

		/// <summary>Names of the levels by build index, for Application.LoadLevel(int) and loadedLevel.</summary>
		public static string[] LevelNames { get; set; }

		/// <summary>Builds the objects of a level, by name, when Application.LoadLevel loads it.</summary>
		public static Action<string> LevelBuilder { get; set; }

		/// <summary>Set by Application.Quit; Run stops when it is set.</summary>
		public static bool QuitRequested { get; internal set; }

		static Engine()
		{
			Reset();
		}

		/// <summary>Runs one frame: Start, Update, invokes and coroutines, LateUpdate, end-of-frame coroutines, destroys, level loads.</summary>
		public static void Step()
		{
			Time.Advance(FrameSeconds);
			MonoBehaviour[] behaviours = sBehaviours.ToArray();
			foreach (MonoBehaviour mb in behaviours)
				if (IsRunning(mb) && mb.mStarted)
					SendLifeMessage(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in behaviours)
				if (IsRunning(mb) && !mb.mStarted)
				{
					mb.mStarted = true;
					SendLifeMessage(mb, "Start");
				}
			foreach (MonoBehaviour mb in behaviours)
				if (IsRunning(mb) && mb.mStarted)
					SendLifeMessage(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in behaviours)
				if (IsRunning(mb) && mb.mStarted)
					SendLifeMessage(mb, "LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			RunLevelLoads();
		}

		/// <summary>Runs frames until the condition holds (checked before each frame), the game quits or maxFrames have run; true when the condition held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++)
			{
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		/// <summary>Destroys every object and returns the engine's state and settings to their defaults.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroys.Clear();
			sLevelLoads.Clear();
			Time.Reset();
			FrameSeconds = 1f / 30f;
			DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
			ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			LevelNames = new string[0];
			LevelBuilder = null;
			QuitRequested = false;
			Application.Reset();
			PlayerPrefs.Reset();
		}

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		// An object outside the scene, as a prefab asset is.
		internal static void Unregister(GameObject go)
		{
			sObjects.Remove(go);
		}

		internal static void Register(MonoBehaviour mb)
		{
			sBehaviours.Add(mb);
		}

		internal static List<GameObject> AllObjects()
		{
			return new List<GameObject>(sObjects);
		}

		static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.mDestroyed && mb.mAwoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		// Awake, then OnEnable when enabled; for a behaviour whose object is active.
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.mAwoken)
				return;
			mb.mAwoken = true;
			SendLifeMessage(mb, "Awake");
			if (mb.enabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy)
				SendLifeMessage(mb, "OnEnable");
		}

		// The object has become active or inactive in the hierarchy: wake or enable, or disable, its behaviours and those below it.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed)
					continue;
				if (active && !mb.mAwoken)
					Wake(mb);
				else if (mb.mAwoken && mb.enabled)
					SendLifeMessage(mb, active ? "OnEnable" : "OnDisable");
				if (!active)
					StopCoroutines(mb, null, null);
			}
			foreach (Transform child in go.transform.ChildList())
				if (child.gameObject.mActiveSelf)
					ActiveChanged(child.gameObject, active);
		}

		// Calls a message of the engine (Awake, Start, Update...) on a behaviour; a Start that is a coroutine runs as one.
		internal static void SendLifeMessage(Object target, string message)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 0);
			if (method == null)
				return;
			object result = Invoke(target, method, null);
			if (result is IEnumerator && target is MonoBehaviour)
				StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
		}

		// Calls the method of that name on each behaviour of an active object; true when one had it.
		internal static bool Deliver(GameObject go, string methodName, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed || FindMethod(mb.GetType(), methodName, -1) == null)
					continue;
				received = true;
				object result = Call(mb, methodName, value);
				if (result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result, null);
			}
			return received;
		}

		// Calls a method by name with one argument or none, public or not; returns what it returns.
		internal static object Call(MonoBehaviour target, string methodName, object value)
		{
			MethodInfo method = null;
			if (value != null)
				foreach (MethodInfo m in Methods(target.GetType(), methodName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
					{
						method = m;
						break;
					}
				}
			if (method == null)
				method = FindMethod(target.GetType(), methodName, 0) ?? FindMethod(target.GetType(), methodName, 1);
			if (method == null)
				return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type t = parameters[0].ParameterType;
				args = new object[] { (value == null && t.IsValueType) ? Activator.CreateInstance(t) : value };
			}
			return Invoke(target, method, args);
		}

		static object Invoke(Object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// A method of that name with that count of parameters (any count for -1), the most derived first.
		static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo m in Methods(type, name))
				if (parameterCount < 0 || m.GetParameters().Length == parameterCount)
					return m;
			return null;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] methods;
			if (sMethods.TryGetValue(key, out methods))
				return methods;
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						found.Add(m);
			methods = found.ToArray();
			sMethods[key] = methods;
			return methods;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner.mDestroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			co.Step();
			if (!co.mDone)
				sCoroutines.Add(co);
			return co;
		}

		// Stops the owner's coroutines: those started by that method name, that routine, or all.
		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			foreach (Coroutine co in sCoroutines)
				if (co.mOwner == owner && (methodName == null || co.mMethodName == methodName) && (routine == null || co.mRoutine == routine))
					co.mDone = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mOwner.mDestroyed)
					co.mDone = true;
				if (!co.mDone && co.IsReady(endOfFrame))
					co.Step();
			}
			sCoroutines.RemoveAll(co => co.mDone);
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
		{
			sInvokes.Add(new Invocation { owner = owner, method = methodName, time = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray())
			{
				if (inv.owner.mDestroyed)
				{
					sInvokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.time)
					continue;
				sInvokes.Remove(inv);
				Call(inv.owner, inv.method, null);
			}
		}

		internal static void QueueDestroy(Object target, float seconds)
		{
			sDestroys.Add(new PendingDestroy { target = target, time = Time.time + seconds });
		}

		static void RunDestroys()
		{
			foreach (PendingDestroy d in sDestroys.ToArray())
				if (d.time <= Time.time)
				{
					sDestroys.Remove(d);
					DestroyNow(d.target);
				}
		}

		// Destroys at once: OnDisable and OnDestroy run, the object leaves its parent and compares equal to null.
		internal static void DestroyNow(Object target)
		{
			if (target.mDestroyed)
				return;
			GameObject go = target as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
					ActiveChanged(go, false);
				DestroyTree(go);
				if (go.transform.parent != null)
					go.transform.parent.RemoveChild(go.transform);
				return;
			}
			Component c = target as Component;
			if (c is Transform)
			{
				Debug.LogError("Destroying the Transform component is not permitted.");
				return;
			}
			MonoBehaviour mb = target as MonoBehaviour;
			if (mb != null && mb.mAwoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy)
					SendLifeMessage(mb, "OnDisable");
				SendLifeMessage(mb, "OnDestroy");
				StopCoroutines(mb, null, null);
			}
			if (mb != null)
				sBehaviours.Remove(mb);
			if (c != null)
				c.gameObject.mComponents.Remove(c);
			if (target is ScriptableObject)
				SendLifeMessage(target, "OnDestroy");
			target.mDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.ChildList())
				DestroyTree(child.gameObject);
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mAwoken)
				{
					SendLifeMessage(mb, "OnDestroy");
					StopCoroutines(mb, null, null);
				}
				if (mb != null)
					sBehaviours.Remove(mb);
				c.mDestroyed = true;
			}
			sObjects.Remove(go);
			go.mDestroyed = true;
		}

		internal static void QueueLevelLoad(AsyncOperation load)
		{
			sLevelLoads.Add(load);
		}

		// At the end of the frame: replaces every object but those kept on load by the level's objects.
		static void RunLevelLoads()
		{
			while (sLevelLoads.Count > 0)
			{
				AsyncOperation load = sLevelLoads[0];
				if (!load.allowSceneActivation)
				{
					load.mProgress = 0.9f;
					return;
				}
				sLevelLoads.RemoveAt(0);
				foreach (GameObject go in sObjects.ToArray())
					if (go.transform.parent == null && !go.mKeepOnLoad)
						DestroyNow(go);
				Application.SetLoadedLevel(load.mLevelName);
				if (LevelBuilder != null)
					LevelBuilder(load.mLevelName);
				load.mProgress = 1f;
				foreach (GameObject go in sObjects.ToArray())
					Deliver(go, "OnLevelWasLoaded", Application.loadedLevel);
			}
		}
	}
}
