using UnityEngine;
using System.Text;
using System.IO;
using System.Security.Cryptography;


namespace SystemData
{
/// <summary>
/// システムデータ基底クラス<br/>
/// システムデータ：バトル中やシーン遷移常駐だったりする（プレイヤーの設定データなども）データ郡
/// </summary>
public class BaseData {

	private bool bAnyDataChanged = false;

	
	/// <summary>
	/// 保存ファイル名の取得<br/>
	/// 継承先実装必要
	/// </summary>
	/// <returns>The save name.</returns>
	public virtual string SaveName
	{
		// The base defaults only log a warning, so a subclass that does not override them saves
		// under the fallback name.
		get {
			Debug.LogWarning("not implement save name");
			return "xxxx";
		}
	}
	
	/// <summary>
	/// 保存フォーマットバージョン取得<br/>
	/// 継承先実装必要
	/// </summary>
	/// <returns>The save name.</returns>
	public virtual string DataFormatVersion
	{
		get {
			Debug.LogWarning("not implement DataFormatVersion");
			return "xxxx";
		}
	}
	
	
	/// <summary>
	/// 保存場所の取得<br/>
	/// 基本の保存場所は, PersistentDataPath へ<br/>
	/// 継承先実装必要
	/// </summary>
	/// <returns>保存場所</returns>
	public virtual FileUtility.E_TARGET_DIR SaveTargetDir
	{
		get {
			Debug.LogWarning("not implement DataFormatVersion");
			return FileUtility.E_TARGET_DIR.DOWNLOAD_DIR;
		}
	}
	
	
	/// <summary>
	/// 本クラスオブジェクトのシリアライズ処理<br/>
	/// ※ このクラス変数のみシリアライズされる 継承子クラス内の変数や表示テーブルなどはシリアライズされないので注意
	/// </summary>
	/// <returns>文字列 データ</returns>
	public string Serialize_allMyMembers()
	{
		// TinyJSON writes this object; members that JSON does not cover are not saved.
		return NMS.TinyJSON.JSONUtility.ToJSON(this);
	}
	/// <summary>
	/// 本クラスオブジェクトのデシリアライズ処理
	/// </summary>
	/// <param name="json_str">文字列 データ</param>
	public void DeSerialize_allMyMembers(string json_str)
	{
		this.FromJSON(json_str);
	}


	/// <summary>
	/// セーブデータ保存
	/// </summary>
	/// <returns><c>保存成功なら true</c>, otherwise <c>false</c>.</returns>
	public bool Save()
	{
		string save_data = Serialize_allMyMembers();
		
		bool err_code = FileUtility.SaveBufferFile( this.SaveTargetDir, this.SaveName, this.DataFormatVersion, save_data );
		
		return err_code;
	}
	
	/// <summary>
	/// セーブデータ読込
	/// </summary>
	/// <returns><c>読込成功なら true</c>, otherwise <c>false</c>.</returns>
	public bool Load()
	{
		string save_data;
		bool err_code = FileUtility.LoadBufferFile( this.SaveTargetDir, this.SaveName, this.DataFormatVersion, out save_data );
		
		// Empty or missing content leaves the current values untouched but still returns the load
		// result.
		if ( err_code && !string.IsNullOrEmpty(save_data) )
		{
			this.DeSerialize_allMyMembers( save_data ); // 自身へ代入
		}

		// Returns the file load result, even when nothing was deserialized.
		return err_code;
	}
	
	/// <summary>
	/// 初期化状態か否か. 一部フラグは無視する
	/// </summary>
	/// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
	public virtual bool isInitialized {
		get {
			return false;
		}
	}

	/// <summary>
	/// いずれかのデータが変更されたか否か
	/// </summary>
	/// <returns><c>有り:true</c>, otherwise <c>false</c>.</returns>
	public bool IsAnyDataChanged(){
		return bAnyDataChanged;
	}

	/// <summary>
	/// どれかのデータが変更されたか否か
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	protected void SetAnyDataChanged(bool value)
	{
		if ( value )
		{
			Debug.Log("################################## SET DATA CHANGED : " + this.GetType() );
		}
		this.bAnyDataChanged = value;
	}


	/// <summary>
	/// シリアライズ処理 デバッグ用
	/// </summary>
	/// <returns>文字列 データ</returns>
	public string Serialize_allMyMembers_test()
	{
		System.Text.StringBuilder output = new System.Text.StringBuilder();
		using (System.IO.StringWriter outputWriter = new System.IO.StringWriter(output))
		{
			System.Type tmp_type = this.GetType();
			System.Reflection.FieldInfo[] fields = tmp_type.GetFields();
			foreach (System.Reflection.FieldInfo field in fields)
			{
				object value = field.GetValue(this);
				outputWriter.Write("{0}={1}", field.Name, value ?? "null");
				outputWriter.WriteLine();
			}
			
			System.Reflection.PropertyInfo[] properties = tmp_type.GetProperties();
			foreach (System.Reflection.PropertyInfo property in properties)
			{
				outputWriter.Write("{0}=>{1}", property.Name, property.GetValue(this, null) ?? "null");
				outputWriter.WriteLine();
			}
		}

		return output.ToString();
	}
}

} // end namespace SystemData
