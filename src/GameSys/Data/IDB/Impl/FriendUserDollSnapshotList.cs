/*
 * Snapshot list whose only difference from its UserDollSnapshotList base is the data tag it
 * reports to the IDB system, friend_user_doll_snapshot.
 */
namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 人形スナップショットリストです。<br />
	/// GameSys.Data.IDB.Impl.IDBDictionaryData&lt;SKLGameSys.SKLClientServer.SKL.Data.IDB.Impl.FriendUserDollSnapshot&gt; の実装です。
	/// </summary>
	public class FriendUserDollSnapshotList : UserDollSnapshotList {
		public FriendUserDollSnapshotList() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.friend_user_doll_snapshot;
		}
	}
}
