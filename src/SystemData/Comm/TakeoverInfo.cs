/*
 * Holds takeover credentials and their expiry as three string properties, all starting empty and
 * sharing the given notification delegates. GetExpirationDateTime parses the stored expiry string
 * as JSON into a date object, and logs and returns null if parsing throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// 引継情報クラス.
/// </summary>
namespace SystemData.Comm {
	[Serializable]
	public sealed class TakeoverInfo : PropertyChunk {
		public NotificatableProperty<string> userID;
		public NotificatableProperty<string> pass;
		public NotificatableProperty<string> expiration;
		
		public TakeoverInfo( AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null ) {
			this.userID 			 = new NotificatableProperty<string>( String.Empty, common_set_delegate, common_get_delegate );
			this.pass 				 = new NotificatableProperty<string>( String.Empty, common_set_delegate, common_get_delegate );
			this.expiration 		 = new NotificatableProperty<string>( String.Empty, common_set_delegate, common_get_delegate );
		}
		
		public nLibAccess.DateTime GetExpirationDateTime() {
			nLibAccess.DateTime date = null;
			
			try {
				// The expiry must hold JSON text that maps onto nLibAccess.DateTime. Any parse
				// exception is logged and turned into a null result.
				date = JsonMapper.ToObject<nLibAccess.DateTime>( this.expiration.Val );
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return null;
			}
			
			return date;
		}

		override public System.Collections.Generic.IEnumerable<IOutNotificatableProperty<System.Object>> GetPropertyEnumrator() {
			yield return this.userID;
			yield return this.pass;
			yield return this.expiration;
		}
	}
}
