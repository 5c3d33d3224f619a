// Stand-in of the Unity engine (UnityEngine.KeyCode).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		D = 100,
		E = 101,
		N = 110,
		P = 112,
		R = 114,
		S = 115,
		X = 120,
		Z = 122
	}
}
