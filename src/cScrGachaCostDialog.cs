/*
 * Shows a gacha cost confirmation dialog built on cScrCostDialogBase. The static Show starts the
 * "GachaCostDialog" scene in the Gacha group and finds its component under
 * "Scene/Gacha/GachaCostDialog". It then stores the group, the name and four callbacks on that
 * component and hands over the info. The starting phase holds the scene listener until m_info is
 * non-null. The start notification then sets up the yes, no and OK buttons on the info and gives
 * it to the cCostDialogView on the root.
 */
using System;
using System.Collections;
using UnityEngine;

/**
シーン：ガチャコストダイアログ.
*/
[AddComponentMenu("obrerix/Dialog/cScrGachaCostDialog")]
[Serializable]
public class cScrGachaCostDialog : cScrCostDialogBase
{

	/** コンストラクタ */
	public cScrGachaCostDialog() : base()
	{
	}

	public override void ListenPreloadSceneWaitMessage(IWaitListener listener)
	{
		base.ListenPreloadSceneWaitMessage(listener);
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		// Keeps the scene in its starting phase until dialog info arrives.
		StartCoroutine(WaitData(listener));
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		Init0(this.m_info);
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
		base.SceneEndNortifyMessage(listener);
	}

	private IEnumerator WaitData(IWaitListener listener)
	{
		// Enter and Exit bracket the wait; the loop checks m_info once per frame and calls Exit
		// only after it is non-null, so without info the listener never exits.
		listener.Enter(this);

		while (true)
		{
			if (this.m_info != null)
			{
				break;
			}
			yield return null;
		}
		listener.Exit(this);
	}



	/** 初期化処理 */
	private void Init0(cCostDialogInfo info0)
	{
		// Without info, the method logs an error and leaves the view unconfigured.
		if (info0 == null)
		{
			Debug.LogError("no-data.");
			return;
		}

		// Agree is routed to the method "Agree" and cancel to "Cancel"; OK is passed false flags
		// and is also routed to "Cancel".
		info0.SetAgree(true, true, "はい", this, "Agree");
		info0.SetCancel(true, true, "いいえ", this, "Cancel");
		info0.SetOk(false, false, "OK", this, "Cancel");

		// The root is bound here, after the wait, rather than at boot.
		this.InitRoot(this.mGUIObjectNames[0]);
		// Info reaches the view only when a cCostDialogView sits on the root object.
		cCostDialogView view0 = this.m_root.GetComponent<cCostDialogView>();
		if (view0 != null)
		{
			view0.SetInfo(info0);
		}
	}

	static public cScrCostDialogBase Show(
		cCostDialogInfo    info0
		, Action        cbAgree = null
		, Action        cbAgreeEnd = null
		, Action        cbCancel = null
		, Action        cbCancelEnd = null
		)
	{

		// The lookups run right after StartScene; if any step fails, an error is logged and null
		// is returned, and none of the callbacks or info are stored.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Gacha, "GachaCostDialog", "OnStartScene", "GachaCostDialog");
		GameObject sceneObj0 = GameObject.Find("Scene");
		if (sceneObj0 == null)
		{
			Debug.LogError("no Scene.");
			return null;
		}

		Transform target0 = sceneObj0.transform.FindChild("Gacha/GachaCostDialog");
		if (target0 == null)
		{
			Debug.LogError("no object.");
			return null;
		}

		cScrGachaCostDialog script0 = target0.GetComponent<cScrGachaCostDialog>();
		if (script0 == null)
		{
			Debug.LogError("no script.");
			return null;
		}

		// Group and name are stored together with the callbacks before SetInfo, which the
		// starting-phase wait checks through m_info.
		script0.m_sceneGroup = cSceneGroup.Group.Gacha;
		script0.m_dialogName = "GachaCostDialog";
		script0.CBAgree = cbAgree;
		script0.CBAgreeEnd = cbAgreeEnd;
		script0.CBCancel = cbCancel;
		script0.CBCancelEnd = cbCancelEnd;

		script0.SetInfo(info0);



		return script0;
	}

}
