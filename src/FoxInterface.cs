/// <summary>
/// Static wrappers that report events to FoxPlugin: a conversion, a tutorial-clear LTV event, and a
/// purchase that sends an LTV with SKU and price parameters followed by a JPY purchase event.
/// </summary>
public class FoxInterface
{
	// コンバージョン
	public static void SendConversion ()
	{
		FoxPlugin.sendConversion("nanairorungirls://");
	}
	
	// ユーザーレベル変更
	public static void SendLTV_TutorialClear ()
	{
		int event_id = 0;
		
		// チュートリアルクリア 5359
		event_id = 5359;
		
		FoxPlugin.sendLtv(event_id);
	}
	
	// ナナイロダイヤ購入
	public static void SendLTV_BuyNanairoDiamond (string productID, string price)
	{
		int event_id = 0;
		
		event_id = 5360;
		
		// パラメータを追加
		FoxPlugin.addParameter("_sku", productID);
		FoxPlugin.addParameter("_price", price);
		
		// 登録
		FoxPlugin.sendLtv(event_id);
		
		// トランザクションイベントを送る
		string transaction_id = "purchase";
		// double.Parse throws on a non-numeric price, and by then the LTV has already been sent.
		FoxPlugin.sendEventPurchase( transaction_id, null, null, null, null, productID, double.Parse( price ), 1, "JPY" );
	}
}
