/*
 * Holds one view's filter, sort type and sort order cursor positions as string properties. Each
 * starts at "0" and shares the given notification delegates. GetPropertyEnumrator yields them in
 * the order filter, sort, order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// カーソル情報クラス.
/// </summary>
namespace SystemData.Filter {
	[Serializable]
	public sealed class CursorInfo : PropertyChunk {
		public NotificatableProperty<string> 	filterCursor;
		public NotificatableProperty<string> 	sortCursor;			// ソートタイプカーソル
		public NotificatableProperty<string> 	orderCursor;		// ソートオーダー(昇降)カーソル
		
		public CursorInfo( AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null ) {
			this.filterCursor = new NotificatableProperty<string>( "0", common_set_delegate, common_get_delegate );
			this.sortCursor   = new NotificatableProperty<string>( "0", common_set_delegate, common_get_delegate );
			this.orderCursor  = new NotificatableProperty<string>( "0", common_set_delegate, common_get_delegate );
		}

		override public System.Collections.Generic.IEnumerable<IOutNotificatableProperty<System.Object>> GetPropertyEnumrator() {
			yield return this.filterCursor;
			yield return this.sortCursor;
			yield return this.orderCursor;
		}
	}
}
