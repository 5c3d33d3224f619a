// Stand-in of the Unity engine (UnityEngine.RenderTexture): a texture that a camera renders into.
// Nothing is rendered, so it holds no image.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			mWidth = width;
			mHeight = height;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}
}
