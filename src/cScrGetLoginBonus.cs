/*
 * Shows the login bonus received dialog. At start it locates or attaches a cLoginBonusInfoView in
 * the dialog window, copies mLoginInfo from the normal or event bonus scene found under
 * Scene/Home, and plays the open sound. After the base start notification, its OK button is bound
 * to CloseWindow, which ends this scene in the Home group.
 */
using UnityEngine;

/// <summary>
/// ログインボーナス受け取りダイアログ制御用クラス
/// </summary>
public class cScrGetLoginBonus : cScene
{
	/// <summary>
	/// The button path is relative to the first GUI root; SceneStartNortifyMessage prefixes it with
	/// mGUIObjectNames[0] before binding.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
                new cScene.cButtonEvent("/Anchor(center)/center_scale/cmn_window01/cmn_button07(ok)", 
                                        "CloseWindow")
	};

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

    /// <summary>
    /// ===========================================================================
    ///   開始
    /// ===========================================================================
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

        //　ログインボーナス情報の上書き。
        cLoginBonusInfoView infoView = GetLoginBonusInfoView();
        // Without an info view nothing is copied, and the open sound is skipped as well.
        if (infoView == null )
            return;

        cScrLoginBonus scrLoginBonus = null;
        string gObjPath = "NormalLoginBonus";
        cLoginBonusCheck checker = UnityEngine.GameObject.Find("LoginBonusCheck").GetComponent<cLoginBonusCheck>();
        // An EVENT type bonus reads from EventLoginBonus; a missing checker component or any other
        // type falls back to NormalLoginBonus.
        if (checker != null && checker.Type == EvviNix.Game.Const.eLoginBonusType.EVENT)
        {
            gObjPath = "EventLoginBonus";
        }
        scrLoginBonus = GameObject.Find("Scene/Home/" + gObjPath).GetComponent<cScrLoginBonus>();
        if (scrLoginBonus != null)
        {
            infoView.SetLoginBonusInfo(scrLoginBonus.mLoginInfo);
        }

        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
	}

    /// <summary>
    ///   リスナー付加が終わった時に呼び出される関数
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		foreach (cScene.cButtonEvent methodMap in mButtonList)
		{
			cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + methodMap.buttonName, this, methodMap.methodName);
		}
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

    /// <summary>
    /// ボタン押す時
    /// </summary>
    private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "GetLoginBonus", false);
	}

    private cLoginBonusInfoView GetLoginBonusInfoView()
	{
		GameObject infoViewRoot = FindUIObject(mGUIObjectNames[0]);
		if (infoViewRoot == null)
		{
			return null;
		}
		// An existing view anywhere under the root is reused, and one is added to the window
		// object only when none exists, so repeated starts do not stack components.
		cLoginBonusInfoView infoView = infoViewRoot.GetComponentInChildren<cLoginBonusInfoView>();
		if (infoView != null)
		{
			return infoView;
		}
		Transform infoViewParent = infoViewRoot.transform.FindChild("Anchor(center)/center_scale/cmn_window01");
		// Returns null when the window path is absent, which makes the caller skip the copy.
		if (infoViewParent == null)
		{
			return null;
		}
		infoView = infoViewParent.gameObject.AddComponent<cLoginBonusInfoView>();
		return infoView;
	}
}
