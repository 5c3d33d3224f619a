/*
 * Runs the composition result screen, and SetInfo must be called first. SetInfo stores the result,
 * parts and level info, shows the matching success banner, and fills the dress panel, the limit
 * and max-level rows, the exp bar and the status with before values. It also removes any event
 * banner left from an earlier showing. Levelup moves the level, status and limits to a given level
 * during the animation. EndAnim writes the final values from the parts and plays the closing
 * animation, and Skip jumps the status to the stored after parameter.
 */
using UnityEngine;

/*
 * 合成結果画面
 * 
 */
[AddComponentMenu ("obrerix/InfoView/DressComposition/cCompositionResultInfoView")]
[System.Serializable]
public class cCompositionResultInfoView : MonoBehaviour
{
	/*
	 * 更新するパラメータ群
	 * 
	 */
	public enum eCompositionParameter
	{
		/// <summary>
		/// Declaration order gives each parameter its index, and Max equals the number of entries
		/// before it.
		/// </summary>
		LevelLimit,
		Level,
		Power,
		Speed,
		Technique,
		Stamina,
		Mental,
		Skill1,
		Skill2,
		Skill3,
		Max,
	};

	[SerializeField]
	cCompositionDressResultView	m_dress = null;

	[SerializeField]
	UILabel		m_levelNum = null;

	[SerializeField]
	cCompositionResultParam1View	m_levelLimit	= null;

	[SerializeField]
	cCompositionResultParam1View	m_levelMax		= null;

	[SerializeField]
	cExpBar2View		m_expBar = null;

	[SerializeField]
	cStatusPanelView	m_status = null;

	[SerializeField]
	GameObject		m_demoLevelUp = null;


	[SerializeField]
	cEventSkillFor1Parts2View m_skills = null;



	// Panel animation object names
	string mSuccessParentObjectNames = "resultSuccess/Sprite (composition_belt)";
	/// <summary>
	/// This array is indexed by eSuccessType cast to int, so its order has to match that enum's.
	/// SetSuccess keeps active only the belt child whose name equals the selected entry.
	/// </summary>
	string[] mSuccessObjectNames = new string[]
	{
		"gouseiBonus_01Seikou",
		"gouseiBonus_02Daiseikou",
		"gouseiBonus_03Tyouseikou",
		"genkaitoppa",
	};

	string mBannerRoot = "resultWindow/bannerRoot";
	string mEndAnimObjectName = "resultWindow/Sprite(cmn_bg07)";


	/// <summary>
	/// Set by SetInfo. Levelup, Skip and SetLevel read it, so they depend on SetInfo having run
	/// first.
	/// </summary>
	cDressCompositionResultInfo mParam = null;







	/*
	 * get limit parameter.
	 */
	public cCompositionResultParam1View LevelLimit {
		get { return m_levelLimit; }
	}
	/*
	 * get max parameter.
	 */
	public cCompositionResultParam1View LevelMax {
		get { return m_levelMax; }
	}



	/// <summary>
	/// The parts after composition, stored by SetInfo and read by EndAnim for the final level, exp
	/// and limits.
	/// </summary>
	cPartsInfo	m_afterParts = null;
	cLevelInfo	m_levelInfo = null;






	void Awake()
	{
	}

	/// <summary>
	/// パラメータの値を予定値に更新する
	/// </summary>
	/// <param name="partsInfo">Parts info.</param>
	/// <param name="levelInfo">Level info.</param>
	public void Levelup( cPartsInfo partsInfo, cLevelInfo levelInfo )
	{
		// The level and status are written into the stored after parameter, so a later Skip shows
		// the status for this level.
		mParam.AfterParameter.Level = levelInfo.Level;
		cRaceDollStatusInfo rdsInfo = partsInfo.GetLevelStatus( (uint)levelInfo.Level );
		if ( rdsInfo != null ) {
			mParam.AfterParameter.Status.SetStatus( rdsInfo );
		}
		if( m_status != null ) {
			m_status.SetAfterParam( rdsInfo );
			m_status.StartAnim();
		} else {
			Debug.LogError( "no cStatusPanelView." );
		}

		// Switching the effect object off and then on re-enables it on every call, even when it
		// was already active.
		SetActiveLevelUpEffect( false );
		SetActiveLevelUpEffect( true );


		SetLevel( levelInfo.Level );

		SetLimit( (int)partsInfo.LevelExpanded );
		SetMaxLevel( (int)partsInfo.LevelLimit );
	}

