/*
 * Runs a dialog with three choice buttons and a close button. At boot it binds m_root, adopts the
 * root's camera through SetCamera and records the root's layer. At the start notification it wires
 * the buttons by method name, clears the decide flag, forces the UI camera on and enters Main. A
 * choice button sets mbDecide, runs its own callback and ends the scene, while the close button
 * and the back key run only the close callback. At the end notification mbDecide picks the
 * scene-end or the cancel callback, then any forced layer and any swapped camera are reverted.
 */
using UnityEngine;
using System;

public class cScrDialogThreeButtons : cScene
{
	/// <summary>
	/// These three callbacks are each run by their button before the scene is ended.
	/// </summary>
	private Action m_01_ButtonDelegate = null;
	private Action m_02_ButtonDelegate = null;
	private Action m_03_ButtonDelegate = null;
	
	private Action mCloseButtonDelegate = null;

	private Action mSceneEndDelegate = null;
	private Action mSceneEndCancelDelegate = null;

	/// <summary>
	/// Set only by the three choice buttons; the end notification uses it to choose which end
	/// callback runs.
	/// </summary>
	private bool mbDecide = false;
	private bool mbEnableCamera = false;
	
	private Camera m_use_camera = null;
	/// <summary>
	/// Both layers start at 13; boot overwrites m_original_layer with the root's actual layer.
	/// </summary>
	private int m_force_layer = 13;
	private int m_original_layer = 13;

    /// <summary>
    /// The state is In at boot, Main after the start notification and Out once ending begins; only
    /// Main accepts the back key.
    /// </summary>
    private enum eState { In, Main, Out };
    private eState m_state = eState.In;

	private string mTitleObjectName = "cmn_font(title)";
	private string mTextObjectName = "cmn_font";
	private string mRootObjectName = "Common/dialog08/Anchor(center)/center_scale/cmn_window01/";

	/// <summary>
	/// The close button routes to Cancel, which does not set mbDecide.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] 
	{
		new cScene.cButtonEvent("cmn_button07(01)",	"Button_01_Pressed"),
		new cScene.cButtonEvent("cmn_button07(02)",	"Button_02_Pressed"),
		new cScene.cButtonEvent("cmn_button07(03)",	"Button_03_Pressed"),
		new cScene.cButtonEvent("close_window",	"Cancel"),
	};

    /** 使用カメラ. */
    public Camera UseCamera { get { return m_use_camera; } set { m_use_camera = value; } }
	/** 強制レイヤー. */
    public int ForceLayer
    {
        get { return m_force_layer; }
        set
        {
            // The setter is ignored while m_root is null, so a value assigned before boot is
            // dropped and the getter still returns the old layer.
            if (m_root != null)
            {
				m_force_layer = value;
                cGameObjectUtl.SetLayer(m_root.transform, m_force_layer);
            }
        }
    }

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		InitRoot(mGUIObjectNames[0]);

        if (m_root != null)
        {
            // m_use_camera starts as null, so this first call always adopts the root's camera and
            // activates it.
            SetCamera(m_root.camera, true, true);
            // Recorded here so the end notification can undo any ForceLayer change made while the
            // dialog was open.
            m_original_layer = m_root.layer;
        }

        m_state = eState.In;
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		mRootObjectName = mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/";
		
		base.ListenSceneStartingWaitMessage(listener);
		
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		foreach(cScene.cButtonEvent cEvent in mButtonList)
		{
			cButtonUtl.AddButtonEvent(mRootObjectName + cEvent.buttonName, this, cEvent.methodName);
		}

