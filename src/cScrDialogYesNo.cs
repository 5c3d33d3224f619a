/*
 * Runs a yes/no confirmation dialog with an optional support-mail button. Its lifecycle matches
 * the three-button dialog: boot adopts the root camera and records the root layer, and the start
 * notification wires buttons by name, clears mbDecide and forces the UI camera on. Yes sets
 * mbDecide and runs the decide callback, while no runs the cancel callback; both then end the
 * scene under a name chosen by the GUI object's prefix. The end notification runs the scene-end or
 * the cancel callback according to mbDecide, restores the layer, and swaps the camera back unless
 * EndSceneIsCameraContinue is set.
 */
using UnityEngine;
using System;

public class cScrDialogYesNo : cScene
{
	
	private Action mDecideButtonDelegate = null;
	private Action mCancelButtonDelegate = null;

	private Action mSceneEndDelegate = null;
	private Action mSceneEndCancelDelegate = null;

	private bool mbDecide = false;
	private bool mbEnableCamera = false;
	
	private Camera m_use_camera = null;
	/// <summary>
	/// When a caller sets this to true, the end notification leaves the current camera as it is
	/// instead of switching back to the root camera.
	/// </summary>
	public bool EndSceneIsCameraContinue = false;

	private string mTitleObjectName = "cmn_font(title)";
	private string mTextObjectName = "cmn_font";
	private string mDateObjectName = "cmn_font(date)";
	private string mRootObjectName = "Common/dialog02/Anchor(center)/center_scale/cmn_window01/";
	private int m_force_layer = 13;
	private int m_original_layer = 13;
    /// <summary>
    /// Callers turn this off through SetBackKeyEnable; boot sets it back to true.
    /// </summary>
    private bool m_back_key_enable = true;

	/// <summary>
	/// OpenSupportMail reads entry 2 by index, so the support button must stay third.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] 
	{
		new cScene.cButtonEvent("cmn_button07(yes)",		"Decide"),
		new cScene.cButtonEvent("cmn_button07(no)",			"Cancel"),
		new cScene.cButtonEvent("SupportMailRoot/cmn_button07(support)",	"OpenSupportMail"),
	};

    /** 使用カメラ. */
    public Camera UseCamera { get { return m_use_camera; } set { m_use_camera = value; } }
	/** 強制レイヤー. */
    public int ForceLayer
    {
        get { return m_force_layer; }
        set
        {
            // The setter is ignored while m_root is null, so the assigned value is lost.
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
            // m_use_camera starts as null, so this first call always adopts and activates the
            // root's camera.
            SetCamera(m_root.camera, true, true);
            m_original_layer = m_root.layer;
        }
        // Reset at every boot, so a back key turned off in an earlier showing does not stay off.
        m_back_key_enable = true;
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

		// Cleared at every start, so only a yes pressed in this showing selects mSceneEndDelegate.
		mbDecide = false;
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		cNguiUtl.EnableUICamera(mbEnableCamera);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
		
		SetText(string.Empty, string.Empty, string.Empty);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		// Exactly one callback runs: yes leads to mSceneEndDelegate, while no or the back key
		// leads to mSceneEndCancelDelegate.
		if (mbDecide && mSceneEndDelegate != null)
		{
			mSceneEndDelegate();
		}
		if (!mbDecide && mSceneEndCancelDelegate != null)
		{
			mSceneEndCancelDelegate();
		}

        if (ForceLayer != m_original_layer)
        {
            ForceLayer = m_original_layer;
        }

        // Swaps the camera back only when a caller replaced UseCamera and has not asked to keep
        // it; SetCamera does nothing for the same camera.
        if (m_root != null && !EndSceneIsCameraContinue)
        {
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
		UILabel = FindUILabel(mRootObjectName + mDateObjectName);
		if (UILabel != null)
		{
			UILabel.text = date;
		}
	}

    /// <summary>
    /// Acts only on a change: the old camera's object gets prev_active and the new one gets
    /// now_active.
    /// </summary>
    public void SetCamera(Camera cam, bool now_active = true, bool prev_active = true)
    {
        if (m_use_camera != cam)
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

	public void SetDecideButtonCallback(Action callback)
	{
		mDecideButtonDelegate = callback;
	}

	public void SetCancelButtonCallback(Action callback)
	{
		mCancelButtonDelegate = callback;
	}

	public void SetSceneEndCallback(Action callback)
	{
		mSceneEndDelegate = callback;
	}

	public void SetSceneEndCancelCallback(Action callback)
	{
		mSceneEndCancelDelegate = callback;
	}

	public void DisableDecideButton()
	{
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(yes)");
		// Turns off only the yes button; no and the back key still close the dialog.
		cButtonUtl.ChangeButtonActive(button, false);
	}

	public void SetButtonTextYes(string text)
	{
		// The yes and no labels are "cmn_font(yes)" and "cmn_font(no)" under their buttons, unlike
		// the plain "cmn_font" label of the body text.
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(yes)/cmn_font(yes)");
		UILabel label = button.GetComponent<UILabel>();
		label.text = text;
	}

	public void SetButtonTextNo(string text)
	{
		UnityEngine.GameObject button = FindUIObject(mRootObjectName + "cmn_button07(no)/cmn_font(no)");
		UILabel label = button.GetComponent<UILabel>();
		label.text = text;
	}

    public void SetBackKeyEnable(bool flg)
    {
        m_back_key_enable = flg;
    }

	private void Decide()
	{
		// The flag is set before the callback and EndScene, so the end notification sees a
		// decision.
		mbDecide = true;

		if (mDecideButtonDelegate != null)
		{
			mDecideButtonDelegate();
		}

		string dialogName = "DialogYesNo";
		// A GUI object starting with "Common/errordialog" ends under "ErrorDialogYesNo", otherwise
		// under "DialogYesNo".
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogYesNo";
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
	}

	private void Cancel()
	{
		// Does not set mbDecide, so the cancel end callback follows this one.
		if (mCancelButtonDelegate != null)
		{
			mCancelButtonDelegate();
		}

		string dialogName = "DialogYesNo";
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogYesNo";
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);

	}

	private void OpenSupportMail()
	{
		// Inquiry setup runs only when the support button exists under the current window.
		GameObject go = FindUIObject(mRootObjectName + mButtonList[2].buttonName);
		if (go == null) return;
		cScrInquiry.SetInquiryForErrorDialog();
	}

	/** バックキー押下. */
	protected override void OnBackButton()
	{
        // Checked first, so a disabled back key does nothing even in Main.
        if(!m_back_key_enable)
        {
            return;
        }
        if (m_state == cScene.eState.Main && m_root != null )
        {
			// An enabled TweenScale means the window is still animating, and the press is ignored.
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
			
			// Plays the sound of the first button whose situation is not Decide, and at most one
			// sound, before routing to Cancel.
			cButtonExpand[] expand = m_root.GetComponentsInChildren<cButtonExpand>();
			if (expand != null)
			{
				foreach(cButtonExpand ex in expand)
				{
					if (ex.Situation != SoundController.SfxSituation.Decide)
					{
						ex.SendMessage("PlaySE");
						break;
					}
				}
			}
			
			SendMessage("Cancel");
		}
	}

}
