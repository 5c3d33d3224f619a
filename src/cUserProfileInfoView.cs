/*
 * Fills a profile screen from a UserProfile. SetProfileInfo sets the title name and rank icon,
 * shows the rename button when profile.IsUser() is true, and sets the friend mark and release
 * button. It then rebuilds the per-doll affection grid and the last-login or user-ID line, and
 * registers the back target from the scene loader context. viewType decides which of these appear,
 * while ChangeUserName and ReleaseFriend only attach callbacks to the rename and friend-cancel
 * buttons.
 */
using System;
using UnityEngine;

public class cUserProfileInfoView : MonoBehaviour
{	
	/// <summary>
	/// ユーザー名称オブジェクト.
	/// </summary>
	private string mUserNameObjectName = "Sprite (cmn_bg07A)/Doll/cmn_font(name)";
	
	/// <summary>
	/// アイドルフレンドステータスオブジェクト.
	/// </summary>
	private string mFlavorTextObjectName = "Sprite (cmn_bg07B)/FlavorText2/GameObject01/cmn_font";

	private string mEquipTextObjectName  = "Sprite (cmn_bg07)/UITable/01_Equip";
	private string mVisualTextObjectName = "Sprite (cmn_bg07)/UITable/02_Equip";

	private string c_strParamObjPath = "Sprite (cmn_bg07C)/status";

	void SetFeelingLevelList( UserProfile profile )
	{
		// Rebuilds the grid from scratch: existing children are removed, one affection panel is
		// created per entry in the SelectDollInfo data with the profile's feeling level for that
		// doll, and repositionNow makes UIGrid lay them out again. A missing grid or component
		// leaves the grid unchanged, while missing data leaves it empty.
		GameObject goGrid = cGameObjectUtl.FindInChildren( this.gameObject, "UIGrid" );
		if ( goGrid == null ) { return; }

		// UIGridを取得.
		UIGrid cGrid = goGrid.GetComponent<UIGrid>();
		if( cGrid == null ){ return; }

		// Grid配下を綺麗にする
		cGameObjectUtl.RemoveChildren( cGrid.gameObject );

		// 選択できるドールIDを割り出す
		oSelectDollInfo pSelectInfo = cDataContainerUtl.LoadOriginalData<oSelectDollInfo>("SelectDollInfo");
		if (pSelectInfo == null) {
			return;
		}

		// ドールの数だけ.
		for( int i0 = 0; i0 < pSelectInfo.Girls.Length; i0++ )
		{
			oSelectDollInfo1 dollInfo = pSelectInfo.Girls[i0];
			// A null entry is looked up and created with an empty doll ID.
			string in_dollId = dollInfo == null ? string.Empty : dollInfo.DollId;
			cLevelInfo level = profile.GetDollFeeling( in_dollId );

			GameObject go = cInfoViewPanelCreator.GetCreator().CreateCharacterAffectionPanel( in_dollId, level );
			TransformUtl.Reset( go.transform, cGrid.transform );
		}

		// UIGridを配置.
		cGrid.repositionNow = true;
	}
	
	/// <summary>
	/// フレンドプロフィール情報のセット
	/// </summary>
	/// <param name="viewType"></param>
	/// <param name="profile"></param>
	public void SetProfileInfo( UserProfileKey.eType viewType, UserProfile profile )
	{
		SetUserName( profile.GetUserName() );
		SetUserRank( profile.GetUserRank() );

		SetUserRenameButton( profile.IsUser() );
		SetFriendInfo( viewType, profile != null && profile.IsFriend() );

		SetFeelingLevelList( profile );

		SetLatestUpdateDate( viewType, profile );
			
		// バックボタン処理
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		// Back navigation returns to the scene and group recorded as sceneFrom in the current
		// context.
		cScrCommon.SetBackScene(context.sceneFromGroup, context.sceneFrom);
	}
	
	/// <summary>
	/// フレンド情報の設定
	/// </summary>
	/// <param name="bFriend"></param>
	public void SetFriendInfo( UserProfileKey.eType viewType, bool bFriend )
	{
		SetUserRelation( bFriend );
		// The release button appears only when viewing as Friend and the user is a friend; the
		// friend mark follows bFriend alone.
		SetFriendReleaseButton( ( viewType.Equals( UserProfileKey.eType.Friend ) ? bFriend : false ) );
	}
	
	/// <summary>
	/// ユーザー名設定
	/// </summary>
	public void SetUserName( string userName )
	{
		// タイトル名変更.
		cScrCommon.SetTitle( userName );
	}
	
	/// <summary>
	/// 総合ランク設定
	/// </summary>
	/// <param name="rank"></param>
	private void SetUserRank( cUserInfo.eUserRank rank )
	{
		GameObject Rank_Icon = cGameObjectUtl.FindInChildren( this.gameObject, "Sprite(TotalRank)" );
		cSpriteUtl.SetSprite( Rank_Icon, cUserInfo.GetUserRankIconName( rank ) );
	}

