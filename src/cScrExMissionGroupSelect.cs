/*
 * Mission group selection screen that lists only the Extra section and reports
 * eMissionKind.Normal. Race and normal-mission checks defer to the base screen.
 */
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// 出撃先詳細選択シーン
/// </summary>
public class cScrExMissionGroupSelect : cScrMissionGroupSelect
{
	protected override bool IsRaceOK()
	{
		return base.IsRaceOK();
	}

	protected override UnityEngine.GameObject CreateCategoryButton(cInfoViewButtonCreator creator, cMissionCategoryInfo info)
	{
		// The cast picks the CreateButton overload for cExMissionCategoryInfo; any other category
		// info uses the base-typed overload.
		return ((info is cExMissionCategoryInfo) == false) ?
					(creator.CreateButton(info, null)) :
					(creator.CreateButton((cExMissionCategoryInfo)info, null));
	}

	protected override string GetChangeMissionCategoryName()
	{
		return "MissionSelect";
	}

	protected override bool IsNormalMission()
	{
		return base.IsNormalMission();
	}

	protected override eMissionKind GetMissionKind()
	{
		return eMissionKind.Normal;
	}

	protected override List<cMissionCategoryInfo.eSectionType> GetSectionTypeList()
	{
		List<cMissionCategoryInfo.eSectionType> list = new List<cMissionCategoryInfo.eSectionType>();
		list.Add(cMissionCategoryInfo.eSectionType.Extra);
		return list;
	}
}
