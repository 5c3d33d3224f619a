/*
 * Wraps one file path and a lazily opened FileStream so callers can create, open, read, write,
 * truncate, rename and delete it, and store whole objects as BinaryFormatter bytes passed through
 * PackUtility.cryptXOR with a fixed key value. The FileInfo and the stream are shared state: read
 * and write open a stream themselves when open was not called, and close or closeRemove clear
 * both. Some failures (a missing or existing file, a failed truncation, a constructor exception)
 * set Status to error_e and record a FileError instead of throwing.
 */
using UnityEngine;
using System;
using System.IO;

public class FileHandle
{
	/// <summary>
	/// Extra 64 KiB that checkStorageSize adds to the growth a write needs before it is allowed.
	/// </summary>
	private const long STORAGE_MARGIN_SIZE = 64 * 1024;

	public enum FileStatus {
		idle_e		= 0,
		reading_e,
		completed_e,
		error_e,
	}

	public enum FileAccess {
		ReadOnly_e	= 0,
		WriteOnly_e,
		ReadWrite_e,
	}

	public enum FileError {
		none_e		= 0,
		not_found_e,
		not_opened_e,
		already_exists_e,
		cannot_EOF_e,
		unknown_e,
	};

	////////// READ/WRITE

	private const uint cryptBaseValue = 20121231;
	private FileStatus status;
	private FileError error;
	private FileInfo file;
	private FileStream stream = null;
	private string path;
	/// <summary>
	/// Result of the last beginread, polled by isComplete; beginwrite does not store its result
	/// here.
	/// </summary>
	private IAsyncResult async = null;

	public FileHandle( string filename )
	{
		path = filename;
		status = FileStatus.idle_e;
		error = FileError.none_e;
		
		try {
			file = new FileInfo( path );
			if( Debug.isDebugBuild && SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog )
			{
				Debug.Log( "FileHandle: " + file );
			}
		}
		catch (Exception ex) {
			// Reached when FileInfo rejects the path; file then stays null.
			setError( FileError.unknown_e );
			
			if( SingletonBehaviour<ConfigSelector>.Instance.Debug.IsOutputSecureSaveLog )
			{
				Debug.LogError( "FileHandle: " + ex.ToString() );
			}
		}
	}

	public bool create()
	{
		// Creating an existing file is refused with already_exists_e rather than truncating it.
		if( file.Exists ) 
		{
			setError( FileError.already_exists_e );
			return false;
		}

		// ディレクトリが存在していなかったら作る
		if( !file.Directory.Exists )
		{
			file.Directory.Create();
		}
		
		stream = file.Create();
		stream.Close();
		stream = null;

		// update file info
		file = new FileInfo( path );
		return true;
	}

	/// <summary>
	/// Uses FileMode.Open, so a missing file is never created here; isShare lets other readers open
	/// it too, otherwise FileInfo.Open's default FileShare.None applies.
	/// </summary>
	public bool open( FileAccess access = FileAccess.ReadOnly_e, bool isShare = false )
	{
		if( !file.Exists ) 
		{
			setError( FileError.not_found_e );
			return false;
		}
		System.IO.FileAccess grant = System.IO.FileAccess.Read;
		
		switch( access ) 
		{
		case FileAccess.ReadOnly_e:
			grant = System.IO.FileAccess.Read;
			break;
		case FileAccess.WriteOnly_e:
			grant = System.IO.FileAccess.Write;
			break;
		case FileAccess.ReadWrite_e:
			grant = System.IO.FileAccess.ReadWrite;
			break;
		}

		if( isShare )
		{
			stream = file.Open( FileMode.Open, grant, FileShare.Read );
		}
		else
		{
			stream = file.Open( FileMode.Open, grant );
		}
		return true;
	}

	public void close()
	{
		if( stream != null )
		{
			stream.Close();
		}
		
		stream = null;
		// Clearing file means this handle cannot be reused after close.
		file = null;
	}

	/// <summary>
	/// size 0 reads the whole stream length, e.g. a 300-byte file gives a 300-byte array; offset is
	/// the index into the new array, not a file position, which seek sets.
	/// </summary>
	public byte[] read( int offset, int size )
	{
		if( stream == null )
		{
			stream = file.OpenRead();
		}

		if( 0 == size )
		{
			size = (int)stream.Length;
		}
		else if( 0 > size )
		{
			Debug.LogError( "Error read size:" + size );
			return null;
		}
			
		byte[] data = new byte[ size ];
		stream.Read( data, offset, size );
				
		return data;
	}

	public int write( byte[] data, int offset = 0, int size = 0 )
	{
		if( stream == null )
		{
			stream = file.OpenWrite();
		}

		if( 0 == size )
		{
			size = data.Length;
		}
		else if( 0 > size )
		{
			Debug.LogError( "Error write size:" + size );
			return -1;
		}

		// A negative size or too little storage both return -1; otherwise the requested byte count
		// is returned.
		if( !checkStorageSize( size ) )
		{
			return -1;
		}

		stream.Write( data, offset, size );
		
		return size;
	}

