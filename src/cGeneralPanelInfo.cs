/*
 * Item info for panels showing a currency, material, ticket or memory entry, whose text depends on
 * its stored item type. Names and units come from cText keys chosen by type. When a type is
 * unlisted or its lookup returns empty, the generic item text is used instead.
 */
using UnityEngine;
using GameSys.Data.IDB.Impl;

public class cGeneralPanelInfo : cItemInfo {

	public cGeneralPanelInfo(EvviNix.Game.Const.eItemType iconType, string itemId) : base(string.Empty) {
		IconType = iconType;
		uint	num;
		// The itemId string is parsed as a number into ItemNum. Text that is not a uint leaves 0:
		// "25" gives 25, and "abc" gives 0.
		uint.TryParse(itemId, out num);
		ItemNum = num;
	}

	private EvviNix.Game.Const.eItemType		IconType
	{ get; set; }	// アイテムアイコン種別

	public int				Num
	{ get { return (int)ItemNum; } set { ItemNum = (uint)value; } }	// 所持数
	public override EvviNix.Game.Const.eItemType		ItemType
	{ get { return IconType; } }
	public override string	Name//アイテム名
	{ get { return GetItemName(IconType); } }

	public override string MakeItemInfoText() {
		string ret = string.Empty;
		switch(IconType) {
			case EvviNix.Game.Const.eItemType.invalid:
			case EvviNix.Game.Const.eItemType.non:
			case EvviNix.Game.Const.eItemType.PART:
			case EvviNix.Game.Const.eItemType.MTRL:
			case EvviNix.Game.Const.eItemType.FCN:
			case EvviNix.Game.Const.eItemType.GCN:
			case EvviNix.Game.Const.eItemType.GPT:
			case EvviNix.Game.Const.eItemType.FMDL:
			case EvviNix.Game.Const.eItemType.GTIC:
			case EvviNix.Game.Const.eItemType.EVPT:
				// Counted kinds append ×, the count and the unit text, so a count of 5 adds ×5
				// followed by the unit.
				ret = base.MakeItemInfoText() + "×" + Num + GetItemUnit(ItemType);
				break;
			case EvviNix.Game.Const.eItemType.SCEN:
				// For memories, ItemNum is an event number used to look up event_title text, not a
				// count. Types not listed return empty.
				ret = base.MakeItemInfoText() + ":" + cText.get("event_title." + ItemNum);
				break;
		}
		return ret;
	}

	public static string GetItemName(EvviNix.Game.Const.eItemType itemType)//アイテム名
	{
		string result = string.Empty;
		switch(itemType) {
			case EvviNix.Game.Const.eItemType.invalid:
			case EvviNix.Game.Const.eItemType.non:
			case EvviNix.Game.Const.eItemType.PART:
			case EvviNix.Game.Const.eItemType.MTRL:
				result = cText.get("param_unit_text.ItemName");
				break;
			case EvviNix.Game.Const.eItemType.FCN://ジェム
				result = cText.get("param_unit_text.JemName");
				break;
			case EvviNix.Game.Const.eItemType.GCN://コイン
				result = cText.get("param_unit_text.CoinName");
				break;
			case EvviNix.Game.Const.eItemType.GPT://ポイント
				result = cText.get("param_unit_text.PointName");
				break;
			case EvviNix.Game.Const.eItemType.FMDL://メダル
				result = cText.get("param_unit_text.MedalName");
				break;
			case EvviNix.Game.Const.eItemType.GTIC: //チケット
			case EvviNix.Game.Const.eItemType.EVPT: //VPt追加に伴い拡張性を持たせるためenum名 = チケットに変更。だが、中身はVPtとしての使用を継続する。
				result = cText.get("param_unit_text.TicketName");
				break;
			case EvviNix.Game.Const.eItemType.SCEN://思い出
				result = cText.get("param_unit_text.DateName");
				break;
		}// switch
		// This fallback also covers lookups that return empty text, not only unlisted types.
		if(string.IsNullOrEmpty(result)) {
			result = cText.get("param_unit_text.ItemName");
		}
		return result;
	}

	public static string GetItemUnit(EvviNix.Game.Const.eItemType itemType)//アイテム所持個数単位
	{
		string result = string.Empty;
		// Uses the same grouping as GetItemName, with GTIC and EVPT sharing the ticket unit.
		switch(itemType) {
			case EvviNix.Game.Const.eItemType.invalid:
			case EvviNix.Game.Const.eItemType.non:
			case EvviNix.Game.Const.eItemType.PART:
			case EvviNix.Game.Const.eItemType.MTRL:
				result = cText.get("param_unit_text.Item");
				break;
			case EvviNix.Game.Const.eItemType.FCN://ジェム
				result = cText.get("param_unit_text.Jem");
				break;
			case EvviNix.Game.Const.eItemType.GCN://コイン
				result = cText.get("param_unit_text.Coin");
				break;
			case EvviNix.Game.Const.eItemType.GPT://ポイント
				result = cText.get("param_unit_text.Point");
				break;
			case EvviNix.Game.Const.eItemType.FMDL://メダル
				result = cText.get("param_unit_text.Medal");
				break;
			case EvviNix.Game.Const.eItemType.GTIC: //チケット
			case EvviNix.Game.Const.eItemType.EVPT: //VPt追加に伴い拡張性を持たせるためenum名 = チケットに変更。だが、中身はVPtとしての使用を継続する。
				result = cText.get("param_unit_text.Ticket");
				break;
			case EvviNix.Game.Const.eItemType.SCEN://思い出
				result = cText.get("param_unit_text.Date");
				break;
		}// switch
		if(string.IsNullOrEmpty(result)) {
			result = cText.get("param_unit_text.Item");
		}
		return result;
	}

}
