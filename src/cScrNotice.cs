/*
 * Notice screen built on the webview base. Every scene hook except the end one only forwards to
 * the base class, and GetURL supplies the page address from the menu text manager. On end, it
 * clears the menu's side-button flag before handing over to the base.
 */
using UnityEngine;

public class cScrNotice : cScrWebviewBase
{
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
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

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		Debug.Log("cScrNotice : SceneEndNortifyMessage");

		//サイドからお知らせボタンが押されたとき用のセットアップを解除
		GameObject obj = cScrMenu.GetSceneObject();
		if (null != obj)
		{
			cScrMenu menu = obj.GetComponent<cScrMenu>();
			if (null != menu)
			{
				menu.SelectSideButtonFlag = false;
			}
		}
		base.SceneEndNortifyMessage(listener);
	}

	/// <summary>
	/// The address is looked up on each call rather than stored here, so it follows whatever
	/// GetNoticeURL returns at that moment.
	/// </summary>
	protected override string GetURL()
	{
		return cMenuTextManager.GetManager().GetNoticeURL();
	}
}
