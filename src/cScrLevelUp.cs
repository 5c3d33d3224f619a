/*
 * Shows the level-up window, comparing the main doll's level and status before and after. When the
 * scene starts, it binds the inspector-set buttons under mRootObjectName and fills the result
 * panel. Decide closes the window.
 */
using UnityEngine;

public class cScrLevelUp : cScene
{
	public cButtonEvent[] mRoundBeforeButtonList;

	public string mRootObjectName;

	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage(listener);
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
	}

	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage(listener);

		// Each button path is the root name plus the entry's path, and its handler is bound by
		// method name.
		foreach (cButtonEvent be in mRoundBeforeButtonList) {
			cButtonUtl.AddButtonEvent(mRootObjectName+"/"+be.buttonName, this, be.methodName);
		}

		cDollResultInfoView view = GetInfoView();

		if (view != null) {
			cMissionInfoCache mic = cMissionManager.LoadMissionCache();

			// The before values come from the doll parameters held in the mission cache; the after
			// values come from the main doll as it is now.
			cMenuDollParameterInfo before = mic.DollParamInfo;
			cMenuDollParameterInfo after = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;

			cStatusInfo beforeStatus = MakeStatusInfo(before.DollParam);
			cStatusInfo afterStatus = MakeStatusInfo(after.DollParam);

			cDollResultInfo info = new cDollResultInfo(after.Name, before.LevelInfo.Level, after.LevelInfo.Level, after.LevelInfo.NextNeedExp, beforeStatus, afterStatus);

			view.SetDollResultInfo(info);
		}
	}

	/// <summary>
	/// Uses a cDollResultInfoView under this object if one exists, else adds one to DollResultPanel
	/// under the root. It returns null when neither exists, and the panel is then left unfilled.
	/// </summary>
	private cDollResultInfoView GetInfoView() {
		cDollResultInfoView view = gameObject.GetComponentInChildren<cDollResultInfoView>();
		
		if (view == null) {
			GameObject viewobj = GameObject.Find(mRootObjectName + "/DollResultPanel");
			if(viewobj!=null){
				view = viewobj.AddComponent<cDollResultInfoView>();
			}
		}
		
		return view;
	}

	/// <summary>
	/// 決定ボタンを押す
	/// </summary>
	public void Decide() {
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, "LevelUpWindow", false);
	}

	cStatusInfo MakeStatusInfo(cPartsParam partsParam) {
		return new cStatusInfo(partsParam);	
	}
}
