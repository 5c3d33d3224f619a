/*
 * Lets the new-user notice and terms window close through its buttons. Button names and target
 * methods come from the public mUserPolicyButtonList array and are used as full object paths.
 * CloseWindow ends the UserPolicy scene. The other lifecycle overrides only write debug logs.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
///
/// cScrUserPolicy
/// シーン：新規登録時の註意事項と利用規約シーン
///
///////////////////////////////////////////////////////////////////////////
public class cScrUserPolicy : cScene
{
	/// <summary> コンストラクタ
	/// 
	/// </summary>
	public cScrUserPolicy()
		: base()
	{
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		Debug.Log("ListenSceneBootPhaseWaitMessage - UserPolicy"); 
	}
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		Debug.Log("ListenSceneStartingWaitMessage - UserPolicy"); 
	}
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		foreach(cScene.cButtonEvent pBtnEvent in this.mUserPolicyButtonList) {
			cButtonUtl.AddButtonEvent(pBtnEvent.buttonName, this, pBtnEvent.methodName);
		}
	}
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		Debug.Log("ListenSceneBootPhaseWaitMessage - UserPolicy"); 
	}
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		Debug.Log("ListenSceneShutdownWaitMessage - UserPolicy"); 
	}
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		Debug.Log("SceneEndNortifyMessage - UserPolicy");
	}

	private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "UserPolicy", false);
	}
	/// <summary>
	/// Each buttonName is passed to cButtonUtl as it stands, with no root prefix, so it must be the
	/// full object path.
	/// </summary>
	public cScene.cButtonEvent[] mUserPolicyButtonList;
}
