using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// ログインエラー.
/// </summary>
public class cScrLoginError : cScene {

	//----- method -----

	/// <summary>
	/// Bootフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		// ログイン異常演出.
		OpenLoginError();
	}

	/// <summary>
	/// Startingフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	/// <summary>
	/// StartingNortifyフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}

	/// <summary>
	/// EndingWaitフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	/// <summary>
	/// ShutdownWaitフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	/// <summary>
	/// EndNortifyフェーズ.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	/// <summary>
	/// Open Title.
	/// </summary>
	private void OpenTitle(){
		// Sent back to the new player title screen, not the last scene.
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home, "TitleNewPlayer", false ,true);
	}

	/// <summary>
	/// LoginError.
	/// </summary>
	private void OpenLoginError()
	{
		cMenuTextManager man = cMenuTextManager.GetManager();
		if (man == null) {
			return;
		}
		string[] input_texts = man.GetMenuTexts("LoginError");
		// Has no length check like the one in cScrLoginCheck, so a missing or short "LoginError"
		// text throws here.
		string msg = input_texts[1];
		string point = input_texts[2];

		// OK in the dialog sends the player back to the title.
		cScrCommon.ShowErrorDialogOK( msg, point, string.Empty, OpenTitle);
	}
}
