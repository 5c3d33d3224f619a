/*
 * Example1 is a sample MonoBehaviour with Load and Save buttons built on SaveGame. SaveGame
 * persists ISavedata subclasses to <name>.egg under Application.persistentDataPath. On store it
 * serializes with SaveSerializerXML, encodes with EncryptEcc using a 16-character key, and writes
 * the bytes. Read reverses this and returns a fresh T when the file is missing or the stored
 * isave_version does not match LoaderSetting.SAVE_DATA_VERSION_DEFAULT.
 */
using UnityEngine;
using System.IO;

/// SaveGameSample

public class Example1 : MonoBehaviour{
	private Rect _Save;
	private Rect _Load;
	private Rect _SaveMSG;
	private Rect _LoadMSG;
	private bool _ShouldSave=false;
	private bool _ShouldLoad=false;
	private bool _SwitchSave=false;
	private bool _SwitchLoad=false;
	private string _FileLocation;
	private string _FileName;
	private ExampleUserData myData;
	private string _PlayerName;
	private Vector3 VPosition;

	void Start(){
		// GUI rectangles given as x, y, width and height in screen pixels.
		_Save = new Rect(10, 80, 100, 20);
		_Load = new Rect(10, 100, 100, 20);
		_SaveMSG = new Rect(10, 120, 400, 40);
		_LoadMSG = new Rect(10, 140, 400, 40);
		_FileLocation = Application.persistentDataPath;
		_FileName = "SaveData";
		_PlayerName = "Joe Schmoe";
	}

	void Update(){
	}

	void OnGUI(){
		// Rebuilt on every OnGUI pass, so no data is cached between passes; each click goes
		// straight to the file.
		SaveGame save = new SaveGame(_FileName, null);
		if(GUI.Button(_Load,"Load")){
			GUI.Label(_LoadMSG,"Loading from: " + _FileLocation);
			// Read already returns a new instance for a missing file, and ?? also covers a null
			// from deserialization, so myData is non-null below.
			myData = save.Read<ExampleUserData>() ?? new ExampleUserData();
			
			if(myData != null){
				// Loading also writes: each Load increments readcount and stores the data straight
				// back.
				myData.readcount++;
				save.Store<ExampleUserData>(myData);
				Debug.Log(myData.name +", " +myData.readcount +"/"+myData.storecount);
			}
		}
		
		
		
		// GUI.Button is evaluated first, so the button is always drawn, but a click does nothing
		// until a Load has set myData.
		if(GUI.Button(_Save,"Save") && myData != null){
			GUI.Label(_SaveMSG,"Saving to: " + _FileLocation);
			// The suffix uses storecount before the increment: the first save writes suffix 0 and
			// leaves storecount at 1.
			myData.name = "ニックネーム@"+myData.storecount;
			myData.storecount++;
			save.Store<ExampleUserData>(myData);
			Debug.Log(myData.name +", " +myData.position +", " +myData.readcount +"/"+myData.storecount);
		}
	}
}

public class ExampleUserData : ISavedata
{
	public int readcount;
	public int storecount;
	public Vector3 position;
	public string name;
}

// ISave
public class ISavedata{
	/// <summary>
	/// On load, the data is kept only if this equals LoaderSetting.SAVE_DATA_VERSION_DEFAULT. Store
	/// writes whatever value it holds.
	/// </summary>
	public string isave_version;
}


public class SaveGame {
	
	// セーブのjsonで取れる
	string localpath;
	// エンコードクラス
	public EncryptEcc isaveEncrypt;
	// シリアライザークラス
	ISaveSerializer serializer;
	
	
	public SaveGame(string path, string enckey){
		// 保存場所のパス
		localpath = path;
		
		isaveEncrypt = new EncryptEcc();
		// A null key becomes empty here, so encryptKeyInit never receives null.
		isaveEncrypt.enc_key = encryptKeyInit(enckey??"");
		
		serializer = new SaveSerializerXML();
	}
	
