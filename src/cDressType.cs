/*
 * Defines the six dress slots and converts between them, numeric part regions and
 * ePartsRegionType. It also builds icon sprite names from a slot and a colour.
 */
using UnityEngine;

public class cDressType
{
	/// <summary>
	/// None has the same value as Max, 6, so any unmapped result from the converters also compares
	/// equal to None.
	/// </summary>
	public enum eDressType
	{
		Hair = 0,
		Body,
		Arm,
		Leg,
		Ribbon,
		Glasses,
		Max,

		None = Max
	}

	public static eDressType ConvertPartsRegionToDressType(int nReg)
	{
		// Regions 1 to 6 map in order to Hair through Glasses. Any other number, including 0,
		// returns Max.
		switch( nReg )
		{
		case 1:
			return eDressType.Hair;
		case 2:
			return eDressType.Body;
		case 3:
			return eDressType.Arm;
		case 4:
			return eDressType.Leg;
		case 5:
			return eDressType.Ribbon;
		case 6:
			return eDressType.Glasses;
		}

		return eDressType.Max;
	}

	/// <summary>
	/// EXT1 becomes Ribbon and EXT2 becomes Glasses. Any other region type returns Max.
	/// </summary>
	public static eDressType ConvertPartsRegionTypeToDressType(EvviNix.Game.Const.ePartsRegionType type)
	{
		eDressType returnType = eDressType.Max;
		switch (type)
		{
		case EvviNix.Game.Const.ePartsRegionType.HAIR:
			returnType = eDressType.Hair;
			break;
		case EvviNix.Game.Const.ePartsRegionType.BODY:
			returnType = eDressType.Body;
			break;
		case EvviNix.Game.Const.ePartsRegionType.ARMS:
			returnType = eDressType.Arm;
			break;
		case EvviNix.Game.Const.ePartsRegionType.LEGS:
			returnType = eDressType.Leg;
			break;
		case EvviNix.Game.Const.ePartsRegionType.EXT1:
			returnType = eDressType.Ribbon;
			break;
		case EvviNix.Game.Const.ePartsRegionType.EXT2:
			returnType = eDressType.Glasses;
			break;
		default:
			returnType = eDressType.Max;
			break;
		}

		return returnType;
	}

	/// <summary>
	/// Not a full inverse: Max/None and any other value become HAIR, so an unmapped region
	/// converted both ways comes back as HAIR.
	/// </summary>
	public static EvviNix.Game.Const.ePartsRegionType ConvertDressTypeToPartsRegionType(eDressType type)
	{
		EvviNix.Game.Const.ePartsRegionType returnType = EvviNix.Game.Const.ePartsRegionType.HAIR;
		switch (type)
		{
		case eDressType.Hair:
			returnType = EvviNix.Game.Const.ePartsRegionType.HAIR;
			break;
		case eDressType.Body:
			returnType = EvviNix.Game.Const.ePartsRegionType.BODY;
			break;
		case eDressType.Arm:
			returnType = EvviNix.Game.Const.ePartsRegionType.ARMS;
			break;
		case eDressType.Leg:
			returnType = EvviNix.Game.Const.ePartsRegionType.LEGS;
			break;
		case eDressType.Ribbon:
			returnType = EvviNix.Game.Const.ePartsRegionType.EXT1;
			break;
		case eDressType.Glasses:
			returnType = EvviNix.Game.Const.ePartsRegionType.EXT2;
			break;
		default:
			returnType = EvviNix.Game.Const.ePartsRegionType.HAIR;
			break;
		}

		return returnType;
	}

	/// <summary>
	/// The header picks the slot's sprite family and an unknown type uses the Hair header. For
	/// example, Body with "blue" gives "cmn_ico06_blue".
	/// </summary>
	public static string GetIconSpriteName(cDressType.eDressType type, string colorName)
	{

		string header = "cmn_ico05";
		switch (type)
		{
		case cDressType.eDressType.Hair:
			header = "cmn_ico05";
			break;
		case cDressType.eDressType.Body:
			header = "cmn_ico06";
			break;
		case cDressType.eDressType.Arm:
			header = "cmn_ico07";
			break;
		case cDressType.eDressType.Leg:
			header = "cmn_ico08";
			break;
		case cDressType.eDressType.Ribbon:
			header = "cmn_ico41";
			break;
		case cDressType.eDressType.Glasses:
			header = "cmn_ico42";
			break;
		default:
			header = "cmn_ico05";
			break;
		}

		// ここでカラー名が空なら、とりあえず "pink"
		string colorNameTmp = string.IsNullOrEmpty(colorName) ? "pink" : colorName;

		// For example, Arm with a null or empty colour gives "cmn_ico07_pink".
		return header + "_" + colorNameTmp;
	}
}
