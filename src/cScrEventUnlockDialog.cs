/*
 * Runs an unlock confirmation dialog for an event. Whoever opens it passes the event id, whether
 * unlocking is allowed and a callback through Setting. The starting phase holds the scene until
 * that call arrives. Init then fills in the condition text, the icon and the confirmation line,
 * and switches Yes off when unlocking is not allowed. Yes runs the callback and closes the dialog,
 * No only closes it, and scene end resets the settings so the next opening waits again.
 */
using System.Collections;
using UnityEngine;

public class cScrEventUnlockDialog : cScene
{
    private string mRootObjectName = "/Anchor(center)/center_scale/cmn_window01/";
    private string mTitleObjPath = "cmn_font(title)";
    private string mUnlockConfirmObjPath = "cmn_font";
    private string mUnlockIconObjPath = "UnLock/Sprite(cmn_ico_clear)"; 
    private string mUnlockTextObjPath = "UnLock/cmn_font(conditions)";
    private string mCoinTextObjPath = "Coin/cmn_font(coin)";
    private string mYesButtonObjPath = "/Anchor(center)/center_scale/cmn_button07(yes)";
	
	private bool m_setting = false;
	private int m_event_id = 0;
	private bool m_unlock_ok = false;
	private EventDelegate.Callback m_callback = null;

	public	override	void	ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );
		InitRoot( mGUIObjectNames[ 0 ] );
	}

	public	override	void	ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
		WaitSetting(listener);
	}
		
	public	override	void	SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );
		Init();
	}

	public	override	void	ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );
	}

	public	override	void	ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		base.ListenSceneShutdownWaitMessage( listener );
	}

	public	override	void	SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );
		// Clears the event id, the flag and the callback and marks the dialog as unset, so a
		// reopened dialog waits for a fresh Setting call.
		Setting(0, false, null);
		m_setting = false;
	}

	private void WaitSetting(IWaitListener listener)
	{
		StartCoroutine(co_WaitSetting(listener));
	}

	private IEnumerator co_WaitSetting(IWaitListener listener)
	{
		// Entering the listener holds the starting phase, and Exit releases it once m_setting is
		// true. If Setting is never called, the eleventh frame (loop_cnt 11 > 10) applies the
		// defaults: event 0, not allowed, no callback. The loop then ends at the next check.
		listener.Enter(this);
		int loop_cnt = 0;

		while (m_setting == false)
		{
			++loop_cnt;

			if (loop_cnt > 10)
			{
				Setting(0, false, null);
			}

			yield return null;
		}

		listener.Exit(this);
	}

	public void Setting(int event_id, bool unlock_ok, EventDelegate.Callback callback)
	{
		m_event_id = event_id;
		m_unlock_ok = unlock_ok;
		m_callback = callback;
		m_setting = true;
	}

	private void Init()
	{
		// The condition text is looked up by "event_condition." plus the event id, for example
		// "event_condition.5" for id 5.
		string text = cText.get("event_condition." + m_event_id);

		SetUnlockText(text, m_unlock_ok);
		SetUnlockConfirmContext(m_unlock_ok);

		cButtonUtl.AddButtonEvent("cmn_button07(yes)", this, "UnlockProcess");
		cButtonUtl.AddButtonEvent("cmn_button07(no)", this, "CloseWindow");
	}
	
	private void SetUnlockText(string conditionText, bool bUnlockOK)
	{
		string spriteName = bUnlockOK ? "cmn_ico_clear01" : "cmn_ico_clear02";

		GameObject uiObject = cGameObjectUtl.FindInChildren(m_root, mRootObjectName + mUnlockIconObjPath);
		cSpriteUtl.SetSprite(uiObject, spriteName);

		uiObject = cGameObjectUtl.FindInChildren(m_root, mRootObjectName + mUnlockTextObjPath);
		cNguiUtl.SetLabel(uiObject, conditionText);
	}

	private void SetUnlockConfirmContext(bool bUnlockOK)
	{
		cMenuTextManager manager = cMenuTextManager.GetManager();
		
		if (manager != null)
		{
			string[] texts = null;

			if (bUnlockOK == false)
			{
				texts = manager.GetMenuTexts("DateEventUnlockNG");
			}
			else
			{
                texts = manager.GetMenuTexts("DateEventUnlockOK");
			}
						
			string text = string.Format(texts[2], 100);
			GameObject uiObject = cGameObjectUtl.FindInChildren(m_root, mRootObjectName + mUnlockConfirmObjPath);
			cNguiUtl.SetLabel(uiObject, text);
        }

		GameObject yesObj = cGameObjectUtl.FindInChildren(m_root, mYesButtonObjPath);
		// The Yes button's active state follows bUnlockOK, so it is switched off when unlocking is
		// not allowed.
		cButtonUtl.ChangeButtonActive(yesObj, bUnlockOK, false);
	}

	private void UnlockProcess()
	{
		if (m_callback != null)
		{
			// The callback runs before the dialog scene ends. With a null callback Yes simply
			// closes the dialog.
			m_callback();
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Event, gameObject.name, false);	// ダイアログ閉じる
	}

	private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Event, gameObject.name, false);	// ダイアログ閉じる
	}
}
