/// <summary>
/// 定義: values that the scenario steps share.
/// </summary>
public class Def
{
	/// <summary>
	/// 装備(ドール)番号: NOT_EQUIP leaves the doll that a character slot already shows.
	/// </summary>
	public enum DEFAULT_EQUIP_IDX
	{
		NOT_EQUIP	= -999,
	}

	/// <summary>
	/// キャラ番号(Who): the player's character is registered under 1.
	/// </summary>
	public enum CHARA_WHO
	{
		PLAYER		= 1,
	}
}
