/*
 * Base types for master tables that arrive as a JSON envelope holding a version, an inflated size
 * and a base64 stream. applyFromJSON skips data whose version matches the stored one. Otherwise it
 * decrypts the stream with a key built from version and size, inflates it, strips and checks an
 * optional MD5 prefix, and passes the JSON to applyFromJSON_Impl. In whole-table mode
 * (IsUseCheckMasterVersion true) one version string is kept. Otherwise versions are looked up per
 * version_fid in patchVersionList. BaseListMasterData keeps entries in a StringKeyList and loads
 * dictionary payloads into it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace GameSys.Data.IDB {
	/// <summary>
	/// Base master data.
	/// </summary>
	[Serializable]
	public abstract class BaseMasterData : BaseIDBDate {
		[SerializeField] string version = null;
		[SerializeField] Dictionary<string, string> patchVersionList = new Dictionary<string, string>();

		protected BaseMasterData() { }

		public virtual bool IsUseCheckMasterVersion() {
			return true;
		}

		/// <summary>
		/// Returns null whenever version checking is turned off, even if a version is stored.
		/// </summary>
		public string DataVersion {
			get { return IsUseCheckMasterVersion() ? version : null; }
			private set { version = value; }
		}

		/// <summary>
		/// Returns null for an empty key, in whole-table mode, or when the key is unknown.
		/// </summary>
		public string PatchDataVersion(string patch_key) {
			if (string.IsNullOrEmpty(patch_key)) { return null; }
			return IsUseCheckMasterVersion() || !patchVersionList.ContainsKey(patch_key) ? null : patchVersionList[patch_key];
		}

		public override BaseIDBDate Clear() {
			base.Clear();
			ClearVersion();
			return this;
		}

		protected void ClearVersion() {
			version = null;
			// Keys are copied first so values can be changed while iterating. Keys stay and only
			// their versions become null.
			foreach (var key in new List<string>(patchVersionList.Keys)) {
				patchVersionList[key] = null;
			}
		}

		/// <summary>
		/// Decoded envelope: dataSize is the expected byte count after inflation, and dataStream is
		/// base64 text.
		/// </summary>
		internal class StreamDataResult {
			public int dataSize;
			public string dataStream = string.Empty;
			public string version = string.Empty;
		}

		protected internal class DecodePatchVersion {
			public string version_fid;
		}

		/// <summary>
		/// The dictionary payload is keyed by entry key. The List variant below serves row-list
		/// tables such as the mission lists.
		/// </summary>
		protected internal class DecodeResultPayload<T> : DecodePatchVersion where T : ISKLEntry {
			public Dictionary<string, T> res_list;
			public int res_count;
		}

		protected internal class DecodeResultPayloadList<T> : DecodePatchVersion where T : ISKLEntry {
			public List<T> res_list;
			public int res_count;
		}

		protected internal class DecodeZeroResultPayload {
			public int[] res_list;
			public int res_count;
		}

		/// <summary>
		/// Sealed, so every master table passes through the version check and decoding before its
		/// own applyFromJSON_Impl.
		/// </summary>
		public sealed override BaseIDBDate applyFromJSON(string crypted_json_text, bool is_patch_data) {
			StreamDataResult cdata = LitJson.JsonMapper.ToObject<StreamDataResult>(crypted_json_text);
			// The decryption key is version, a space, then size: version "12" with size 1024 gives
			// "12 1024".
			string key = string.Format("{0} {1}", cdata.version, cdata.dataSize);

			// Only a non-empty version equal to the stored one skips decoding. An empty version
			// always decodes.
			if (IsUseCheckMasterVersion() && !string.IsNullOrEmpty(cdata.version) && cdata.version.CompareTo(DataVersion) == 0) {
				Debug.Log("same version / " + cdata.version);
				return this;
			}

			string json_text = decode(key, cdata);
			if (string.IsNullOrEmpty(json_text)) {
				Debug.LogError("crypted data decode error!");
				return null;
			}

			DecodePatchVersion patch_version_container = null;
			string before_master_version = null;
			if (!IsUseCheckMasterVersion()) {
				patch_version_container = LitJson.JsonMapper.ToObject<DecodePatchVersion>(json_text);
				// In patch mode the version_fid inside the decoded JSON picks which patch version
				// to compare against.
				before_master_version = PatchDataVersion(patch_version_container.version_fid);
				if (!string.IsNullOrEmpty(cdata.version) && cdata.version.CompareTo(before_master_version) == 0) {
					Debug.Log("same patch version / " + cdata.version);
					return this;
				}
			}

			BaseIDBDate result = applyFromJSON_Impl(json_text, is_patch_data);
			if (result == null) {
				return null;
			}

			// The version is recorded only after applyFromJSON_Impl succeeds, so a failed load is
			// decoded again next time. In patch mode nothing is recorded here.
			if (IsUseCheckMasterVersion()) {
				Debug.Log(string.Format("# [{0}] DataVersion {1} -> {2}", this.GetType().Name, version, cdata.version));
				version = cdata.version;
			} else {
				Debug.Log(string.Format("# [{0}] PatchDataVersion(key:{3}) {1} -> {2}", this.GetType().Name, before_master_version, cdata.version, patch_version_container.version_fid));
			}

			return result;
		}

		public virtual BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data) {
			return null;
		}

		public bool IsMD5Error { get; private set;  }

		private string decode(string key, StreamDataResult cdata) {
			if (string.IsNullOrEmpty(key) || cdata.dataStream == null) {
				return null;
			}

			//DataStream
			byte[] crypt = Convert.FromBase64String(cdata.dataStream);
			// Decryption works in place on the byte array before inflation.
			PackUtility.cryptDataFromKey(false, crypt, 0, crypt.Length, key, true);

			//解凍
			byte[] decompress = new byte[cdata.dataSize];
			int numberRead = PluginInterface.GZInflate(decompress, crypt, crypt.Length, true);
			// A size mismatch is only logged and decoding continues. Only a result of zero bytes
			// read is treated as failure.
			if (numberRead != cdata.dataSize) {
				Debug.LogError(
					string.Format(
						"DataStream:There is a discrepancy in the data size.[ read:{0}, dataSize:{1} ]",
						numberRead, cdata.dataSize));
			}

			if (numberRead == 0) {
				return null;
			}

			//テキストに変換
			string json_text = Encoding.UTF8.GetString(decompress);
			if (json_text == null) {
				Debug.LogError("DataStream:text is null");
				return null;
			}
			decompress = null;

			//MD5
			if (json_text.StartsWith("{")) {
				//MD5 old
				return json_text;
			}

			int idx = json_text.IndexOf(':');
			// No colon, or a colon at position 0, also means there is no hash prefix.
			if (idx <= 0) {
				//MD5 old
				return json_text;
			}

			//MD5 new
			string MD5part = json_text.Substring(0, idx);
			string other = json_text.Substring(idx + 1, json_text.Length - idx - 1);

			// The prefix must equal the lowercase hex MD5 of the UTF-8 text after the first colon.
			// For example, "<32 hex>:{...}" is checked against the hash of "{...}".
			string mymd5 = md5Make(Encoding.UTF8.GetBytes(other));
			if (MD5part != mymd5) {
				// On a mismatch IsMD5Error is set and null is returned, which applyFromJSON
				// reports as a decode error.
				this.IsMD5Error = true;
				Debug.Log(string.Format("DataStream:MD5 error [ receive:{0}, make:{1} ]\nJSON:{2}", MD5part, mymd5, other));
				return null;
			}

			return other;
		}

		/// <summary>
		/// Produces 32 lowercase hex characters, two per hash byte, to match the received prefix
		/// format.
		/// </summary>
		protected string md5Make(byte[] data) {
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] MD5hash = md5.ComputeHash(data);
			StringBuilder sb = new StringBuilder();
			md5 = null;
			foreach (byte b in MD5hash) {
				sb.Append(b.ToString("x2"));
			}

			return sb.ToString();
		}
	}

	/// <summary>
	/// Table backed by a StringKeyList, with indexing by key, enumeration, Find and Sort all passed
	/// straight to that list.
	/// </summary>
	[Serializable]
	public abstract class BaseListMasterData<T> : BaseMasterData, IEnumerable, IInternalListedIDBD<T>, IReadableILIDBD<T>, IEnumerable<T> where T : ISKLEntry {
		[SerializeField]
		protected StringKeyList<T> list = new StringKeyList<T>();

		protected BaseListMasterData() { }

		System.Collections.IEnumerator IEnumerable.GetEnumerator() {
			return list.GetEnumerator();
		}

		public T this[string key] {
			get { return list[key]; }
			set { list[key] = value; }
		}

		public int Count {
			get { return list.Count; }
		}
		
		/// <summary>
		/// Clears only the entries and version values, without calling the base Clear.
		/// </summary>
		public override BaseIDBDate Clear() {
			list.Clear();
			ClearVersion();
			return this;
		}
		
		public IEnumerator<T> GetEnumerator() {
			return list.GetEnumerator();
		}

		public T Find(Predicate<T> match) {
			return list.Find(match);
		}

		/// <summary>
		/// A full load passes true as the second injection argument (not patch data), and a patch
		/// passes false. Exceptions are logged and give null.
		/// </summary>
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data) {
			DecodeResultPayload<T> data = null;

			try {
				data = LitJson.JsonMapper.ToObject<DecodeResultPayload<T>>(json_text);
				if (data == null) { return null; }
				list.InjectionFromDictionary(data.res_list, !is_patch_data);
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Data parse error in " + this.GetType().Name);
				return null;
			}

			return this;
		}

		public void Sort(Comparison<T> comparison) {
			list.Sort(comparison);
		}
	}
}
