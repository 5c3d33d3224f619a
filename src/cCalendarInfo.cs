using UnityEngine;

/// <summary>
/// カレンダー情報.
/// </summary>
public class cCalendarInfo
{
	// ******** ******** ******** ******** 

	public cCalendarInfo( cGameTurnInfo info )
	{
		// Keeps the reference passed in; null is accepted and returned as is.
		this.mGameTurnInfo = info;
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// ゲーム内ターン情報を返す.
	/// </summary>
	/// <value>The menu game turn info.</value>
	public cGameTurnInfo GameTurnInfo { get { return this.mGameTurnInfo; } }

	// ******** ******** ******** ******** 

	private cGameTurnInfo mGameTurnInfo;
}
