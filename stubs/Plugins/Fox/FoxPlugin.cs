// Stand-in for the F.O.X ad-tracking plug-in: it sends nothing.
public class FoxPlugin
{
	public static void sendConversion(string url)
	{
	}

	public static void addParameter(string name, string value)
	{
	}

	public static void sendLtv(int eventId)
	{
	}

	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
	}
}
