/*
 * Shows the result of a dash boost purchase as an OK dialog. Pressing OK ends this scene and has
 * the RoundBefore scene redraw both doll panels so the new boost count appears.
 */
using UnityEngine;

public class cScrRoundDashBoostSuccess : cScene 
{
	public void Awake()
	{
		// This scene starts with an empty list of GUI object names.
		mGUIObjectNames = new string[]{};
	}

	public override	void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// The boost count already includes the purchase, so the added amount is subtracted; for
		// example, 3 now with 1 added shows 2 before.
		int before_dash = cShopBase.GetBoostNum() - cShopBase.GetBoostAddNum();
		int after_dash  = cShopBase.GetBoostNum();
		int numMax      = cShopBase.GetBoostMaxNum();
		// The gem cost is added back to the reduced balance to show the balance before.
		int before_jem  = cShopBase.GetJemNum() + cShopBase.GetBoostNeedJemNum();
		int after_jem   = cShopBase.GetJemNum();

		string[] texts = cMenuTextManager.GetManager().GetMenuTexts("RoundDashBoostSuccess");
		string title = texts[1];
		string mes = string.Format(
			texts[2], 
			before_dash,
			after_dash,
			numMax,
			before_jem,
			after_jem
		);

		cScrCommon.ShowDialogOK(title,mes,
		                        string.Empty,
		                        null,
		                        this.Decide,
		                        0);
	}

	public void Decide()
	{
		cSceneLoader.GetMan().EndScene(
				cSceneGroup.Group.Mission,"RoundDashBoostSuccess",false);
		
		//ブースト数更新
		cScrRoundBefore scene = cSceneLoader.GetMan().GetComponentInChildren<cScrRoundBefore>();
		scene.UpdateDollParameter();
	}
}
