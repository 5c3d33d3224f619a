/*
 * Drives the before/after status screen of a training result. SetStatus computes the after-status
 * and, for each of five parameters, writes the starting value, the up or down label, a text tween
 * from the old to the new value, the rank labels and the text colour. It also raises named flags
 * on sequenceManager that select the sound, up/down and rank-up steps. Condition display is
 * handled separately: SetCondition sets both sides at once, while SetConditionBefore and
 * SetConditionAfter set one side each, the latter colouring by comparison with PreviousCondition.
 * All lookups are paths relative to mStatusParent, which StatusParent exposes.
 */
using UnityEngine;

/// <summary>
/// ステータス表示コンポーネント
/// </summary>
public class cTrainingStatusInfoView : cStatusInfoView
{
	/// <summary>ステータス表示Enum</summary>
	public enum ConditionChangeType:int
	{
		Up,
		Down,
		Unchanged
	}
	
	/// <summary>
	/// Paths of the condition display, relative to mStatusParent: the icon nodes for before and
	/// after, and the number labels beside them. mDispObject6AfterPercent is appended to either
	/// label path to reach its percent sign label, which takes the same colours.
	/// </summary>
	protected string mDispObject6Before  = "GameObject06/Condition_before/cmn_font(before)";
	protected string mDispObject6After   = "GameObject06/Condition_after/cmn_font(after)";
	protected string mDispObject6BeforeFont  = "GameObject06/Condition_before/cmn_font(Condition_before)";
	protected string mDispObject6AfterFont   = "GameObject06/Condition_after/cmn_font(Condition_after)";
	protected string mDispObject6AfterPercent = "/cmn_font";
	/// <summary>
	/// After-status from the latest SetStatus call: beforeStatus with addStatus added.
	/// </summary>
	private cStatusInfo m_after = null;

	/// <summary>
	/// Rank label names, looked up under each parameter's path plus "/Rank".
	/// </summary>
	private string mRankLabelPathBefore = "cmn_font(rank_before)";
	private string mRankLabelPathAfter = "cmn_font(rank_after)";

	/// <summary>
	/// Under each parameter path, UpDown holds the up and down sprites whose labels show the change
	/// amount; SetTotalParam stops early if any of the three is missing.
	/// </summary>
	private string mUpDownParentPath = "UpDown";
	private string mUpPath = "Sprite(UP)";
	private string mDownPath = "Sprite(Down)";

	/// <summary>
	/// Reference value for SetConditionAfter; while it is null, the after condition is shown as
	/// unchanged (white).
	/// </summary>
	private cConditionInfo previousCondition;

	/// <summary>
	/// Receives the string-keyed flags (for example "02_SE", "RankUP", "03_Param01") that the
	/// status methods set; it must be assigned before SetStatus runs, since it is used without a
	/// null check.
	/// </summary>
	public CompSequenceManager sequenceManager;

	public Transform StatusParent {
		get{ return mStatusParent;}
		set{ mStatusParent = value;}
	}

	public cConditionInfo PreviousCondition{
		get{ return previousCondition; }
		set{ previousCondition = value;}
	}
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Base initialisation runs first; the label name is then set to the after-value label that
		// SetTotalParam, GetTweenText and SetTotalParamColor all resolve under each parameter
		// path.
		InitStatusInfoView( string.Empty );

