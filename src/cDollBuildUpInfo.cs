/*
 * Immutable pair of a status snapshot and a level, both set once in the constructor.
 */
using UnityEngine;

public class cDollBuildUpInfo
{
	private cStatusInfo mStatusInfo = null;
	private int         mLevel      = 0;
	
	public cDollBuildUpInfo(cStatusInfo statusInfo, int level)
	{
		mStatusInfo = statusInfo;
		mLevel      = level;
	}

	public cStatusInfo StatusInfo{
		get{
			return(mStatusInfo);
		}
	}
	
	public int Level{
		get{
			return(mLevel);
		}
	}
}
