using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// パーツ情報
	/// </summary>
	[Serializable]
	public class UserDoll_PartsSnapshotContainer {
		public EvviNix.Game.Const.eItemType		itemType;										// 所持アイテムタイプ
		public string							itemId;											// アイテムID
		/// <summary>
		/// Can be null; the part is then built from itemId alone.
		/// </summary>
		public PartsEntity						entity;											// パーツ実体情報

		public class PartsEntity {
			public uint level;												// 現在レベル
			public uint lvExpanded;											// 拡張済みレベル
			public uint skillLv;											// 現在スキルレベル（１つ目）
			public uint skillLv_2;											// 現在スキルレベル（２つ目）
			public uint skillLv_3;											// 現在スキルレベル（３つ目）
			public uint[] mtrls;											// 強化素材
		}
	}
}
