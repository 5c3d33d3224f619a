/*
 * Holds one item that a present packet carries: what type it is, its id and how many.
 */
using System;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレゼントの中身1件.
	/// </summary>
	[Serializable]
	public class PresentData {
		public eItemType							itemType;									// アイテムタイプ
		public string								itemId;										// アイテムID
		public uint									count;										// 個数

		public PresentData() {
		}
	}
}
