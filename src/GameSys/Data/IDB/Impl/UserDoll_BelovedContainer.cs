using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 絆情報
	/// </summary>
	[Serializable]
	public class UserDoll_BelovedContainer {
		public uint									lv;										// レベル
		/// <summary>
		/// Points still needed, after the next gift, for lv to rise.
		/// </summary>
		public uint									left;									// 次の与えた時、lvが上がるに必要な残ポイント数
		public uint									gauge;									// 絆ゲージ
		public uint									rank;									// 絆ランク
	}
}
