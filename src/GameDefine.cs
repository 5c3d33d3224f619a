/// <summary>
/// ゲーム定義
/// </summary>
public class GameDefine
{
	/// <summary>
	/// メニューのリソースのレイヤー: a 3D background of the staging goes on the layer that the
	/// background camera of cMenuBg draws.
	/// </summary>
	public enum MenuResourceLayer
	{
		STAGING_COSTUME	= cLayer.COURSE,
	}
}
