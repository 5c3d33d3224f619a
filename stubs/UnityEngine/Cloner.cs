// Stand-in of the Unity engine: the copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();

		// A GameObject (or a component's GameObject) is copied with its children and components, field by field,
		// references into the copied hierarchy pointing to the copies; an engine asset is copied as it is, a script's asset field by field.
		public static Object Clone(Object original)
		{
			GameObject go = (original is Component) ? ((Component)original).gameObject : original as GameObject;
			if (go == null)
			{
				bool engineAsset = original.GetType().Assembly == typeof(Object).Assembly;
				Object copy = engineAsset ? original.ShallowCopy() : (Object)Activator.CreateInstance(original.GetType(), true);
				if (!engineAsset)
					CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(go, null, map);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = go.transform.position;
			root.transform.localRotation = go.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is GameObject)
					((GameObject)pair.Value).mActiveSelf = ((GameObject)pair.Key).mActiveSelf;
			if (root.activeInHierarchy)
				Engine.ActiveChanged(root, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.mActiveSelf = false;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.mComponents)
				if (!(c is Transform))
					map[c] = copy.Attach(c.GetType());
			foreach (Transform child in source.transform.ChildList())
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					continue;
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !IsSerialized(f))
						continue;
					object value = CopyValue(f.GetValue(source), engineType, map, 0);
					if (value != Skip)
						f.SetValue(copy, value);
				}
			}
		}

		// What the engine keeps of a script's fields: public or [SerializeField], not [NonSerialized], not readonly.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object CopyValue(object value, bool engineType, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			// A struct is copied whatever its type, while Unity copies only its own structs and
			// those marked [Serializable], leaving others at their default.
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
				return value;
			if (depth > 7)
				return Skip;
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object v = CopyValue(array.GetValue(i), engineType, map, depth + 1);
					copy.SetValue((v == Skip) ? array.GetValue(i) : v, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object v = CopyValue(item, engineType, map, depth + 1);
					list.Add((v == Skip) ? item : v);
				}
				return list;
			}
			// Every field of a [Serializable] class is copied, private, readonly and
			// [NonSerialized] ones too, while Unity copies only the fields that IsSerialized would
			// accept.
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(value is IEnumerable))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = CopyValue(f.GetValue(value), true, map, depth + 1);
						f.SetValue(copy, (v == Skip) ? f.GetValue(value) : v);
					}
				return copy;
			}
			return engineType ? value : Skip;
		}
	}
}
