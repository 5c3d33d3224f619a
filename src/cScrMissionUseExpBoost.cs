/*
 * Binds the inspector-assigned button events under mRootObjectName when the scene starts; Decide
 * ends the MissionSelect2 scene in the Mission group.
 */
using GameSys.Data;
using UnityEngine;

/// <summary>
/// 試合選択 経験値ブースト使用
/// </summary>
public class cScrMissionUseExpBoost : cScene {
	public cScene.cButtonEvent[] mMissionSelectButtonList;
	public string	 mRootObjectName;

	/// <summary>
	/// 開始演出中
	/// </summary>
	public override void SceneStartNortifyMessage( IWaitListener listener ) {
		base.SceneStartNortifyMessage( listener );

		//　誰かが触る可能性あるからオリジナルの定義をコピー

		//--- ブーストボタンのボタンイベント定義
		foreach (cScene.cButtonEvent buttonInfo in mMissionSelectButtonList) {
			cButtonUtl.AddButtonEvent(mRootObjectName + buttonInfo.buttonName, this, buttonInfo.methodName);
		}

	}

	/// <summary>
	/// Ends MissionSelect2 through EndScene instead of changing to another scene.
	/// </summary>
	private void Decide()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, "MissionSelect2", false);
	}
}
