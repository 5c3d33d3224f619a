/*
 * Shows one dress as a tappable list cell and keeps what is drawn in step with the flags of the
 * cPartsInfo it is given. SetDressInfo is the entry point: it wires the tap and long-press
 * handlers, hands the info to the base class, then derives the button state, the mask and the
 * skill display from that info's flags. The current ButtonType picks both the corner icon drawn by
 * SetEquipIcon and which registered callback a tap runs. Callers register one callback per type,
 * and the flags decide which one fires. A long press opens the dress detail scene and fills it
 * from the same info.
 */
using UnityEngine;
using System.Collections.Generic;   // Dictionary<>

public class cDressInfoViewSimple : cDressInfoView
{
	// ボタンの表示状態を場合わけする要素	
	public enum ButtonType
	{
		/// <summary>
		/// Each value except Max indexes mButtonEvent; Max is only the count used to size that
		/// array, so a new state must go before it.
		/// </summary>
		Normal,		//何もなし
		Equip,		//常に右上に丸囲い無し装備
		TryOn,		//常に右上に丸囲いの装備
		Select,		//常に右上にマーク(☑)(総選挙以外のチュートリアルで使用)

		Max,
	};

	//-------------------------------------変数--------------------------
	//ドレスのレベルオブジェクト
	public GameObject	mDressLevelObject;
	public GameObject	mTitleObject;
	public GameObject	mDetailObject;		//詳細情報を表示するオブジェクト
	public GameObject   mOverLimitObject;   //限界突破回数管理オブジェクト
	//ボタンが押されたときに紐づく処理
	private System.Action[] mButtonEvent = new System.Action[(int)ButtonType.Max];
	// このドレスのボタンの状態
	private ButtonType mButtonType;

	// ------------------------------Method----------------------------------
	void Awake()
	{
		// Starts every slot empty, so a tap in a state with no registered callback does nothing.
		for (int i = 0; i < (int)ButtonType.Max; i++)
		{
			mButtonEvent[i] = null;
		}
	}

	void Start()
	{
	}

	//-----------------------------------------------------------------------------
	// 継承関数
	//-----------------------------------------------------------------------------
	 // ドレス情報を設定するメソッド
	public override void SetDressInfo( cPartsInfo info )
	{
		// ボタンクリックイベント紐づけ
		cButtonUtl.AddPressEvent( this.gameObject, this, "ButtonEvent" );
		// 長押し処理
		cButtonUtl.AddLongPressEvent( this.gameObject, this, "OpenDressDetail" );
		//Over Limit管理オブジェクトがあれば非表示
		if ( mOverLimitObject != null )
		{
			// Hidden on every refresh; SetOverLimit is the only way to show it again.
			mOverLimitObject.SetActive( false );
		}

		// 親クラスにてドレス情報を格納、そのほかかしらは以下を利用
		base.SetDressInfo( info );
		// 外見・ドレス表示レベルを設定
		SetLevel( info.Level );
		// These steps read the dress through GetInfo, so they run only after the base call has
		// taken the info.
		SetButtonType();// ボタンのタイプを設定（通常・装備済・着替え）
		// The mask is decided apart from the button type: a disabled or not-selected dress is
		// masked whatever icon it shows.
		SetButtonEnable();
		// 要素の描画
		// 2012/12/17
		SetEventSkills();

		// mast4.7.1 方針
		SetMode(0);
	}

	//-------------------------イベントボタン登録メソッド----------------------
	//ボタンが何も押されていないときの処理
	public void SetButtonNormalEvent( System.Action callback )
	{
		mButtonEvent[(int)ButtonType.Normal] = callback;
	}

	//常に装備中ボタンのの処理(!=着用中)
	public void SetButtonEquipEvent( System.Action callback )
	{
		mButtonEvent[(int)ButtonType.Equip] = callback;
	}

	//ボタンが試着のときの処理
	public void SetButtonTryOnEvent( System.Action callback )
	{
		mButtonEvent[(int)ButtonType.TryOn] = callback;
	}

	//ボタンが選択のときの処理
	public void SetButtonSelectEvent( System.Action callback )
	{
		mButtonEvent[(int)ButtonType.Select] = callback;
	}

	//各ボタンに対し、登録するイベントを割り当てる呼び出し用メソッド
	public void SetButtonEvent(ButtonType buttonType, System.Action callback)
	{
		// Same as the four typed setters; a later call for the same type replaces the earlier
		// callback.
		mButtonEvent[(int)buttonType] = callback;
	}
	// 限界突破回数が０だったらオブジェクト表示
	public void SetOverLimit( bool bActive = true )
	{
		if( mOverLimitObject == null )
		{
			// A cell without an over-limit object ignores the call.
			return;
		}

		mOverLimitObject.SetActive( bActive );
	}

