/*
 * Appends comma-separated log records to files under a log folder in
 * Application.persistentDataPath, and starts an upload request for each file when client log
 * sending is enabled. Static Write joins its arguments and passes them to the singleton's
 * WriteLog, which picks a target file through getFilePath and hands the text to the serializer.
 * Send changes newfilename so later records go to a new file, then attaches one
 * cClientLogNotificationRequest child per listed file. Flush deletes a file through the same
 * serializer.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace EvviNix
{
	public class Logger : SingletonBehaviour<Logger>
	{
		private const long cLimitedFileSize = 1024 * 1024;	// 1MB
		private const char cSplitLogData = '@';

		/// <summary>
		/// Starts as the current tick count. AwakeImpl copies it into newfilename, and while the
		/// two match, writes append to the last listed file. Once Send changes newfilename they
		/// differ, and every later write targets {newfilename}.log.
		/// </summary>
		public string filename = DateTime.Now.Ticks.ToString();
		public string newfilename;
		private LogSerializerText serializer = new LogSerializerText();

		#region MonoBehaviour
		/// <summary>
		/// 初期設定
		/// </summary>
		protected override void AwakeImpl()
		{
			this.newfilename = this.filename;
		}

		protected override void DestroyImpl()
		{
			this.serializer = null;
		}
	
		/// <summary>
		/// 毎フレーム
		/// </summary>
		private void Update()
		{
		}

		void OnApplicationQuit()
		{
		}
		#endregion
		
		#region Input
		[ContextMenu("DebugWrite")]
		private void DebugWrite()
		{
			Debug.Log("[Logger] Logger.DebugWrite");
			Write(Game.Const.eLoggerType.LOG, "DebugWrite");
		}
		
		[ContextMenu("SendLogAll")]
		public void SendLog()
		{
			if (!SingletonBehaviour<ConfigSelector>.Instance.Debug.EnabledSendClientLog)
			{
				return;
			}

			Debug.Log("[Logger] Logger.SendLog");
			this.StartCoroutine(this.Send());
		}
		
		public bool CanSendLog()
		{
			if (!SingletonBehaviour<ConfigSelector>.Instance.Debug.EnabledSendClientLog)
			{
				return false;
			}

			// Sending also needs a LOGIN entry in temporary storage, so CanSendLog stays false
			// before login even when the debug flag is on.
			object loginInfo = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(Common.Game.Const.eTemporaryStorage.LOGIN);
			if (loginInfo == null)
			{
				return false;
			}
			
			return true;
		}
		
		#endregion // Input

		private string getDirectory()
		{
			string path = string.Format("{0}/Log_v{1}", Application.persistentDataPath, "1.00.00");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
		
		/// <summary>
		/// With write false it returns the first entry from Directory.GetFiles. If the folder is
		/// empty it falls through and returns the new-file path instead.
		/// </summary>
		private string getFilePath(bool write, int writeDataSize)
		{
			string[] fileList = Directory.GetFiles(this.getDirectory());
			
			if (!write && (fileList != null && fileList.Length > 0))
			{
				// reading eldest file
				return fileList[0];
			}

			if (write && this.filename == this.newfilename && (fileList != null && fileList.Length > 0))
			{
				// writing continuing last file
				FileInfo fi = new FileInfo(fileList[fileList.Length - 1]);
				Debug.Log("FileSize [{0}]", fi.Length);
				// Example: a 1,048,500-byte file plus a 100-character record gives 1,048,600,
				// which is at least 1,048,576, so the newfilename path is returned rather than the
				// last file.
				if (fi.Length + writeDataSize >= Logger.cLimitedFileSize)
				{
					return string.Format("{0}/{1}.log", this.getDirectory(), this.newfilename);
				}
				return fileList[fileList.Length - 1];
			}
			else
			{
				// writing new file
				return string.Format("{0}/{1}.log", this.getDirectory(), this.newfilename);
			}
		}

		private string[] getFilePathList()
		{
			return Directory.GetFiles(this.getDirectory());
		}

		public static void Write(Game.Const.eLoggerType type, params object[] args)
		{
			// Nothing is recorded when client log sending is disabled, so no files are created in
			// that case.
			if (!SingletonBehaviour<ConfigSelector>.Instance.Debug.EnabledSendClientLog)
			{
				return;
			}

			string data = null;
			if (args != null)
			{
				data = string.Empty;
				// Arguments are joined with '@', and a null argument leaves an empty segment:
				// ("a", null, 3) gives "a@@3". A null args array gives null data.
				for (int i = 0; i < args.Length; ++i)
				{
					if (i > 0)
					{
						data += Logger.cSplitLogData;
					}
					if (args[i] == null)
					{
						continue;
					}
					data += args[i].ToString();
				}
			}

			SingletonBehaviour<Logger>.Instance.WriteLog(type, data);
		}
		
		private void WriteLog(Game.Const.eLoggerType type, object val = null)
		{
			// 記録挿入するたびに ファイルサイズ＋数値文字分越えてないかチェック（おおまかでいい）
			string write = string.Format("{0},{1},{2};", type.ToString(), val == null ? null : val.ToString(), TimeStamp);
			string filepath = this.getFilePath(true, write.Length);
			this.serializer.createSaveData(filepath, write);
		}

		private string TimeStamp
		{
			get {
				return nLibAccess.DateTime.AdjustUtcNow.ToString("yyyyMMddHHmmss");
			}
		}

		private IEnumerator Send()
		{
			// The list is taken before newfilename changes, so the file that receives new records
			// from here on is not part of this send.
			string[] pathList = this.getFilePathList();
			this.newfilename = DateTime.Now.Ticks.ToString();

			cClientLogNotificationRequest[] components = this.gameObject.GetComponentsInChildren<cClientLogNotificationRequest>();

			foreach (string path in pathList)
			{
				// Files that already have a request child with the same LogFilePath are skipped,
				// so calling SendLog again does not start a second upload for them.
				if (System.Array.Exists(components, (cClientLogNotificationRequest log) => { return path.Equals(log.LogFilePath); } ))
				{
					Debug.Log("Log path[{0}] is already request.", path);
					continue;
				}

				GameObject obj = new GameObject();
				obj.transform.parent = this.transform;
				cClientLogNotificationRequest naccess = obj.AddComponent<cClientLogNotificationRequest>();
				// If the request cannot attach to the file, the file is deleted so it is not
				// retried on the next send.
				if (!naccess.AttachComponent(0u, 0u, path))
				{
					Debug.LogError("File[{0}] is not found.", path);
					Logger.Flush(path);
					continue;
				}
				naccess.ReqStart();
			}
			// All the work runs before the first yield, so the coroutine finishes in the same
			// frame StartCoroutine is called.
			yield break;
		}
		
		public byte[] ReadByte(string path)
		{
			return this.serializer.readBytes(path);
		}

		public string ReadString(string path)
		{
			return this.serializer.readSaveData(path);
		}
		
		public static void Flush(string path)
		{
			Debug.Log("Logger Flush path[{0}]", path);

			SingletonBehaviour<Logger>.Instance.serializer.deleteSaveData(path);
		}
	}
}
