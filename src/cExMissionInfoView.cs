using UnityEngine;

/// <summary>
/// レース情報view.
/// </summary>
[AddComponentMenu("obrerix/Mission/cExMissionInfoView")]
public class cExMissionInfoView : cMissionInfoView{
	/// <summary>
	/// EXレース, クラス表示のroot
	/// </summary>
	[SerializeField]
	GameObject m_classRoot;

	[SerializeField]
	UILabel m_classLabel;

	/// <summary>
	/// m_atlas追加.
	/// </summary>
	[SerializeField]
	cAtlasInfo[] m_atlas;

	/// <summary>
	/// cStanpGeneralIconView.
	/// </summary>
	[SerializeField]
	cStampGeneralIconView m_stampPrevIcon;

	/// <summary>
	/// スタンプ詳細ボタン.
	/// </summary>
	[SerializeField]
	GameObject m_stampPrevButton;

	/// <summary>
	/// コース一覧ボタン.
	/// </summary>
	[SerializeField]
	GameObject m_courseIcon;

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info">情報.</param>
	/// <param name="pickup">ピックアップか.</param>
	public override void SetMissionInfo(cMissionInfo info, bool pickup = false) {
		base.SetMissionInfo(info, pickup);

		SetClass(info);

		SetReward(info);

		// 押されたら.
		cButtonUtl.AddPressEvent(m_stampPrevButton, this, "PressStampIcon");
	}

	/// <summary>
	/// クラスを設定します.
	/// </summary>
	/// <param name="info">info.</param>
	private void SetClass(cMissionInfo info){
		// A negative ProperRank means no class applies and hides the class block.
		bool rootBool = info.ProperRank > -1;
		m_classRoot.SetActive(rootBool);

		if(!rootBool) {
			return;
		}

		string strRank = cStatusInfo.GetNumToTotalRank(info.ProperRank).ToString();
		m_classLabel.text = strRank;
	}

	/// <summary>
	/// 報酬を設定します.
	/// </summary>
	private void SetReward(cMissionInfo info0) {
		// The icon atlases are set up before the stamp icon is drawn.
		cIconUtl.InitGeneralIconAtlas();
		
		// atlasを読み込む.
		cAtlasUtl.InitAtlas(m_atlas);

		// nullだったらアイコンはなし.
		if(m_stampPrevIcon != null){
			m_stampPrevIcon.SetIcon(info0);
		}
	}

	/// <summary>
	/// スタンプを押した時の処理.
	/// </summary>
	private void PressStampIcon() {
		cSceneLoader sl = cSceneLoader.GetMan();
		if(sl != null) {
			// 画面遷移して、presubjectに指定したオブジェクトを読み出す.
			string key0 = Info.MissionId;
			cTemporaryStorage tmp = SingletonFactory<cTemporaryStorage>.getInstance(false);
			tmp.Save(Common.Game.Const.eTemporaryStorage.EXRACE_MISSIONID, key0);

			sl.StartScene(cSceneGroup.Group.Mission, "StampPopupView", "OnStartScene", "StampPopupView", false);
		}
	}
}
