/*
 * Holds one exchange item's id and exchange count, with partial-update tables that copy either
 * field from a payload; entries are keyed by the item id as text.
 */
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレイヤー換金アイテムクラスです。
	/// </summary>
	[Serializable]
	public class UserExchangeItem : ISKLEntry {
		public uint									itemId;													// アイテムID
		public uint									exchangeCnt;											// 変換数
        
        /// <summary>
        /// 部分更新セットのビルドに必要な内部データ.
        /// </summary>
        #region Protected Region
		protected internal static Dictionary<String, Action<UserExchangeItem, UserExchangeItem>> _partialActions = new Dictionary<String, Action<UserExchangeItem, UserExchangeItem>>{
			{"itemId", 		(entry, val)=> {entry.itemId=val.itemId;}},
			{"exchangeCnt", 		(entry, val)=> {entry.exchangeCnt=val.exchangeCnt;}},
		};
		/// <summary>
		/// The "all" group copies both fields.
		/// </summary>
		protected internal static Dictionary<String, List<String>> _partialGroups = new Dictionary<String, List<String>>{
			{"all", new List<String>{"itemId","exchangeCnt",}},
		};
		#endregion // Protected Region

		/// <summary>
		/// Key取得。IDBImpl内のKeyメソッドのオーバーライド。
		/// 各IDBImpl内で値が変わる為、継承先にて置き換えを行う。
		/// </summary>
		public string GetUniqueKey() {
			// Item 42 is stored under "42", the same number applyForInnerEntryFromJSON parses back
			// when removing an entry.
			return this.itemId.ToString();
		}
	}
}
