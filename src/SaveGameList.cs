using System.Collections.Generic;
using LitJson;

/// <summary>
/// リストのセーブデータ
/// The list is kept as JSON in a save file named after the save data type. read gives an empty
/// list when there is no file or the file is of another save version.
/// </summary>
public class SaveGameList<T, TSave> where TSave : SaveJsonData, new()
{
	public List<T> list = new List<T>();

	private static SaveGame saveGame {
		get { return new SaveGame(typeof(TSave).Name, typeof(TSave).Name); }
	}

	public static SaveGameList<T, TSave> read(){
		var ret = new SaveGameList<T, TSave>();
		TSave data = saveGame.Read<TSave>();
		if(data != null && !string.IsNullOrEmpty(data.json)){
			ret.list = JsonMapper.ToObject<List<T>>(data.json);
		}
		return ret;
	}

	public static void store(SaveGameList<T, TSave> value){
		TSave data = new TSave();
		data.isave_version = LoaderSetting.SAVE_DATA_VERSION_DEFAULT;
		data.json = JsonMapper.ToJson(value.list);
		saveGame.Store<TSave>(data);
	}
}
