/*
 * Works out per-platform storage directories once, when the singleton is set up, and builds file
 * handles by adding caller-supplied names to those directory strings. On the four handled
 * platforms, the document, temporary and library paths end in '/', so names are joined without a
 * separator. Before onInstanciate runs, those fields are null. The class also clears the cache and
 * temp directories and manages error-report logs in the temporary directory. Reports are appended
 * as text, then merged with a memory-warning log and compressed into an approval file, which is
 * later read back as bytes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Setup happens in onInstanciate, not in the empty constructor, so no path or queue exists until
/// the singleton has been instantiated.
/// </summary>
public class FileManager : SingletonFactory<FileManager>, ISingletonStructure
{
	/// <summary>
	/// Picks which resolved directory the three-argument open uses; any other value, such as a cast
	/// integer 3, makes that open return null.
	/// </summary>
	public enum Path
	{
		Documents_e = 0,
		LibraryCaches_e,
		tmp_e,
	};
	
	private const string ErrorReportFilename = "error_report.log";
	private const string ApprovalErrorReportFilename = "approval_error_report.log";
	private const string MemoryWarningFilename = "memory_warning.log";
	/// <summary>
	/// Equals 524,288 + 256 = 524,544 bytes; an error report or approval file larger than this is
	/// refused.
	/// </summary>
	private const int ErrorReportFileSizeLimit = 1024 * 512 + 256;
	/// <summary>
	/// A memory-warning log over 1024 bytes is discarded instead of being merged into the approval
	/// report.
	/// </summary>
	private const int MemoryWarningFileSizeLimit = 1024;
	public static string clearAllCacheFileName = "ClearAllCache.dat";
	/// <summary>
	/// 64 MiB, which is 67,108,864 bytes: the default total size of *.tmp files at which
	/// checkCleanupTmp deletes them.
	/// </summary>
	private const long DefaultDeleteTmpFileSize = 64 * 1024 * 1024;
	private string documentPath;
	private string temporaryPath;
	private string libraryPath;
	private string assetbundlePath;
	/// <summary>
	/// Within this class only loadEntry adds to it; because it is created in onInstanciate, calling
	/// loadEntry earlier throws a NullReferenceException.
	/// </summary>
	private Queue<FileHandle> fileHandle;
	
	/// <summary>
	/// Static, so the setting is shared by every instance; SetEnableDebugDataPath writes it and
	/// GetDebugDataPath reads it.
	/// </summary>
	private static bool _enableDebugDataPath;
	
	public FileManager()
	{
	}

	/// <summary>
	/// open is called only when the file already exists, so for a missing file the caller gets back
	/// a handle that was never opened and must check Exists.
	/// </summary>
	public FileHandle open( string filename, FileHandle.FileAccess access )
	{
		FileHandle file = new FileHandle( DocumentPath + filename );
		if (file.Exists) {
			file.open( access );
		}
		return file;
	}

	public FileHandle open( Path path, string filename, FileHandle.FileAccess access )
	{
		// dir stays null when path matches no case, which skips handle creation and returns null.
		string dir = null;
		FileHandle file = null;

		switch (path) {
			case Path.Documents_e:
				dir = DocumentPath;
				break;
			case Path.LibraryCaches_e:
				dir = LibraryPath;
				break;
			case Path.tmp_e:
				dir = TemporaryPath;
				break;
		}

		if (dir != null) {
			file = new FileHandle( dir + filename );
			if (file.Exists) {
				file.open( access );
			}
		}

		return file;
	}

	/// <summary>
	/// Unlike open, this calls create without any existence check, and create's result is not
	/// looked at.
	/// </summary>
	public FileHandle create( string filename )
	{
		FileHandle file = new FileHandle( DocumentPath + filename );
		file.create();

		Debug.Log( "create: " + filename );
		return file;
	}

	/// <summary>
	/// open is called without checking Exists, and every handle is also queued in fileHandle.
	/// </summary>
	public FileHandle loadEntry( string filename, FileHandle.FileAccess access )
	{
		FileHandle file = null;

		file = new FileHandle( DocumentPath + filename );
		file.open( access );
		
		fileHandle.Enqueue( file );

		Debug.Log( "load entry: " + filename );
		
		return file;
	}

	public FileHandle openStm( string filename )
	{
		string dataPath;
		string dir;
		
		// On iPhone, streaming assets sit in a "Raw" folder under Application.dataPath; other
		// platforms use "StreamingAssets". The handle is not opened.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			dir = "/Raw/";
		} else {
			dir = "/StreamingAssets/";
		}
		dataPath = Application.dataPath + dir;
		
		FileHandle file = new FileHandle( dataPath + filename );
		return file;
	}

	/// <summary>
	/// openDoc, openTmp and openCaches only build a handle under the matching directory; opening or
	/// creating it is left to the caller.
	/// </summary>
	public FileHandle openDoc( string filename )
	{
		FileHandle file = null;
		
		file = new FileHandle( DocumentPath + filename );
		return file;
	}

	public FileHandle openTmp( string filename )
	{
		FileHandle file = null;
		
		file = new FileHandle( TemporaryPath + filename );
		return file;
	}

	public FileHandle openCaches( string filename )
	{
		FileHandle file = null;
		
		file = new FileHandle( LibraryPath + filename );
		return file;
	}

	/** ファイルを作成/保存するディレクトリの取得 */
	public string getCachesDirName()
	{
		// Drops the trailing '/', so ".../Library/Caches/" becomes ".../Library/Caches".
		return LibraryPath.Substring( 0, LibraryPath.Length - 1 );
	}

	/** キャッシュファイルの削除 */
	public void cleanupCaches() 
	{
		DirectoryInfo directory = new DirectoryInfo( LibraryPath );
		Debug.LogWarning( "Library/Caches cleanup" );

		try
		{
			if( directory.Exists )
			{
				// The "*" search covers only the top level, so subdirectories and their contents
				// stay. An exception on one file ends the loop and is logged, leaving later files
				// in place.
				FileInfo[] fileInfoArray = directory.GetFiles( "*" );
				
				foreach( FileInfo fileInfo in fileInfoArray )
				{
					Debug.Log(fileInfo.Name + " delete" );
					fileInfo.Delete();
				}
			}
		}
		catch(System.Exception ex)
		{
			Debug.LogWarning( "FileManager+cleanupCaches: " + ex.ToString() );
		}
	}
	
	public void cleanupErrorReports()
	{
		// Deletes the raw report, the compressed approval copy and the memory-warning log.
		RemoveErrorReportFile();
		RemoveApprovalErrorReportFile();
		RemoveMemoryWarningFile();
	}

	public void checkCleanupTmp( long totalFileSize = DefaultDeleteTmpFileSize )
	{
		DirectoryInfo directory = new DirectoryInfo( TemporaryPath );

		try
		{
			if( directory.Exists )
			{
				// Only *.tmp files count and are deleted; other files in the temporary directory
				// are never touched.
				FileInfo[] fileInfoArray = directory.GetFiles( "*.tmp" );

				// A zero or negative threshold skips the size check and deletes every *.tmp file.
				if( 0 < totalFileSize )
				{
					Debug.Log( "Temporary cleanup check" );

					long fileSize = 0;

					// Sizes are summed only until they reach the threshold. For example, with 64
					// MiB and files of 40 MiB and 30 MiB, the sum reaches 70 MiB, so every *.tmp
					// file is deleted, not just enough to get under the limit.
					foreach( FileInfo fileInfo in fileInfoArray )
					{
						fileSize += fileInfo.Length;
						if( totalFileSize <= fileSize )
						{
							break;
						}
					}

					if( totalFileSize > fileSize )
					{
						return;
					}
				}

				Debug.Log("Temporary cleanup delete");
				foreach( FileInfo fileInfo in fileInfoArray )
				{
					Debug.Log(fileInfo.Name + " delete" );
					fileInfo.Delete();
				}
			}
		}
		catch(System.Exception ex)
		{
			Debug.LogWarning( "FileManager+cleanupTmp: " + ex.ToString() );
		}
	}

	////////// from SingletonFactory

	public void onInstanciate()
	{
		// Any platform not listed leaves all four paths null. On iPhone the library path is the
		// plugin's cache directory itself, while the other platforms add "/Caches/" under a
		// Library folder.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			documentPath = GetiPhoneDocumentsPath() + "/";
			temporaryPath = GetiPhoneTemporaryPath() + "/";
			libraryPath = GetiPhoneLibraryPath() + "/";
			assetbundlePath = GetiPhoneLibraryPath() + "/Assetbundles/";
		} else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
			documentPath = GetWindowsDocumentsPath() + "/";
			temporaryPath = GetWindowsTemporaryPath() + "/";
			libraryPath = GetWindowsLibraryPath() + "/Caches/";
			assetbundlePath = GetWindowsLibraryPath() + "/Assetbundles/";
		} else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) {
			documentPath = GetOSXDocumentsPath() + "/";
			temporaryPath = GetOSXTemporaryPath() + "/";
			libraryPath = GetOSXLibraryPath() + "/Caches/";
			assetbundlePath = GetOSXLibraryPath() + "/Assetbundles/";
		} else if (Application.platform == RuntimePlatform.Android) {
			// On Android the directories are created before the paths are set, so
			// ".../Library/Caches/" exists before anything is written there.
			createAndroidSandBoxDirectory();
			documentPath = GetAndroidDocumentsPath() + "/";
			temporaryPath = GetAndroidTemporaryPath() + "/";
			libraryPath = GetAndroidLibraryPath() + "/Caches/";
			assetbundlePath = GetAndroidLibraryPath() + "/Assetbundles/";
		}

		fileHandle = new Queue<FileHandle>();

		// ログ隠蔽
		if( SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog )
		{
			Debug.Log ("documentsPath : " + documentPath);
		}
		if( SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog )
		{
			Debug.Log ("temporaryPath : " + temporaryPath);
		}
		if( SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog )
		{
			Debug.Log ("libraryPath : " + libraryPath);
		}
	}
	
	public void onRelease()
	{
	}

	////////// private

	private static string GetiPhoneAppPath()
	{
		// Removes the last five characters, then everything from the last '/', so "a/b/c/Data"
		// becomes "a/b/c" and then "a/b".
		string parentPath = Application.dataPath.Substring( 0, Application.dataPath.Length - 5 );
		parentPath = parentPath.Substring( 0, parentPath.LastIndexOf( '/' ) );
		
		return parentPath;
	}

	private static string GetWindowsAppPath()
	{
		// Removes the last seven characters and adds "/SandBox", so "C:/proj/Assets" becomes
		// "C:/proj/SandBox".
		string exePath = Application.dataPath.Substring( 0, Application.dataPath.Length - 7 );
        string additonalPath;
		additonalPath = "/SandBox";
		return exePath + additonalPath;
	}

	private static string GetOSXAppPath()
	{
		string exePath = Application.dataPath.Substring( 0, Application.dataPath.Length - 7 );
        string additonalPath;
		additonalPath = "/SandBox";
		return exePath + additonalPath; // 以降'/'を追加するので、'/'を含めていません
	}
	
	private static string GetiPhoneDocumentsPath()
	{
		return PluginInterface.GetFilesDirPath();
	}

	private static string GetWindowsDocumentsPath()
	{
		string parentPath = GetWindowsAppPath();
		
		return parentPath + "/Documents";
	}

	private static string GetOSXDocumentsPath()
	{
		string parentPath = GetOSXAppPath();
		
		return parentPath + "/Documents";
	}

	private static string GetiPhoneTemporaryPath()
	{
		return PluginInterface.GetTmpDirPath();
	}

	private static string GetWindowsTemporaryPath()
	{
		string parentPath = GetWindowsAppPath();
		
		return parentPath + "/tmp";
	}

	private static string GetOSXTemporaryPath()
	{
		string parentPath = GetOSXAppPath();
		
		return parentPath + "/tmp";
	}

	private static string GetiPhoneLibraryPath()
	{
		return PluginInterface.GetCacheDirPath();
	}

	private static string GetWindowsLibraryPath()
	{
		string parentPath = GetWindowsAppPath();
		
		return parentPath + "/Library";
	}

	private static string GetOSXLibraryPath()
	{
		string parentPath = GetOSXAppPath();
		
		return parentPath + "/Library";
	}

	/// <summary>
	/// On Android only the documents folder sits under the plugin's files directory; tmp and
	/// Library go under Application.persistentDataPath.
	/// </summary>
	private static string GetAndroidDocumentsPath()
	{
		string parentPath = PluginInterface.GetFilesDirPath();
		
		return parentPath + "/Documents";
	}

	private static string GetAndroidTemporaryPath()
	{
		string parentPath = Application.persistentDataPath;
		
		return parentPath + "/tmp";
	}

	private static string GetAndroidLibraryPath()
	{
		string parentPath = Application.persistentDataPath;
		
		return parentPath + "/Library";
	}

	// アプリケーションのサンドボックスにフォルダを作る
	public void createAndroidSandBoxDirectory()
	{
		// Directory.CreateDirectory also makes missing parent folders and does nothing when a
		// folder already exists, so calling this again is harmless.
		Directory.CreateDirectory( GetAndroidDocumentsPath() );
		Directory.CreateDirectory( GetAndroidTemporaryPath() );
		Directory.CreateDirectory( GetAndroidLibraryPath() );
		Directory.CreateDirectory( GetAndroidLibraryPath() + "/Caches" );
	}
	
	// 全キャッシュを削除するためのファイルが存在するかをチェックしてファイルがなければ作成の処理
	public void CheckClearAllCacheFile()
	{
		// Builds the marker path straight from the plugin's cache directory rather than from
		// LibraryPath.
		string cachesDirPath = PluginInterface.GetCacheDirPath();
		FileHandle clearAllCacheFile = new FileHandle( cachesDirPath + "/" + clearAllCacheFileName );
		// The single 0x01 byte is written only when the file was missing and create returned true;
		// close runs in every case.
		if( !clearAllCacheFile.Exists && clearAllCacheFile.create() )
		{
			clearAllCacheFile.write( new byte[] { 0x01 }, 0, 1 );
		}
		clearAllCacheFile.close();
	}

	public void WriteErrorReportFile(string text)
	{
		// File.AppendAllText creates the log when it is missing and appends to it otherwise, so
		// reports build up until removed.
		System.IO.File.AppendAllText(TemporaryPath + "/" + ErrorReportFilename, text);
	}

	public void WriteExceptionToErrorReportFile(System.Exception exception)
	{
		if (exception == null) return;

		string exceptionText = exception.ToString();

		DateTime date = DateTime.Now;
		// Each entry is a CRLF, the local timestamp, an app_ver line and then the exception text;
		// a null exception writes nothing.
		string text = "\r\n";
		text = text + date.ToString() + "\r\n";
		text = text + "app_ver:" + PluginInterface.GetAppVersion() + "\r\n";
		text = text + exceptionText;
		WriteErrorReportFile(text);
	}

	public bool CheckErrorReportFileExists()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + ErrorReportFilename);
		bool exists = file1.Exists;
		file1.close();
		return exists;
	}

	public void RemoveErrorReportFile()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + ErrorReportFilename);
		if (file1.Exists)
			file1.closeRemove();
		else
			file1.close();
	}

	public void RemoveMemoryWarningFile()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + MemoryWarningFilename);
		if(file1.Exists)
			file1.closeRemove();
		else
			file1.close();
	}

	public bool MakeApprovalErrorReportFile()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + ErrorReportFilename);
		FileHandle file2 = new FileHandle(TemporaryPath + "/" + ApprovalErrorReportFilename);
		FileHandle file3 = new FileHandle(TemporaryPath + "/" + MemoryWarningFilename);
		// A missing or oversized raw report calls closeRemove on the approval handle and returns
		// false, so the caller learns that nothing was produced.
		if (!file1.Exists)
		{
			file1.close();
			file2.closeRemove();
			return false;
		}
		if (ErrorReportFileSizeLimit < file1.Filesize)
		{
			file1.close();
			file2.closeRemove();
			return false;
		}

		byte[] errorReportText = file1.read(0, 0);
		file1.close();

		if (file3.Exists)
		{
			if (MemoryWarningFileSizeLimit < file3.Filesize)
			{
				file3.closeRemove();
			}
			else
			{
				byte[] memoryReportText = file3.read(0, 0);

				// The marker is 22 bytes. With a 100-byte report and a 50-byte warning, the buffer
				// is 172 bytes: the report at 0–99, the marker at 100–121 and the warning at
				// 122–171.
				byte[] mergedText = Encoding.UTF8.GetBytes("\r\nLast Memory Warning:");
				byte[] buffer = new byte[errorReportText.Length + memoryReportText.Length + mergedText.Length];
				Array.Copy(errorReportText, buffer, errorReportText.Length);
				Array.Copy(mergedText, 0, buffer, errorReportText.Length, mergedText.Length);
				Array.Copy(memoryReportText, 0, buffer, errorReportText.Length + mergedText.Length, memoryReportText.Length);
				errorReportText = buffer;
			}
		}
		file3.close();

		// compressed error report
		byte[] outputText = new byte[1024 * 512 + 1024 + 256];
		int outputTextSize = PluginInterface.GZDeflate(outputText, errorReportText, errorReportText.Length, 9);

		// endOfFile follows the write, before close, so the approval file ends at the compressed
		// data.
		file2.write(outputText, 0, outputTextSize);
		file2.endOfFile();
		file2.close();
		return true;
	}

	public byte[] GetApprovalErrorReportFile()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + ApprovalErrorReportFilename);
		if (!file1.Exists)
		{
			file1.close();
			return null;
		}
		// An oversized approval file is logged as an error, closeRemove is called on its handle,
		// and null is returned, the same result as a missing file.
		if (ErrorReportFileSizeLimit < file1.Filesize)
		{
			Debug.LogError("Invalid ApprovalErrorReportFile Size");
			file1.closeRemove();
			return null;
		}

		byte[] output = file1.read(0, 0);
		file1.close();

		return output;
	}

	public void RemoveApprovalErrorReportFile()
	{
		FileHandle file1 = new FileHandle(TemporaryPath + "/" + ApprovalErrorReportFilename);
		if (file1.Exists)
			file1.closeRemove();
		else
			file1.close();
	}

	/// <summary>
	/// Returns path unchanged unless the flag is on and the configured folder name is not empty; in
	/// that case "…/Documents/" with "dbg" becomes "…/Documents/dbg/".
	/// </summary>
	private static string GetDebugDataPath(string path)
	{
		if (!_enableDebugDataPath)
		{
			return path;
		}

		string dirName = SingletonBehaviour<ConfigSelector>.Instance.Debug.DebugDataOutputDirName;
		if (string.IsNullOrEmpty(dirName))
		{
			return path;
		}
		return System.IO.Path.Combine(path, dirName + "/");
	}

	public static void SetEnableDebugDataPath(bool val)
	{
		_enableDebugDataPath = val;
	}

	////////// gets/sets

	public string DocumentPath
	{
		// These getters return null before onInstanciate, or on a platform it does not handle.
		get { return documentPath; }
	}

	public string TemporaryPath
	{
		get { return temporaryPath; }
	}

	public string LibraryPath
	{
		get { return libraryPath; }
	}
	
	public string AssetbundlePath
	{
		get { return assetbundlePath; }
	}
}
