/// <summary>
/// 開発用ログ. Goes through the game's Debug, so it follows the same build setting.
/// </summary>
public class CustomDebug
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