	// 暗号化するキーの調整を行います
	private static string encryptKeyInit(string encryptkey){
		// nullの殺菌
		if(string.IsNullOrEmpty(encryptkey)){
			Debug.LogError("SaveGame : You didn't set the encryption key");
		}
		
		// 秘密鍵は16文字以内に
		string base16Key = "";
		// Longer keys are cut to their first 16 characters, e.g. a 20-character key keeps
		// characters 0 to 15.
		if(encryptkey.Length > 16) {
			for(int i=0; i<16; i++){
				base16Key += encryptkey.Substring(i, 1);
			}
		} else {
			for(int i=0; i<16; i++){
				// Shorter keys keep their characters in order and are padded with "0" characters
				// up to 16.
				base16Key += (encryptkey.Length > 0 && (int)i < encryptkey.Length)
								? encryptkey.Substring((int)i%encryptkey.Length, 1)
								: "0";
			}
		}
		
		return base16Key;
	}
	
	// 強制消去メソッド
	public void Reset<T>() where T : ISavedata ,new(){
		// 強制的にファイルを消去する
		string path = Path.Combine(Application.persistentDataPath, localpath + ".egg");
		
		// Deletes an existing file. When there is none, it calls SaveStoreData, which only returns
		// true, so nothing is written.
		if(File.Exists(path)){
			File.Delete(path);
		} else {
			SaveStoreData(new T());
		}
	}
	
	// 構造体モデルのセーブを行います
	public bool Store<T> (T data) where T : ISavedata{
		return HoldSave(localpath, data);
	}
	
	// 構造体モデルの強制セーブを行います
	private bool HoldSave<T>(string key, T data) where T : ISavedata {
		
		// リストへ格納
		if(!SaveStoreData(data)){
			return false;
		}
		
		// ヘンタイフォーマットで保存
		string savepath = Path.Combine(Application.persistentDataPath, key + ".egg");
		
		// シリアライズからのエンコード
		byte[] defaultSaveData = isaveEncrypt.encode(serializer.Serialize(data));
		
		//file output
		FileStream fs = new FileStream(savepath, FileMode.Create);
		fs.Write(defaultSaveData, 0, defaultSaveData.Length);
		fs.Close();
		
		return true;
	}
	
	// データの取り出しを行います
	public T Read<T>() where T : ISavedata , new() {
		return HoldLoad<T>(localpath);
	}

	// データを取り出しnewを行います
	private T HoldLoad<T>(string key) where T : ISavedata , new(){
		
		// A missing file yields a default T instead of an exception.
		if(!isSaveFileExists(key)){ return new T(); }
		
		// セーブデータファイルを読み込む
		string savepath = Path.Combine(Application.persistentDataPath, key + ".egg");
		
		//file input
		FileStream fs = new FileStream(savepath, FileMode.Open);
		byte[] data = new byte[fs.Length];
		fs.Read(data, 0, data.Length);
		fs.Close();
		
		// Decrypts first and then deserializes, the reverse of HoldSave's order.
		var seri = serializer.Deserialize<T>(isaveEncrypt.decode(data));
		
		// バージョンに変更があるなら初期化
		if(!isActiveVersion<T>(seri)){
			// On a version mismatch the stored values are discarded and defaults returned; the
			// file itself is left in place.
			return new T();
		}
		
		return seri;
	}
	
	private bool SaveStoreData<T>(T data) where T : ISavedata{
		return true;
	}
	
	/// 内部利用
	// 存在があるか否か
	public static bool isSaveFileExists(string key){
		string path = Path.Combine(Application.persistentDataPath, key + ".egg");
		return File.Exists(path);
	}
	
	// データのバージョンを判定します
	private static bool isActiveVersion<T>(T data) where T : ISavedata{
		// String equality, so two null versions count as a match.
		return data.isave_version == LoaderSetting.SAVE_DATA_VERSION_DEFAULT;
	}
}