		mStatusLabelName = "cmn_font(after)";
	}
	
	/// <summary>
	/// ステータスのセット
	/// </summary>
	/// <param name="beforeStatus">Before status.</param>
	/// <param name="addStatus">Add status.</param>
	public void SetStatus(cStatusInfo beforeStatus, cStatusInfo addStatus)
	{
		//前回のパラメータ変動の色をデフォ白に戻す。
		mStatusLabelName = "cmn_font(after)";
	
		// Sound flag from the sign of the summed change: 1 for a gain, 2 for a loss, 0 for none,
		// e.g. a total of +12 gives 1.
		if (addStatus.GetTotalParam() > 0) {
			sequenceManager.SetString ("02_SE", 1);
		}
		else if (addStatus.GetTotalParam() < 0) {
			sequenceManager.SetString ("02_SE", 2);
		}
		else{
			sequenceManager.SetString ("02_SE", 0);
		}
		//1回目はSE鳴らさない。ここでFalseにしないと、ステータス更新になるとみんな再生し始める。
		sequenceManager.SetString("RankUP", 0);

		// RankUP is cleared just above because SetTotalParam only ever sets it to 1; without the
		// reset, a rank-up from an earlier call would carry over. The five calls below then run
		// from the beforeStatus values to the m_after values.
		m_after = new cStatusInfo (beforeStatus);
		m_after.AddStatus (addStatus);

		//現在値から、トレーニング後値にまで変動させる
		SetTotalParam (mDispObject1, 1, beforeStatus.DispParam1, m_after.DispParam1);
		SetTotalParam (mDispObject2, 2, beforeStatus.DispParam2, m_after.DispParam2);
		SetTotalParam (mDispObject3, 3, beforeStatus.DispParam3, m_after.DispParam3);
		SetTotalParam (mDispObject4, 4, beforeStatus.DispParam4, m_after.DispParam4);
		SetTotalParam (mDispObject5, 5, beforeStatus.DispParam5, m_after.DispParam5);

	}

	/// <summary>
	/// Compares the two Condition values: after lower than before is Down, higher is Up, equal is
	/// Unchanged. The before side is always drawn white and only the after side takes the change
	/// colour; e.g. 40 before and 55 after gives Up.
	/// </summary>
	public void SetCondition(cConditionInfo beforeCondition, cConditionInfo afterCondition)
	{
		ConditionChangeType conditionChangeType = ConditionChangeType.Unchanged;

		if( beforeCondition.Condition > afterCondition.Condition ){
			conditionChangeType = ConditionChangeType.Down;
		}
		else if( beforeCondition.Condition < afterCondition.Condition ){
			conditionChangeType = ConditionChangeType.Up;
		}

		SetConditionParam(mDispObject6Before, mDispObject6BeforeFont, beforeCondition, ConditionChangeType.Unchanged);
		SetConditionParam(mDispObject6After, mDispObject6AfterFont, afterCondition, conditionChangeType);
	}

	public void SetConditionBefore(cConditionInfo beforeCondition)
	{
		SetConditionParam(mDispObject6Before, mDispObject6BeforeFont, beforeCondition, ConditionChangeType.Unchanged);
	}

	public void SetConditionAfter(cConditionInfo afterCondition )
	{
		ConditionChangeType conditionChangeType = ConditionChangeType.Unchanged;
		// With no PreviousCondition the after value is drawn as Unchanged; otherwise it is
		// compared with PreviousCondition rather than with the displayed before value.
		if(  PreviousCondition != null){
			if( PreviousCondition.Condition > afterCondition.Condition ){
				conditionChangeType = ConditionChangeType.Down;
			}
			else if( PreviousCondition.Condition < afterCondition.Condition ){
				conditionChangeType = ConditionChangeType.Up;
			}
		}
		
		SetConditionParam(mDispObject6After, mDispObject6AfterFont, afterCondition, conditionChangeType);
	}

	private Color GetConditionTextColor(ConditionChangeType conditionChangeType)
	{
		Color retColor;
		// Down maps to (0.24, 1.0, 0.97), Up to (1.0, 0.46, 0.88), and Unchanged to white.
		if( conditionChangeType == ConditionChangeType.Down ){
			retColor = new Color( 0.24f, 1.0f, 0.97f );
		}
		else if( conditionChangeType == ConditionChangeType.Up ){
			retColor = new Color( 1.0f, 0.46f, 0.88f );
		}
		else{
			retColor = new Color( 1.0f, 1.0f, 1.0f );
		}

		return retColor;
	}

	private Color GetConditionTextFrameColor()
	{
		// Outline colour shared by every condition label, whatever the change direction.
		return new Color( 0.0f, 0.16f, 0.1f );
	}

	/// <summary>
	/// パラメータの合計値の表示（総計）
	/// </summary>
	/// <param name="path">Path,上位のオブジェクトパス.</param>
	/// <param name="id">ID.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	public void SetTotalParam(string path, int id, int from, int to)
	{
		// Both ends are clamped to 99999 before the difference is taken. So 99990 to 100010 shows
		// a change of 9, and two values both at or above 100000 show no change.
		if( from >= 100000 ){ from = 99999; }
		if( to >= 100000 ){ to = 99999; }
										
		//＋・－表示
		int plusparam = to - from;

		string parentPath = path + "/" + mUpDownParentPath;
		Transform parent = mStatusParent.Find(parentPath);
		if (parent == null) {
			Debug.LogError ("no-parent. path:" + parentPath);
			return;
		}
		Transform upTrans = parent.Find (mUpPath);
		Transform downTrans = parent.Find (mDownPath);
		if (upTrans == null) {
			Debug.LogError ("no-upTrans. path:" + mUpPath);
			return;
		}
		if (downTrans == null) {
			Debug.LogError ("no-downTrans. path:" + mDownPath);
			return;
		}
		
		// 増減数.
		if( plusparam > 0 ){
			// Only one of the two labels is written. A gain goes to the up sprite as e.g. "UP5"; a
			// loss or zero goes to the down sprite with the signed number, e.g. 120 to 117 gives
			// "DM-3".
			cNguiUtl.SetLabel(upTrans, string.Format("UP{0}", plusparam));
		} else {
			cNguiUtl.SetLabel(downTrans, string.Format("DM{0}", plusparam));
		}

		// 値.
		Transform valueTrans = mStatusParent.Find (path + "/" + mStatusLabelName);
		// The label starts at the clamped from value; the tween, when found, animates it to the to
		// value.
		cNguiUtl.SetLabel(valueTrans, string.Format ("{0}", from.ToString ()));

		// Tween設定.
		TweenTextModifire tween = GetTweenText( path, mStatusLabelName );
		// GetTweenText adds a TweenTextModifire when the node lacks one, so null here means
		// mStatusParent or the label node is missing.
		if (tween != null) {
			tween.from = from;
			tween.to = to;
		}

		
		// Per-parameter flags keyed by id, e.g. id 3 gives "03_Param03" and "02_UpDn03". A change
		// sets Param to 1 and UpDn to 1 (gain) or 2 (loss); no change sets both to 0.
		if (plusparam > 0) {
			sequenceManager.SetString ("03_Param0" + id, 1);
			sequenceManager.SetString ("02_UpDn0" + id,1);
		}
		else if (plusparam < 0) {
			sequenceManager.SetString ("03_Param0" + id, 1);
			sequenceManager.SetString ("02_UpDn0" + id,2);
		}
		else{
			sequenceManager.SetString ("02_UpDn0" + id,0);
			sequenceManager.SetString ("03_Param0" + id, 0);
		}

		//ランクを更新した場合、Rank_LabelBeforeRank.textとRank_LabelAfterRank.textを更新する
		UILabel rankBefore = GetUILabel (path + "/Rank", mRankLabelPathBefore);
		UILabel rankAfter = GetUILabel (path + "/Rank", mRankLabelPathAfter);
		
		// Ranks are compared as the strings returned by cStatusInfo.GetRank. A different rank sets
		// this parameter's rank flag and the shared RankUP flag, which then stays set for the rest
		// of the SetStatus call.
		string rankBeforeString = cStatusInfo.GetRank ((uint)from).ToString();
		string rankAfterString = cStatusInfo.GetRank ((uint)to).ToString();
		
		if ( rankBeforeString != rankAfterString) {
			sequenceManager.SetString ("rank0" + id, 1);
			sequenceManager.SetString ("RankUP", 1);
		}
		else{
			sequenceManager.SetString ("rank0" + id, 0);
		}
		
		SetText (rankBefore, cStatusInfo.GetRank ((uint)from).ToString ());
		SetText (rankAfter, cStatusInfo.GetRank ((uint)to).ToString ());
		
		// Colours the value label from the clamped difference via GetColor.
		SetTotalParamColor ( path, plusparam);
	}

	/// <summary>
	/// ステータスの変動にTweenTextを利用する.使うのは、値表記だけでいい
	/// </summary>
	/// <returns>The tween text.</returns>
	/// <param name="statusObjName">Status object name.外部設定から指定</param>
	/// <param name="name">Name.</param>
	protected TweenTextModifire GetTweenText( string statusObjName, string name )
	{
		// Returns null when there is no status parent or no node at statusObjName/name. A node
		// without the component gets one added after the error is logged, so the caller still
		// receives a tween.
		if( mStatusParent == null ){ return null; }
		
		string objPath = statusObjName + "/" + name;
		Transform trans = mStatusParent.Find( objPath );
		if( trans == null ){
			Debug.LogError("no TweenObj. path:" + objPath);
			return null;
		}
		TweenTextModifire tween = trans.GetComponent<TweenTextModifire>();
		if( tween == null ){
			Debug.LogError("no Tweener. path:" + objPath);
			tween = trans.gameObject.AddComponent<TweenTextModifire>();
		}
		return tween;
	}

	
	/// <summary>
	/// ステータスのセット(アニメーションあり版)
	/// </summary>
	/// <param name="beforeStatus">Before status.</param>
	/// <param name="addStatus">Add status.</param>
	public void SetStatusAnimation(cStatusInfo beforeStatus, cStatusInfo addStatus)
	{
		//ステータス
		SetStatus(beforeStatus, addStatus);

		//後から現在の感性値を取得して、設定する。
		SetConditionAfter(cMenuDollManager.GetManager().GetMainDoll().ParamInfo.ConditionInfo);
	}
	
	/// <summary>
	/// パラメータ総合値のカラー設定
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="param">Param.</param>
	private void SetTotalParamColor(string path, int param)
	{
		// Skips silently when the value label is absent.
		UILabel label = GetUILabel (path, mStatusLabelName);
		
		if (label == null){
			return;
		}
		label.color = GetColor (param);

	}

	/// <summary>
	/// 感性の表示
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="condition">Condition.</param>
	private void SetConditionParam(string path, string font_path, cConditionInfo condition, ConditionChangeType conditionChangeType = ConditionChangeType.Unchanged)
	{
		// The three lookups run in order: icon, number label, percent sign. A missing node stops
		// the rest, so e.g. a missing number label leaves the percent sign's colours as they were.
		Transform trans = mStatusParent.Find(path);
		if( trans == null ){ return; }

		// 感性アイコン.
		cSpriteUtl.SetSprite( trans, condition.MakeIconName() );
		
		// パーセンテージ値.
		trans = mStatusParent.Find(font_path);
		if( trans == null ){ return; }
		UILabel font = trans.GetComponent<UILabel>();
		// The number shows Condition as an integer string; the text and outline colours are then
		// applied to it and to the percent sign alike.
		font.text = condition.Condition.ToString();

		Color textColor = GetConditionTextColor( conditionChangeType );
		Color textFrameColor = GetConditionTextFrameColor();

		font.color = textColor;
		font.effectColor = textFrameColor;
		
		// パーセンテージ記号.
		trans = mStatusParent.Find(font_path + mDispObject6AfterPercent);
		if( trans == null ){ return; }
		font = trans.GetComponent<UILabel>();
		
		font.color = textColor;
		font.effectColor = textFrameColor;
		
	}

	/// <summary>
	/// Turns on or off every UILabel at or below font_path, which covers both the number and its
	/// percent sign. Labels on inactive GameObjects are not returned by this
	/// GetComponentsInChildren overload.
	/// </summary>
	private void ShowConditionParam(string font_path, bool flg)
	{
		Transform trans = mStatusParent.Find(font_path);
		if( trans == null ){ return; }

		UILabel[] fonts = trans.GetComponentsInChildren<UILabel>();
		foreach( UILabel font in fonts ){
			font.enabled = flg;
		}
	}

	
	/// <summary>
	/// パラメータの加算値に応じたカラーを取得
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="val">Val.</param>
	private Color GetColor(int val)
	{
		// A negative value returns the (0.2745, 0.7607, 1.0) colour held in plusColor, a positive
		// one the (1.0, 0.4705, 0.7450) colour held in minusColor, and zero returns white; e.g. a
		// change of -4 gets the first.
		Color retColor = new Color(1.0f, 1.0f, 1.0f);
		Color plusColor = new Color(0.2745f, 0.7607f, 1.0f);
		Color minusColor = new Color(1.0f, 0.4705f, 0.7450f);
		
		if( val < 0 ){
			return plusColor;
		} else if ( 0 < val ){
			return minusColor;
		} else {
			return retColor;
		}
	}
}
