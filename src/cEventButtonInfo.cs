/*
 * Holds the data for a scenario event button: the event, a select callback, its type, number,
 * new/unlock flags and condition text. Two subclasses fix the type. cSubEventButtonInfo always
 * creates a Conditional button with its own condition text. cDateEventButtonInfo always creates a
 * Date button with empty text. All values are read-only after construction.
 */
using UnityEngine;

public class cEventButtonInfo
{
	private zScn.oScnEvent				mScnEvent;
	private System.Action				mSelectCallback;
	private cScenarioManager.eScenarioEventType mType;
	private int							mNo;
	private bool						mbNew;
	private bool						mbUnlock;
	private bool						mbUnlockOK;
	private string						mConditionText;

	/// <summary>
	/// With only the first four arguments the button is unlocked, unlockable, of Progress type and
	/// has empty condition text.
	/// </summary>
	public cEventButtonInfo(zScn.oScnEvent scnEvent, System.Action selectCallback, int no, bool bNew, bool bUnlock = true, bool bUnlockOK = true, cScenarioManager.eScenarioEventType type = cScenarioManager.eScenarioEventType.Progress, string conditionText = "")
	{
		mScnEvent = scnEvent;
		mSelectCallback = selectCallback;
		mType = type;
		mNo = no;
		mbNew = bNew;
		mbUnlock = bUnlock;
		mbUnlockOK = bUnlockOK;
		mConditionText = conditionText;
	}

	public zScn.oScnEvent							ScnEvent	{get{return(mScnEvent);}}
	public System.Action							SelectCallBack	{get{return(mSelectCallback);}}
	public cScenarioManager.eScenarioEventType	Type		{get{return(mType);}}
	public int 										No			{get{return(mNo);}}
	public bool 									New			{get{return(mbNew);}}
	public bool 									Unlock		{get{return(mbUnlock);}}
	public bool 									UnlockOK	{get{return(mbUnlockOK);}}
	public string									ConditionText {get{return(mConditionText);}}
}

public class cSubEventButtonInfo : cEventButtonInfo
{
	/// <summary>
	/// Unlike the base constructor, every flag and the condition text must be passed explicitly
	/// here.
	/// </summary>
	public cSubEventButtonInfo(zScn.oScnEvent scnEvent, System.Action selectCallback, int no, bool bNew, bool bUnlock, bool bUnlockOK, string conditionText) : base(scnEvent, selectCallback, no, bNew, bUnlock, bUnlockOK, cScenarioManager.eScenarioEventType.Conditional, conditionText)
	{
	}
}

public class cDateEventButtonInfo : cEventButtonInfo
{
	/// <summary>
	/// A date button never carries condition text.
	/// </summary>
	public cDateEventButtonInfo(zScn.oScnEvent scnEvent, System.Action selectCallback, int no, bool bNew, bool bUnlock, bool bUnlockOK) : base(scnEvent, selectCallback, no, bNew, bUnlock, bUnlockOK, cScenarioManager.eScenarioEventType.Date, string.Empty)
	{
	}
}
