/*
 * Converts objects to UTF-8 XML bytes with XmlSerializer and back again. It also offers helpers
 * that write, read and delete plain text files by path. SaveGame uses only Serialize and
 * Deserialize, which sit on either side of its encryption step.
 */
using System.IO;

public class SaveSerializerXML : ISaveSerializer{
	
	public byte[] Serialize<T>(T data) where T : class{
		var de = new System.Xml.Serialization.XmlSerializer(typeof(T));
		var d = new System.Xml.XmlTextWriter(new MemoryStream(), System.Text.Encoding.UTF8);
		
		de.Serialize(d, data);		
		// ToArray copies the whole underlying stream regardless of its current position.
		return (d.BaseStream as MemoryStream).ToArray();
	}
	
	public T Deserialize<T>(byte[] encryptbytes) where T : class{
		var mem = new MemoryStream(encryptbytes);
		var d = new System.Xml.XmlTextWriter(mem, System.Text.Encoding.UTF8);
		
		var reader = new System.Xml.XmlTextReader(mem);
		// With no resolver, external resources referenced by the XML are not fetched.
		reader.XmlResolver = null;
		reader.WhitespaceHandling = System.Xml.WhitespaceHandling.Significant;
		reader.Normalization = true;
		// The "as T" cast yields null if the result is not a T.
		return new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader) as T;
	}
	
	public void createSaveData(string path, string _data){
		FileInfo f = new FileInfo(path);
		
		// Any existing file is deleted before a new one is created.
		if(f.Exists == true){ f.Delete(); }
		
		StreamWriter sw;
		using(sw = f.CreateText()){
			sw.Write(_data);
			sw.Close();
		}
	}
	
	public string readSaveData(string path){
		if(File.Exists(path)){
			StreamReader sr = File.OpenText(path);
			string data = sr.ReadToEnd();
			sr.Close();
			return data;
		}else{
			// A missing file returns null, not an empty string.
			return null;
		}
	}
	
	public void deleteSaveData(string path){
		FileInfo f = new FileInfo(path);
		if(f.Exists == true){ f.Delete(); }
	}
}