	/// <summary>
	/// アニメーションが終わった時に、正しい値に更新する
	/// </summary>
	public void EndAnim()
	{
		// For a bar below the cap, Exp 120 and NextExp 200 give a current value of 120 and a
		// remaining value of 80.
		int nVal = (int)m_afterParts.Exp;
		int nRest = (int)( m_afterParts.NextExp - m_afterParts.Exp );
		bool bDispRest = true;

		// At the level cap, for example level 50 of limit 50, the bar is set to 1 with 0 remaining
		// and the remaining text hidden.
		if( m_afterParts.Level == m_afterParts.LevelLimit ) {
			nVal = 1;
			nRest = 0;
			bDispRest = false;
		}

		SetLevel( (int)m_afterParts.Level );

		SetExpBar( nVal, nRest, bDispRest );


		SetLimit( (int)m_afterParts.LevelExpanded );
		SetMaxLevel( (int)m_afterParts.LevelLimit );

		// SetAfter reports whether an event evolution happened, and that result decides below
		// whether the banner is created.
		bool bEventEvolution = m_skills.SetAfter();

		m_status.EndAnim();

		Animation anim = GetEndAnim();
		if( anim != null ) {
			anim.gameObject.SetActive(true);
			anim.Play();
		}

		if( bEventEvolution ) {
			if( m_event_lvup_banner != null ) {
				// The copy is named after the template and placed under bannerRoot, so the next
				// SetInfo can find and destroy it. If bannerRoot is not found, the copy is left
				// unparented and no sound plays.
				GameObject go = (GameObject)Instantiate( m_event_lvup_banner );

				//親取ってくる
				Transform root = transform.FindChild( mBannerRoot );
				if( root != null ) {
					go.name = m_event_lvup_banner.name;
					go.transform.parent        = root;
					go.transform.localScale    = Vector3.one;
					go.transform.localPosition = Vector3.zero;

					// SE
					SoundController.Instance.PlaySfx( SoundController.SfxSituation.DressLevelUp, false );
				}
			}
		}
	}

	Animation GetEndAnim()
	{
		// Returns null when either the path or the Animation component is missing, and EndAnim
		// then skips playback.
		Transform tf = transform.FindChild( mEndAnimObjectName );
		if( tf == null ) {
			return null;
		}
		Animation anim = tf.GetComponent<Animation>();

		return anim;
	}



	/// <summary>
	/// 演出がスキップされた時に、後のパラメータを表示する
	/// </summary>
	public void Skip()
	{
		// Only the status moves to the after values here; the level, limit and exp labels are left
		// as they are.
		SetAfterParameter( mParam.AfterParameter );
	}


	/// <summary>
	/// Initialize Demo.
	/// </summary>
	/// <param name="compositionInfo"></param>
	/// <param name="dressInfo"></param>
	/// <param name="levelInfo"></param>
	public void SetInfo( cDressCompositionResultInfo compositionInfo, cPartsInfo dressInfo, cLevelInfo levelInfo )
	{
		mParam = compositionInfo;
		m_afterParts = dressInfo;
		m_levelInfo = levelInfo;

		m_skills.SetInfo( compositionInfo, dressInfo );
		m_skills.SetBefore();

		// show win or lose panel.
		SetSuccess( compositionInfo.SuccessType );


		// init before parameter,
		InitBeforeParameter( mParam.BeforeParameter );

		// init after parameter,
		InitAfterParameter( mParam.AfterParameter );

		 // dress...
		int nBeforeLv = (int)mParam.PrevInfo.BeforeLevel;
		SetDressPanel( dressInfo, nBeforeLv );

		m_levelInfo = levelInfo;
		if( m_expBar != null ) {
			m_expBar.SetInfo( levelInfo );
		}

		// after. （数値とアニメは分ける。 演出抜飛ばしの時はアニメ使わずに）
		if( m_levelLimit != null ) {
			// InitValue shows the previous value on both labels and keeps it as the baseline for
			// coloring. SetLimit and SetMaxLevel later write the real after values against that
			// baseline.
			int nPrev = (int)mParam.PrevInfo.BeforeLevelLimit;
			int nPost = (int)dressInfo.LevelExpanded;
			m_levelLimit.InitValue( nPrev, nPost );
		} else {
			Debug.LogError( "no m_levelLimit." );
		}

		// after. （数値とアニメは分ける。 演出抜飛ばしの時はアニメ使わずに）
		if( m_levelMax != null ) {
			int nPrev = (int)mParam.PrevInfo.BeforeLevelMax;
			int nPost = (int)dressInfo.LevelLimit;
			m_levelMax.InitValue( nPrev, nPost );

		} else {
			Debug.LogError( "no m_levelMax." );
		}


		// Destroys a banner created by an earlier EndAnim, found by the template's name under
		// bannerRoot, so a reused screen starts without it.
		if( m_event_lvup_banner != null ) {
			string name = m_event_lvup_banner.name;
			Transform tf = transform.FindChild( mBannerRoot + "/" + name );
			if( tf != null ) { GameObject.Destroy( tf.gameObject ); }
		}




		// status...
		SetStatus( compositionInfo, dressInfo );

	
	}

