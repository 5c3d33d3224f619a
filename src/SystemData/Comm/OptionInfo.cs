/*
 * Holds the sound and local-push options as four string properties. Each starts empty and shares
 * the same set and get notification delegates. GetPropertyEnumrator yields them in a fixed order,
 * bgm, se, voice, localPush, which is the order in which this chunk's properties are enumerated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// オプション情報クラス.
/// </summary>
namespace SystemData.Comm {
	[Serializable]
	public sealed class OptionInfo : PropertyChunk {
		public NotificatableProperty<string> bgm;	//!< bgm
		public NotificatableProperty<string> se;	//!< effect
		public NotificatableProperty<string> voice;	//!< voice
		public NotificatableProperty<string> localPush;	//!< ローカルプッシュ(0:off 1:on)
		
		public OptionInfo( AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null ) {
			this.bgm = new NotificatableProperty<string>( string.Empty, common_set_delegate, common_get_delegate );
			this.se = new NotificatableProperty<string>( string.Empty, common_set_delegate, common_get_delegate );
			this.voice = new NotificatableProperty<string>( string.Empty, common_set_delegate, common_get_delegate );
			this.localPush = new NotificatableProperty<string>( string.Empty, common_set_delegate, common_get_delegate );
		}

		override public System.Collections.Generic.IEnumerable<IOutNotificatableProperty<System.Object>> GetPropertyEnumrator() {
			yield return this.bgm;
			yield return this.se;
			yield return this.voice;
			yield return this.localPush;
		}
	}
}
