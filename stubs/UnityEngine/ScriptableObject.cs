// Stand-in of the Unity engine (UnityEngine.ScriptableObject): a data object; as an asset, Resources.Load reads it from a JSON file.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			T so = new T();
			Engine.SendLifeMessage(so, "Awake");
			Engine.SendLifeMessage(so, "OnEnable");
			return so;
		}
	}
}
