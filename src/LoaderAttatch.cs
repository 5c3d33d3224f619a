using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 名前付きのローダーを常駐フレームに付ける
/// Each loader gets its own object, named after it, under the background frame.
/// </summary>
public class LoaderAttatch
{
	private static Dictionary<string, GameObject> s_configs = new Dictionary<string, GameObject>();

	public static T setConfig<T>(string name) where T : ILoadStreamUser {
		GameObject obj = new GameObject(name);
		obj.transform.parent = BackGroundFrame.getInstance().transform;
		s_configs[name] = obj;
		return obj.AddComponent<T>();
	}

	public static void RemoveConfig(string name){
		GameObject obj = null;
		if(!s_configs.TryGetValue(name, out obj)){
			return;
		}
		s_configs.Remove(name);
		if(obj != null){
			Object.Destroy(obj);
		}
	}
}
