/*
 * Names Unity layer indices as integer constants for GameObject.layer and camera culling masks,
 * all within Unity's 0 to 31 range.
 */
using UnityEngine;
//============================================================
/// @brief レイヤー
//============================================================
public class cLayer {
	public const int DEFAULT		= 0;			/* レイヤー指定してない時はこれ */
	
	public const int SKY			= 8;
	public const int COURSE			= 9;
	public const int DOLL			= 10;
	/// <summary>
	/// Index 11 has no name here.
	/// </summary>
	public const int	CHARA		= 12;
	
	public const int	UI			= 13;			/* ぬるぽ回避のためにUIレイヤーは必ず存在させる必要がある*/
	
	public const int	BG2D		= 14;
	public const int	BG2D_Front	= 15;
	public const int	CHARA_Front	= 16;
	public const int	UI_Front	= 17;
	public const int	ErrorDialog	= 18;
	public const int	EndDialog	= 19;

	/* アニメーション */
	public const int	anm_Body = 20;
	/// <summary>
	/// The face part layers follow anm_Body at 20 and run consecutively up to anm_Facial at 26.
	/// </summary>
	public const int	anm_R_Eyebrow = 21;
	public const int	anm_L_Eyebrow = 22;
	public const int	anm_R_Eye = 23;
	public const int	anm_L_Eye = 24;
	public const int	anm_Mouth = 25;
	public const int	anm_Facial = 26;


	public const int PostEffect		= 30;			/* 独自Layerを定義して使用 スクリーンショット撮影でPostEffect用カメラに含める */
	public const int Snapshot		= 31;			/* 独自Layerを定義して使用 スクリーンショット撮影にしか写さないライン用に使う */
}