	//------------------------各ボタンに対する操作を行うメソッド--------------

	//ドレスのボタン状態を判定し設定する
	public void SetButtonType()
	{
		cPartsInfo info = GetInfo();
		if( info == null )
		{
			// Without info the button state is left as it was.
			return;
		}

		// 選択状態
		if( info.isSelected() )
		{
			// Checks run in priority order, so a dress that is both selected and equipped ends up
			// as Select.
			SetButtonSelect();
		}
		// 非選択状態
		else if( info.isNotSelected() )
		{
			// This branch changes no mButtonType, so IsNormal and the other state checks keep
			// reporting the previous state.
			SetButtonMask();
		}
		// 試着状態
		else if( info.isTryOned() )
		{
			SetButtonTryOn();
		}
		// 装備状態
		else if( info.isEquipped() )
		{
			SetButtonEquip();
		}
		// 通常状態
		else
		{
			SetButtonNormal();
		}
	}

	// ボタンタイプを指定して設定する
	public void SetButtonType(ButtonType type)
	{
		// There is no mask case; Max or any other value leaves everything unchanged.
		switch (type)
		{
			case ButtonType.Normal:
				SetButtonNormal();
			break;

			case ButtonType.Equip:
				SetButtonEquip();
				break;

			case ButtonType.TryOn:
				SetButtonTryOn();
			break;

			case ButtonType.Select:
				SetButtonSelect();
				break;

			default:
				break;
		}
	}

	//通常状態に設定する
	public void SetButtonNormal()
	{
		cPartsInfo info = GetInfo();
		if( info != null )
		{
			// Passes zero as the whole button state, not a single flag.
			info.setButtonTypeState( 0u );
		}

		// mast4.7.0～4.7.1 仕様変更：全体に状態遷移シンプルに限定
		// 2013/08
		mButtonType = ButtonType.Normal;
		// An empty key makes SetEquipIcon hide both the sprite and the texture.
		SetEquipIcon( string.Empty );
	}

	//通常状態にマスクを設定。ぬらぬら光るアレ。
	public void SetButtonMask()
	{
		// mast4.7.1 仕様変更 装備には影響しない
		cPartsInfo info = GetInfo();
		if( info != null )
		{
			// Only adds the not-selected flag and greys out the icon; the button type and its tap
			// callback stay as they were.
			info.orNotSelected();
		}

		// mast4.7.0～4.7.1 仕様変更：表示周りのシンプル化
		// OrangeUI: くっきりスプライトを使った状態管理を導入
		// ドレスが選択不可であることを示す灰色“☒”
		SetEquipIcon( "mask" );
	}

	//装備状態に設定する
	public void SetButtonEquip()
	{
		// mast4.7.1 仕様変更
		cPartsInfo info = GetInfo();
		if( info != null )
		{
			// No SetEquipIcon call here, so whatever icon was last set stays visible.
			info.orEquipped();
		}

		// mast4.7.1 仕様変更：表示周りのシンプル化
		mButtonType = ButtonType.Equip;
	}

	//着替え状態に設定する
	public void SetButtonTryOn( string strKey = "check_box" )
	{
		// mast4.7.1 仕様変更
		cPartsInfo info = GetInfo();
		if( info != null )
		{
			info.orTryOned();
		}

		// mast4.7.0～4.7.1 仕様変更：表示周りのシンプル化
		// 四角い“☑”が、試着をしているドレスであることを示す
		mButtonType = ButtonType.TryOn;
		// A key other than the named cases in SetEquipIcon is loaded as a 128-size character
		// texture instead of a sprite.
		SetEquipIcon( strKey );
	}

	//選択状態に設定する
	public void SetButtonSelect()
	{
		// mast4.7.1 仕様変更
		cPartsInfo info = GetInfo();
		if( info != null )
		{
			info.orSelected();
		}

		// mast4.7.0～4.7.1 仕様変更：表示周りのシンプル化
		// 5分の回想ドレス選択及び99件総選挙で使用される選択ドレスであることを示す
		mButtonType = ButtonType.Select;
		SetEquipIcon( "check_box" );
	}

