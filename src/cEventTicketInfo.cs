/*
 * Item info for an event ticket built from an id string. The base item id comes from
 * cGachaTicketUtl.GetTicketId, and a count after "@" sets ItemNum. Name, unit and icon atlas are
 * all resolved through the ticket and icon utilities.
 */
using UnityEngine;

public class cEventTicketInfo : cItemInfo
{
	public cEventTicketInfo(string itemId) : base( cGachaTicketUtl.GetTicketId( itemId ))
	{
		string[] items = itemId.Split('@');
		// Only a string with exactly one "@" sets the count, e.g. "X@3" gives 3. A non-numeric
		// count gives 0 through TryParse.
		if( items.Length == 2 )
		{
			uint num = 0;
			uint.TryParse( items[1 /* 枚数 */], out num );
			ItemNum = num;
		}
	}

	/// <summary>内部タイプ</summary>
	public override EvviNix.Game.Const.eItemType ItemType { get { return EvviNix.Game.Const.eItemType.EVPT; } }
	/// <summary>アイテムの名前</summary>
	public override string Name { get { return cGachaTicketUtl.GetItemName( ItemId ); } }
	/// <summary>アイテムアイコンのアトラス</summary>
	public override UIAtlas IconAtlas
		{
		get
			{
			// The general icon atlas is initialised before it is fetched from the atlas manager.
			cIconUtl.InitGeneralIconAtlas();
			return cAtlasManager.GetManager().GetAtlas(cAtlasManager.eAtlasType.GeneralIcon);
			}
		}

	/// <summary>概要</summary>
	public override string MakeItemInfoText() {
		// Appends "×" with the count and the ticket's unit to the base text.
		return base.MakeItemInfoText()
			+ "×" + ItemNum
			+ cGachaTicketUtl.GetItemUnit( ItemId );
		}
}
