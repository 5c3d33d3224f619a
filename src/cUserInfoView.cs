/*
 * Drives one user row. Awake hooks press and long-press events on the GameObject to the public
 * callbacks. SetUserInfo fills the name, doll icon, equipped part, rank, last login and friend
 * mark from a cUserInfo, and SetPoint shows an optional point label. Button layout comes from two
 * tables: ButtonList picks, per view type, the button types for the upper and lower slots, and
 * ButtonNames maps each type to a child name. SetViewType must run before SetButtonAction, because
 * the latter reads the ButtonType it stores.
 */
using System;
using UnityEngine;

public class cUserInfoView : MonoBehaviour
{
	// 各ボタンのrootGameObject名.
	// 一覧外はnull.
	private string[] ButtonNames = new string[]
	{
		null,
		"cmn_button10(OK)", "cmn_button10(Reject)", "cmn_button10(Vote)", "cmn_button10(Withdrawal)",
	};

	/// <summary>
	/// Values index ButtonNames, so the order here must match that array: None at 0 has a null
	/// name, OK is at 1, up to Withdrawal at 4.
	/// </summary>
	public enum eButtonType
	{
		None = 0,
		OK,
		Reject,
		Vote,
		Withdrawal,
	};

	/// <summary>
	/// Row index is (int)eUserButtonType and column index is (int)eButtonActionType: Decide 0 for
	/// the upper slot, Cancel 1 for the lower one. None entries show no button, and a view type
	/// whose value is 4 or more has no row.
	/// </summary>
	private eButtonType[][] ButtonList = new eButtonType[][]
	{
		new eButtonType[]
		{
			eButtonType.None,
			eButtonType.None,
		},
		// UserAccept
		new eButtonType[]
		{
			// Decideとしてセットされた情報が上のボタンに表示.
			eButtonType.Withdrawal,
			// Cancelとしてセットされた情報が下のボタンに表示.
			eButtonType.None,
		},

		// UserIdss
		new eButtonType[]
		{
			// Decideとしてセットされた情報が上のボタンに表示.
			eButtonType.OK,
			// Cancelとしてセットされた情報が下のボタンに表示.
			eButtonType.Reject,
		},

		// UserList
		new eButtonType[]
		{
			eButtonType.None,
			eButtonType.None,
		},
	};

	/// <summary>
	/// Max is the count of actions and sizes OnButtonCallback; it is not a valid column in
	/// ButtonList.
	/// </summary>
	public enum eButtonActionType
	{
		Decide = 0,
		Cancel,
		Max
	};

	public cUserInfo UserInfo { get; private set; }
	public eUserButtonType ButtonType { get; private set; }

	public System.Action OnClickCallback;
	public System.Action OnLongPressCallback;
	System.Action[] OnButtonCallback;

	void Awake()
	{
		// Events are bound by method name, so renaming OnButtonClick or OnButtonLongPress breaks
		// them.
		cButtonUtl.AddPressEvent( gameObject, this, "OnButtonClick" );
		cButtonUtl.AddLongPressEvent( gameObject, this, "OnButtonLongPress" );
		OnButtonCallback = new System.Action[(int)eButtonActionType.Max];
	}

	void OnButtonClick()
	{
		Debug.Log( "OnButtonClick" );
		// A press does nothing when no callback is assigned.
		if( OnClickCallback != null ){
			OnClickCallback();
		}
	}

	void OnButtonLongPress()
	{
		Debug.Log( "OnButtonLongPress" );
		if( OnLongPressCallback != null ){
			OnLongPressCallback();
		}
	}
	
