using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレゼントボックス.
	/// Filled from the GetPresentBoxData reply; packets are keyed by their present id (index).
	/// </summary>
	[Serializable]
	public class UserPresentPacketList : BaseListCacheData<PresentPacket> {
		public UserPresentPacketList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.arc_present;
		}
	}
}
