/*
 * Shows the takeover code this device has already been issued. When the scene starts, the stored
 * transfer ID, password and expiry are copied into labels. OpenMail fills a mail template from the
 * same stored values, and both paths format the expiry through GetTakeoverLimit. Closing, by
 * button or back key, only ends the scene.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
///
/// cScrTransferBefore
/// コードで引継ぐ（引継前）
///
///////////////////////////////////////////////////////////////////////////
public class cScrTransferBefore : cScene
{
    /// <summary>
    /// Child names under mRootObjectName, paired with the method cButtonUtl calls for each button.
    /// </summary>
    cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
		new cScene.cButtonEvent("close_window",	"Close"),
		new cScene.cButtonEvent("cmn_button07(mail)",	"OpenMail"),
    };

    private string mRootObjectName = "Home/transfer01/" + "Anchor(center)/center_scale/cmn_window01/";
	private string mIdObjectName = "ID/UISlicedSprite/cmn_font(id)";
	private string mPassObjectName = "PASS/UISlicedSprite/cmn_font(pass)";
	private string mLimitObjectName = "cmn_button07(mail)/cmn_font(limit)";

	public cScrTransferBefore()
		: base()
	{
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		if (this.mGUIObjectNames != null &&
		    this.mGUIObjectNames.Length > 0) {
			this.InitRoot(this.mGUIObjectNames[0]);		
		}
	}
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);		
	}
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		foreach(cScene.cButtonEvent pBtnEvent in this.mButtonList) {
			cButtonUtl.AddButtonEvent(this.mRootObjectName + pBtnEvent.buttonName, this, pBtnEvent.methodName);
		}
		
		this.Init();
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}
	
	private void Init()
	{
		InitLabel();
	}

	/// <summary>
	/// Reads the stored takeover info once and pushes the ID, password and formatted expiry into
	/// their labels.
	/// </summary>
	private void InitLabel()
	{
		SystemData.Comm.TakeoverInfo pTakeover = SysDataManager.Get<SystemData.CommData>().takeover;
		InitIdText(pTakeover.userID.Val);
		InitPassText(pTakeover.pass.Val);
		nLibAccess.DateTime expirationNlib = pTakeover.GetExpirationDateTime();
		InitLimitText(GetTakeoverLimit(expirationNlib));
	}
	private void InitIdText(string id)
	{
		UILabel pUILabel = FindUILabel(this.mRootObjectName + this.mIdObjectName);
		if (pUILabel == null) {
			return;
		}
		
		pUILabel.text = id;
	}
	private void InitPassText(string pass)
	{
		UILabel pUILabel = FindUILabel(this.mRootObjectName + this.mPassObjectName);
		if (pUILabel == null) {
			return;
		}
		
		pUILabel.text = pass;
	}
	private void InitLimitText(string limit)
	{
		UILabel pUILabel = FindUILabel(this.mRootObjectName + this.mLimitObjectName);
		if (pUILabel == null) {
			return;
		}

		// Menu text index 2 is a format string whose {0} receives the formatted limit.
		string[] limitInfo = cMenuTextManager.GetManager().GetMenuTexts("TransferBefore");
		if (limitInfo == null) {
			return;
		}
		pUILabel.text = string.Format(limitInfo[2], limit);
	}

	private void OpenMail()
	{
		// Index 1 is the mail title. Index 2 is a template where {0} is the ID, {1} the password
		// and {2} the formatted limit. cUtl.OpenMail receives an empty first argument.
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("TransferBeforeMail");
		if (pMenuText == null) {
			return;
		}

		string title = pMenuText[1];
		SystemData.Comm.TakeoverInfo pTakeover = SysDataManager.Get<SystemData.CommData>().takeover;
		nLibAccess.DateTime expirationNlib = pTakeover.GetExpirationDateTime();
		string text = string.Format(pMenuText[2],
		                            pTakeover.userID.Val,
		                            pTakeover.pass.Val,
				                    GetTakeoverLimit(expirationNlib));
		cUtl.OpenMail(string.Empty, title, text);
	}

	/// <summary>
	/// Returns an empty string for null. Otherwise it parses the time, adds nine hours and formats
	/// it as year/month/day hour:minute, where only the minutes are zero-padded. Example: a parsed
	/// time of 18:05 becomes 3:05 on the following day and is shown as "3:05" after the date.
	/// </summary>
	private string GetTakeoverLimit(nLibAccess.DateTime nlibTime)
	{
		if(nlibTime == null)
		{
			return string.Empty; //ありえない。
		}

		System.DateTime date = nlibTime.Parse();
		date = date.AddHours(9);
		
		return string.Format("{0}/{1}/{2} {3}:{4:D2}", date.Year,date.Month, date.Day, date.Hour, date.Minute);
	}
	
	private void Close()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferBefore", "OnEndScene", string.Empty);
	}


	protected override void OnBackButton()
	{
		if(this.m_state == eState.Main)
		{
			if(this.m_root != null)
			{
				TweenScale[] tws = this.m_root.GetComponentsInChildren<TweenScale>();
				if(tws != null)
				{
					foreach(TweenScale tw in tws)
					{
						if(tw.enabled == true)
						{
							return;
						}
					}
				}

				// Because of the break, only the first button whose Situation is not Decide plays
				// its sound.
				cButtonExpand[] cbes = this.m_root.GetComponentsInChildren<cButtonExpand>();
				if (cbes != null)
				{
					foreach (cButtonExpand it in cbes)
					{
						if (it.Situation != SoundController.SfxSituation.Decide)
						{
							it.SendMessage("PlaySE");
							break;
						}
					}
				}
				// Any enabled TweenScale returned earlier, so Close runs only when no scale tween
				// is active.
				this.SendMessage("Close");
			}
		}	
	}
}
