using System.IO;

/// <summary>
/// ログファイルの読み書き(テキスト)
/// Unlike SaveSerializerXML, createSaveData appends, so each record adds to the file it is given.
/// </summary>
public class LogSerializerText {

	public void createSaveData(string path, string _data){
		using(StreamWriter sw = new StreamWriter(path, true, new System.Text.UTF8Encoding(false))){
			sw.Write(_data);
		}
	}

	public string readSaveData(string path){
		if(File.Exists(path)){
			return File.ReadAllText(path, System.Text.Encoding.UTF8);
		}else{
			return null;
		}
	}

	public byte[] readBytes(string path){
		if(File.Exists(path)){
			return File.ReadAllBytes(path);
		}else{
			return null;
		}
	}

	public void deleteSaveData(string path){
		FileInfo f = new FileInfo(path);
		if(f.Exists == true){ f.Delete(); }
	}
}
