/// <summary>
/// ガチャ演出の定義
/// </summary>
public class cGachaConst
{
	/// <summary>
	/// 演出のステップ
	/// </summary>
	public enum TBDef_GachaStep
	{
	}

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

	/// <summary>
	/// 演出の効果音
	/// </summary>
	public enum TBDef_GachaSE
	{
	}
}
