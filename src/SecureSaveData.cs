/*
 * Abstract base that writes a subclass's objects to a header-checked file and reads them back in
 * the same order. Save calls PreSaveProc, binary-serializes each object and wraps the byte arrays
 * in an ArrayList, then serializes that list and passes it to binarySave as SaveName + ".sys".
 * Load reverses this and hands each chunk, in order, to the setters from GetLoadDataEnumrator,
 * then calls PostLoadProc with the first chunk. The file holds 4 magic bytes, a 16-byte MD5 of the
 * payload, and the XOR-processed payload.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// セーブデータ基幹クラス.
/// </summary>
public abstract class SecureSaveData
{
	//--------------------------protected const

	/// <summary>セーブ場所.</summary>
	public enum eTargetDir {
		Document,	//!< 永続領域. OSが削除を行わない.
		Temporary,	//!< 作業用領域. OSのメモリ不足時に削除が行われる場合がある.
        LibraryCaches, //!< ライブラリ領域. OSが削除を行わない.
    }

	/// <summary>キー.</summary>
	const uint CRYPT_KEY = 13670456;

	/// <summary>既定のサイズ上限</summary>
	const int DEFAULT_FILESAIZE_LIMIT = 1 << 20;

	//--------------------------private const

	/// <summary>ヘッダーサイズ.[MD5]</summary>
	const int HEADER_SIZE = 16 + 4;

	/// <summary>ファイルマジックワード.</summary>
	static readonly byte[] HEADER_STR = new byte[] {
		(byte)'D', (byte)'C', (byte)'0', (byte)'1'
	};

	//--------------------------protected abstract

	/// <summary>セーブファイル名</summary>
	public abstract string SaveName { get; }

	/// <summary>セーブ場所</summary>
	public abstract eTargetDir SaveTargetDir { get; }

	/// <summary>保存する時に使うデータを返すイテレーターを作る</summary>
	protected abstract IEnumerable<object> GetSaveDataEnumrator();

	/// <summary>読み込んだ時にデータを渡すSetなイテレーターを作る</summary>
	protected abstract IEnumerable<Action<object>> GetLoadDataEnumrator();

	//--------------------------protected

	/// <summary>
	/// セーブ前処理.
	/// </summary>
	protected abstract bool PreSaveProc();

	/// <summary>
	/// ロード後処理.
	/// </summary>
	protected abstract bool PostLoadProc(object meta);

	//================================
	// public

	/// <summary>
	/// セーブ処理.
	/// </summary>
	public virtual bool Save()
	{
		// All logging in this class depends on the IsOutputSecureSaveLog debug flag. When the flag
		// is off, a failure only shows as a false or null result.
		if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
            Debug.Log(string.Format("> SecureSaveData BEGIN SAVE... ({0})", SaveName));
		}

		//--------------------------前処理.
		if (!PreSaveProc())
		{
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
				Debug.LogError("    Error on #Save. step: pre save proc");
			}
			// Returning here leaves the existing file untouched, because nothing has been written
			// yet.
			return false;
		}

		//--------------------------シリアライズ.
		ArrayList data_list = new ArrayList();
		// Holds each object's bytes first, then the bytes of the whole list that goes to disk.
		byte[] b_data;
		{
			//データをシリアライズ.
			foreach(object data in GetSaveDataEnumrator())
			{
				// A single null object aborts the whole save, so no partial file is written.
				if (data == null) {
					if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
						Debug.LogError("    Error on #Save. step: target object is NULL");
					}
					return false;
				}
				
				b_data = SerializeToBinary(data);
				if (b_data == null) {
					if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
						Debug.LogError("    Error on #Save. step: data object serialization");
					}
					return false;
				}
				// Each object keeps its own byte array so Load can deserialize the chunks one at a
				// time.
				data_list.Add(b_data);
			}

			// An enumerator that yields nothing counts as a failure rather than producing an empty
			// save.
			if (data_list.Count == 0) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Save. step: DataList is empty");
				}
				return false;
			}

			//処理済みの列にシリアライズをかける.
			b_data = SerializeToBinary(data_list);
			if (b_data == null) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Save. step: SaveData serialization");
				}
				return false;
			}
		}

		//--------------------------セーブ.
		if (!binarySave(SaveName + ".sys", b_data, SaveTargetDir)) {
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
				Debug.LogError("    Error on #Save. step: file save");
			}
			return false;
		}

		if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
			Debug.Log("> SecureSaveData ...END SAVE");
		}
		return true;
	}

	/// <summary>
	/// ロード処理.
	/// </summary>
	public virtual bool Load()
	{
		if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
			Debug.Log(string.Format("> SecureSaveData BEGIN LOAD... ({0})", SaveName));
		}

		//--------------------------ファイルロード.
		byte[ ] b_data;
		bool file_exists;
		{
			// binaryLoad returns null for a missing file, a file over the limit of 1 << 20 =
			// 1,048,576 bytes, a bad magic word or a hash mismatch. Load therefore treats all of
			// these the same way.
			b_data = binaryLoad(SaveName + ".sys", SaveTargetDir, out file_exists, DEFAULT_FILESAIZE_LIMIT);
			if (b_data == null) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Load. step: file load");
				}
				return false;
			}			
		}

		//--------------------------デシリアライズ.
		ArrayList data_list;
		{
			// The outer layer must deserialize to an ArrayList. Any other type, or a failed read,
			// ends the load.
			data_list = DeserializeFromBinary(b_data) as ArrayList;
			if (data_list == null) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Load. step: SaveData deserialization");
				}
				return false;
			}
		}

		//受け取ったデータを読んでリストを操作.
		object load_meta = null;
		// Setters take chunks strictly in order, and each used chunk is removed from the front.
		// With three setters and three chunks, the second setter gets the second saved object.
		// Extra setters fail the load, and extra chunks are ignored.
		foreach(Action<object> setter in GetLoadDataEnumrator())
		{
			if (setter == null) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Load. step: target setter is NULL");
				}
			}
			if (data_list.Count == 0) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError("    Error on #Load. step: setter loop");
				}
				return false;
			}

			//--------------------------デシリアライズ.
			object chunkdata = DeserializeFromBinary((byte[])data_list[0]);
			// Setters that already ran keep the values they assigned, even though the load reports
			// failure.
			if (chunkdata == null) {
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError(string.Format("    Error on #Load. step: data object deserialization / raw length: {0}", ((byte[])data_list[0]).Length));
				}
				return false;
			}
			// Only the first chunk is kept and passed to PostLoadProc.
			if (load_meta == null) {
				load_meta = chunkdata;
			}

			//データ退避用の delegate を実行.
			setter(chunkdata);

			//処理済みの最先頭データを削除.
			data_list.RemoveAt(0);
		}

		//--------------------------後処理.
		if (!PostLoadProc(load_meta))
		{
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
				Debug.LogError("    Error on #Load. step: post load proc");
			}
			return false;
		}

		if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
			Debug.Log("> SecureSaveData ...END LOAD");
		}
		return true;
	}
	
	//--------------------------バイナリ生成

	/// <summary>
	/// バイナリシリアライズして、プロパティから参照できる形で格納する.
	/// </summary>
	protected static byte[] SerializeToBinary(object obj)
	{
		// Any exception during serialization becomes a null return, which Save treats as failure.
		BinaryFormatter obj_serializer = new BinaryFormatter();	//シリアライザ
		byte[] b_data = null;		//生成データ返却用

		using(MemoryStream work_stream = new MemoryStream()) 
		{
			try{
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.Log(string.Format("        Begin serialize... obj:{0}, type:{1}", obj.ToString(), obj.GetType().Name));
				}
				obj_serializer.Serialize(work_stream, obj);
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.Log(string.Format("        End serialize... stream-length:{0}", work_stream.Length));
				}
			}
			catch(Exception e)
			{
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError(string.Format("    Error on #SerializeToBinary. {0}", e));
				}
				return null;
			}

			//返却用変数に転送.
			b_data = work_stream.ToArray();
		}

		return b_data;
	}

	/// <summary>
	/// バイナリシリアライズデータから、デシリアライズして復元する.
	/// </summary>
	protected static object DeserializeFromBinary(byte[] bin_data)
	{
		BinaryFormatter obj_serializer = new BinaryFormatter();	//シリアライザ

		object resurrect_object = null;
		using(MemoryStream work_stream = new MemoryStream(bin_data))
		{
			try{
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.Log(string.Format("        Begin deselealize... stream-length:{0}", work_stream.Length));
				}
				// Truncated or foreign bytes throw here and come back as null.
				resurrect_object = obj_serializer.Deserialize(work_stream);
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.Log(string.Format("        End deselealize... obj:{0}, type:{1}", resurrect_object.ToString(), resurrect_object.GetType().Name));
				}
			}
			catch(Exception e)
			{
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError(string.Format("    Error on #DeserializeFromBinary. {0}", e));
				}
				return null;
			}
		}
		return resurrect_object;
	}

	//--------------------------ファイル保存管理

	static readonly MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();

	/// <summary>
	/// ファイルにデータを保存する
	/// </summary>
	public static bool binarySave(string filename, byte[] data, eTargetDir dir)
	{
		// Every file helper maps eTargetDir to a FileManager open call in the same way. A value
		// outside the three members leaves the handle null.
		FileManager manager = SingletonFactory<FileManager>.getInstance();
		FileHandle file = null;

		switch(dir)
		{
		case eTargetDir.Document: file = manager.openDoc(filename); break;
		case eTargetDir.Temporary: file = manager.openTmp(filename); break;
		case eTargetDir.LibraryCaches: file = manager.openCaches(filename); break;
		}

		if (file == null)
		{
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
                Debug.LogError("    Error on #binarySave. filehandle is nul");
			}
			return false;
		}

		//新規ファイルなら、新しくファイルを作成する.
		if (!file.Exists)
		{
			// A new file is created and opened for writing.
			file.create();
			//作成したらすぐにオープンする.
			file.open(FileHandle.FileAccess.WriteOnly_e);
		}

		// Works on a copy so the XOR pass leaves the caller's array unchanged.
		byte[] temp = data.Clone() as byte[];
		if (temp == null)
		{
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
				Debug.LogError("    Error on #binarySave. binary copy failed");
			}
			//ファイルを閉じる.
			file.close();
			return false;
		}
		// binaryLoad repeats this call with the same key, but only after the hash has been
		// checked.
		PackUtility.cryptXOR(temp, 0, data.Length, CRYPT_KEY);
		// The write order fixes the layout: magic word, hash, payload. HEADER_SIZE = 4 + 16 = 20
		// covers the first two, and a negative write result means failure.
		bool written = 0 <= file.write(HEADER_STR);

		// The hash covers the processed bytes, so a load can check it before undoing the
		// transform.
		byte[] hash = md5Provider.ComputeHash(temp);
		if (!written || 0 > file.write(hash) || 0 > file.write(temp))
		{
			//ファイルを閉じる.
			file.close();
			return false;
		}

		file.endOfFile();

		//ファイルを閉じる.
        file.close();

		temp = null;
		hash = null;
		return true;
	}

	/// <summary>
	/// ファイルからデータを読み込む
	/// </summary>
	public static byte[] binaryLoad(string filename, eTargetDir dir, out bool fileExists, int limitSize = 0)
	{
		FileManager manager = SingletonFactory<FileManager>.getInstance();
		FileHandle file = null;
		byte[] temp = null;

		switch(dir)
		{
		case eTargetDir.Document: file = manager.openDoc(filename); break;
		case eTargetDir.Temporary: file = manager.openTmp(filename); break;
		case eTargetDir.LibraryCaches: file = manager.openCaches(filename); break;
		}

		if (file == null)
		{
			if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
				Debug.LogError("    Error on #binaryLoad. file-handle is nul");
			}
			fileExists = false;
			return null;
		}

		fileExists = file.Exists;

		if (file.Exists)
		{
			// A limitSize of 0 or less turns the check off. With a limit of 1 << 20, a
			// 2,000,000-byte file is rejected.
			if (0 < limitSize && limitSize < file.Filesize)
			{
				if (SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog) {
					Debug.LogError(string.Format("DataCache:{0} size over. [ {1} / {2} byte ]", filename, file.Filesize ,limitSize));
				}
				file.close();
				return null;
			}

			//既存ファイルなら、オープンする.
			file.open(FileHandle.FileAccess.ReadOnly_e);

			// The first 4 header bytes are compared with HEADER_STR, and the next 16 with the
			// computed MD5.
			byte[] header = file.read(0, HEADER_SIZE);
			bool result = true;
			for(int i = 0; i < HEADER_STR.Length; ++i)
			{
				if (HEADER_STR[i] != header[i])
				{
					result = false;
					break;
				}
			}

			if (result)
			{
				temp = file.read(0, file.Filesize - HEADER_SIZE);
				if (temp != null)
				{
					byte[] hash = md5Provider.ComputeHash(temp);
					// A single differing hash byte discards the data, so the method returns null.
					for(int i = 0; i < 16; ++i)
					{
						if (hash[i] != header[i + HEADER_STR.Length])
						{
							temp = null;
							break;
						}
					}
				}
				// The XOR is undone only on data whose hash matched.
				if (temp != null)
					PackUtility.cryptXOR(temp, 0, temp.Length, CRYPT_KEY);
			}

		}

		//ファイルを閉じる.
		file.close();

		return temp;
	}

	/// <summary>
	/// Also returns false when no handle can be opened for the directory.
	/// </summary>
	public static bool fileExists(string filename, eTargetDir dir)
	{
		FileManager manager = SingletonFactory<FileManager>.getInstance();
		FileHandle file = null;
		
		switch(dir)
		{
		case eTargetDir.Document: file = manager.openDoc(filename); break;
		case eTargetDir.Temporary: file = manager.openTmp(filename); break;
		case eTargetDir.LibraryCaches: file = manager.openCaches(filename); break;
		}
		
		if (file == null)
			return false;

		return file.Exists;
	}

	public static bool removeFile(string fileName, eTargetDir dir)
	{
		FileManager manager = SingletonFactory<FileManager>.getInstance();
		FileHandle file = null;
		
		switch(dir)
		{
		case eTargetDir.Document: file = manager.openDoc(fileName); break;
		case eTargetDir.Temporary: file = manager.openTmp(fileName); break;
		case eTargetDir.LibraryCaches: file = manager.openCaches(fileName); break;
		}
		
		if (file == null)
			return false;

        // Returns whatever remove reports, or false when there is no handle.
        return file.remove();
	}
}
