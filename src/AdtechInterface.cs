/// <summary>
/// アドテック連携
/// Sends the game's tracking events through the ad-tracking plug-in.
/// </summary>
public class AdtechInterface
{
	// ログイン
	public static void AdtechLogin ()
	{
		AdtechStudioPlugin.send("login");
	}

	// チュートリアル完了
	public static void AdtechTutorial ()
	{
		AdtechStudioPlugin.send("tutorial");
	}

	// ショップ表示
	public static void AdtechShopOpen ()
	{
		AdtechStudioPlugin.send("shop_open");
	}

	// 課金(価格)
	public static void AdtechPaid (string price)
	{
		AdtechStudioPlugin.send("paid", price);
	}

	// ジェム消費(個数)
	public static void AdtechExt (uint num)
	{
		AdtechStudioPlugin.send("ext", num);
	}
}
