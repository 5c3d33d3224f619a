using UnityEngine;

/// <summary>
/// GUIConsole用拡張機能.
/// </summary>
internal static class LogTypeExtension
{
	/// <summary>
	/// LogTypeとGUIConsoleLogFilterの紐付け.
	/// </summary>
	/// <returns>なし or 警告 or エラー.</returns>
	/// <param name="self"></param>
	internal static GUIConsole.LogFilter GetFilter(this LogType self)
	{
		switch (self)
		{
			// Exception falls through to the Assert case and lands in the Error filter.
			case LogType.Exception:
			case LogType.Assert:		return GUIConsole.LogFilter.Error;
			case LogType.Warning:		return GUIConsole.LogFilter.Warning;
			case LogType.Error:			return GUIConsole.LogFilter.Error;
			case LogType.Log:			return GUIConsole.LogFilter.Log;
			default:					break;
		}

		// Any LogType not listed above maps to All.
		return GUIConsole.LogFilter.All;
	}
}
