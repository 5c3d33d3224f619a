using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エフェクトのプレハブ管理
/// Effect prefabs come from the effect bundle and are kept once loaded, so every user of the same
/// effect shares one prefab.
/// </summary>
public class cEffectMan
{
	private static cEffectMan s_instance = null;
	public static cEffectMan Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new cEffectMan();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// 読み込み済みプレハブ(名前 → プレハブ)
	/// </summary>
	private Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// プレハブを取得する. A name that cannot be loaded gives null and is tried again next time.
	/// </summary>
	public GameObject GetPrefab(string strName)
	{
		if (string.IsNullOrEmpty(strName))
		{
			return null;
		}
		GameObject prefab = null;
		if (mPrefabs.TryGetValue(strName, out prefab))
		{
			return prefab;
		}
		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();
		prefab = factory.load(D.dirEffects, strName);
		if (prefab == null)
		{
			Debug.LogError("no effect. " + strName);
			return null;
		}
		mPrefabs[strName] = prefab;
		return prefab;
	}

	/// <summary>
	/// エフェクトを生成する. Gives a new clone of the prefab, or null when there is none.
	/// </summary>
	public GameObject GetEffect(string strName)
	{
		GameObject prefab = GetPrefab(strName);
		if (prefab == null)
		{
			return null;
		}
		return Object.Instantiate(prefab) as GameObject;
	}

	/// <summary>
	/// 破棄. Drops every loaded prefab; the next Instance starts empty.
	/// </summary>
	public static void Remove()
	{
		if (s_instance != null)
		{
			s_instance.mPrefabs.Clear();
			s_instance = null;
		}
	}
}
