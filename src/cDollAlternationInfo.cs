/*
 * Holds the result of a doll alternation: the level and status before it, the status after it, the
 * resulting doll id, a buy count and the skill list reduced to "id.level" strings. Every value
 * except DollUniqueNo is fixed in the constructor. DollUniqueNo has a public setter and is filled
 * in afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDollAlternationInfo
{
	private uint mDollUniqueNo;
	private uint mBuyCount;

	private List<string> mSkillStrList;

	private int mBeforeLevel;
	private cStatusInfo mBeforeStatusInfo;
	private cStatusInfo mAfterStatusInfo;
	private string mResultDollId;

	public cDollAlternationInfo(int beforeLevel, cStatusInfo beforeStatusInfo, cStatusInfo afterStatusInfo, string resultDollId, uint buyCount = 0, List<cSkillData> skillDataList = null)
	{
		mBeforeLevel = beforeLevel;
		mBeforeStatusInfo = beforeStatusInfo;
		mAfterStatusInfo = afterStatusInfo;
		mResultDollId = resultDollId;
		mBuyCount = buyCount;

		// A null skill list leaves mSkillStrList null, so mSkillStrs returns null rather than an
		// empty array.
		if(skillDataList != null)
		{
			cSkillData SkillData = null;
			mSkillStrList = new List<string>();
			for(int ListPos = 0; ListPos < skillDataList.Count; ListPos++)
			{
				SkillData = skillDataList[ListPos];
				// For example, SkillId 10 at SkillLevel 3 is stored as "10.3".
				mSkillStrList.Add(string.Format("{0}.{1}", SkillData.SkillId, SkillData.SkillLevel));
			}
		}
	}
	
	public uint DollUniqueNo{
		get{
			return(mDollUniqueNo);
		} set{
			mDollUniqueNo = value;
		}
	}

	public uint BuyCount{
		get{
			return(mBuyCount);
		}
	}

	public string[] mSkillStrs{
		get{
			// ToArray builds a new array on each read, so callers cannot change the stored list
			// through it.
			return(mSkillStrList == null ? null : mSkillStrList.ToArray());
		}
	}

	public int BeforeLevel{get{return mBeforeLevel;}}
	public cStatusInfo BeforeStatusInfo{get{return mBeforeStatusInfo;}}
	public cStatusInfo AfterStatusInfo{get{return mAfterStatusInfo;}}
	public string ResultDollId{get{return mResultDollId;}}
}
