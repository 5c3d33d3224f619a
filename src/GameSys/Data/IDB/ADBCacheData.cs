/*
 * Abstract bases for locally cached data tables. BaseListCacheData keeps its entries in a
 * string-keyed list and exposes indexing, enumeration and search over it. Whole-table loads parse
 * a JSON object of key-to-entry pairs and inject it into the list. Single-entry updates parse one
 * entry and store it under the given key, or remove matching entries when the JSON is null. Parse
 * failures are logged and reported to the caller as null or false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

using nsADBCD = GameSys.Data.IDB.BaseCacheData;
using nsADBDT = GameSys.Data.IDB.eIDBD;

namespace GameSys.Data.IDB {
	/// <summary>
	/// ローカルキャッシュ基本データ型.
	/// </summary>
	[Serializable]
	public abstract class BaseCacheData : BaseIDBDate {
		protected BaseCacheData() { }
	}

	/// <summary>
	/// ローカルキャッシュ基本データ型.（リスト式要素を格納するデータ）
	/// </summary>
	[Serializable]
	public abstract class BaseListCacheData<T> : BaseCacheData, System.Collections.Generic.IEnumerable<T>, IInternalListedIDBD<T>, IReadableILIDBD<T> where T : ISKLEntry {
		[SerializeField]
		protected StringKeyList<T> list = new StringKeyList<T>();

		protected BaseListCacheData() : base() {}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.list.GetEnumerator(); }
		
		public T this[string key] {
			get { return this.list[key]; }
			set { this.list[key] = value; }
		}

		public int Count { get { return this.list.Count; } }
		/// <summary>
		/// Empties the list directly instead of going through the base Clear, which would reparse
		/// an empty JSON object.
		/// </summary>
		public override BaseIDBDate Clear() {
			this.list.Clear();
			return this;
		}

		public IEnumerator<T> GetEnumerator() {
			return this.list.GetEnumerator();
		}

		public T Find(Predicate<T> match) {
			return this.list.Find(match);
		}
		public List<T> FindAll(Predicate<T> match) {
			return this.list.FindAll(match);
		}

		/// <summary>
		/// is_patch_data does not affect this path: the call to InjectionFromDictionary always
		/// passes true.
		/// </summary>
		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			Dictionary<string, T> readData = null;
			try {
				readData = JsonMapper.ToObject<Dictionary<string, T>>(json_text);
				if(readData == null) {
					// A JSON null yields a null result, which signals failure to the caller in the
					// same way as a parse exception.
					return null;
				}
				this.list.InjectionFromDictionary(readData, true);
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return null;
			}
			return this;
		}

		public override bool applyForInnerEntryFromJSON(string json_text, string key) {
			if(json_text == null) {
				// A null payload means deletion: every entry whose unique key equals the given key
				// is removed, and the call returns true even if nothing matched.
				this.list.RemoveMatches((T x) => { return x.GetUniqueKey().CompareTo(key) == 0; });
				return true;
			}
			try {
				T readData = JsonMapper.ToObject<T>(json_text);
				if(readData == null) {
					return false;
				}
				this.list[key] = readData;
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return false;
			}
			return true;
		}
	}
}
