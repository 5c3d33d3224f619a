using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレゼント1通.
	/// One packet carries one or more presents; the message is made from presentCategory, type and
	/// param.
	/// </summary>
	[Serializable]
	public class PresentPacket : ISKLEntry {
		public string								index;										// プレゼントID
		public uint									presentCategory;							// プレゼント区分
		public uint									type;										// 文言種別
		public string								param;										// 文言パラメータ
		public bool									received;									// 受取済み
		public nLibAccess.DateTime					receiveDate;								// 配布日時
		public nLibAccess.DateTime					receiveLimitDate;							// 受取期限
		public List<PresentData>					present = new List<PresentData>();			// 中身

		public PresentPacket() {
		}

		/// <summary>
		/// Key取得。The present id, which GetPresent takes and returns.
		/// </summary>
		public string GetUniqueKey() {
			return this.index;
		}
	}
}
