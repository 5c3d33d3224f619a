/*
 * Race recipe screen: the root is resolved at boot, and on start notification the
 * cRaceRecipeInfoView on that root is told to fill itself. Starting the scene suppresses the
 * cScrBackButton on the same object; ending releases it only when no method name is passed.
 */
using UnityEngine;

public class cScrRaceRecipe : cScene
{
	public cScrRaceRecipe()
	{
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		// After the base boot step, the root is resolved from the first entry of mGUIObjectNames,
		// which therefore must hold at least one name.
		base.ListenSceneBootPhaseWaitMessage(listener);

		//ルート解決
		InitRoot(mGUIObjectNames[0]);
    }

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		//情報セット
		if (null != m_root)
		{
			cRaceRecipeInfoView infoView = m_root.GetComponent<cRaceRecipeInfoView>();
			if (null != infoView)
			{
				infoView.SetInfo();
			}
		}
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

	/// -----------------------------------------------------------
	/// <summary>
	/// シーン開始処理.
	/// </summary>
	/// -----------------------------------------------------------
	protected override void OnStartScene(object parameter)
	{
		// 戻るボタンを抑制する
		cScrBackButton backButton = this.GetComponent<cScrBackButton>();
		if(backButton != null)
		{
			backButton.BackOff = true;
		}
	}

	/// -----------------------------------------------------------
	/// <summary>
	/// シーン終了処理
	/// </summary>
	/// -----------------------------------------------------------
	protected override void OnEndScene(object parameter)
	{
		// The parameter must be a string or null. A null or empty name releases the back button,
		// and any other name leaves it suppressed.
		string methodName = (string)parameter;

		cScrBackButton backButton = this.GetComponent<cScrBackButton>();
		if(backButton != null && string.IsNullOrEmpty(methodName))
		{
			// 戻るボタンを抑制を解除する
			backButton.BackOff = false;
		}
	}
}
