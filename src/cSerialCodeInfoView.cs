

/*
 * Shows one serial-code campaign as a button labelled with its campaign name. A click saves that
 * campaign record to temporary storage under the serial code key and then starts the SerialCode
 * scene in the Home group, so SetSerialCodeInfoView must run before any click.
 */
using UnityEngine;

public class cSerialCodeInfoView : MonoBehaviour {
	
    GetSerialCodeCampaignList.SerialCodeInfo		mSerialCodeInfo;
	
	// シリアルID検索目タン
    public void SetSerialCodeInfoView ( GetSerialCodeCampaignList.SerialCodeInfo	info )
	{
        mSerialCodeInfo	= info;
		
		
		UIButton tmp_button;
		// The first UIButton under this object gets the click handler, and its first child label
		// shows the campaign name.
		tmp_button = gameObject.GetComponentInChildren<UIButton>();
		cButtonUtl.AddButtonEvent( tmp_button.gameObject, this, "OpenInputSerialCode" );
		
		
		UILabel tmp_label;
		tmp_label = tmp_button.GetComponentInChildren<UILabel>();
		if ( tmp_label != null )
		{
			tmp_label.text = info.campainName;
		}
	}
	
	
	/// <summary>
	/// The record is saved before the scene loads, so the next scene can read it back from
	/// temporary storage.
	/// </summary>
	void OpenInputSerialCode()
	{
		// シリアルIDなどのセーブデータを一時記憶庫に保存する
		SingletonFactory<cTemporaryStorage>.getInstance().Save( Common.Game.Const.eTemporaryStorage.SERIAL_CODE_INFO, mSerialCodeInfo );

		
	    // シリアルコードシーンへ
	    cSceneLoader.GetMan().StartScene ( cSceneGroup.Group.Home, "SerialCode" );
	}
}
