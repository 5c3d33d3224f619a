/// <summary>
/// ガチャ演出の定義
/// </summary>
public class cGachaConst
{
	/// <summary>
	/// カメラの種類, by the region of the drawn item: C the character (T, D and H items), B the
	/// body, A the arms, L the legs, M a material.
	/// </summary>
	public enum TBDef_CameraType
	{
		C,
		B,
		A,
		L,
		M,
	}
}
