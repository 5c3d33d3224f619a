/*
 * Persists an album slot number and a parameter value per doll PID as a save data chunk. The
 * static helpers fetch the CompeData held by SysDataManager, create its AlbumSlot if it is null,
 * and forward the call to that slot. Saving overwrites the entry for the PID and writes the data
 * out. Reads for an unknown PID return a fresh cAlbumInfo(0, 0) that is not stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

namespace SystemData {
/// <summary>
/// 競技者管理情報
/// </summary>
public class CompeData : BaseData {
	//============================================================
	//  external accessor section.
	//============================================================
	public CompeData() {
		// Every new instance starts with an empty album dictionary; a loaded chunk replaces it
		// through the setter enumerator.
		Initialize();
	}
	public AlbumSlot albumSlot { get; private set; }
		
	//============================================================
	//  override section.
	//============================================================
	public override string SaveName {
		get { return "VSD"; }
	}
	
	public override SecureSaveData.eTargetDir SaveTargetDir {
		get { return SecureSaveData.eTargetDir.Document; }
	}
	
	public override string DataFormatVersion {
		get { return "1.0.0"; }
	}
	
	/// <summary>
	/// Yields the single album chunk. The setter enumerator below yields its matching setter at the
	/// same position.
	/// </summary>
	protected override IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator( string version ) {
		yield return this.albumSlot;
	}

	protected override IEnumerable<Action<object>> GetChunkDataSetterEnumrator( string version ) {
		// Replaces the whole AlbumSlot with the loaded object.
		yield return ( data ) => { this.albumSlot = ( AlbumSlot )data; };
	}
	
	protected override bool PreSaveProc() {
		return true;
	}
	
	protected override bool PostLoadProc( string loaded_version ) {
		return true;
	}
	
	//============================================================
	//  method section.
	//============================================================
	// initialize.
	public void Initialize() {
		//関連情報初期化
		this.albumSlot = new AlbumSlot();
	}
	
	/// <summary>
	/// アルバム情報の保存.
	/// </summary>
	public static void SaveAlbum( uint dollPid, uint no, int param )
	{
		AlbumSlot slot = GetAlbumSlot();
		slot.SaveAlbum( dollPid, no, param );
			
		SysDataManager.SaveAt<CompeData>();
	}

	/// <summary>
	/// アルバム情報の取得.
	/// </summary>
	public static cAlbumInfo GetAlbum( uint dollPid )
	{
		AlbumSlot slot = GetAlbumSlot();
		return slot.GetAlbum( dollPid );
	}

	/// <summary>
	/// アルバム枠番号の取得.
	/// </summary>
	public static uint GetAlbumSlotNo( uint dollPid )
	{
		AlbumSlot slot = GetAlbumSlot();
		return slot.GetAlbumSlotNo( dollPid );
	}
	
	/// <summary>
	/// 蓄積パラメータの取得.
	/// </summary>
	public static int GetAlbumTotalParam( uint dollPid )
	{
		AlbumSlot slot = GetAlbumSlot();
		return slot.GetAlbumTotalParam( dollPid );
	}
	
	private static AlbumSlot GetAlbumSlot()
	{
		// If albumSlot is null, a new slot is created and stored back, so later calls share it.
		AlbumSlot slot = SysDataManager.Get<CompeData>().albumSlot;
		if( slot == null ) {
			slot = new AlbumSlot();
			SysDataManager.Get<CompeData>().albumSlot = slot;
		}
		
		return slot;
	}
	
	//============================================================
	//  inner class section.
	//============================================================
	[Serializable]
	public sealed class AlbumSlot : PropertyChunk {
		public NotificatableProperty<System.Collections.Generic.Dictionary<uint, cAlbumInfo>> albumInfoDict;
		
		public AlbumSlot( AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null ) {
			this.albumInfoDict = new NotificatableProperty< Dictionary<uint, cAlbumInfo> >( new Dictionary<uint, cAlbumInfo>(), common_set_delegate, common_get_delegate );
		}
		
		override public System.Collections.Generic.IEnumerable<IOutNotificatableProperty<System.Object>> GetPropertyEnumrator() {
			yield return this.albumInfoDict;
		}
		
		/// <summary>
		/// アルバム情報の保存.
		/// </summary>
		public void SaveAlbum( uint dollPid, uint no, int param ) {
			cAlbumInfo saveInfo = new cAlbumInfo( no, param );
			// Overwrites any earlier entry for the PID: saving (pid 4, no 2, param 30) and then
			// (pid 4, no 5, param 10) keeps only the second pair.
			this.albumInfoDict.Val[dollPid] = saveInfo;
			SysDataManager.SaveAt<CompeData>();
		}

		/// <summary>
		/// アルバム情報の取得.
		/// </summary>
		public cAlbumInfo GetAlbum( uint dollPid ) {
			return GetAlbumInfo( dollPid );
		}
	
		/// <summary>
		/// アルバム枠番号の取得.
		/// </summary>
		public uint GetAlbumSlotNo( uint dollPid ) {
			return GetAlbumInfo( dollPid ).SlotNo;
		}
		
		/// <summary>
		/// 蓄積パラメータの取得.
		/// </summary>
		public int GetAlbumTotalParam( uint dollPid ) {
			return GetAlbumInfo( dollPid ).TotalParam;
		}
	
		private cAlbumInfo GetAlbumInfo( uint dollPid ) {
			//キーがあったらそれを返す、なければ初期化して返す
			cAlbumInfo albumInfo = null;
			if( this.albumInfoDict.Val.ContainsKey( dollPid ) ) {
				albumInfo = this.albumInfoDict.Val[dollPid];
			} else {
				// A miss returns a new record without storing it, so each read for an unknown PID
				// gets a separate object and nothing is saved.
				albumInfo = new cAlbumInfo( 0, 0 );
			}
			
			return albumInfo;
		}
	}	
}

}
