/*
 * Extends the simple dress info view with a button or panel look, an equip state, three event
 * skill names, a dress type view and two badges. SetDressInfo fills the base info first, then the
 * skills, then applies panel mode. Applying panel mode also turns clicks on the long-press event
 * component on or off. SetEquipIcon maps a string to a select marker, a mask, or a face texture
 * loaded by that string.
 */
using UnityEngine;

/// <summary>
/// cDressInfoButtonView
/// </summary>
[AddComponentMenu("obrerix/Dress/cDressInfoButtonView")]
public class cDressInfoButtonView : cDressInfoViewSimple {
	[SerializeField]
	private UIGrid m_event;

	[SerializeField]
	private GameObject m_selectRoot;

	[SerializeField]
	private GameObject m_equipRoot;

	[SerializeField]
	private UISprite m_equipCheckbox;

	[SerializeField]
	private UITexture m_equipFaceIcon;

	[SerializeField]
	private GameObject m_breakLimit;

	[SerializeField]
	private GameObject m_skillLvUp;

	[SerializeField]
	private GameObject m_panelBg;
	[SerializeField]
	private GameObject m_buttonBg;

	[SerializeField]
	private cDressTypeInfoView m_type;

	[SerializeField]
	private bool m_panelMode = false;

	public bool PanelMode
	{
		get{ return m_panelMode;}
		set{ m_panelMode = value;}
	}
	void SetPanel(bool bPanel0)
	{
		// The panel look is used when either the argument or the stored mode is true. Panel look
		// disables clicks, and button look allows them.
		bool bPanel = bPanel0 | m_panelMode;
		if( m_panelBg != null )
		{
			m_panelBg.SetActive(bPanel);
		}
		if( m_buttonBg != null )
		{
			m_buttonBg.SetActive( !bPanel );
		}
		SetPushable( !bPanel );
	}

	public void SetPushable(bool bPush)
	{
		// If this object has no UILongPressEvent component, nothing changes.
		UILongPressEvent lpe = gameObject.GetComponent<UILongPressEvent>();
		if( lpe != null )
		{
			lpe.DisableClick = !bPush;
		}
	}

	/// <summary>
	/// 装備の装備アイコンの表示を、与えられた文字列によって変更する
	/// </summary>
	/// <param name="strWho">String who.</param>
	public override void SetEquipIcon(string strWho)
	{
		if( m_equipRoot == null ||
			m_equipCheckbox == null ||
			m_equipFaceIcon == null ||
			m_selectRoot == null )
		{
			return;
		}
		bool eSelect = false;
		bool eMask = false;
		bool eCheck = false;

		// An empty string and "off" hide everything, and "mask" shows the checkbox sprite.
		// "check_box" and "select" show the select root. Any other string is treated as a key for
		// a face texture.
		switch( strWho )
		{
			case ""	:	eSelect = false;	eMask = false;	eCheck = false;	break;
			case "off"	:	eSelect = false;	eMask = false;	eCheck = false;	break;
			case "mask"	:	eSelect = false;	eMask = true;	eCheck = false;	break;
			case "check_box"		:
			case "select"	:	eSelect = true;		eMask = false;	eCheck = false;	break;
			default		:	eSelect = false;	eMask = false;	eCheck = true;	break;
		}

		m_selectRoot.SetActive( eSelect );
		m_equipRoot.SetActive( eMask || eCheck );
		// In the face case the checkbox object stays active, but its sprite is enabled only for
		// the mask case.
		m_equipCheckbox.enabled = eCheck ? false : eMask;
		m_equipCheckbox.gameObject.SetActive( eMask || eCheck );
		m_equipFaceIcon.enabled = eCheck;
		m_equipFaceIcon.gameObject.SetActive( eCheck );

		if( eCheck )
		{
			// The string itself is passed to the loader as the texture key, at the 128 icon size.
			Texture2D ttt = cDollImageUtl.LoadTexture( strWho, eIconSize.Icon128 );
			m_equipFaceIcon.mainTexture = ttt;
		}
	}

	/// <summary>
	/// Sets the dress info.
	/// </summary>
	/// <param name="pi0">P0.</param>
	public void SetDressInfo( cPartsInfo pi0 )
	{
		base.SetDressInfo( pi0 );
		SetEventSkills( pi0 );
		// Passing the stored mode means the look here follows m_panelMode alone.
		SetPanel(m_panelMode);
		if( m_type != null )
		{
			m_type.SetTypeInfo(pi0);
		}
	}
	/// <summary>
	/// Sets the event skills.
	/// </summary>
	/// <param name="pi0">P0.</param>
	public void SetEventSkills( cPartsInfo pi0 )
	{
		if( m_event == null )
		{
			return;
		}

		string[] strSkilNames = 
		{
			"SkillName_1",
			"SkillName_2",
			"SkillName_3",
		};

		int	objectCount	= strSkilNames.Length;
		// Each of the three named objects is first reset to "---" and then filled only if the
		// dress has that many skills. With 2 skills, for example, the third keeps "---".
		int skillCount = pi0.GetSkillCount();

		for( int i = 0; i < objectCount; ++i )
		{
			GameObject go = cScene.FindObj( m_event.gameObject, strSkilNames[i] );
			if( go == null )
			{
				Debug.LogError( "no SkillName-panel." );
			}
			else
			{
				cSkillNameView view = go.GetComponent<cSkillNameView>();
				view.SetInfo( "---", 0 );
				if( i < skillCount )
				{
					view.SetInfo( pi0.GetSkillData(i) );
				}
			}
		}
	}

	/// <summary>
	/// Sets the badge break limit.
	/// </summary>
	public void SetBadgeBreakLimit( bool bOnOff )
	{
		if( m_breakLimit != null )
		{
			m_breakLimit.SetActive( bOnOff );
		}
	}
	/// <summary>
	/// Sets the badge skill level up.
	/// </summary>
	/// <param name="bOnOff">If set to <c>true</c> b on off.</param>
	public void SetBadgeSkillLevelUp( bool bOnOff )
	{
		if( m_skillLvUp != null )
		{
			m_skillLvUp.SetActive( bOnOff );
		}
	}
}
