// Stand-in of the Unity engine (UnityEngine.SystemInfo): the machine the stand-in runs on.
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}
	}
}
