/*
 * Read-only record of a doll evolution: the level and status before it, the status after it and
 * the recipe used. The after-status is a cMenuDollStatusInfo, not the cStatusInfo used for the
 * before-status. All four values are set once in the constructor and have no setters.
 */
using UnityEngine;

public class cDollEvolutionInfo
{
	private int mBeforeLevel;
	private cStatusInfo mBeforeStatusInfo;
	private cMenuDollStatusInfo mAfterStatusInfo;
	private cDollEvolutionRecipeInfo mDollRecipe;

	public cDollEvolutionInfo(int beforeLevel, cStatusInfo beforeStatusInfo, cMenuDollStatusInfo afterStatusInfo, cDollEvolutionRecipeInfo dollRecipe)
	{
		mBeforeLevel = beforeLevel;
		mBeforeStatusInfo = beforeStatusInfo;
		mAfterStatusInfo = afterStatusInfo;
		mDollRecipe = dollRecipe;
	}

	public int BeforeLevel{get{return mBeforeLevel;}}
	public cStatusInfo BeforeStatusInfo{get{return mBeforeStatusInfo;}}
	public cMenuDollStatusInfo AfterStatusInfo{get{return mAfterStatusInfo;}}
	public cDollEvolutionRecipeInfo DollRecipe{get{return mDollRecipe;}}
}
