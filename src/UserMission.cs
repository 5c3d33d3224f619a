using System;
using GameSys.Data.IDB;

/// <summary>
/// ミッション毎の戦績.
/// </summary>
[Serializable]
public class UserMission : ISKLEntry {
	public string								missionId;									// ミッションID
	public uint									totalTryMission;							// 挑戦回数
	public uint									totalClearMission;							// クリア回数
	public int									rank;										// 最高ランク

	public UserMission() {
	}

	/// <summary>
	/// Key取得。The mission id, "categoryId.number".
	/// </summary>
	public string GetUniqueKey() {
		return this.missionId;
	}
}
