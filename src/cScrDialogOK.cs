/*
 * Runs a one-button OK dialog scene. In the starting phase it binds m_root and rebuilds
 * mRootObjectName from the first GUI object name, and it plays the open sound. At the start
 * notification it wires the OK and support-mail buttons to methods by name, then forces the UI
 * camera on after saving its prior state. Pressing OK, or the back key once no scale tween is
 * running, runs the decide callback and asks the scene loader to end the dialog. Ending restores
 * the camera, and the final end notification destroys spawned effects before it calls the
 * scene-end callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class cScrDialogOK : cScrDialogBase
{
	private Action mDecideButtonDelegate = null;
	private Action mSceneEndDelegate = null;

	private bool mbEnableCamera = false;

	/// <summary>
	/// Label names are relative to mRootObjectName; SetText and SetFontSize skip any label that is
	/// not found, so a window without a date label still works.
	/// </summary>
	private string mTitleObjectName = "cmn_font(title)";
	private string mTextObjectName = "cmn_font";
	private string mDateObjectName = "cmn_font(date)";

	/// <summary>
	/// This is the default window path; ListenSceneStartingWaitMessage overwrites it, so label
	/// lookups made before that phase use this default.
	/// </summary>
	private string mRootObjectName = "Common/dialog01/Anchor(center)/center_scale/cmn_window01/";

	/// <summary>
	/// Each entry pairs a button path under mRootObjectName with the private method its press
	/// invokes by name; OpenSupportMail reads entry 1 by index, so the order matters.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
	{
		new cScene.cButtonEvent("cmn_button07(ok)",					"Decide"),
		new cScene.cButtonEvent("SupportMailRoot/cmn_button07(support)",	"OpenSupportMail"),
	};
	
	/// <summary>
	/// Held only until shutdown, when its IsEndProcessing is set to true and the reference is
	/// dropped.
	/// </summary>
	private cScrFriendConfirm scrFriendConfirm = null;
	
	public cScrFriendConfirm ScrFriendConfirm
	{
		get
		{
			return scrFriendConfirm;
		}
		set
		{
			scrFriendConfirm = value;
		}
	}
	
	// エフェクトリスト.
	private List<GameObject> EffectList = new List<GameObject>();

	public virtual void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		// For a first GUI object name N, the window path becomes
		// "N/Anchor(center)/center_scale/cmn_window01/", so every later lookup follows the actual
		// dialog object.
		InitRoot(mGUIObjectNames[0]);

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
		
		// Saves the camera's state before forcing it on, so ListenSceneEndingWaitMessage can put
		// it back instead of leaving it on.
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
		
		// Leaves all three labels blank after shutdown, so this showing's text does not stay on
		// the window object.
		SetText(string.Empty, string.Empty, string.Empty);
		
		if (scrFriendConfirm != null)
		{
			scrFriendConfirm.IsEndProcessing = true;
			scrFriendConfirm = null;
		}
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		// エフェクト削除.
		if(EffectList != null)
		{
			foreach(GameObject Effect in EffectList)
			{
				// Entries already destroyed elsewhere compare equal to null in Unity and are
				// skipped.
				if(Effect == null)
				{
					continue;
				}
				UnityEngine.Object.Destroy(Effect);
			}
		}
		
		// The scene-end callback runs after the effects are gone and before the base end
		// notification.
		if (mSceneEndDelegate != null)
		{
			mSceneEndDelegate();
		}

		base.SceneEndNortifyMessage(listener);
	}

	/// <summary>
	/// The date defaults to empty, so a two-argument call clears any date shown earlier.
	/// </summary>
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
	/// A call with no arguments applies sizes 36, 24 and 20 to the title, text and date labels.
	/// </summary>
	public void SetFontSize(int title = 36, int text = 24, int date = 20)
	{
		UILabel UILabel = FindUILabel(mRootObjectName + mTitleObjectName);
		if (UILabel != null)
		{
			UILabel.fontSize = title;
		}
		UILabel = FindUILabel(mRootObjectName + mTextObjectName);
		if (UILabel != null)
		{
			UILabel.fontSize = text;
		}
		UILabel = FindUILabel(mRootObjectName + mDateObjectName);
		if (UILabel != null)
		{
			UILabel.fontSize = date;
		}
	}

	public void SetDecideButtonCallback(Action callback)
	{
		mDecideButtonDelegate = callback;
	}

	public void SetSceneEndCallback(Action callback)
	{
		mSceneEndDelegate = callback;
	}

	private void Decide()
	{
		// The decide callback runs before EndScene, so it can still read the dialog before the
		// dialog closes.
		if (mDecideButtonDelegate != null)
		{
			mDecideButtonDelegate();
		}

		string dialogName = "DialogOK";
		// A dialog whose GUI object starts with "Common/errordialog" ends under "ErrorDialogOK";
		// any other dialog ends under "DialogOK".
		if (mGUIObjectNames[0].StartsWith("Common/errordialog"))
		{
			dialogName = "ErrorDialogOK";
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, dialogName);
	}

	private void OpenSupportMail()
	{
		// Inquiry setup runs only when the support button exists under the current window.
		GameObject go = FindUIObject(mRootObjectName + mButtonList[1].buttonName);
		if (go == null) return;
		cScrInquiry.SetInquiryForErrorDialog();
	}
	
	// エフェクトを画面に表示する
	public void CreateEffect(string effectName)
	{
		// The prefab is looked up by name under the Common prefab folder; if no prefab has that
		// name, the method returns and nothing is spawned.
		UnityEngine.Object resObj = Resources.Load(string.Format("Prefabs/Gui/Menu/Scenes/Common/{0}", effectName));
		if (resObj == null)
		{
			return;
		}
			
		GameObject Effect = UnityEngine.Object.Instantiate(resObj) as GameObject;
		GameObject parentObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale");
		// The effect is parented under center_scale and recorded, so SceneEndNortifyMessage
		// destroys it when the dialog ends.
		TransformUtl.Reset(Effect.transform, parentObject.transform);
		EffectList.Add(Effect);
	}

	protected override GameObject GetEffectRootObject()
	{
		// Returns the same center_scale object that CreateEffect uses as its parent.
		return FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale");
    }

	protected override void OnBackButton()
	{
		if (m_state == cScene.eState.Main && m_root != null)
		{
			// Any enabled TweenScale means the window is still animating, so the back key is
			// ignored until every tween has stopped.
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
				// Plays the first expand button's sound, as a real tap would.
				expand.SendMessage("PlaySE");
			}
			
			// SendMessage reaches the private Decide by name, so the back key takes exactly the
			// same path as the OK button.
			SendMessage("Decide");
		}
	}
}
