// Stand-in of the Unity engine (UnityEngine.Debug): writes the game's log to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		static void Write(LogType type, object message)
		{
			string text = (message == null) ? "Null" : message.ToString();
			if (type == LogType.Log)
				Console.WriteLine(text);
			else
				Console.WriteLine(type + ": " + text);
		}
	}
}
