/*
 * Maps a GUIConsole log filter to its text colour; warnings and errors share yellow, everything
 * else is white.
 */
using UnityEngine;

internal static class LogFilterExtension{
	internal static Color GetContentColor(this GUIConsole.LogFilter self)
	{
		switch(self){
		case GUIConsole.LogFilter.Log :
			return Color.white;
		case GUIConsole.LogFilter.Warning :
			return Color.yellow;
		case GUIConsole.LogFilter.Error :
			return Color.yellow;
		default :
			return Color.white;
		}
	}
}
