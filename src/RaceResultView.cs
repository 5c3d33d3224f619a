/*
 * Draws one doll's row on the results screen, using values fixed at construction. Index chooses
 * which badge, time, doll-name and user-name objects get filled, so one instance serves one result
 * slot. Draw hides every child of the badge, then turns on only the winner or loser icon for that
 * slot. The time is written with two decimals, e.g. 9.876 becomes "09.88".
 */
using UnityEngine;

/// <summary>
/// 結果画面のドール単体用表示クラス
/// </summary>
public class RaceResultView
{	
	private int Index;
	private string DollName;
	private string UserName;
	private float RecordTime;
	private bool Winner;
	
	public RaceResultView( int idx, string dollName, string userName, float recordTime, bool winner )
	{	
		Index = idx;
		DollName = dollName;
		UserName = userName;
		RecordTime = recordTime;
		Winner = winner;
	}
	
	public void Draw( GameObject root )
	{	
		if ( root == null )
		{
			return;
		}
		
		// With no badge object the icons are skipped, but the labels are still written.
		var badge = root.transform.FindChild("badge" + Index);
		if ( badge != null )
		{
			TransformUtl.SetActiveChildren( badge, false );
			string spriteName = string.Format("Sprite(icon_{0}_{1})", Winner ? "winner" : "loser", Index);
			TransformUtl.SetActiveChild( badge, spriteName, true );
		}
		
		// タイム
		string timeName = string.Format("cmn_font(Time_{0})", Index);
		var timeTr = root.transform.FindChild(timeName);
		cNguiUtl.SetLabel( timeTr, RecordTime.ToString("00.00") );
		
		// ドール名
		string dollNameName = string.Format("cmn_font(Dollname_{0})", Index);
		var nameTr = root.transform.FindChild(dollNameName);
		cNguiUtl.SetLabel( nameTr, DollName );
		
		// ユーザー名
		string userNameName = string.Format("Sprite(cmn_bg22)/cmn_font(Username_{0})", Index);
		var usernameTr = root.transform.FindChild(userNameName);
		cNguiUtl.SetLabel( usernameTr, UserName );
		
	}
}
