// Stand-in of the Unity engine (UnityEngine.TextAsset): a text or binary file that ships with the game.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] mBytes = new byte[0];

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(mBytes);
				return (s.Length > 0 && s[0] == '\uFEFF') ? s.Substring(1) : s;
			}
		}

		public byte[] bytes
		{
			get { return mBytes; }
		}
	}
}