	void InitBeforeParameter( cDressCompositionResultInfo.cCompositionParameter parameter )
	{
	}

	void InitAfterParameter( cDressCompositionResultInfo.cCompositionParameter parameter )
	{
	}

	/// <summary>
	/// どんな結果がでたかを表示する
	/// </summary>
	/// <param name="success"></param>
	void SetSuccess( cDressCompositionResultInfo.eSuccessType success )
	{
		// If the belt object is missing, none of the result banners change.
		Transform guis_parent = transform.FindChild( mSuccessParentObjectNames );
		if( guis_parent == null ) {
			return;
		}

		int nChildrenCount = guis_parent.childCount;

		for ( int i = 0 ; i < nChildrenCount  ; ++i ) {
			Transform tf = guis_parent.GetChild( i );
			if( tf == null ) {
				continue;
			}

			// Every child is toggled, and only the one named by the selected entry stays active.
			// For example, a success value of 1 keeps only the child named by the second entry.
			bool bActive = ( tf.name == mSuccessObjectNames[ (int)success ] );
			tf.gameObject.SetActive( bActive );
		}
	}



	/// <summary>
	/// 服の情報を結果画面に表示する
	/// </summary>
	/// <param name="pi0"></param>
	/// <param name="nBeforeLv"></param>
	void SetDressPanel( cPartsInfo pi0, int nBeforeLv ) {

		if( m_dress == null ) {
			return;
		}


		cDressInfoButtonDetailInfo dbi = new cDressInfoButtonDetailInfo( pi0, false, false, false, true );
		m_dress.SetInfo( dbi );


		// Both sides show the before level at this point, and the after label is colored as
		// unchanged.
		m_dress.SetLevel2( nBeforeLv, nBeforeLv );
	}


	/// <summary>
	/// 後の値を表示する
	/// </summary>
	/// <param name="parameter"></param>
	void SetAfterParameter( cDressCompositionResultInfo.cCompositionParameter parameter )
	{
		cStatusInfo after_ri = parameter.Status;
		m_status.SetAfterParam( after_ri );
		m_status.EndAnim();
	}

	void OnDisable()
	{
	}

	void SetLevel( int nLevel )
	{
		if(m_levelNum != null ) {
			m_levelNum.text = string.Empty + nLevel;
			// With a before level of 10, nLevel 13 gives a diff of 3 for the color; equal levels
			// give 0.
			int diff = ( nLevel - (int)mParam.PrevInfo.BeforeLevel );
			m_levelNum.color = cParameterColorContainerUtl.GetColor2( diff );
		}
	}


	/// <summary>
	/// Sets the lim.
	/// </summary>
	/// <param name="nLim">N lim.</param>
	void SetLimit( int nLim )
	{
		if( m_levelLimit != null ) {
			m_levelLimit.SetAfterVal( nLim );
		} else {
			Debug.LogError( "no m_levelLimit." );
		}
	}


	/// <summary>
	/// Sets the max level.
	/// </summary>
	/// <param name="nMaxLv">N max lv.</param>
	void SetMaxLevel( int nMaxLv )
	{

		if( m_levelMax != null ) {
			m_levelMax.SetAfterVal( nMaxLv );
		} else {
			Debug.LogError( "no m_levelMax." );
		}
	}


	/// <summary>
	/// ステータスの更新
	/// </summary>
	/// <param name="info0"></param>
	/// <param name="parts0"></param>
	void SetStatus( cDressCompositionResultInfo info0, cPartsInfo parts0 ) {

		if( m_status == null ) {
			Debug.LogError( "no cStatusPanelView" );
			return;
		}

		cStatusInfo ri = info0.PrevInfo.BeforeStatus;
		// The before status comes from the stored previous info, while the after status is built
		// from the parts' current Param.
		cStatusInfo after_ri = new cStatusInfo( parts0.Param );

		m_status.SetStatus( ri, after_ri );
	}

	void Update()
	{
		UpdateLevelInfo();
	}

	void UpdateLevelInfo()
	{
		if( m_levelInfo == null ) {
			return;
		}
	}

	/// <summary>
	/// Disables the after param.
	/// </summary>
	public void DisableAfterParam()
	{
		if( m_status != null ) {
			m_status.DisableAfterParam();
		}
	}

	public void SetExpBar( int current, int rest, bool bDispRest )
	{
		m_dress.SetExpBar( current, rest, bDispRest );
	}



	/// <summary>
	/// Sets the active level up effect.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveLevelUpEffect(bool isActive) {
		if(m_demoLevelUp != null) {
			m_demoLevelUp.SetActive( isActive );
		}
	}


	[SerializeField]
	GameObject m_event_lvup_banner = null;
}