	/* 非同期 */
	public bool beginread( byte[] data, int offset, int size, System.AsyncCallback callBack, object stateObject)
	{
		if( stream == null )
		{
			stream = file.OpenRead();
		}
		// Keeping the IAsyncResult lets isComplete report when this read finishes.
		async = stream.BeginRead( data, offset, size, callBack, stateObject);

		return async != null;
	}
	/* 非同期 */
	public int beginwrite( byte[] data, int offset, int size, System.AsyncCallback callBack, object stateObject)
	{
		if( stream == null )
		{
			stream = file.OpenWrite();
		}
		if( 0 == size )
		{
			size = data.Length;
		}
		// The IAsyncResult is dropped, so isComplete does not follow writes.
		stream.BeginWrite( data, offset, size, callBack, stateObject);
		return size;
	}

	public bool remove()
	{
		bool result = true;

		Debug.Log( "FileHandle: remove file - " + path );
		
		try {
			file.Delete();
		}
		catch (Exception ex) {
			Debug.LogError( "FileHandle: " + ex.ToString() );
			result = false;
		}
			
		return result;
	}

	public bool closeRemove()
	{
		// close
		if( stream != null )
		{
			// The stream is closed before deleting so this handle no longer holds the file.
			stream.Close();
		}
		
		stream = null;
		
		// remove
		bool result = remove();

		// file is cleared even when remove failed.
		file = null;
		
		return result;
	}

	/// <summary>
	/// Cuts the file at the current stream position, e.g. writing 80 bytes over a 120-byte file
	/// then calling this leaves 80 bytes. Without an open stream it returns false and records no
	/// error.
	/// </summary>
	public bool endOfFile()
	{
		if( stream == null )
		{
			return false;
		}
		
		long pos = stream.Position;
		bool result = false;

		try {
			stream.SetLength( pos );
			result = true;
		}
		catch (Exception ex) {
			setError( FileError.cannot_EOF_e );
			Debug.LogError( "FileHandle: " + ex.ToString() );
			result = false;
		}

		return result;
	}

	public bool serialize( object obj )
	{
		if( !file.Exists ) 
		{
			create();
		}
		
		using( MemoryStream ms = new MemoryStream() )
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = 
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			bf.Serialize( ms, obj );

			byte[] ary = ms.ToArray();
			PackUtility.cryptXOR( ary, 0, ary.Length, cryptBaseValue );

			// Writes at the stream's current position through write, so the storage check applies.
			if( 0 > write( ary, 0, 0 ) )
			{
				return false;
			}
		}
		return true;
	}

	public object deserialize()
	{
		if( !file.Exists ) 
		{
			return null;
		}

		byte[] bin = read( 0, 0 );
		if( bin == null )
		{
			return null;
		}

		// Uses the same key as serialize before handing the bytes to BinaryFormatter.
		PackUtility.cryptXOR( bin, 0, bin.Length, cryptBaseValue );

		object dataObject;
		using( MemoryStream ms = new MemoryStream(bin) )
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			dataObject = bf.Deserialize( ms );
		}
		
		return dataObject;
	}

	public int seek( int position )
	{
		if( stream == null )
		{
			return -1;
		}
		
		stream.Position = position;
		// Reports the resulting position cast to int.
		return (int)(stream.Position);
	}

	public bool checkStorageSize( int size )
	{
		// Only growth is checked: writing 200 bytes over a 150-byte file asks for 50 + 65536 =
		// 65586 free bytes in the file's directory, while a write no larger than the file skips
		// the check.
		long availableStorageSizeInBytes = size - this.Filesize;

		if( 0 < availableStorageSizeInBytes )
		{
			availableStorageSizeInBytes += STORAGE_MARGIN_SIZE;

			ulong availableSize = PluginInterface.GetStorageFreeSpace( Path.GetDirectoryName( file.FullName ) );
			if( availableSize < (ulong)availableStorageSizeInBytes )
			{
				return false;
			}
		}

		return true;
	}
	
	public bool rename( string fileName )
	{
		bool result = true;
		
		Debug.Log( "FileHandle: rename file - " + path );
		
		try {
			// MoveTo repoints file at the new name; path keeps the old one.
			file.MoveTo( fileName );
		}
		catch (Exception ex) {
			Debug.LogError( "FileHandle: " + ex.ToString() );
			result = false;
		}
		
		return result;
	}

	public string getFullName()
	{
		return file.FullName;
	}

	////////// gets/sets

	public int Filesize 
	{
		get { 
			// A missing file counts as size 0; FileInfo caches its state, which is why create
			// builds a new one.
			return file.Exists == false ? 0 : (int) file.Length;
		}
	}
	
	public bool Exists
	{
		get { return file.Exists; }
	}

	public FileStream Stream
	{
		get { return stream; }
	}
	
	public FileStatus Status 
	{
		get { return status; }
		private set {
			status = value;
		}
	}
	
	public FileError Error 
	{
		get { return error; }
		private set {
			error = value;
		}
	}

	////////// interfaces

	public bool proceed()
	{
		return true;
	}

	public bool isComplete()
	{
		// True when no asynchronous read has been started.
		if( async == null)
		{
			return true;
		}
        return async.IsCompleted;
	}

	////////// private

	private void setError( FileError err )
	{
		// Each error also moves Status to error_e; no member here sets it back to idle_e.
		status = FileStatus.error_e;
		error  = err;
	}
}
