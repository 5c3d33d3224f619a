// Stand-in for the Lobi video-recording bridge: recording is not supported, so nothing is ever captured or posted.
namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// Every call does nothing, and IsSupported and IsCapturing return false, where the Lobi SDK
	/// reports the device's recording state.
	/// </summary>
	public class LobiRecBridge
	{
		public enum LiveWipeStatus
		{
			None,
			InCamera,
		}

		public static bool IsSupported()
		{
			return false;
		}

		public static bool IsCapturing()
		{
			return false;
		}

		public static void SetMicEnable(bool enabled)
		{
		}

		public static void SetMicVolume(float volume)
		{
		}

		public static void SetGameSoundVolume(float volume)
		{
		}

		public static void SetLiveWipeStatus(LiveWipeStatus status)
		{
		}

		public static void SetWipePositionX(float x)
		{
		}

		public static void SetWipePositionY(float y)
		{
		}

		public static void SetWipeSquareSize(float size)
		{
		}

		public static void SetCapturePerFrame(int frames)
		{
		}

		public static void StartCapturing()
		{
		}

		public static void StopCapturing()
		{
		}

		public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory)
		{
		}

		public static void PresentLobiPlay()
		{
		}
	}
}