	//ドレスのボタンを有効化・無効化
	void SetButtonEnable()
	{
		cPartsInfo info = GetInfo();
		if (info == null)
		{
			return;
		}

		// 無効化フラグ、または非選択フラグが立っていたら
		bool bMask = info.isDisabled() || info.isNotSelected();
		// When masked, the UIButton and the long-press click are both turned off in SetMask.
		SetMask(bMask);
	}

	public bool IsNormal()
	{
		// The Is methods read this view's last applied state; the IsFlag methods below read the
		// dress's own flags, which can differ after SetButtonType(type) or SetButtonMask.
		return ( mButtonType == ButtonType.Normal );
	}

	public bool IsEquip()
	{
		return ( mButtonType == ButtonType.Equip );
	}

	public bool IsTryOn()
	{
		return ( mButtonType == ButtonType.TryOn );
	}

	public bool IsSelect()
	{
		return ( mButtonType == ButtonType.Select );
	}

	public bool IsFlagNormal()
	{
		// ドレスの参照が無い時はfalseを返す
		cPartsInfo info = GetInfo();
		if( info == null )
		{
			// Without info every IsFlag check returns false, so no state can be inferred.
			return false;
		}
		// 通常ドレスかどうかを返す
		return info.isNormal();
	}

	public bool IsFlagEquip()
	{
		// ドレスの参照が無い時はfalseを返す
		cPartsInfo info = GetInfo();
		if( info == null )
		{
			return false;
		}

		// 装備ドレスかどうかを返す
		return info.isEquipped();
	}

	public bool IsFlagTryOn()
	{
		// ドレスの参照が無い時はfalseを返す
		cPartsInfo info = GetInfo();
		if( info == null )
		{
			return false;
		}

		// 着せ替えドレスかどうかを返す
		return info.isTryOned();
	}

	public bool IsFlagSelect()
	{
		// ドレスの参照が無い時はfalseを返す
		cPartsInfo info = GetInfo();
		if( info == null )
		{
			return false;
		}

		// 選択ドレスかどうかを返す
		return info.isSelected();
	}

	//----------------------------------------------------------------
	//ドレスのレベルを設定するメソッド
	//引数1：表示するレベル
	private void SetLevel( uint level )
	{
		if( mDressLevelObject == null )
		{
			return;
		}
		// The level object must carry a UILabel; only a missing object is tolerated.
		UILabel label = mDressLevelObject.GetComponent<UILabel>();
		label.text = level.ToString();
	}

	/// <summary>
	/// ボタンを押した際の効果音を設定
	/// </summary>
	void SetPlaySESituation()
	{
		SoundController.SfxSituation situation = SoundController.SfxSituation.Decide;
		if( IsNormal() )
		{
			situation = SoundController.SfxSituation.Decide;
		}
		else
		{
			// Only the Normal state plays the decide sound; every other state plays the cancel
			// sound.
			situation = SoundController.SfxSituation.Cancel;
		}

		cButtonExpand btn = this.GetComponent<cButtonExpand>();
		if( btn == null )
		{
			return;
		}

		btn.SetSituation( situation );
	}

	// ----------------------------------------------------------------------
	// ボタンを押したときに使うメソッド
	// ボタンが押されたときに紐づいた処理を実行する
	void ButtonEvent()
	{
		// The callback slot follows the state applied last, not the info's flags at tap time.
		int tableIdx = (int)mButtonType;

		if (mButtonEvent[tableIdx] != null)
		{
			// デリゲートに登録された処理たちを実行
			mButtonEvent[tableIdx]();			
		}
	}

	//ドレス詳細画面を開くメソッド
	void OpenDressDetail()
	{
		//プレゼントドレスボタンは詳細画面だして欲しくない
		if (GetInfo() is cDummyPartsInfo)
			return ;

		// SceneLoaderを用いてNGUI有効scene呼び出し
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Doll, "DressDetail", "OnStartScene", "DressDetail", false );

