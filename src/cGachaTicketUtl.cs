/// <summary>
/// イベントチケット(ガチャチケット)ユーティリティ
/// An event ticket item id has the form "ticketId@count"; the ticket id alone keys the wallet and
/// the icons.
/// </summary>
public class cGachaTicketUtl
{
	// チケットIDを取得("ticket@3" → "ticket")
	public static string GetTicketId(string itemId)
	{
		if (string.IsNullOrEmpty(itemId))
		{
			return itemId;
		}
		int idx = itemId.IndexOf('@');
		return (idx < 0) ? itemId : itemId.Substring(0, idx);
	}

	// チケット名(チケット別の文言が無ければ汎用チケット名)
	public static string GetItemName(string itemId)
	{
		string result = cText.get("param_unit_text.TicketName_" + GetTicketId(itemId));
		if (string.IsNullOrEmpty(result))
		{
			result = cGeneralPanelInfo.GetItemName(EvviNix.Game.Const.eItemType.EVPT);
		}
		return result;
	}

	// チケット単位(チケット別の文言が無ければ汎用チケット単位)
	public static string GetItemUnit(string itemId)
	{
		string result = cText.get("param_unit_text.Ticket_" + GetTicketId(itemId));
		if (string.IsNullOrEmpty(result))
		{
			result = cGeneralPanelInfo.GetItemUnit(EvviNix.Game.Const.eItemType.EVPT);
		}
		return result;
	}
}
