/*
 * Builds a skill summary window. SetInfo registers the all-events button handler, keeps and sorts
 * the tally, clears the grid and calls AddPanels. AddPanels creates up to nMax panels through
 * cInfoViewPanelCreator and names them with a padded index. It repositions the grid immediately
 * and again one frame later, then updates the all-events button and the no-event marker from the
 * full skill count. UiGrid resolves the grid object lazily and caches it. The all-events button
 * opens a skill list built from the main doll's equipment and helper body part.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/// <summary>
/// スキル情報ウィンドウの表示.
/// </summary>
public class cEventSkillWindowInfoView: MonoBehaviour
{
	[SerializeField]
	private GameObject	m_uiGrid	= null;		//!< スキル設定用コンテナ.
	[SerializeField]
	private GameObject	m_noEvent	= null;		//!< スキル無し設定.
	[SerializeField]
	private GameObject	m_allButtonRoot	= null;		//!< イベント一覧ボタンのルート
	[SerializeField]
	private UILabel	m_allButtonText	= null;		//!< イベント一覧ボタンの文字
	private cSkillActualData_EVT_Tally	m_tally	= null;		//!< スキル統計情報.



	/// <summary>
	/// UIGridゲームオブジェクトを返す.
	/// </summary>
	private GameObject UiGrid {

		// The serialized grid is used first. Otherwise the property tries two child paths in order
		// and caches whichever is found, so later calls skip the search.
		get {


			// Serializeフィールド経由で存在する場合は、そちらを優先して返す.
			if (m_uiGrid != null)
				return m_uiGrid;



			// みつからない場合は、自分で探してキャッシュさせておく.
			m_uiGrid = cScene.FindObj (this.gameObject, "Sprite (cmn_bg09)/UIGrid");

			// 通常探索でみつからない場合は、場所が違う.
			if (m_uiGrid == null) {
				m_uiGrid = cScene.FindObj(this.gameObject, "Sprite(cmn_bg22)/UIGrid");
			}

			return m_uiGrid;
		}
	}

	/// <summary>
	/// イベント無し表記.
	/// </summary>
	void SetEventCount( int cnt )
	{
		var txt = string.Empty;
		// With cnt 0, the button is hidden and the no-event marker is shown. With cnt 5, the
		// button label is formatted to show (5).
		bool b = 0 < cnt;
		if (m_allButtonRoot != null) {
			m_allButtonRoot.SetActive( b );
		}
		if (m_noEvent != null) {
			m_noEvent.SetActive( !b );
		}
		if (b && m_allButtonText != null) {
			txt = string.Format("すべてのイベント({0})", cnt);
			m_allButtonText.text = txt;
		}
	}


	/// <summary>
	/// イベント一覧ボタンにイベントを登録.
	/// </summary>
	private void InitWindow()
	{
		// The handler is attached by method name, so OpenEventSkillList must keep that exact name.
		cButtonUtl.AddButtonEvent (m_allButtonRoot, this, "OpenEventSkillList");
	}


	/// <summary>
	/// スキル情報(まとめ)を設定.
	/// </summary>
	/// <param name="tally0"></param>
	/// <param name="nMax"></param>
	public void SetInfo(cSkillActualData_EVT_Tally tally0, int nMax = 3)
	{
		this.InitWindow ();

		// データを保持.
		m_tally = tally0;
		// The tally is sorted before AddPanels reads its Sorted array.
		m_tally.Sort ();

		GameObject uigrid = UiGrid;

		// 登録済みがある場合は壊す.
		if( uigrid != null){
			cScene.DeleteChildren (uigrid);
		}

		// リポジションをかける.
		UIGrid uiGrid = uigrid.GetComponent<UIGrid> ();
		if (uiGrid != null) {
			// まずリポジションをかける.
			uiGrid.Reposition ();
		}

		// 表示系を反映させる.
		this.AddPanels (nMax);
	}



	/// <summary>
	/// スキルのパネルを作成・登録する.
	/// </summary>
	/// <param name="nMax"></param>
	private void AddPanels(int nMax = 3)
	{
		// uigrid.
		var uigrid = UiGrid;
		if (uigrid != null) {
			cScene.DeleteChildren (uigrid);
		}

		// UI生成機.
		var uiCreator = cInfoViewPanelCreator.GetCreator ();
		if (uigrid == null || uiCreator == null) {
			Debug.LogError ("null");
			return;
		}

		// スキル情報一覧.
		SkillActualData_EVT[] panels = m_tally.Sorted;

		// 表示するパネル数.
		var cnt = Mathf.Min (panels.Length, nMax);

		// For example, with 5 skills and nMax 3, three panels are created, but SetEventCount still
		// receives 5.
		for (var i = 0; i < cnt; ++i) {
			SkillActualData_EVT evt0 = panels [i];
			if (evt0 == null) {
				Debug.LogError ("evt0["+i+"]:null");
				continue;
			}

			// ゲームオブジェクトの作成を行い、コンテナに登録.
			cEventSkillInfo evInfo = new cEventSkillInfo (evt0.ctg, evt0.pnt);
			GameObject goPanel = uiCreator.CreateEventSkillPanelSimple (evInfo, uigrid.transform);
			if (goPanel == null) {
				Debug.LogError ("no-panel. i:" + i);
				continue;
			}
			// An index of 2 becomes "00002". Zero-padding makes name order match index order when
			// the grid sorts its children by name.
			var padNo = (i.ToString ()).PadLeft (5, '0');
			goPanel.name = goPanel.name + "_" + padNo;
		}

		// リポジションをかける.
		UIGrid uiGrid = uigrid.GetComponent<UIGrid> ();
		if (uiGrid != null) {
			uiGrid.Reposition ();
			// repositionNow and sorted ask NGUI's UIGrid to reposition again on its own update,
			// using name order.
			uiGrid.repositionNow = true;
			uiGrid.sorted = true;

			// 1フレーム後にリポジションに指示を出す
			if (this.gameObject.activeInHierarchy) // 今のイベントロードの実装では非アクティブ状態では、コルーチンは動かないので
				StartCoroutine (this.co_RepositionUigrid (uiGrid));
		}

		// The full skill count is passed here, not the number of panels shown.
		this.SetEventCount (panels.Length);
	}

	// 1フレーム後にリポジションに指示を出す
	private IEnumerator co_RepositionUigrid(UIGrid uiGrid)
	{
		// Waits one frame so panels created this frame are in place before the second Reposition.
		yield return null;
		uiGrid.Reposition();
	}


	/// <summary>
	/// 登録されているすべてのパネルを削除.
	/// </summary>
	private void RemoveAllPanel()
	{
		GameObject uigrid = UiGrid;
		if (uigrid != null) {
			cScene.DeleteChildren(uigrid);
		}
	}



	/// <summary>
	/// DBに問い合わせに行くverのスキル一覧シーンを開く.
	/// </summary>
	private void OpenEventSkillList()
	{
		// The tally combines the main doll's equipped skills with those of the helper body part.
		var doll = cMenuDollManager.GetManager ().GetMainDoll ();
		cPartsInfo cp = cMenuDollManager.GetManager().GetMainDollHelperBodyParts();
		cMenuDollEquipInfo equipInfo = doll.ParamInfo.ParamEquips;
		// ドールスキルを追加します.
		var tally = equipInfo.Tally (cp);
		// スキル一覧シーン起動.
		cScrEventSkillList.Boot (tally);
	}
};
