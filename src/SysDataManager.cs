/*
 * Keeps one instance of each SystemData type listed in ENUM_DATA_TYPES, created in AwakeImpl and
 * keyed by the type's simple name. Get<T> looks an instance up by that name, and the static Save
 * and Load methods run each instance's own Save or Load under the singleton's lock object. They
 * count failures and log them instead of throwing. ClearAcountData resets every listed type and
 * writes most of them back to storage at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 管理するデータ操作クラスをまとめて管理するマネージャークラス<br/>
/// 
/// @note 勝利数などの成績データ, TMP技能継承レベル管理テーブル, 順位予想管理テーブル などをクラスとして管理<br/>
/// 
/// </summary>
public class SysDataManager : SingletonBehaviour<SysDataManager>
{


	// 定義済みデータタイプ
	readonly System.Type[] ENUM_DATA_TYPES =  {
		typeof(SystemData.CommData),
		typeof(SystemData.TrainingData),
		typeof(SystemData.TmpSkillData),
		typeof(SystemData.FilterData),
		typeof(SystemData.CompeData),
	};


	// 各データ格納場所
	private Dictionary<string,SystemData.BaseData> dataInstances = new Dictionary<string, SystemData.BaseData>();



	//
	// static memberes
	//
	/// <summary>
	/// 型指定して,一時データクラスのインスタンスを取得
	/// </summary>
	/// <returns>The buffer.</returns>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T Get<T>() where T : SystemData.BaseData 
	{
		System.Type dataType = typeof(T);
		// T must be one of the listed types, or the dictionary lookup throws KeyNotFoundException.
		return (T)SingletonBehaviour<SysDataManager>.Instance.dataInstances[dataType.Name];
	}


	//
	// events
	//
	protected override void AwakeImpl()
	{
		foreach(System.Type enumType in ENUM_DATA_TYPES) 
		{
			// Each listed type needs a public parameterless constructor. Two types sharing a
			// simple name would make Add throw, because the key ignores the namespace.
			dataInstances.Add( enumType.Name, (SystemData.BaseData)System.Activator.CreateInstance(enumType) );
		}
	}

	protected override void DestroyImpl()
	{
		// After this, any Get call throws because the lookup table is empty.
		dataInstances.Clear();
	}




	/// <summary>
	/// 指定バッファにファイル保存する
	/// </summary>
	/// <returns><c>true</c>, if saved, <c>false</c> otherwise.</returns>
	public static bool SaveAt <T> () where T : SystemData.BaseData
	{
		// The same lock object guards SaveAt, LoadAt, Save and Load, so file operations from these
		// methods never overlap.
		System.Object lockObj = SingletonBehaviour<SysDataManager>.getLockObject();
		lock ( lockObj )
		{
			SystemData.BaseData data = Get<T>();
			if ( data.Save() == false )
			{
				_SaveErrorLog(data);
				return false;
			}
			
			return true;
		}
	}

	public static bool LoadAt <T> () where T : SystemData.BaseData
	{
		System.Object lockObj = SingletonBehaviour<SysDataManager>.getLockObject();
		lock ( lockObj )
		{
			SystemData.BaseData data = Get<T>();
			if ( data.Load() == false )
			{
				_LoadErrorLog(data);
				return false;
			}
			
			return true;
		}
	}


	/// <summary>
	/// 任意バッファをファイル保存する
	/// </summary>
	/// <returns>The write error count</returns>
	public static int Save(bool b_force_all = true)
	{
		int err_total = 0;
		
		System.Object lockObj = SingletonBehaviour<SysDataManager>.getLockObject();
		lock ( lockObj )
		{
			foreach ( KeyValuePair<string, SystemData.BaseData> pair in SingletonBehaviour<SysDataManager>.Instance.dataInstances )
			{
				SystemData.BaseData data = pair.Value;

				// By default every instance is written. Passing false writes only instances whose
				// changed flag is set.
				if ( b_force_all || data.IsAnyDataChanged() ) // 全強制 or 変更済みデータの場合のみ保存
				{
					if (data.Save() == false)
					{
						err_total++;
						_SaveErrorLog(data);
					}
				}
			}
		}
		
		return err_total;
	}

	/// <summary>
	/// 任意バッファに,ファイルを復元する
	/// </summary>
	/// <returns>復元エラーとなった件数,ファイル無し含む</returns>
	public static int Load()
	{
		int err_total = 0;
		
		System.Object lockObj = SingletonBehaviour<SysDataManager>.getLockObject();
		lock ( lockObj )
		{
			foreach ( KeyValuePair<string, SystemData.BaseData> pair in SingletonBehaviour<SysDataManager>.Instance.dataInstances )
			{
				SystemData.BaseData data = pair.Value;

				// Every instance is attempted even after an earlier failure; each failure adds one
				// to the count and is logged as a warning.
				if (data.Load() == false)
				{
					err_total++;
					_LoadErrorLog(data);
				}
			}
		}
		
		return err_total;
	}

	/// <summary>
	/// アカウント引継等により同一アカウントでまた始める場合にデータクリアしちゃう
	/// </summary>
	public static void ClearAcountData()
	{
		// 該当データクリア

		SysDataManager.Get<SystemData.CommData>().Initialize();

		// CommData above is only reset in memory, while this type and the three after it are reset
		// and saved at once.
		SystemData.TrainingData trained_data = SysDataManager.Get<SystemData.TrainingData>();
		trained_data.Initialize();
		SysDataManager.SaveAt<SystemData.TrainingData>();
		
		SystemData.TmpSkillData tmp_data = SysDataManager.Get<SystemData.TmpSkillData>();
		tmp_data.Initialize();
		SysDataManager.SaveAt<SystemData.TmpSkillData>();
		
		SystemData.FilterData filter_data = SysDataManager.Get<SystemData.FilterData>();
		filter_data.Initialize();
		SysDataManager.SaveAt<SystemData.FilterData>();
		
		SystemData.CompeData compe_data = SysDataManager.Get<SystemData.CompeData>();
		compe_data.Initialize();
		SysDataManager.SaveAt<SystemData.CompeData>();
	}


	//
	// その他
	//
	
	private static void _SaveErrorLog(SystemData.BaseData data)
	{
		// The log names the save name, format version and target directory, so it is clear which
		// file failed.
		Debug.LogError( string.Format("■保存に失敗 : {0} ({1}) for DIR:{2}", 
		                              data.SaveName, data.DataFormatVersion, data.SaveTargetDir.ToString() ) );
	}
	
	private static void _LoadErrorLog(SystemData.BaseData data)
	{
		Debug.LogWarning( string.Format("■復元に失敗 : {0} ({1}) for DIR:{2}", 
		                                data.SaveName, data.DataFormatVersion, data.SaveTargetDir.ToString() ) );
	}

}
