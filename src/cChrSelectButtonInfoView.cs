/*
 * Drives one character-select button. SetInfo stores the doll and character id from a
 * cChrSelectButtonInfo and loads the cached character data. SetBasic then resets the button to a
 * placeholder state: picture, name, empty period, hidden rank G and icons off. When the info
 * carries a menu doll, SetInfo fills the period, rank, evaluation countdown, frame and refresh
 * count and shows the rank; otherwise it hides the refresh count. m_growing and m_versionUp, set
 * in SetInfo, are read later by SetSelectingIcon when it deselects. OnDestroy unloads the picture
 * texture and asks the atlas manager for a collection.
 */
using System;
using UnityEngine;

public class cChrSelectButtonInfoView : MonoBehaviour
{
	//---------------------------------------------------
	/// <summary>
	/// 破棄時処理.
	/// </summary>
	//---------------------------------------------------
	private void OnDestroy()
	{
		if (m_girlPicture != null)
		{
			// The texture is detached from the UITexture before it is unloaded, so the widget no
			// longer references the unloaded asset.
			Texture texOld = m_girlPicture.mainTexture;
			m_girlPicture.mainTexture = null;
			if (texOld != null)
			{
				Resources.UnloadAsset(texOld);
				texOld = null;
			}

			cAtlasManager am = cAtlasManager.GetManager();
			if (am != null)
			{
				// The collection request is made only when a picture widget exists.
				am.StartGcCollect();
			}
		}
	}

	//---------------------------------------------------
	/// <summary>
	/// 情報を設定.
	/// </summary>
	//---------------------------------------------------
	public void SetInfo(
		cChrSelectButtonInfo info0
		)
	{
		// A null info logs an error and leaves the button as it was.
		if (info0 == null)
		{
			Debug.LogError("no cChrSelectButtonInfo.");
			return;
		}

		// These fields are stored before the character-data lookup, so MenuDoll and ChrId reflect
		// the new info even when that lookup fails.
		m_info = info0;
		m_doll = info0.MenuDoll;
		m_chrId = info0.ChrId;


		string chrId = info0.ChrId;

		// キャラクターデータ.
		cCharacterData chrData = cDollUtl.GetCharaDataFromCache(chrId);
		// Returning here skips SetBasic, so the button keeps whatever it showed before.
		if (chrData == null)
		{
			Debug.LogError("no-cCharacteerData. : " + chrId);
			return;
		}
		// 現在育成中と最終育成日をチェック
		if(m_doll != null){
			// The growing flag is true whenever a doll exists. The trained flag is true when
			// GetRatingDispDay returns 0 or less. With no doll, both flags keep their previous
			// values.
			m_growing = m_doll != null ? true : false;
			cDollTurnInfo turnInfo= m_doll.ParamInfo.TurnInfo;
			m_versionUp = turnInfo.GetRatingDispDay() <= 0 ? true : false;
		}
		// Basic.
		SetBasic(chrData);


		if(m_doll != null){
			// Deselecting also applies the growing and trained flags computed above.
			SetSelectingIcon(false);

			// 期間.
			string pText = m_doll.ParamInfo.TurnInfo.MakePeriodText();
			SetPeriod(pText);

			// トロフィーアイコン.
			SetTrophyIcon(m_doll);

			// フレーム.
			SetFrame(m_doll);

			// Both rank calls read m_doll or info0.MenuDoll, so they are safe only inside this
			// non-null branch.
			SetTotalRank(info0);
			SetEvaluateNext(info0);

			DisplayTotalRank(true);

			SetRefreshCount(info0.MenuDoll.ParamInfo);
		}
		else
		{
			// Without a doll the trophy icon and frame still get their defaults, and the
			// refresh-count widgets are hidden.
			SetTrophyIcon(null);

			// フレーム.
			SetFrame(null);

			SetRefreshCount(null);
		}

		// Sets the panel clipping to None and back to its previous mode, so the final mode is
		// unchanged but each assignment passes through the UIPanel setter. The picture's parent
		// must carry a UIPanel, because neither lookup is null-checked.
		UIPanel uiPanel = m_girlPicture.transform.parent.gameObject.GetComponent<UIPanel>();
		UIDrawCall.Clipping clipping = uiPanel.clipping;
		uiPanel.clipping = UIDrawCall.Clipping.None;
		uiPanel.clipping = clipping;
	}

