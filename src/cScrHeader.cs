/*
 * Header bar scene whose data comes from jems, crystals, stamina, and the main doll's name, turn
 * and condition. OnUpdate only raises mbUpdate. SceneUpdate then tries to build a cHeaderInfo
 * every frame until it succeeds and hands it to the view, so a request made before the managers or
 * a main doll exist is served once they do.
 */
using UnityEngine;

public class cScrHeader : cScene
{
	public cHeaderInfoView mHeaderInfoView = new cHeaderInfoView();
	private GameObject mUIObj;
	private bool mbUpdate = true;
	
	private cMenuDollManager mMenuDollManager;
	private cUserDataManager mUserDataManager;
	
	/// <summary>
	/// Destroys the header's UI list and ends the Header scene; does nothing when no header scene
	/// object exists.
	/// </summary>
	public static void Error()
	{
		GameObject header = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Navigation, "Header");
		if (header == null)
		{
			return;
		}
		cScrHeader _header = header.GetComponent<cScrHeader>();
		_header.DestroyUIList();
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Navigation, "Header", false);
	}
	
	public void OnUpdate()
	{
		this.mbUpdate = true;
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		this.Init();
	}
	
	protected override void SceneUpdate()
	{
		if (this.mbUpdate && this.SetHeadInfoView())
		{
			this.mbUpdate = false;
		}
	}
	
	private void Init()
	{
		this.mMenuDollManager = cMenuDollManager.GetManager();
		this.mUserDataManager = cUserDataManager.GetManager();
		this.OnUpdate();
	}
	
	private cHeaderInfo CreateHeaderInfo()
	{
		// A missing manager is fetched again, but this frame still yields null, so the header
		// fills in on a later update.
		if (this.mMenuDollManager == null)
		{
			this.mMenuDollManager = cMenuDollManager.GetManager();
			return null;
		}
		if (this.mUserDataManager == null)
		{
			this.mUserDataManager = cUserDataManager.GetManager();
			return null;
		}
		cMenuDoll mainDoll = this.mMenuDollManager.GetMainDoll();
		if (mainDoll == null)
		{
			return null;
		}
		cMenuDollParameterInfo paramInfo = mainDoll.ParamInfo;
		cDollTurnInfo turnInfo = paramInfo.TurnInfo;
		int ratingDispDay = (turnInfo != null) ? turnInfo.GetRatingDispDay() : 0;
		// The rating count plus one, capped at 4: a count of 5 gives 4, no turn info gives 1, and
		// alternation overrides it with -1.
		int num = ((turnInfo != null) ? turnInfo.GetRatingDispNum() : 0) + 1;
		if (num > 4)
		{
			num = 4;
		}
		if (cMenuManager.GetManager().IsAlternation())
		{
			num = -1;
		}
		return new cHeaderInfo(this.mUserDataManager.GetJem(), this.mUserDataManager.GetCrystal(), paramInfo.Name, (cTurnInfo)paramInfo.TurnInfo, new cGameTurnInfo(this.mUserDataManager.GetGameDateTimeInfoNowTurn()), paramInfo.ConditionInfo, this.mUserDataManager.GetStaminaNow(), ratingDispDay, num);
	}
	
	private bool SetHeadInfoView()
	{
		cHeaderInfo headerInfo = this.CreateHeaderInfo();
		if (headerInfo != null)
		{
			// The UI object is looked up once from the first GUI object name and then reused.
			if (this.mUIObj == null)
			{
				this.mUIObj = this.FindUIObject(this.mGUIObjectNames[0]);
			}
			this.mHeaderInfoView.SetHeaderInfo(headerInfo, this.mUIObj);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Updates only the date part, optionally without animation; skipped when the header data
	/// cannot be built yet.
	/// </summary>
	public void SetDateInfo(bool no_anim)
	{
		cHeaderInfo headerInfo = this.CreateHeaderInfo();
		if (headerInfo != null)
		{
			if (this.mUIObj == null)
			{
				this.mUIObj = this.FindUIObject(this.mGUIObjectNames[0]);
			}
			this.mHeaderInfoView.SetDateInfo(this, headerInfo, this.mUIObj, no_anim);
		}
	}
	
	public GameObject ShowNewSeasonBanner()
	{
		return this.mHeaderInfoView.ShowNewSeasonBanner();
	}
}
