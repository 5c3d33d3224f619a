/// <summary>
/// 背景
/// </summary>
public class cBg
{
	/// <summary>
	/// 背景の種類 (the Type of a scenario background step): a 2D background, a 3D background, an
	/// event background.
	/// </summary>
	public enum Type
	{
		BG_2DFT,
		BG_3DFT,
		EVENT,
	}
}
