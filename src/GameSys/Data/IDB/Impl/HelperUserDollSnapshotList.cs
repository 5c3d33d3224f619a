/*
 * Snapshot list that reuses all parsing and partial-update logic of UserDollSnapshotList and only
 * reports the helper_user_doll_snapshot data tag.
 */
namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 人形スナップショットリストです。<br />
	/// GameSys.Data.IDB.Impl.IDBDictionaryData&lt;SKLGameSys.SKLClientServer.SKL.Data.IDB.Impl.HelperUserDollSnapshot&gt; の実装です。
	/// </summary>
	public class HelperUserDollSnapshotList : UserDollSnapshotList {
		public HelperUserDollSnapshotList() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.helper_user_doll_snapshot;
		}
	}
}
