/*
 * Shows the end-of-tutorial dialog as soon as the scene boots, and changes to the menu when the
 * dialog is confirmed. Boot sets the connection mode to ManualON, and OpenTutorialEnd sets it
 * straight back to Automatic before the dialog opens. The static Error method is a separate exit:
 * it restores Automatic mode, ends the Header and Footer scenes and changes the Home scene to
 * TitleNewPlayer.
 */
using UnityEngine;

public class cScrTutorialEnd : cScene
{
	/// <summary> コンストラクタ
	/// 
	/// </summary>
	public cScrTutorialEnd()
		: base()
	{
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
		this.OpenTutorialEnd();
	}
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	private void OpenTutorialEnd()
	{
		ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
		this.SetDialog();
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////
	public static void Error()
	{
		ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);

		cSceneLoader pMan = cSceneLoader.GetMan();
		pMan.EndScene(cSceneGroup.Group.Navigation, "Header", false);
		pMan.EndScene(cSceneGroup.Group.Navigation, "Footer", false);
		pMan.ChangeScene(cSceneGroup.Group.Home, "TitleNewPlayer", false, true);
	}
	////////////////////////////////////////////////////////////////////////////////////////////

	private void SetDialog()
	{
		cMenuTextManager menuMan = cMenuTextManager.GetManager();
		if(menuMan == null)
		{
			return;
		}

		// Uses text index 1 as the title and index 2 as the body.
		string[] pMenuText = menuMan.GetMenuTexts("TutorialEnd");

		string titleText = pMenuText[1];
		string bodyText = pMenuText[2];
		cScrCommon.ShowDialogOK(titleText, bodyText, string.Empty, null, __Callback);
	}

	private void __Callback()
	{
		// Confirming the dialog hands control to cScrMenu.ChangeScene.
		cScrMenu.ChangeScene();
	}
}
