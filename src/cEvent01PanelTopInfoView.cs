/*
 * Fills the top panel of an event screen from a cEvent01PanelTopInfo: the boost skill, the first
 * line of the title, the condition text and a row of dress icons. SetInfo first sets the display
 * flags, then applies them to the root objects, then runs each content setter allowed by its flag.
 * The content setters may hide their own root again when their content is empty, so they must run
 * after SetDisp. Rebuilding the icons resets a frame counter, and Update uses it to reposition the
 * icon grid once, two frames later.
 */
using UnityEngine;

// event0100 クラス
public class cEvent01PanelTopInfoView : MonoBehaviour
{
	private cEvent01PanelTopInfo m_info;

	private bool m_bSkill;
	private bool m_bIcon;
	private bool m_bTitle;
	private bool m_bCond;
	/// <summary>
	/// Frame counter for the delayed grid reposition; SetDressIcons sets it to -1.
	/// </summary>
	private int m_time;
	[SerializeField] private cEventSkill2InfoView m_eventSkill;
	[SerializeField] private UILabel	m_titleText;
	[SerializeField] private UILabel	m_conditionText;
	[SerializeField] private UIGrid		m_dressIcons;
	[SerializeField] private GameObject m_dressBelt;
	[SerializeField] private GameObject[] m_dressIconAnim;
	[SerializeField] private GameObject m_SkillNameRoot;
	[SerializeField] private GameObject m_EventTitleRoot;
	[SerializeField] private GameObject m_ConditionRoot;

	// イベントバトルや指示書の種類による設定。Mission時のカメ表示制御 mast4.0準拠
	// mast4.2.1 確率上昇情報表示新規調整
	private bool m_bRoot = true;

	//----------------------------------------------------------------
	//任意の値をセットArg0：cEvent01PanelTopInfo クラス
	public void SetInfo( cEvent01PanelTopInfo info )
	{
		m_info = info;
		// The event type is passed in but SetHeaderDisp turns every flag on regardless, so every
		// setter below runs.
		SetHeaderDisp(m_info.EventType);
		SetDisp();
		if( m_bSkill == true )
		{
			SetEventSkill( m_info.EventSkill );
		}
		if( m_bTitle == true )
		{
			SetEventTitle( m_info.EventTitle );
		}
		if( m_bIcon == true )
		{
			// This call is guarded by m_bIcon and the dress icons below by m_bCond; both are true
			// after SetHeaderDisp.
			SetEventCondition( m_info.EventCondition );
		}
		if( m_bCond == true )
		{
			SetDressIcons( m_info );
		}
	}
	// -----------------------------------
	// アニメーション制御系
	// -----------------------------------
	/// <summary> Tween アニメーション再生 </summary>
	public void PlayAnimation()
	{
		cTweenUtl.PlayTweensInChildren( this.gameObject );
	}

	/// <summary> Particle アニメーション停止 </summary>
	public void StopAnimation()
	{
		if( m_EventTitleRoot != null )
		{
			var particle = m_EventTitleRoot.GetComponentInChildren<ParticleSystem>();
			if( particle != null )
			{
				particle.Stop();
				particle.gameObject.SetActive( false );
			}
		}
	}

	// mast4.0.10 仕様変更 バトル種別での情報表示
	/// <summary>
	/// イベントバトルや指示書の種類による設定。Mission時のカメ表示制御 mast4.0準拠
	/// </summary>
	private void SetHeaderDisp( cScenarioManager.eScenarioEventType nEventType )
	{
		// Every flag is set to true for any event type.
		m_bRoot = true;
		m_bSkill = true;
		m_bIcon = true;
		m_bTitle = true;
		m_bCond = true;
	}

	// mast4.1 0721 仕様変更
	/// <summary>
	/// 入力されている情報により描画・非描画を設定するメソッド
	/// </summary>
	private void SetDisp()
	{
		// With m_bRoot false the whole panel is hidden and the child roots are left untouched.
		this.gameObject.SetActive( m_bRoot );
		if( m_bRoot == false )
		{
			return;
		}

		if( m_SkillNameRoot != null )
		{
			m_SkillNameRoot.SetActive( m_bSkill );
		}

		if( m_ConditionRoot != null )
		{
			m_ConditionRoot.SetActive( m_bCond );
		}

		if( m_EventTitleRoot != null )
		{
			m_EventTitleRoot.SetActive( m_bTitle );
		}

		if( m_dressIcons != null )
		{
			m_dressIcons.gameObject.SetActive( m_bIcon );
		}
	}

	/// <summary>確率上昇スキルマーク 及び 確率上昇スキルを表示・非表示するだけの実装</summary>
	private void SetEventSkill( cEventSkillInfo info )
	{
		if( m_eventSkill != null )
		{
			m_eventSkill.SetInfo( info );
		}
		if( m_SkillNameRoot != null )
		{
			// The skill root is shown only when there is a skill, even though SetDisp turned it
			// on.
			m_SkillNameRoot.SetActive( info != null );
		}
	}

	/// <summary>タイトル(実際は1行目だけ)を表示</summary>
	private void SetEventTitle( string strTitle )
	{
		// Line endings are normalised first, so "A\r\nB" and "A\nB" both show only "A".
		strTitle = strTitle.Replace( "\r\n", "\n" );
		var splitStr = strTitle.Split( '\n' );
		strTitle = splitStr[ 0 ];	// 一行目だけ描画

		if( m_titleText != null )
		{
			m_titleText.text = strTitle;
		}

		if( m_EventTitleRoot != null )
		{
			// A blank or whitespace-only first line hides the whole title root.
			var bActiv = !( cStringUtl.IsNullOrWhiteSpace( strTitle ) );
			m_EventTitleRoot.SetActive( bActiv );
		}
	}

