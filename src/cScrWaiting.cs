/*
 * Shows a waiting window in the Common scene group, filled with the CommonConnectError texts. The
 * static StartScene, EndScene and IsActiveScene methods address the scene by the constant name, so
 * callers need no instance. While the scene is starting, the anchor hierarchy is moved onto layer
 * 18. At start, the title and body labels are filled and the date label is cleared.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
///
/// cScrWaiting
/// シーン：同期中ウインドウ
///
///////////////////////////////////////////////////////////////////////////
public class cScrWaiting : cScene
{
	/// <summary>
	/// A const so that the static helpers below can use it without an instance.
	/// </summary>
	private const string mAttachObjectName = "Waiting";
	private string mTitleObjectName = "cmn_font(title)";
	private string mTextObjectName = "cmn_font";
	private string mDateObjectName = "cmn_font(date)";
	private string mRootObjectName = "Common/waiting/" + "Anchor(center)/center_scale/cmn_window01/";

	public cScrWaiting()
		: base()
	{
	}
	
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		this.InitLayerCamera();
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		// Index 1 fills the title and index 2 the body text.
		string[] pText = cMenuTextManager.GetManager().GetMenuTexts("CommonConnectError");

		UILabel pTitle = FindUILabel(this.mRootObjectName + this.mTitleObjectName);
		if(pTitle != null) {
			pTitle.text = pText[1];
		}

		UILabel pLabel = FindUILabel(this.mRootObjectName + this.mTextObjectName);
		if(pLabel != null) {
			pLabel.text = pText[2];
		}

		UILabel pMsgDate = FindUILabel(this.mRootObjectName + this.mDateObjectName);
		if(pMsgDate != null) {
			pMsgDate.text = string.Empty;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////
	private void InitLayerCamera()
	{
		int LayerValue = 18;
		GameObject pAnchorObj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)");

		// Only the anchor's own layer is checked. If it already equals 18, its children are not
		// visited.
		if (pAnchorObj.layer != LayerValue)
		{
			cUtl.SetLayerRec(pAnchorObj, LayerValue);
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////

	public static void StartScene()
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName, false);
	}
	public static void EndScene()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName, false);
	}
	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
	}
}
