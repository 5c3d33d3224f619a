/*
 * An interim rating plus a parameter bonus. Every other argument is passed unchanged to the
 * cInterimRatingInfo constructor.
 */
using System.Collections.Generic;

public class cFinalRatingInfo : cInterimRatingInfo
{
	private int mParamBonus;

	public cFinalRatingInfo(cRatingInfo ratingInfo, uint term, cDollTurnInfo turnInfo, int param, List<uint> seasonHistory)
		:base(ratingInfo, term, turnInfo, seasonHistory)
	{
		mParamBonus = param;
	}

	public int ParamBonus{get{return(mParamBonus);}}
}
