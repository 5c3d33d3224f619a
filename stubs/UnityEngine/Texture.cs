// Stand-in of the Unity engine (UnityEngine.Texture): the base of the texture kinds, with their size.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth;
		internal int mHeight;

		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
	}
}
