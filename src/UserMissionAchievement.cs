using System;
using GameSys.Data.IDB;

/// <summary>
/// ミッションカテゴリ毎の達成状況.
/// </summary>
[Serializable]
public class UserMissionAchievement : ISKLEntry {
	public string								categoryId;									// カテゴリID
	public uint									missionUnlockedOrder;						// 解放済みミッションの表示順
	public uint									missionFlag;								// クリア済みミッション(1bit目がミッション1)

	public UserMissionAchievement() {
	}

	/// <summary>
	/// Key取得。The category id.
	/// </summary>
	public string GetUniqueKey() {
		return this.categoryId;
	}
}
