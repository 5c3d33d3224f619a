/*
 * Read-only record of a doll's name, its level before and after, the NextExp value and status
 * snapshots before and after. Every value comes from the constructor and none has a setter, so
 * each result needs a new instance.
 */
using UnityEngine;

public class cDollResultInfo
{
	private string mDollName;

	private int mBeforeLevel;
	private int mAfterLevel;
	private int mNextExp;

	private cStatusInfo mBeforeStatus;
	private cStatusInfo mAfterStatus;

	public cDollResultInfo(string name, int beforeLevel, int afterLevel,int nextExp, cStatusInfo beforeStatus, cStatusInfo afterStatus)
	{
		mDollName = name;
		mBeforeLevel = beforeLevel;
		mAfterLevel = afterLevel;
		mNextExp = nextExp;
		mBeforeStatus = beforeStatus;
		mAfterStatus = afterStatus;
	}

	public string DollName{get{ return(mDollName); }}
	public int BeforeLevel{get{ return(mBeforeLevel); }}
	public int AfterLevel{get{ return(mAfterLevel); }}
	public int NextExp{get{ return(mNextExp); }}

	public cStatusInfo BeforeStatus{get{ return(mBeforeStatus); }}
	public cStatusInfo AfterStatus{get{ return(mAfterStatus); }}
}
