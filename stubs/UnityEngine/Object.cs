// Stand-in of the Unity engine (UnityEngine.Object): the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's base object: IDs come from a shared counter, a destroyed object equals
	/// null and tests false, and destruction, cloning and searches go to Engine and Cloner.
	/// </summary>
	public class Object
	{
		static int sNextId;

		int mInstanceId = ++sNextId;
		string mName;
		internal bool mDestroyed;

		public string name
		{
			get { return (this is Component) ? ((Component)this).gameObject.name : mName; }
			set { if (this is Component) ((Component)this).gameObject.name = value; else mName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return mInstanceId;
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mInstanceId = ++sNextId;
			return copy;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return mInstanceId;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.mDestroyed;
			bool bNull = ReferenceEquals(b, null) || b.mDestroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.mDestroyed;
		}

		// Removes the object at the end of this frame, or after t seconds.
		public static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				Engine.QueueDestroy(obj, t);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored here, while the engine refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!ReferenceEquals(obj, null))
				Engine.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = (target is Component) ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Cloner.Clone(original);
			Transform t = (copy is GameObject) ? ((GameObject)copy).transform : (copy is Component) ? ((Component)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return (all.Length > 0) ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.mComponents)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
	}
}
