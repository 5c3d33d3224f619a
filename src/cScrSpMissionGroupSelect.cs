/*
 * Mission group selection screen for special-event missions. It overrides the base screen's hooks
 * to report the SpEvent kind, not a normal mission, racing always allowed and no section type
 * list. Its switch-category name points at normal missions.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScrSpMissionGroupSelect : cScrMissionGroupSelect
{
	// ================================================================================ //
	// Override
	// ================================================================================ //
	override protected bool IsRaceOK()
	{
		return true;
	}

	override protected GameObject CreateCategoryButton( cInfoViewButtonCreator creator, cMissionCategoryInfo info )
	{
		// Special categories go to the creator's cSpMissionCategoryInfo overload, and others use
		// the general one.
		return ( info is cSpMissionCategoryInfo ) ? creator.CreateButton( info as cSpMissionCategoryInfo ) : creator.CreateButton( info ); 
	}

	override protected string GetChangeMissionCategoryName()
	{
		return GetObjName( EvviNix.Game.Const.eMissionKind.Normal );
	}

	override protected bool IsNormalMission()
	{
		return false;
	}
	
	override protected EvviNix.Game.Const.eMissionKind GetMissionKind()
	{
		return EvviNix.Game.Const.eMissionKind.SpEvent;
	}

	override protected List<cMissionCategoryInfo.eSectionType>	GetSectionTypeList()
	{
		return null;
	}
}