	#region Private methods.

	//---------------------------------------------------
	// キャラクターのBASICデータを表示する.
	//---------------------------------------------------
	private void SetBasic( cCharacterData chrData)
	{
		if (chrData == null)
		{
			Debug.LogError("no-cCharaterData.");
			return;
		}

		string chrId = chrData.DollId;
		SetCharacterPict(chrId);

		string strName = chrData.Name;
		SetName(strName);

		// 仮設定.
		SetPeriod(string.Empty);

		// 仮設定.↓
		setTotalRank(cStatusInfo.eRank.G);
		// The rank stays hidden until SetInfo shows it for a button that has a doll.
		DisplayTotalRank(false);

		// トロフィーアイコン.
		SetTrophyIcon(null);

		// 選択中アイコン.
		setSelectingIcon(false);

		// 成長中アイコン.
		setGrowingIcon(false);

		// 育成済みアイコン.
		setVersionUpIcon(false);
	}

	//---------------------------------------------------
	// キャラクターの画像をセットする.
	//---------------------------------------------------
	private void SetCharacterPict(string strChrId)
	{
		if (m_girlPicture == null)
		{
			Debug.LogError("no m_girlPicture.");
			return;
		}

		// キャラクターのアイコンを取得
		Texture2D chrIcon = cDollImageUtl.LoadTexture(
			strChrId,
			eIconSize.IconTall2
			);

		// When the icon fails to load, the previous texture stays on the widget.
		if (chrIcon == null)
		{
			Debug.LogError("no-icon. : " + strChrId);
			return;
		}

		m_girlPicture.mainTexture = chrIcon;
	}

	// 総合ランクエリア作成
	private void setTotalRank(cStatusInfo.eRank rank0){

		if (m_totalRankLabel != null)
		{
			// The enum name becomes the label text; eRank.G shows "G".
			string strRank = rank0.ToString();
			m_totalRankLabel.text = strRank;
		}
	}
	private void SetTotalRank(cChrSelectButtonInfo info0) {
		cMenuDollParameterInfo menuDollInfo = m_doll.ParamInfo;
		// Combat power for the doll's unique id is cast to uint, then mapped to a rank by
		// cStatusInfo.GetTotalRank.
		uint totalLevel = (uint)cDollUtl.GetPlayerCombatPower (menuDollInfo.UniqueId);
		cStatusInfo.eRank  rank0 =cStatusInfo.GetTotalRank (totalLevel);
		setTotalRank (rank0);
	}

	// 総合ランク表示On/Off.
	private void DisplayTotalRank(bool onoff)
	{
		if (m_totalRank == null)
	    {
			Debug.LogError("no m_totalRank.");
			return; 
		}

		m_totalRank.SetActive (onoff);
	}

	// 評価情報
	private void SetEvaluateNext(cChrSelectButtonInfo info0){

		cMenuDollParameterInfo menuDollInfo = info0. MenuDoll.ParamInfo;
		cDollTurnInfo doolTurnInfo = menuDollInfo.TurnInfo;
		// With no turn info, both counts stay 0, so disMaxTrn becomes 1 and the label reads the
		// first evaluation with 0 turns.
		int dispTrn = 0;

		if(doolTurnInfo != null){
			dispTrn = doolTurnInfo.GetRatingDispDay();
		}

		int disMaxTrn = 0;
		if(doolTurnInfo != null){
			disMaxTrn = doolTurnInfo.GetRatingDispNum();
		}
		// The next evaluation number is one past the current count. A count of 1 gives 2
		// ("第2回評価まで"), 3 gives 4 ("最終評価まで"), and 4 or more gives "育成終了！".
		disMaxTrn++;

		if(disMaxTrn >4){
			// 最大レベルに達している場合
			disMaxTrn = 4;

			m_evaluateNext.text = string.Format("育成終了！",disMaxTrn);
			// When training is over, the whole turns-left group is hidden instead of showing a
			// count.
			m_turnLeft.transform.parent.gameObject.SetActive(false);
		}else{
			if(disMaxTrn == 4){
				m_evaluateNext.text = string.Format("最終評価まで",disMaxTrn);
			}
			else{
				m_evaluateNext.text = string.Format("第{0}回評価まで",disMaxTrn);
			}
				// The remaining turns come from GetRatingDispDay; a value of 5 shows "5ターン".
				m_turnLeft.text   = string.Format("{0}ターン",dispTrn);
		}
	}

