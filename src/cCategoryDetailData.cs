/*
 * A ScriptableObject record with three serialized values, a category ID string and two integers.
 * Unity stores the values, and the properties read them or overwrite them freely.
 */
using UnityEngine;

[System.Serializable]
public class cCategoryDetailData : ScriptableObject
{
	// ------------ ReadOnly Field  ------------ 
	[SerializeField] private string		mCategoryId;	// カテゴリID
	[SerializeField] private int		mEventId;		// 多次元文字列ID
	[SerializeField] private int		mAddDayDisp;	// 加算表示日数

	// ------------ Property     ------------ 
	//  カテゴリID
	public string CategoryId
	{
		get{ return mCategoryId; }
		set{ mCategoryId = value; }
	}
	// 多次元文字列ID
	public int EventId
	{
		get{ return mEventId; }
		set{ mEventId = value; }
	}
	// 加算表示日数
	public int AddDayDisp
	{
		get{ return mAddDayDisp; }
		set{ mAddDayDisp = value; }
	}
}
