// Stand-in of the Unity engine (UnityEngine.GameObject): a named object in the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's scene object: it keeps its components in a list that starts with its
	/// Transform, answers component lookups over itself and its children depth first, and hands
	/// registration, waking, messages, activation changes and scene searches to the Engine class.
	/// Lookups, messages and searches pass over objects that are inactive in the hierarchy unless
	/// includeInactive is set.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeepOnLoad;
		Transform mTransform;
		string mTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public string tag
		{
			get { return mTag; }
			// Any string is taken here, while the engine throws for a tag that is not defined in
			// its tag list.
			set { mTag = value; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return mActiveSelf && !mDestroyed && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// Adds a component; a MonoBehaviour on an active object gets Awake at once, then OnEnable.
		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (c is MonoBehaviour && activeInHierarchy)
				Engine.Wake((MonoBehaviour)c);
			return c;
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is MonoBehaviour)
				Engine.Register((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents)
				if (c is T)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return (found.Length > 0) ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			foreach (Component c in ComponentsBelow(includeInactive))
				if (c is T)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		// This object's components, then its children's, depth first.
		IEnumerable<Component> ComponentsBelow(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				yield break;
			foreach (Component c in mComponents.ToArray())
				yield return c;
			foreach (Transform child in mTransform.ChildList())
				foreach (Component c in child.gameObject.ComponentsBelow(includeInactive))
					yield return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Deliver(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in GetComponentsInChildren<Transform>())
				received |= Engine.Deliver(t.gameObject, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = mTransform; t != null; t = t.parent)
				received |= Engine.Deliver(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path of names separated by '/'.
		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = (slash < 0) ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go.name != first || !go.activeInHierarchy || (fromRoot && go.transform.parent != null))
					continue;
				if (slash < 0)
					return go;
				Transform found = go.transform.Find(path.Substring(slash + 1));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike the engine, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.mTag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
