/*
 * Drives the composition preparation panel: a base dress panel or a placeholder for picking one, a
 * materials grid, a skill display, and badges for break-limit, skill-up or both.
 * ReplaceBaseButtonObjectSelectButton and ReplaceBaseButtonObject swap the placeholder and the
 * dress panel, so at most one of them is active after either call. SetDisplay turns two flags into
 * a bit value, and exactly that value's badge is shown. Exp bar and extended-level calls are
 * passed on to the base panel.
 */
using UnityEngine;

/*
 * 合成パネルの初期デモ表示用のクラス。3x3のグループ化
 * 
 */
[AddComponentMenu ("obrerix/InfoView/DressComposition/cCompositionPrepareDemoView")]
[System.Serializable]
public class cCompositionPrepareDemoView : MonoBehaviour
{
	// 基本となるdressパネル。素材を合成に入れた時に
	// 右側の所に表示されているもの
	[SerializeField]
	cDressInfoButtonDetailView	m_baseDress = null;

	[SerializeField]
	GameObject					m_noDress = null;

	/// <summary>
	/// These values are bit flags, and Both is the OR of the other two. SetDisplay relies on this
	/// when it combines its two booleans.
	/// </summary>
	enum eType
	{
		None		= 0x0,
		BreakLimit	= 0x1,
		SkillLevelUp= 0x2,
		Both		= 0x3,
	}

	[SerializeField]
	GameObject					m_breakLimit = null;

	[SerializeField]
	GameObject					m_skillLevelUp = null;

	[SerializeField]
	GameObject					m_limitAndSkill = null;

	[SerializeField]
	cCompositionResultParam1View	m_level = null;






[SerializeField]
cEventSkillFor1Parts4View   m_skills4 = null;


	/*
	 * 基本となるベースのパネルを返す
	 */
	public cDressInfoButtonDetailView BaseDress{
		get { return m_baseDress; }
	}


	public GameObject NoDress{
		get { return m_noDress; }
	}

	[SerializeField]
	UIGrid	m_materialsUiGrid = null;
	public UIGrid UiGrid{
		get { return m_materialsUiGrid; }
	}



	/*
	 * 排他的に表示制御する
	 */
	void DisplayExclusive( eType type0 )
	{
		// Flags combine as bits, so BreakLimit|SkillLevelUp equals Both (0x3); here only the
		// object matching the whole value is shown.
		int type = (int)type0;
		bool bBreakLimit = ( type == (int)eType.BreakLimit );
		bool bSkill = ( type == (int)eType.SkillLevelUp );
		bool bBoth = ( type == (int)eType.Both );

		if ( m_breakLimit != null ) {
			m_breakLimit.SetActive(bBreakLimit);
		}
		if ( m_skillLevelUp != null ) {
			m_skillLevelUp.SetActive(bSkill);
		}
		if ( m_limitAndSkill != null ) {
			m_limitAndSkill.SetActive(bBoth);
		}
	}

	public void Init0()
	{
		m_skills4.Clear();
	}

	/*
	 * 表示フラグの設定
	 */
	public void SetDisplay( bool bBreak, bool bSkill )
	{
		// Starting from 0, both flags false gives None and hides all three badges. Both flags true
		// gives 0x3, so only m_limitAndSkill is shown.
		int type = 0;

		if ( bBreak ) type |= (int)eType.BreakLimit;
		if ( bSkill ) type |= (int)eType.SkillLevelUp;

		DisplayExclusive( (eType)type );
	}


	/*
	 * 合成予定の服のベースパネルのセット
	 */
	public void SetBaseDress( cPartsInfo pi0 )
	{
		// This is true while the level is below its limit. For example, level 40 of limit 50 gives
		// true and level 50 of 50 gives false. It is passed as the constructor's last argument.
		bool	bExpMax	= ( pi0.Level < pi0.LevelLimit );

		cDressInfoButtonDetailInfo	dbi	= new cDressInfoButtonDetailInfo( pi0, false, true, false, bExpMax );
		m_baseDress.SetInfo( dbi );
	}
	/// <summary>
	/// Sets an ex.
	/// </summary>
	/// <param name="nNewLv">N new lv.</param>
	public void SetExLevel( int nNewLv )
	{
		if( m_baseDress != null )
		{
			m_baseDress.SetExLevel( nNewLv );
		}
	}

	/*
	 * 自分自身が選択しに行くボタンになる
	 */
	public void ReplaceBaseButtonObjectSelectButton()
	{
		// 服情報パネルを飛ばして
		if( m_baseDress != null ) {
			m_baseDress.gameObject.SetActive( false );
		}
		// 服を選択のパネルにする
		if( m_noDress != null ) {
			m_noDress.gameObject.SetActive(true);
		}
	}


	/*
	 * ボタンを服一つの情報パネルに変えてあげる
	 */
	public void ReplaceBaseButtonObject( cPartsInfo pi0 )
	{

		// baseの服を再セットしてactiveにして
		if( m_baseDress != null ) {
			// Unlike SetBaseDress, the last constructor argument here is always true, regardless
			// of level.
			cDressInfoButtonDetailInfo dbi	= new cDressInfoButtonDetailInfo( pi0, false, true, false, true );
			m_baseDress.SetInfo( dbi );
			m_baseDress.gameObject.SetActive(true);

			if( m_skills4 != null ) {
				m_skills4.SetParts1(pi0);
			}


		}

		// dressを選択しに行くボタンを
		if( m_noDress != null ) {
			// Hiding the select placeholder leaves the dress panel as the only one of the pair
			// that is visible.
			m_noDress.gameObject.SetActive( false );
		}
	}
	/*
	 * 経験値バーのセット
	 */
	public void SetExpBar( int current, int rest, bool bDispRest )
	{
		if( m_baseDress != null ) {
			m_baseDress.SetExpBar( current, rest, bDispRest );
		}
	}
}