		// キャンセルSEが呼ばれてしまい豆腐代理があまりよくないのでフラグ迂回
		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Mission, false, "DressDetail" );
		// The same back-key message goes to both the Mission and Common scene groups, with the
		// detail scene's name.
		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Common, false, "DressDetail" );

		// ドレス情報描画
		SetPanel();
	}

	// ドレス詳細を描写  
	private void SetPanel()
	{
		cPartsInfo info = GetInfo();
		if (info == null)
		{
			return;
		}

		cScrDressDetail scr = GetScrDressDetail();
		if (scr == null)
		{
			return ;
		}

		scr.SetPanel( info );
	}

	private cScrDressDetail GetScrDressDetail()
	{
		GameObject scene = GameObject.Find( "Scene" );
		if (scene == null)
		{
			return null;
		}

		// The detail script is looked up by this fixed path under the root object named "Scene";
		// renaming either breaks the lookup and the panel silently stays empty.
		Transform tr = scene.transform.FindChild( "Doll/DressDetail" );
		if (tr == null)
		{
			return null;
		}

		cScrDressDetail scr = tr.GetComponent<cScrDressDetail>();
		return scr;
	}

	// ドレス装飾アイコンを描写
	protected override void SetIcon( cDressType.eDressType type )
	{
		GameObject icon = cScene.FindObj( gameObject, "common/icon" );
		// The type argument is ignored; the icon comes from mItemInfo alone.
		cIconUtl.SetIcon( icon, mItemInfo );
	}

	//ステータスの上昇・下降と表示するメソッド
	void SetUpDown( GameObject obj0, int val0 )
	{
		GameObject obj1 = cScene.FindObj( obj0, "Sprite(UpDown)" );
		UISprite label_sprite0 = obj0.GetComponent<UISprite>();
		UISprite sprite0 = obj1.GetComponent<UISprite>();

		// A zero change greys the label and hides the arrow; otherwise the label turns white and
		// the arrow shows.
		if( val0 == 0 )
		{
			if( label_sprite0 != null )
			{
				label_sprite0.color = Color.gray;
			}

			obj1.SetActive( false );
		}
		else
		{
			// Negative values take the "up02" sprite and positive ones "up01", for example -3
			// gives "cmn_para_up02".
			sprite0.spriteName = val0 <= 0 ? "cmn_para_up02" : "cmn_para_up01";
			label_sprite0.color = Color.white;
			obj1.SetActive( true );
		}
	}

	//ステータスのアイコンをセットするメソッド
	void SetParameterIcons()
	{
		int size0, i;
		GameObject obj0 = cScene.FindObj( gameObject, "Para/Sprite(cmn_bg22)/UIGrid" );
		if( obj0 == null )
		{
			return;
		}

		cPartsInfo info = mItemInfo as cPartsInfo;

		// ステータスアイコン名を表示
		string[] names = new string[]{
			"cmn_font(p01)",
			"cmn_font(p02)",
			"cmn_font(p03)",
			"cmn_font(p04)",
			"cmn_font(p05)",
		};

		// Paired by index with names, so both arrays must keep the same order and length of five.
		int[] values = new int[]
		{
			(int)info.POW,
			(int)info.SPD,
			(int)info.TEC,
			(int)info.STA,
			(int)info.MEN,
		};

		for( size0 = names.Length, i = 0; i < size0; i++ )
		{
			GameObject obj1 = cScene.FindObj( obj0, names[i] );
			if( obj1 == null )
			{
				// A missing parameter child is skipped and the rest are still drawn.
				continue;
			}
			SetUpDown( obj1, values[ i ] );
		}
	}

	// ドレスのイベント名をセットするメソッド
	void SetEventName1( GameObject obj0, cSkillData skl0 )
	{
		GameObject obj1 = cScene.FindObj( obj0, "cmn_font(EvName)" );
		if( obj1 == null )
		{
			return;
		}

		UILabel label0 = obj1.GetComponent<UILabel>();
		if( label0 != null )
		{
			// A null skill clears the label instead of leaving old text.
			label0.text = skl0 != null ? skl0.Name : string.Empty;
		}
		else
		{
			Debug.LogError( "no UILabel." );
		}
	}

	// 2012/12/04 ドレスに設定されている3枚のスキル表示を描画
	/// <summary>
	/// 4ドレスに設定されている3枚のスキル表示を描く
	/// </summary>
	private void SetEventSkills()
	{
		GameObject evObj = cScene.FindObj( this.gameObject, "Event" );
		// Drawing is delegated to the base class's static helper, with the "Event" child as its
		// root.
		cDressInfoView.SetEventSkills( evObj, mItemInfo );
	}

	#region "セットアイコンのOrnage 化 mast4.7.1変更"
	// 装備アイコン
	public virtual void SetEquipIcon(string strWho)
	{
		// 最初にいじりまわしてるボクのメソッドみる候補
		GameObject goEquip = cScene.FindObj(this.gameObject, "equip");
		if (goEquip == null)
		{
			return;
		}

		// The equip object is always activated; hiding is done on its sprite and texture children.
		goEquip.SetActive(true);

		GameObject goSprite = cScene.FindObj(goEquip, "Sprite (cmn_ico33)");
		GameObject goTexture = cScene.FindObj(goEquip, "Sprite (cmn_ico33)/Texture(chr_00001_01)");
		UISprite spriteSprite = goSprite.GetComponent<UISprite>();
		UITexture spriteTexture = goTexture.GetComponent<UITexture>();

		string str = strWho;
		switch (str)
		{
			// 必須の名前 ☐
			case "":
			// An empty key and "mask" both hide the sprite and the texture.
			case "mask":
			{
				goSprite.SetActive(false);
				goTexture.SetActive(false);
			}
			break;

			// 仕事着・私服着
			case "check_box":
			// Both keys show the same "cmn_ico33" sprite.
			case "my_equip":
			{
				goSprite.SetActive(true);
				goTexture.SetActive(false);
				spriteSprite.spriteName = "cmn_ico33";
				spriteSprite.enabled = true;
				spriteTexture.enabled = false;
			}
			break;

			// ふもふもドレス
			case "my_other":
			{
				goSprite.SetActive(true);
				goTexture.SetActive(false);
				spriteSprite.spriteName = "cmn_ico43";
				spriteSprite.enabled = true;
				spriteTexture.enabled = false;
			}
			break;

			// ここで着用者のアイコン装飾をしてる
			default:
			{
				goSprite.SetActive(true);
				goTexture.SetActive(true);
				spriteSprite.enabled = false;
				spriteTexture.enabled = true;
				// Any other key is taken as a character key and loaded as a 128-size texture; only
				// the texture is shown.
				Texture2D texture2d = cDollImageUtl.LoadTexture(strWho, eIconSize.Icon128);
				spriteTexture.mainTexture = texture2d;
			}
			break;
		}
	}
	#endregion

	// ドレス表示方式
	public void SetMode(int nMode)
	{
		bool bIcone = false;
		bool bPara = false;
		bool bEvName = false;
		bool bDressName = false;

		// Mode 0 shows the icon and event name; mode 1 shows the icon and dress name; any other
		// value hides all four parts. No mode shows the parameter panel.
		switch (nMode)
		{
			// ドレス選択用
			case 0:
			{
				bIcone = true;
				bEvName = true;
			}
			break;

			// スキル説明
			case 1:
			{
				bIcone = true;
				bDressName = true;
			}
			break;

			// 何も表示しない
			default:	break;
		}

		GameObject goIcone = cScene.FindObj(this.gameObject, "common");
		GameObject goPara = cScene.FindObj(this.gameObject, "Para");
		GameObject goEvName = cScene.FindObj(this.gameObject, "Event");
		// The name label sits inside "common", so in mode 0 it is hidden explicitly even though
		// its parent is shown.
		GameObject goDressName = cScene.FindObj(this.gameObject, "common/cmn_font(name)");

		if (goIcone != null) goIcone.SetActive( bIcone );
		if (goPara != null) goPara.SetActive(bPara);
		if (goEvName != null) goEvName.SetActive(bEvName);
		if (goDressName != null) goDressName.SetActive(bDressName);
	}

	// マスクするメソッド 発掘
	// 非選択ドレスかどうかはここでやってる！
	public override void SetMask( bool bMask )
	{
		// mast4.7.0～4.7.1 仕様変更：
		// OrangeUIドレスが選択不可であることをマスクで経由
		Transform trans = base.gameObject.transform.FindChild( "maskDisable" );
		if( trans != null )
		{
			trans.gameObject.SetActive( bMask );
			TweenAlpha tweenAlpha = trans.gameObject.GetComponentInChildren<TweenAlpha>();
			if( tweenAlpha != null )
			{
				tweenAlpha.enabled = true;
				// Restarts from the beginning and plays forward when masking, backward when
				// unmasking.
				tweenAlpha.ResetToBeginning();
				tweenAlpha.Play( bMask );
			}
		}


		// ボタンの処理を無効化
		UIButton uiButton = base.gameObject.GetComponent<UIButton>();
		Color defaultColor = Color.white;
		if( uiButton != null )
		{
			defaultColor = uiButton.defaultColor;
			// Masked means tapping is disabled; unmasking re-enables the button.
			uiButton.enabled = !bMask;
		}
		// 長押し無効化。
		UILongPressEvent watchBTNClick = base.gameObject.GetComponent<UILongPressEvent>();
		if( watchBTNClick != null )
		{
			// The long-press handler has its own flag, so a masked cell cannot open the detail
			// screen either.
			watchBTNClick.DisableClick = bMask;
		}
		else
		{
			Debug.LogError( "no UILongPressEvent." );
		}
	}
}
