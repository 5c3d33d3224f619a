using UnityEngine;

/// <summary>
/// Result dialog after stamina recovery.
/// </summary>
public class cScrRoundRecoverStaminaSuccess : cScene
{
	public void Awake()
	{
		mGUIObjectNames = new string[]{};
	}

	public override	void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// The balance has already been updated when this dialog opens, so the cost is
		// added back to the current gems to get the previous balance.
		int before_jem = cShopBase.GetJemNum() + cShopBase.GetRecoverNeedJemNum();
		int after_jem  = cShopBase.GetJemNum();

		string[] texts = cMenuTextManager.GetManager().GetMenuTexts("RoundRecoverStaminaSuccess");
		string title = texts[1];
		string mes = string.Format(texts[2],before_jem,after_jem);

		cScrCommon.ShowDialogOK(title,mes,
		                        string.Empty,
		                        null,
		                        this.Decide,
		                        0);
	}

	public void Decide()
	{
		cSceneLoader.GetMan().EndScene(
				cSceneGroup.Group.Mission,"RoundRecoverStaminaSuccess",false);

	}
}
