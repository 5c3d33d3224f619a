// Stand-in of the Unity engine (UnityEngine.Material): a shader with its textures and colour; it keeps them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		const string cMainTex = "_MainTex";

		// Replaced, never changed in place, so that a copy made by Instantiate keeps its own values.
		Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

		public Material()
		{
			color = Color.white;
		}

		public Shader shader { get; set; }
		public Color color { get; set; }
		public int renderQueue { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture(cMainTex); }
			set { SetTexture(cMainTex, value); }
		}

		public Texture GetTexture(string propertyName)
		{
			Texture tex;
			return mTextures.TryGetValue(propertyName, out tex) ? tex : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			Dictionary<string, Texture> textures = new Dictionary<string, Texture>(mTextures);
			textures[propertyName] = texture;
			mTextures = textures;
		}

		// Nothing is drawn or reads it back, so the value goes nowhere.
		public void SetFloat(string propertyName, float value)
		{
		}
	}
}
