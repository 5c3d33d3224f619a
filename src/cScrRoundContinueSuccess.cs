/*
 * Shows the result of a continue purchase as an OK dialog with the gem balance before and after.
 * Pressing OK ends this scene and changes to RoundBefore.
 */
using UnityEngine;

public class cScrRoundContinueSuccess : cScene
{
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// The balance has already been reduced, so the cost is added back; for example, 12 now
		// with a cost of 3 shows 15 before.
		int before_jem = cShopBase.GetJemNum() + cShopBase.GetContinueNeedJemNum();
		int after_jem = cShopBase.GetJemNum();

		string[] texts = cMenuTextManager.GetManager().GetMenuTexts("ContinueResult");
		string title = texts[1];
		string mes = string.Format(texts[2],before_jem,after_jem);

		cScrCommon.ShowDialogOK(title,mes,
			string.Empty,
			null,
			this.Decide,
			0);
	}

	private void Decide()
	{
		// This scene is ended before the change to RoundBefore.
		cSceneLoader.GetMan().EndScene(
				cSceneGroup.Group.Mission,"RoundContinueSuccess",false);

		//ラウンド開始前に移動
		cSceneLoader.GetMan().ChangeScene(
				cSceneGroup.Group.Mission,"RoundBefore",false,
				true);
	}
}
