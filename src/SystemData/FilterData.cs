/*
 * Save data holding three independent cursor sets, for the all, comp and dress views. Initialize
 * gives each one a fresh CursorInfo whose cursors start at "0". The chunk and setter enumerators
 * list the three in the same order, all, comp, dress, so each setter sits at the position of the
 * chunk it replaces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

namespace SystemData {
	/// <summary>
	/// フィルター情報
	/// </summary>
	public class FilterData : BaseData {
		//============================================================
		//  external accessor section.
		//============================================================
		public FilterData() {
			Initialize();
		}
		public SystemData.Filter.CursorInfo all_cursor { get; private set; }
		public SystemData.Filter.CursorInfo comp_cursor { get; private set; }
		public SystemData.Filter.CursorInfo dress_cursor { get; private set; }
		
		public void Initialize() {
			// Built without notification delegates, so each CursorInfo uses its constructor's null
			// defaults.
			all_cursor 	 = new SystemData.Filter.CursorInfo();
			comp_cursor  = new SystemData.Filter.CursorInfo();
			dress_cursor = new SystemData.Filter.CursorInfo();
		}

		public override string SaveName {
			get { return "FD"; }
		}

		public override SecureSaveData.eTargetDir SaveTargetDir {
			get { return SecureSaveData.eTargetDir.Document; }
		}

		public override string DataFormatVersion {
			get { return "1.0.0"; }
		}

		protected override IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator( string ver ) {
			yield return this.all_cursor;
			yield return this.comp_cursor;
			yield return this.dress_cursor;
		}

		protected override IEnumerable<Action<object>> GetChunkDataSetterEnumrator( string ver ) {
			// Each setter casts the loaded object and replaces the whole cursor set.
			yield return ( data ) => { this.all_cursor = ( SystemData.Filter.CursorInfo )data; };
			yield return ( data ) => { this.comp_cursor = ( SystemData.Filter.CursorInfo )data; };
			yield return ( data ) => { this.dress_cursor = ( SystemData.Filter.CursorInfo )data; };
		}

		protected override bool PreSaveProc() {
			return true;
		}

		protected override bool PostLoadProc( string loaded_version ) {
			return true;
		}
	}
}
