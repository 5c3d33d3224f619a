//
//  UIData.cs
//  


//____________________________________________________________
/// <summary>
/// カラーパラメータ番号（EventUtility）
/// </summary>
public enum eParamColor
{
	Normal = 0,		///< 0 ノーマル同値
	Up,				///< 1 アップ
	/// <summary>
	/// Normal, Up and Down rely on implicit numbering (0, 1, 2), so inserting a member shifts every
	/// later value.
	/// </summary>
	Down,			///< 2 ダウン / (Items) エヴォ後値をしています
	Normal2,		///< 3 素材表示

}