		// Cleared at every start, so a choice made in an earlier showing cannot select the end
		// callback this time.
		mbDecide = false;
		// Saves the camera's state so the ending phase restores it instead of leaving it forced
		// on.
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);

        m_state = eState.Main;
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		cNguiUtl.EnableUICamera(mbEnableCamera);

        m_state = eState.Out;
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
		
		SetText(string.Empty, string.Empty);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		// Exactly one of the two runs. For example, pressing button 02 sets mbDecide, so
		// mSceneEndDelegate runs; the close button or the back key leaves it false, so
		// mSceneEndCancelDelegate runs.
		if (mbDecide && mSceneEndDelegate != null)
		{
			mSceneEndDelegate();
		}
		if (!mbDecide && mSceneEndCancelDelegate != null)
		{
			mSceneEndCancelDelegate();
		}

        // Reverts a layer forced by a caller; assigning through the property also reapplies it to
        // the root hierarchy.
        if (ForceLayer != m_original_layer)
        {
            ForceLayer = m_original_layer;
        }

        if (m_root != null)
        {
            // If a caller replaced UseCamera, that camera is deactivated and the root camera is
            // reactivated; if nothing was replaced, SetCamera sees the same camera and does
            // nothing.
            SetCamera(m_root.camera, true, false);
        }

        base.SceneEndNortifyMessage(listener);
	}

	public void SetText(string title, string text, string date = "")
	{
		UILabel UILabel = FindUILabel(mRootObjectName + mTitleObjectName);
		if (UILabel != null)
		{
			UILabel.text = title;
		}
		UILabel = FindUILabel(mRootObjectName + mTextObjectName);
		if (UILabel != null)
		{
			UILabel.text = text;
		}
	}

    /// <summary>
    /// Acts only when the camera changes. For example, with camera A current, SetCamera(B, true,
    /// false) deactivates A's object and activates B's. Passing the current camera ignores both
    /// flags.
    /// </summary>
    public void SetCamera(Camera cam, bool now_active = true, bool prev_active = true)
    {
        if(m_use_camera != cam)
        {
			if (m_use_camera != null)
			{
				m_use_camera.gameObject.SetActive(prev_active);
			}

            m_use_camera = cam;

			if (m_use_camera != null)
			{
				m_use_camera.gameObject.SetActive(now_active);
			}
        }
    }

	public void Set_01_ButtonCallback(Action callback)
	{
		m_01_ButtonDelegate = callback;
	}
	public void Set_02_ButtonCallback(Action callback)
	{
		m_02_ButtonDelegate = callback;
	}
	
	public void Set_03_ButtonCallback(Action callback)
	{
		m_03_ButtonDelegate = callback;
	}
	
	public void SetCloseButtonCallback(Action callback)
	{
		mCloseButtonDelegate = callback;
	}

	public void SetSceneEndCallback(Action callback)
	{
		mSceneEndDelegate = callback;
	}

	public void SetSceneEndCancelCallback(Action callback)
	{
		mSceneEndCancelDelegate = callback;
	}
	
	public void SetButtonText_01(string text)
	{
		// Each button's label is its child "cmn_font" under the resolved window path.
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(01)/cmn_font");
		UILabel label = button.GetComponent<UILabel>();
		label.text = text;
	}

	public void SetButtonText_02(string text)
	{
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(02)/cmn_font");
		UILabel label = button.GetComponent<UILabel>();
		label.text = text;
	}
	
	public void SetButtonText_03(string text)
	{
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(03)/cmn_font");
		UILabel label = button.GetComponent<UILabel>();
		label.text = text;
	}

	private void Button_01_Pressed()
	{
		// The flag is set before the callback and before EndScene, so the end notification treats
		// this press as a decision.
		mbDecide = true;
		
		if (m_01_ButtonDelegate != null)
		{
			m_01_ButtonDelegate();
		}
		
		// A GUI object starting with "Common/errordialog" ends under "ErrorDialogThreeButtons",
		// otherwise under "DialogThreeButtons"; the close path uses the same rule.
		string dialogName = "DialogThreeButtons";
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogThreeButtons";
		}
		
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
	}

	private void Button_02_Pressed()
	{
		mbDecide = true;
		
		if (m_02_ButtonDelegate != null)
		{
			m_02_ButtonDelegate();
		}
		
		string dialogName = "DialogThreeButtons";
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogThreeButtons";
		}
		
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
	}
	
	private void Button_03_Pressed()
	{
		mbDecide = true;
		
		if (m_03_ButtonDelegate != null)
		{
			m_03_ButtonDelegate();
		}
		
		string dialogName = "DialogThreeButtons";
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogThreeButtons";
		}
		
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
	}

	/// <summary>
	/// Leaves mbDecide false, so the end notification runs the cancel callback after this close
	/// callback.
	/// </summary>
	private void Cancel()
	{
		if (mCloseButtonDelegate != null)
		{
			mCloseButtonDelegate();
		}
		
		string dialogName = "DialogThreeButtons";
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogThreeButtons";
		}
		
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
    }

	/** バックキー押下. */
	protected override void OnBackButton()
	{
        if (m_state == eState.Main && m_root != null)
        {
			// Any enabled TweenScale means the window is still animating, so the back key is
			// ignored.
			TweenScale[] scales = m_root.GetComponentsInChildren<TweenScale>();
			if (null != scales)
			{
				foreach(TweenScale scale in scales)
				{
					if (scale.enabled)
					{
						return;
					}
				}
			}
			
			cButtonExpand expand = m_root.GetComponentInChildren<cButtonExpand>();
			if (expand != null)
			{
				expand.SendMessage("PlaySE");
			}
			
			// The back key acts as the close button by reaching the private Cancel through
			// SendMessage.
			SendMessage("Cancel");
        }
	}
}