	/// <summary>
	/// フレンド状態設定
	/// </summary>
	/// <param name="bFriend"></param>
	private void SetUserRelation( bool bFriend )
	{
		GameObject go = cGameObjectUtl.FindInChildren( this.gameObject, "Sprite(cmn_ico73)" );
		if( go == null ){ return; }

		go.SetActive( bFriend );
	}

	private void SetLatestUpdateDate( UserProfileKey.eType viewType, UserProfile profile )
	{
		bool bEnable = true;
		string strLatestTime = string.Empty;
		// Friend and Helper show the line only when a last-login string exists; User always shows
		// it; Ranking and any other type hide it.
		switch( viewType )
		{
		case UserProfileKey.eType.Friend:
			bEnable = true;
			strLatestTime = profile.GetLatestTimeString( nLibAccess.DateTime.AdjustUtcNow );
			if( string.IsNullOrEmpty( strLatestTime ) ){
				bEnable = false;
			}
			break;
		case UserProfileKey.eType.Helper:
			bEnable = true;
			strLatestTime = profile.GetLatestTimeString( nLibAccess.DateTime.AdjustUtcNow );
			if( string.IsNullOrEmpty( strLatestTime ) ){
				bEnable = false;
			}
			break;
		case UserProfileKey.eType.User:
			bEnable = true;
			break;
		case UserProfileKey.eType.Ranking:
		default:
			bEnable = false;
			break;
		}
		
		GameObject goLogin = cGameObjectUtl.FindInChildren( this.gameObject, "PlayerName" );
		if( goLogin == null ){ return; }
		
		GameObject goTitle = cGameObjectUtl.FindInChildren(goLogin, "cmn_font");
		if( goTitle != null ){
			goTitle.SetActive( bEnable );
		}
		
		GameObject goText = cGameObjectUtl.FindInChildren(goLogin, "cmn_font(login)");
		if( goText != null ){
			goText.SetActive( bEnable );
		}

		GameObject goBG = cGameObjectUtl.FindInChildren(goLogin, "Sprite(bg39)");
		if( goBG != null ){
			goBG.SetActive( bEnable );
		}
		
		// For User, the line shows the user ID in orange and is left as it was when the ID is
		// empty. Other types write the last-login time in dark blue, even when the line is hidden.
		if( viewType == UserProfileKey.eType.User ){
			// ユーザIDの場合.
			string strID = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;
			if( ! string.IsNullOrEmpty( strID ) )
			{
				cNguiUtl.SetLabel( goTitle, "ユーザーID" );
				cNguiUtl.SetLabel( goText, strID );
				cNguiUtl.SetLabelColor( goText, new Color( 1.0f, 0.4f, 0.0f ) );
			}
		}else{
			cNguiUtl.SetLabel( goTitle, "最終ログイン" );
			cNguiUtl.SetLabel( goText, strLatestTime );
			cNguiUtl.SetLabelColor( goText, new Color( 0.05f, 0.212f, 0.478f ) );
		}
	}

	private bool IsEnableProfileUserInfo( UserProfileKey.eType viewType )
	{
		// True for Friend and Helper only.
		bool bRet = true;
		switch( viewType )
		{
		case UserProfileKey.eType.Friend:
			bRet = true;
			break;
		case UserProfileKey.eType.Helper:
			bRet = true;
			break;
		default:
			bRet = false;
			break;
		}
		return bRet;
	}

	/// <summary>
	/// ユーザーのリネームボタン
	/// </summary>
	/// <param name="bUser"></param>
	private void SetUserRenameButton( bool bUser )
	{
		GameObject go = cGameObjectUtl.FindInChildren( this.gameObject, "button" );
		if( go == null ){ return; }

		// Shown only when profile.IsUser() returned true.
		go.SetActive( bUser );
	}

	public void ChangeUserName( EventDelegate.Callback callback )
	{
		GameObject go = cGameObjectUtl.FindInChildren( this.gameObject, "Sprite(cmn_button_rename_off)" );
		cButtonUtl.AddButtonEvent( go, callback );
	}

	/// <summary>
	/// フレンド解除ボタン
	/// </summary>
	/// <param name="bFriend"></param>
	private void SetFriendReleaseButton(  bool bFriend)
	{		
		GameObject go = cGameObjectUtl.FindInChildren( this.gameObject, "cmn_button_FriendCancel" );
		if( go == null ){ return; }

		go.SetActive( bFriend );
	}

	public void ReleaseFriend( EventDelegate.Callback callback )
	{
		GameObject go = cGameObjectUtl.FindInChildren( this.gameObject, "cmn_button_FriendCancel" );
		// Adds the callback to the same cmn_button_FriendCancel object that SetFriendReleaseButton
		// shows or hides.
		cButtonUtl.AddButtonEvent( go, callback );
	}
}
