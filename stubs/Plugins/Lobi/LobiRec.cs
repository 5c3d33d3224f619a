// Stand-in for the Lobi recorder's camera hook: nothing is recorded, so a frame needs no capture.
namespace Kayac.Lobi.SDK
{
	public class LobiRec
	{
		public static void CameraPreRender()
		{
		}
	}
}
