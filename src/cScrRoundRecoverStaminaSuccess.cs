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

		// Unlike the other result dialogs, the cost is subtracted from the current gems here, so
		// the numbers are right only if the balance has not yet been updated.
		int before_jem = cShopBase.GetJemNum();
		int after_jem  = cShopBase.GetJemNum() - cShopBase.GetRecoverNeedJemNum();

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
