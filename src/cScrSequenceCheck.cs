using UnityEngine;

/// <summary>
/// SequenceManagerによる自動処理チェック用シーン.
/// </summary>
public class cScrSequenceCheck : cScene
{
	#region cScene implement

	/// <summary>
	/// 監視登録.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		// This override and the others below only forward to cScene; this scene adds behaviour
		// only at start.
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	
	/// <summary>
	/// 監視登録.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}
	
	/// <summary>
	/// シーン開始通知.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		// The sequence starts only after the base start notification has run, with a 0.0f argument
		// to StartAction.
		SingletonBehaviour<cSequenceManager>.Instance.StartAction(0.0f);
	}
	
	/// <summary>
	/// 監視登録.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	/// <summary>
	/// 監視.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	/// <summary>
	/// シーン終了通知.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}
	#endregion
}
