// Stand-in of the Unity engine (UnityEngine.Shader): a shader, known by its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		// The shader of that name; the same object on each call.
		public static Shader Find(string name)
		{
			Shader shader;
			if (!sShaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				sShaders[name] = shader;
			}
			return shader;
		}
	}
}