	/// <summary>
	/// 描画タイプ設定
	/// </summary>
	/// <param name="type"></param>
	public void SetViewType( eUserButtonType type )
	{
		// Stored so that later SetButtonAction calls resolve slots against this view type.
		ButtonType = type;

		// Every named button is hidden first, so a button type that no row lists, such as Vote,
		// stays hidden.
		foreach( string str in ButtonNames ){
			TransformUtl.SetActiveChild( this.transform, str, false );
		}

		for( int i0 = 0 ; i0 < ButtonList.Length ; ++i0 ){
			if( ButtonList[i0] == null ){
				continue;
			}

			// Each row's buttons are set active only in the row matching type and inactive
			// elsewhere; e.g. type value 2 shows OK and Reject and hides Withdrawal. If a button
			// name appeared in several rows, the last row processed would decide its state.
			bool active = ( i0 == (int)type );
			for( int j0 = 0 ; j0 < ButtonList[i0].Length ; ++j0 ){
				string str = ButtonNames[(int)ButtonList[i0][j0]];
				if( str == null ){
					continue;
				}
				Transform tm = this.transform.FindChild( str );
				if( tm == null ){
					continue;
				}
				TransformUtl.SetActive( tm, active );
			}
		}
	}

	/// <summary>
	/// ボタンごとの情報をセット
	/// </summary>
	/// <param name="type"></param>
	public void SetButtonAction( eButtonActionType type, MonoBehaviour target, string methodName ){
		// Looks up the button for the current view type and slot; e.g. view type 1 with Decide
		// gives Withdrawal's object. A None slot or a missing child adds nothing, and ButtonType
		// or type values beyond the table throw an index error.
		string str = ButtonNames[(int)ButtonList[(int)ButtonType][(int)type]];
		if( str == null ){
			return;
		}
		Transform tm = this.transform.FindChild( str );
		if( tm == null ){
			return;
		}
		cButtonUtl.AddButtonEvent( tm.gameObject, target, methodName );
	}

	public static cUserInfoView GetView( UIButton button )
	{
		// Returns the cUserInfoView on the button's own GameObject, or null when the button is
		// null or has none; parents are not searched.
		if( button == null ){
			return null;
		}

		Transform tm = button.transform;
		if( tm == null ){
			return null;
		}
		cUserInfoView userInfoView = tm.GetComponent<cUserInfoView>();
		return userInfoView;
	}
	/// <summary>
	/// Same lookup for a long-press event source.
	/// </summary>
	public static cUserInfoView GetView( UILongPressEvent button )
	{
		if( button == null ){
			return null;
		}

		Transform tm = button.transform;
		if( tm == null ){
			return null;
		}
		cUserInfoView userInfoView = tm.GetComponent<cUserInfoView>();
		return userInfoView;
	}

	/// <summary>
	/// 情報をセット
	/// </summary>
	/// <param name="info"></param>
	public void SetUserInfo( cUserInfo info )
	{
		// UserInfo is stored first. The same BodyParts value then drives both the equipment icon
		// and the dress-type icon, and a null part hides both.
		UserInfo = info;

		string userName = UserInfo == null ? string.Empty : UserInfo.UserName;
		SetUserName( userName );
		SetDollIcon( info.DollId );
		SetBodyPartsIcon( info.BodyParts );
		SetDressTypeIcon( info.BodyParts );
		// The doll's total parameter, not a stored rank, is converted to a user rank and then to
		// its icon name.
		SetUserRank( info.DollTotalParam );
		SetLastLogin( info.LastUpdateDate );
		SetActiveFriendIcon( info.IsFriend );
	}

	public void SetPoint( int point )
	{
		// Without a GachaP child nothing changes; otherwise the child is shown with "+" before the
		// point, e.g. 30 becomes "+30".
		Transform transRoot = this.transform.Find( "GachaP" );
		if( transRoot == null ){
			return;
		}
		transRoot.gameObject.SetActive( true );

		Transform transText = transRoot.Find("cmn_font(Point)");
		cNguiUtl.SetLabel( transText, string.Format( "+{0}", point ) );
	}
	
	/// <summary>
	/// ユーザー名設定
	/// </summary>
	void SetUserName( string name )
	{
		Transform transText = transform.Find("cmn_font(friendname)");
		cNguiUtl.SetLabel(transText, name);
	}
	