	/// <summary>イベント条件文を表示</summary>
	private void SetEventCondition( string strCond )
	{
		if( m_conditionText != null )
		{
			var strWork = string.Empty;
			m_conditionText.text = strWork + strCond;
		}

		if( m_ConditionRoot != null )
		{
			var bActiv = !( cStringUtl.IsNullOrWhiteSpace( strCond ) );
			m_ConditionRoot.SetActive( bActiv );
		}
	}

	/// <summary>
	/// 指定インデックスのアイコンに見た目情報と名前を描画
	/// </summary>
	private void SetDressIcon1( int nIdx, GameObject icon0 )
	{
		if( m_dressIconAnim.Length <= nIdx || nIdx < 0 )
		{
			// More icons than wrappers are not placed; the error is logged and that icon is not
			// attached to any wrapper.
			Debug.LogError( "out of range." );
			return;
		}

		if( m_dressIconAnim[ nIdx ] == null )
		{
			Debug.LogError( "no wrapper." );
			return;
		}

		// The wrapper is emptied before the new icon is parented to it, so each wrapper holds at
		// most one icon.
		cGameObjectUtl.RemoveChildren( m_dressIconAnim[ nIdx ] );
		cGameObjectUtl.SetParent( icon0, m_dressIconAnim[ nIdx ], false );
	}

	// mast4.1 0401 Jアラート対策もろもろ
	// Unity5 仕様変更：アニメーションポイントとして確率上昇ドレス描画
	private void SetDressIcons( cEvent01PanelTopInfo info0 )
	{
		int size, i;
		uint slot;
		cPartsInfo info = null;
		cDressIconInfo icnInfo = null;
		GameObject icon = null;

		if( m_dressIcons == null )
		{
			Debug.LogError( "no m_dressIcons." );
			return;
		}

		size = m_dressIconAnim.Length;
		for( i = 0; i < size; i++ )
		{
			if( m_dressIconAnim[ i ] == null )
			{
				continue;
			}

			// All wrappers are cleared first, so slots left unused by this call show nothing.
			cGameObjectUtl.RemoveChildren( m_dressIconAnim[ i ] );
		}

		int nWork = 0;

		if( info0.EnableFriend == true && info0.FriendDress != null )
		{
			// The friend's dress, when enabled, always takes wrapper 0 and the flag true.
			info = info0.FriendDress;
			var lv = (int)( info.Level );

			icnInfo = new cDressIconInfo( info, lv, true );
			icon = CreateDressIcon( icnInfo );
			icon.name = icon.name + string.Empty + nWork;
			SetDressIcon1( nWork, icon );

			nWork++;
		}

		if( info0.DressSlots != null )
		{
			size = info0.DressSlots.Length;
			for( i = 0; i < size; i++ )
			{
				slot = info0.DressSlots[ i ];
				// Slot value 0 means empty and is skipped without using a wrapper.
				if( slot == 0 )
				{
					continue;
				}

				info = GetPartsInfo( slot );
				if( info == null )
				{
					Debug.LogError( "no cPartsInfo. slot:" + slot );
					continue;
				}

				var lv = (int)( info.Level );
				icnInfo = new cDressIconInfo( info, lv, false );
				icon = CreateDressIcon( icnInfo );
				// The name suffix is the slot's array position plus one, while the wrapper index
				// is the packed count. With slots {0, 7}, the dress in slot 7 gets suffix 2 but
				// goes into wrapper 0 when there is no friend dress.
				icon.name = icon.name + string.Empty + ( i + 1 );
				SetDressIcon1( nWork, icon );

				nWork++;
			}
		}

		if( m_dressBelt != null )
		{
			// The belt is shown only if at least one icon was placed.
			m_dressBelt.SetActive( nWork > 0 );
		}

		// Update counts -1, 0, 1, so the grid repositions on the second frame after the rebuild.
		m_time = -1;
	}

	/// <summary>
	/// アイコンをNGUIパーツとして作成
	/// </summary>
	/// <param name="info0">表示用ドレスアイコン情報</param>
	private GameObject CreateDressIcon( cDressIconInfo info0 )
	{
		// インベントリは共有なので使う滲
		cInfoViewPanelCreator infoCreator = cInfoViewPanelCreator.GetCreator();
		if( infoCreator == null )
		{
			return null;
		}

		return infoCreator.CreateDressIcon( info0 );
	}

	// slotによるドレス情報の取得
	private cPartsInfo GetPartsInfo( uint nSlot )
	{
		cInvItem item = cInvItem.GetManager();
		cItemInfo temp = item.GetItemInfo( nSlot );

		// キャスト失敗した場合にcPartsInfo以外ならnull扱いする滲
		cPartsInfo partsInfo = temp as cPartsInfo;
		// Items that are not cPartsInfo come back as null, and the caller logs and skips them.
		return partsInfo;
	}

	// mast4.1 備考
	// カメが入ったときに、ドレスアイコンが左にだれるのを防止するためのアフタ処理滲
	private void Update()
	{
		m_time++;
		// Fires once per rebuild. Because the field starts at 0, it also fires on the first frame
		// before any SetInfo.
		if( m_time == 1 && m_dressIcons != null )
		{
			m_dressIcons.Reposition();
		}
	}
}
