// Stand-in of the Unity engine (UnityEngine.Resources): loads what ships under Engine.ResourcesFolder.
// A ScriptableObject asset is <path>.json holding its serialized fields, a [Serializable] class in one by
// its own fields (and, for a load that names no type, its class as "m_Script"); a TextAsset is its file
// (.txt, .xml, .bytes, .json...). Prefabs and scenes are not written and give null; art (textures, audio
// clips, materials, atlases) gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			return LoadAsset(Path.GetFileName(path), file, (file != null) ? File.ReadAllBytes(file) : null, systemTypeInstance);
		}

		// The asset of a file (null: none ships) with its bytes, as the asked type; AssetBundle loads its entries so too.
		internal static Object LoadAsset(string name, string file, byte[] bytes, Type systemTypeInstance)
		{
			if (file != null && file.EndsWith(".json") && systemTypeInstance != typeof(TextAsset))
			{
				Object so = LoadScriptableObject(name, Encoding.UTF8.GetString(bytes), systemTypeInstance);
				if (so != null)
					return so;
			}
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset { name = name, mBytes = bytes };
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)
				|| typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance))
				return null;
			return Placeholder(name, systemTypeInstance);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { mProgress = 1f };
		}

		// The file of that path without its extension, if one ships.
		static string FindFile(string path)
		{
			string full = Path.Combine(Engine.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			return (files.Length > 0) ? files[0] : null;
		}

		// A new instance of the asked type (or of the class named by "m_Script") with the file's fields.
		static Object LoadScriptableObject(string name, string json, Type type)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				JsonElement root = doc.RootElement;
				JsonElement script;
				if (!typeof(ScriptableObject).IsAssignableFrom(type) && root.TryGetProperty("m_Script", out script))
					type = FindScriptableObjectType(script.GetString());
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
					return null;
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				so.name = name;
				ReadFields(so, root);
				Engine.SendLifeMessage(so, "OnEnable");
				return so;
			}
		}

		// Sets the serialized fields of the object from the JSON object; a [Serializable] class of the game (or an array or list of one) by its own fields.
		static void ReadFields(object target, JsonElement root)
		{
			for (Type t = target.GetType(); t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					JsonElement value;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& !typeof(Object).IsAssignableFrom(f.FieldType) && root.TryGetProperty(f.Name, out value))
						f.SetValue(target, ReadValue(value, f.FieldType));
				}
		}

		static object ReadValue(JsonElement value, Type type)
		{
			bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			Type element = type.IsArray ? type.GetElementType() : list ? type.GetGenericArguments()[0] : type;
			if (!element.IsClass || element.Assembly == typeof(object).Assembly || !element.IsDefined(typeof(SerializableAttribute), false))
				return JsonSerializer.Deserialize(value.GetRawText(), type, sJson);
			if (!type.IsArray && !list)
			{
				object o = Activator.CreateInstance(type, true);
				ReadFields(o, value);
				return o;
			}
			Array array = Array.CreateInstance(element, value.GetArrayLength());
			for (int i = 0; i < array.Length; i++)
				array.SetValue(ReadValue(value[i], element), i);
			return list ? Activator.CreateInstance(type, array) : array;
		}

		static Type FindScriptableObjectType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(name);
				if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
					return t;
			}
			return null;
		}

		// A blank object of that type: a component stands on an object of its own, outside the scene, as on a prefab.
		static Object Placeholder(string name, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name);
				Engine.Unregister(go);
				return go.Attach(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			}
			o.name = name;
			return o;
		}
	}
}
