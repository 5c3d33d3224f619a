using UnityEngine;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// データ取得ユーティリティ
/// </summary>
public class cDataContainerUtl
{
	/// <summary>
	/// キー付きデータ(DataContainerバンドル)を取得する
	/// The asset is named after the type without its lower-case prefix, followed by the keys in
	/// order, each after '_': LoadData&lt;cRoundData&gt;("m01.3", 2) reads "RoundData_m01.3_2".
	/// Returns null when the bundle or the asset is missing.
	/// </summary>
	public static T LoadData<T>(params object[] keys) where T : class
	{
		string name = GetDataName(typeof(T));
		if (keys != null)
		{
			foreach (object key in keys)
			{
				name += "_" + key;
			}
		}
		FactoryAssetFromAssetBundle<T> factory = new FactoryAssetFromAssetBundle<T>();
		return factory.load(D.dirDataCtnr, name);
	}

	/// <summary>
	/// 単体データ("Data"バンドル)を取得する
	/// Without a name the type's name without its lower-case prefix is used, e.g.
	/// cInheritSkillFrameData reads "InheritSkillFrameData".
	/// </summary>
	public static T LoadOriginalData<T>(string name = null) where T : class
	{
		if (string.IsNullOrEmpty(name))
		{
			name = GetDataName(typeof(T));
		}
		FactoryAssetFromAssetBundle<T> factory = new FactoryAssetFromAssetBundle<T>();
		return factory.load(D.dirData, name);
	}

	/// <summary>
	/// 型名からデータ名を作る("cSkillData" → "SkillData", "EnemyDollData" stays as it is)
	/// </summary>
	private static string GetDataName(System.Type type)
	{
		string name = type.Name;
		if (name.Length > 1 && char.IsLower(name[0]) && char.IsUpper(name[1]))
		{
			name = name.Substring(1);
		}
		return name;
	}
}
