/*
 * Holds mission master records. MstMissionList ties MstMission entries to the m_mission data tag
 * and leaves loading to the base list class. Each MstMission is one flat row: category, number and
 * order, first-clear and completion rewards, fuel and turn costs, and coin, experience and rating
 * gains. Its list key is a composite mission id built from categoryId and missionNo.
 */
using System;
using UnityEngine;
using LitJson;
using EvviNix.Game.Const;


namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ミッションデータ。
	/// </summary>
	[Serializable]
	public class MstMissionList : BaseListMasterData<MstMission>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_mission;
		}	
	}
	
	/// <summary>
	/// 各場所の各ミッションのデータ。
	/// </summary>
	[Serializable]
	public class MstMission : ISKLEntry
	{
		/// <summary>このミッションがある所のカテゴリID</summary>
		public string categoryId;
		/// <summary>順番を無視して直接指定する番号</summary>
		public UInt32 missionNo;
		/// <summary>ミッションの並び順</summary>
		public UInt32 order;

		/// <summary>初回クリアで報酬がつく場合の報酬の中身</summary>
		public eItemType firstRewardType;
		/// <summary>初回クリアで報酬がつく場合の報酬の中身のID</summary>
		public string firstRewardId;

		/// <summary>一度だけクリアボーナスで報酬がつく場合の報酬の中身</summary>
		public eItemType compRewardType;
		/// <summary>一度だけクリアボーナスで報酬がつく場合の報酬の中身のID</summary>
		public string compRewardId;

		/// <summary>1戦闘あたりの燃料消費量</summary>
		public UInt16 cost;
		/// <summary>ミッションが次に出現する候補になるまでの確率計算に使うターン</summary>
		public UInt16 life_time_fluctuation;
		/// <summary>
		/// このミッションのターンを消費する数。
		/// </summary>
		public byte useTurn;

		/// <summary>
		/// ミッション出発時に支払う立ち絵パワー。
		/// </summary>
		public byte costPhysical;

		/// <summary>ミッション勝利時に獲得できるオーロラ</summary>
		public UInt16 missionWinGameCoin;
		/// <summary>ミッション敗北時に獲得できるオーロラ</summary>
		public UInt16 missionLoseGameCoin;
		/// <summary>ミッション勝利時に獲得できる経験値
		/// （パーティの出撃した全員に追加される。0でも勝てる可能性がある。
		///     端数切捨て。minで経験値1
		///          クリティカルが出て経験値が入った場合アイコンが出る。
		///          支配中は入らない。）
		/// </summary>
		public UInt16 missionWinGamePoint;

		/// <summary>ミッション勝利時に獲得できる評価ポイント</summary>
		public UInt16 missionWinRatingPoint;

		public int properRank;
		public string	stampSheetId;
		public UInt32 hidden;

		public UInt32 manageNo;
		#region Utl

		/// <summary>
		/// Cache behind missionId. It stays null or empty until the property is first read.
		/// </summary>
		private string _missionId;
		/// <summary>
		/// このミッションの識別文字列。
		/// </summary>
		public string missionId
		{
			get
			{
				// Builds the id on the first read; for example, categoryId "c1" and missionNo 3
				// give "c1.3". Later reads return the cached string, so changes to either field
				// after that first read are not reflected.
				if(string.IsNullOrEmpty(_missionId))
				{_missionId = categoryId + "." + missionNo;}
				return _missionId;
			}
		}
		
		/// <summary>
		/// キーの作成。
		/// </summary>
		public string GetUniqueKey()
		{
			// Missions with the same category and number produce the same key.
			return missionId;
		}
		#endregion
	}
}
