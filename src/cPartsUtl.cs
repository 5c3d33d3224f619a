/*
 * Looks up part data by id and decides whether two owned parts may be merged. The name and
 * model-id lookups go through GetData. CheckBreakLimit and CheckSkillLevelUp compare two part
 * infos and, on a match, set a flag on both of them.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class cPartsUtl
{
	public static cPartsData GetData(string partsId)
	{
		return cDataContainerUtl.LoadData<cPartsData>(partsId);
	}

	public static string GetName(string partsId)
	{
		cPartsData Ret = GetData(partsId);
		// A part id with no loaded data yields a null name here, and GetModelId yields 0 for the
		// same case.
		if (Ret == null) { return null; }
		return Ret.Name;
	}

	public static int GetModelId(string partsId)
	{
		cPartsData Ret = GetData(partsId);
		if (Ret == null) { return 0; }
		return Ret.ModelId;
	}

	public static void RemoveSelect(List<cItemInfo> infoList)
	{
		foreach (cItemInfo Info in infoList)
		{
			if (Info == null)
			{
				continue;
			}

			Info.clrSelected();
		}
	}

	public static bool CheckBreakLimit(cPartsInfo parts0, cPartsInfo parts1)
	{
		if (parts0 == null)
		{
			return false;
		}

		if (parts1 == null)
		{
			return false;
		}
		
		// Infos that share a SlotNo are never paired, so a slot is not compared with itself.
		if (parts0.SlotNo == parts1.SlotNo)
		{
			return false;
		}
		
		// Only parts0's room to expand is checked: with the same ItemId, LevelExpanded 2 of
		// LevelExpandMax 3 passes, while 3 of 3 fails whatever parts1 holds.
		bool IsSameParts = (parts0.ItemId == parts1.ItemId && parts0.LevelExpanded < parts0.LevelExpandMax);
		if (IsSameParts)
		{
			parts0.orBreakLimit();
			parts1.orBreakLimit();
		}
		
		return IsSameParts;
	}

	public static bool CheckSkillLevelUp(cPartsInfo parts0, cPartsInfo parts1)
	{
		if (parts0 == null)
		{
			return false;
		}

		if (parts1 == null)
		{
			return false;
		}

		if (parts0.SlotNo == parts1.SlotNo) { return false; }

		// Each of parts0's three skills counts only if it is set, is not the text "null" and is
		// below its own level limit. It then matches if it equals any of parts1's three skill ids,
		// so a SkillId at level 5 of limit 5 is skipped even when parts1 shares it.
		bool IsSkillMatch = false;

		string skillIdO = parts0.SkillId;
		if (!cStringUtl.IsNullOrWhiteSpace(skillIdO) && skillIdO != "null")
		{
			if (parts0.SkillLevel < parts0.SkillLevelLimit)
			{
				IsSkillMatch |= (parts0.SkillId == parts1.SkillId);
				IsSkillMatch |= (parts0.SkillId == parts1.SkillId2);
				IsSkillMatch |= (parts0.SkillId == parts1.SkillId3);
			}
		}

		skillIdO = parts0.SkillId2;
		if (!cStringUtl.IsNullOrWhiteSpace(skillIdO) && skillIdO != "null")
		{
			if (parts0.SkillLevel2 < parts0.SkillLevelLimit2)
			{
				IsSkillMatch |= (parts0.SkillId2 == parts1.SkillId);
				IsSkillMatch |= (parts0.SkillId2 == parts1.SkillId2);
				IsSkillMatch |= (parts0.SkillId2 == parts1.SkillId3);
			}
		}

		skillIdO = parts0.SkillId3;
		if (!cStringUtl.IsNullOrWhiteSpace(skillIdO) && skillIdO != "null")
		{
			if (parts0.SkillLevel3 < parts0.SkillLevelLimit3)
			{
				IsSkillMatch |= (skillIdO == parts1.SkillId);
				IsSkillMatch |= (skillIdO == parts1.SkillId2);
				IsSkillMatch |= (skillIdO == parts1.SkillId3);
			}
		}

		if (IsSkillMatch == true)
		{
			parts0.orSkillLevelUp();
			parts1.orSkillLevelUp();
		}

		return IsSkillMatch;
	}
}