	// [選択中]アイコンをOn/Offする.
	private void setSelectingIcon( bool onoff)
	{
		if (m_selectingIcon == null)
		{
			Debug.LogError("no m_selectingIcon.");
			return;
		}

		m_selectingIcon.SetActive(onoff);
	}

	// [成長中]アイコンをOn/Offする.
	private void setGrowingIcon( bool onoff)
	{
		if (m_growingIcon == null)
		{
			Debug.LogError("no m_growingIcon.");
			return;
		}

		m_growingIcon.SetActive(false);
	}

	// [育成済み]アイコンをOn/Offする.
	private void setVersionUpIcon(bool onoff)
	{
		if (m_versionUpIcon == null)
		{
			return;
		}

		m_versionUpIcon.SetActive(onoff);
	}
	#endregion

	#region Public methods.

	//---------------------------------------------------
	/// <summary>
	/// [選択中]アイコンをセット.
	/// </summary>
	//---------------------------------------------------
	public void SetSelectingIcon(bool onoff)
	{
		setSelectingIcon(onoff);

		// When selected, the growing and trained icons are left as they are; when deselected, they
		// are restored from the stored flags.
		if ( onoff != true )
		{
			setGrowingIcon(m_growing);
			setVersionUpIcon(m_versionUp);
		}
	}
	// 読み取り専用プロパティ.
	public cMenuDoll MenuDoll
	{
		get
		{
			return m_doll;
		}
	}

	//---------------------------------------------------
	/// <summary>
	/// キャラクター名をセット.
	/// </summary>
	//---------------------------------------------------
	private void SetName(string strName)
	{
		if (m_nameLabel == null)
		{
			Debug.LogError("no m_nameLabel.");
			return;
		}

		m_nameLabel.text = strName;
	}

	//---------------------------------------------------
	/// <summary>
	/// 期間をセット.
	/// </summary>
	//---------------------------------------------------
	private void SetPeriod( string strPeriod)
	{
		if (m_periodLabel == null)
		{
			Debug.LogError("no m_periodLabel.");
			return;
		}

		m_periodLabel.text = strPeriod;
	}

	/// <summary>
	/// Set trophy icon.
	/// </summary>
	private void SetTrophyIcon(cMenuDoll doll0)
	{
		if (m_trophyIcon == null)
		{
			Debug.LogError("no m_trophyIcon.");
			return;
		}

		m_trophyIcon.gameObject.SetActive(false);
	}
	/// <summary>
	/// フレームをセット.
	/// </summary>
	private void SetFrame(cMenuDoll doll0)
	{
		if (m_frame == null)
		{
			Debug.LogError("no m_frame.");
			return;
		}

		cRatingInfo ratingI = new cRatingInfo(0,null);
		m_frame.spriteName = ratingI.MakeFrameSpriteName();
	}
	/// <summary>
	///	リフレッシュ回数を設定する.
	/// </summary>
	private void SetRefreshCount(cMenuDollParameterInfo dollInfo)
	{
		if (m_refreshParent == null) {
			return;
		}

		if (dollInfo != null) {
			cRefreshInfo refreshInfo = new cRefreshInfo (dollInfo);
				int refreshCount = refreshInfo.GetRefreshCount ();
				// A GetRefreshCount of 3 shows "2回".
				refreshCount--;		// ラベルの回数は現在よりひとつ先の回数を表示する為

				// 回数のラベルを更新
				SetRefreshCountText (refreshCount);
				// Every tween is reset to alpha 0 and re-enabled, so the refresh labels start
				// invisible and fade from there.
				InitRefreshCountTweenAlpha ();
		} else {
			DisableRefreshCount ();
		}
	}
	/// <summary>
	///	リフレッシュ回数ラベルをセットする。
	/// </summary>
	private void SetRefreshCountText(int refreshCount)
	{
		if (m_refreshCount != null) {
			m_refreshCount.text = string.Format("{0}回", refreshCount);
		}
	}
	/// <summary>
	///	リフレッシュ回数表示Prefabを無効にする。
	/// </summary>
	private void DisableRefreshCount()
	{
		// The plate and turn tweens are stopped before the refresh group is hidden; the header and
		// count tweens are left untouched.
		if (m_hyokaPlateAlpha != null)
		{
			m_hyokaPlateAlpha.enabled = false;
		}
		if (m_turnLeftAlpha != null)
		{
			m_turnLeftAlpha.enabled = false;
		}
		if (m_refreshParent != null) {
			m_refreshParent.SetActive(false);
		}
	}
	/// <summary>
	///	Tween.Alphaの表示値を初期化する
	/// </summary>
	private void InitRefreshCountTweenAlpha()
	{
		SetTweenAlphaValue(m_hyokaPlateAlpha, 0);
		SetTweenAlphaValue(m_turnLeftAlpha, 0);
		SetTweenAlphaValue(m_refreshHeaderAlpha, 0);
		SetTweenAlphaValue(m_refreshCountAlpha, 0);
	}
	/// <summary>
	///	Tween.Alphaの表示値を設定する
	/// </summary>
	private void SetTweenAlphaValue(TweenAlpha objTweenAlpha, float value)
	{
		if (objTweenAlpha != null) {
			objTweenAlpha.value = value;
			objTweenAlpha.enabled = true;
		}
	}

