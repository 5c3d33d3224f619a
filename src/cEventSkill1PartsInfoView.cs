/*
 * Shows the event skills of one part as exactly three panels in a UIGrid. SetParts1 first hides
 * the grid's children, then builds a cSkillActualData_EVT_Tally from the part and sorts it. It
 * passes the tally to SetInfo, which keeps it in m_tally and calls AddPanels. AddPanels destroys
 * the grid's children and instantiates three copies of a panel prefab loaded from Resources. It
 * fills each copy with the matching sorted skill or leaves it inactive, then repositions the grid
 * and hides it when there are no skills.
 */
using System;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;


/// <summary>
/// パーツに設定されたスキル1の表示
/// </summary>
[AddComponentMenu ("obrerix/InfoView/EventSkill/cEventSkill1PartsInfoView")]
public class cEventSkill1PartsInfoView : MonoBehaviour
{
	/// <summary>
	/// When this grid is unassigned, RemoveAllPanel and AddPanels return early.
	/// </summary>
	[SerializeField]
	private UIGrid	m_uiGrid	= null;		//!< スキル設定用コンテナ.
	[SerializeField]
	private GameObject	m_noEvent	= null;		//!< スキル無し設定.
	/// <summary>
	/// Holds the tally most recently passed to SetInfo.
	/// </summary>
	private cSkillActualData_EVT_Tally	m_tally	= null;		//!< スキル統計情報.



	/// <summary>
	/// 登録されているすべてのパネルを非表示にする.
	/// </summary>
	private void RemoveAllPanel()
	{
		// 念のため、みつからないパネルが出ないよう、一旦非表示にする.
		if (m_uiGrid == null) return;
		// Enumerating a Transform visits only its direct children.
		foreach (Transform t in m_uiGrid.transform) {
			t.gameObject.SetActive (false);
		}
	}



	/// <summary>
	/// パーツ１つ分のスキル情報を登録する.
	/// </summary>
	/// <param name="pi0">パーツ情報.</param>
	public void SetParts1( cPartsInfo pi0 )
	{
		// 登録されているパネルを非表示にする.
		this.RemoveAllPanel();

		// パーツ情報がnullだったら、表示を消して終わり。
		if (pi0 == null) {
			// With a null part, the panels are only hidden; the grid's own active state is not
			// changed.
			return;
		}

		// パネルに渡すためのインスタンスを作成する.
		// パーツ情報からスキル情報をインスタンスに押し込む.
		cSkillActualData_EVT_Tally tally = new cSkillActualData_EVT_Tally ();
		// The tally is sorted here and again in SetInfo, so AddPanels always reads a sorted list.
		tally.AddParts1 (pi0);
		tally.Sort ();

		// 設定.
		this.SetInfo (tally);
	}



	/// <summary>
	///  統合スキルの情報を表示.
	/// </summary>
	/// <param name="tally0">統合スキル情報.</param>
	private void SetInfo(cSkillActualData_EVT_Tally tally0)
	{
		m_tally = tally0;
		m_tally.Sort ();

		// スキルパネルを作成・登録する.
		this.AddPanels (tally0);
	}


	/// <summary>
	/// 1つボタンの情報を設定.
	/// </summary>
	/// <param name="root0">Root0.</param>
	/// <param name="evt0">Evt0.</param>
	private void SetPanel1( GameObject root0, SkillActualData_EVT evt0 )
	{
		// evt0が存在しない場合は、空っぽにする。
		if (evt0 == null || (evt0.ctg == string.Empty && evt0.pnt == 0) )
		{
			// A null entry, or one with an empty category and zero points, counts as an empty slot
			// and stays inactive.
			root0.SetActive (false);
			return;
		}
		root0.SetActive (true);
		cEventSkillInfo instEventSkillInfo = new cEventSkillInfo (evt0.ctg, evt0.pnt);

		// The display component from the prefab is reused when it exists; otherwise one is added
		// at runtime.
		cEventSkillInfoView info = root0.GetComponent<cEventSkillInfoView>();
		if (info == null) {
			info = root0.AddComponent<cEventSkillInfoView>();
		}
		if (info == null) {
			Debug.LogError ("no cEventSkillInfoView-component.");
			return;
		}
		info.SetEventSkillInfo (instEventSkillInfo);
	}

	/// <summary>
	/// スキルのパネルを作成・登録する.
	/// </summary>
	/// <param name="tally0"></param>
	private void AddPanels(cSkillActualData_EVT_Tally tally0)
	{
		if (m_uiGrid == null)
			return;

		// 直下のゲームオブジェクトをすべて削除
		cGameObjectUtl.RemoveChildren (m_uiGrid.gameObject);



		// パネルプレハブ参照.
		string panel_path = "Prefabs/Gui/Menu/Panel/EventSkill";
		var panel_prefab = Resources.Load (panel_path, typeof(GameObject)) as GameObject;

		// スキル情報一覧.
		SkillActualData_EVT[] panels = tally0.Sorted;
		int cntEvt = panels.Length;


		// 常に3つ用意する
		for (int i = 0; i < 3; ++i) {
			// インスタンス作成.
			GameObject goPanel = GameObject.Instantiate (panel_prefab) as GameObject;
			// If instantiation fails, that slot is skipped, and the grid ends up with fewer than
			// three children.
			if (goPanel == null) {
				continue;
			}

			// Name書き換え.
			goPanel.name = "EventSkill" + (i+1);

			// 追加
			goPanel.transform.parent = m_uiGrid.transform;

			// ローカル座標を0に.
			goPanel.transform.localPosition = Vector3.zero;

			// 回転を0に.
			goPanel.transform.localRotation = Quaternion.identity;

			// スケール値を1に.
			goPanel.transform.localScale = Vector3.one;


			// 登録処理.
			// i番目のスキル情報.
			SkillActualData_EVT sa = i < cntEvt ? panels[i] : null;

			// iスキルの設定を行う.
			this.SetPanel1(goPanel, sa);
		}

		// リポジション.
		m_uiGrid.Reposition ();
		// For example, two skills fill EventSkill1 and EventSkill2 and leave EventSkill3 inactive,
		// with the grid shown. Zero skills leave all three inactive and hide the grid.
		m_uiGrid.gameObject.SetActive(cntEvt > 0);
	}
};
