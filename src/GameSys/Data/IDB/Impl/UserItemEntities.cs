/*
 * Base types for caches of individually numbered items: UserItemEntities<T> accepts only
 * ItemEntityBase entries, and each entry is keyed by its entityNo as a decimal string, so 42
 * becomes "42".
 */
using System;
using LitJson;


namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public abstract class UserItemEntities<T> : BaseListCacheData<T> where T : ItemEntityBase
	{
		protected UserItemEntities() : base() { }
	}

	[Serializable]
	public abstract class ItemEntityBase : ISKLEntry {
		/// <summary>
		/// Item個体識別No.
		/// 個体はこの項目( or 他項目)で一意として扱われます。
		/// </summary>
		public uint entityNo;

		public ItemEntityBase () : base() { }
		public ItemEntityBase(uint entity_no) : this() {
			this.entityNo = entity_no;
		}
		
		public string GetUniqueKey ()
		{
			return this.entityNo.ToString ();
		}
		public void CopyFrom (ItemEntityBase src0)
		{
			this.entityNo = src0.entityNo;
		}
	}
}