	/// <summary>
	/// キャラ変更通知.
	/// </summary>
	private void SelectChangeDoll()
	{
		// Reports this button's Index to the owning screen. Index is -1 until set, and the call is
		// skipped when no screen is assigned.
		if (m_screen != null)
		{
			m_screen.SelectCharacter(m_index);
		}
	}
	#endregion

	#region Public accessors.
	public string ChrId{
		set	{
			m_chrId = value;
		}
		get {
			return m_chrId;
		}
	}
	public int Index{
		set	{
			m_index = value;
		}
		get {
			return m_index;
		}
	}

	//読み取り専用プロパティ.
	public cChrSelectButtonInfo SelectInfo
	{
		get
		{
			return m_info;
		}
	}

	public cScrDollChangeMenu ScrProg
	{
		get
		{
			return m_screen;
		}
		set {
			m_screen = value;
		}
	}


	#endregion

	#region Private Member
	//キャラクターの画像
	[SerializeField]
	private UITexture m_girlPicture;

	//総合ランク
	[SerializeField]
	private GameObject m_totalRank;
	[SerializeField]
	private UILabel  m_totalRankLabel;

	//選択中アイコン
	[SerializeField]
	private GameObject m_selectingIcon;

	//育成中アイコン
	[SerializeField]
	private GameObject m_growingIcon;

	//育成済みアイコン
	[SerializeField]
	private GameObject m_versionUpIcon;

	//キャラクターの名前
	[SerializeField]
	private UILabel m_nameLabel;

	//育成期間
	[SerializeField]
	private UILabel m_periodLabel;

	//トロフィー画像.
	[SerializeField]
	private UISprite m_trophyIcon;

	//フレーム画像.
	[SerializeField]
	private UISprite m_frame;

	//評価情報
	[SerializeField]
	private UILabel m_evaluateNext;

	//評価情報
	[SerializeField]
	private UILabel m_turnLeft;

	// リフレッシュカウント系
	[SerializeField]
	private GameObject	m_refreshParent;
	[SerializeField]
	private UILabel		m_refreshCount;

	[SerializeField]	// 評価までのターン数
	private TweenAlpha	m_hyokaPlateAlpha;
	[SerializeField]
	private TweenAlpha	m_turnLeftAlpha;
	[SerializeField]	// 評価回数ヘッダー
	private TweenAlpha	m_refreshHeaderAlpha;
	[SerializeField]	// 評価回数
	private TweenAlpha	m_refreshCountAlpha;

	/// <summary>
	/// The last info passed to SetInfo, exposed through SelectInfo.
	/// </summary>
	private cChrSelectButtonInfo	m_info;

	private cMenuDoll m_doll;
	private bool m_growing;
	private bool m_versionUp;

	private cScrDollChangeMenu m_screen;
	private string m_chrId		= string.Empty;
	/// <summary>
	/// -1 means no index has been assigned through Index yet.
	/// </summary>
	private int m_index			= -1;
	#endregion
}