	/// <summary>
	/// アイドルアイコン
	/// </summary>
	/// <param name="dollId"></param>
	void SetDollIcon( string dollId )
	{
		Transform transSpriteIcon = this.transform.Find("FriendIcon/icon/Sprite (icon_Item)");
		cNguiUtl.SetTexture(transSpriteIcon, cDollImageUtl.LoadTexture(dollId, eIconSize.Icon128));
		
		Transform transFrameIcon = this.transform.Find("FriendIcon/icon/Sprite (icon_Frame)");
		cSpriteUtl.SetSprite(transFrameIcon, MakeFrameSpriteName(dollId));
		
		Transform transBGIcon = this.transform.Find("FriendIcon/icon/Sprite (icon_BG)");
		cSpriteUtl.SetSprite(transBGIcon, MakeBGSpriteName());
	}

	/// <summary>
	/// 装備アイコン
	/// </summary>
	/// <param name="info"></param>
	void SetBodyPartsIcon( cPartsInfo info )
	{
		Transform tmIcon = this.transform.Find( "EquipmentIcon/icon" );

		// With no part, the icon's parent is hidden and rarity and level are left untouched.
		Transform tmIconRoot = tmIcon.parent;
		if( info != null )
		{
			tmIconRoot.gameObject.SetActive( true );
			cIconUtl.SetIcon( tmIcon.gameObject, info );
			SetBodyPartsRarity( info.Rarity );
			SetBodyPartsLevel( info.Level );
		} else
		{
			tmIconRoot.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 服タイプアイコン
	/// </summary>
	/// <param name="info"></param>
	void SetDressTypeIcon(cPartsInfo info)
	{
		Transform transSpriteIcon = this.transform.Find( "EquipmentIcon/type" );
		if( transSpriteIcon == null ){
			return;
		}
			
		// A null part hides the type icon; a present part shows it and passes the part to its
		// cDressTypeInfoView if one is attached.
		if( info == null ){
			TransformUtl.SetActive( transSpriteIcon, false );
			return;
		}
		
		TransformUtl.SetActive( transSpriteIcon, true );
		cDressTypeInfoView view = transSpriteIcon.GetComponent<cDressTypeInfoView>();
		if (view != null) {
			view.SetTypeInfo (info);
		}
	}

	/// <summary>
	/// 装備レアリティ
	/// </summary>
	/// <param name="rarity"></param>
	void SetBodyPartsRarity( uint rarity )
	{
		Transform tm = this.transform.Find( "EquipmentIcon/rarity" );
		// Child i is shown when i is below rarity, e.g. rarity 3 with five children shows the
		// first three; rarity 0 hides all.
		int childs = tm.childCount;
		for( int i0 = 0 ; i0 < childs ; ++i0 )
		{
			Transform tm0 = tm.GetChild( i0 );
			if( tm0 == null ){ continue; }
			tm0.gameObject.SetActive( i0 < rarity );
		}
	}

	/// <summary>
	/// 装備レベル
	/// </summary>
	/// <param name="level"></param>
	void SetBodyPartsLevel( uint level )
	{
		Transform transSpriteIcon = this.transform.Find("EquipmentIcon/cmn_font(lv)");
		cNguiUtl.SetLabel(transSpriteIcon, level.ToString());
	}

	void SetUserRank( uint rank )
	{
		Transform transSpriteIcon = this.transform.Find("Sprite(rank)");
		cSpriteUtl.SetSprite(transSpriteIcon, cUserInfo.GetUserRankIconName( cUserInfo.GetUserRank( rank ) ) );
	}

	void SetLastLogin( string lastLogin )
	{
		Transform transLabel = this.transform.Find( "LoginTime/cmn_font(time)" );
		cNguiUtl.SetLabel( transLabel, lastLogin );
	}

	void SetActiveFriendIcon( bool bActive )
	{
		Transform FriendIcon = this.transform.Find( "Sprite (cmn_ico73)" );
		if( FriendIcon != null ){
			FriendIcon.gameObject.SetActive( bActive );
		}
	}

	string MakeUserRankSpriteName( uint rank )
	{
		return "Rank_" + cUserInfo.GetUserRank( rank );
	}
	
	/// <summary>
	/// Returns the same frame name for any dollId.
	/// </summary>
	string MakeFrameSpriteName( string dollId )
	{
		return "cmn_frame_Trophy01_s";
	}
	
	string MakeBGSpriteName()
	{
		return "bg_00";
	}
}
