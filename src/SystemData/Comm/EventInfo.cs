/*
 * Keeps a comma-separated list of event category ids in a single string property, and offers add
 * and membership checks that split and rejoin that string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// イベント情報クラス.
/// </summary>
namespace SystemData.Comm {
	[Serializable]
	public sealed class EventInfo : PropertyChunk {
		public NotificatableProperty<string> firstEventCategoryIds;
		
		public EventInfo( AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null ) {
			this.firstEventCategoryIds = new NotificatableProperty<string>( string.Empty, common_set_delegate, common_get_delegate );
		}

		override public System.Collections.Generic.IEnumerable<IOutNotificatableProperty<System.Object>> GetPropertyEnumrator() {
			yield return this.firstEventCategoryIds;
		}
		
		// 初回イベントIDの論理和格納.
		public void OrFirstEventCategoryIds( string categoryId ) {
			string[] ids = GetFirstEventCategoryIds();
			SetFirstEventCategoryIds( ids, categoryId );
		}
		
		// 初回イベントか？.
		public bool IsFirstEventCategoryIds( string categoryId ) {
			string[] ids = GetFirstEventCategoryIds();
			if( ids == null ) return false;
			// Each element is compared as a whole string, so "3" does not match inside "13".
			return Array.IndexOf( ids, categoryId ) != -1;
		}

		private string[] GetFirstEventCategoryIds() {
			string idsAll = this.firstEventCategoryIds.Val;
			// An empty property reads as no ids rather than as one empty id.
			if( string.IsNullOrEmpty( idsAll ) ) return null;
			return idsAll.Split( ',' );
		}

		private void SetFirstEventCategoryIds( string[] ids, string categoryId ) {
			// Appends without checking for duplicates: starting from "3,5", adding 5 gives
			// "3,5,5"; starting from empty, adding 3 gives "3".
			string idsAll = ( ids == null ) ? categoryId : string.Format( "{0},{1}", String.Join( ",", ids ), categoryId );
			this.firstEventCategoryIds.Val = idsAll;
		}
	}
}
