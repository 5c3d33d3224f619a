/*
 * Logger categories, numbered by declaration order from SCENE (0) to ONDOUBLECLICK (12).
 */
namespace EvviNix.Game.Const
{
	/// <summary>ロガー種別区分</summary>
	[System.Serializable]
	public enum eLoggerType
	{
		SCENE,
		TUTORIAL,
		LOGIN,
		LOGOUT,
		QUIT,
		RESULTCODE,
		ERROR,
		WARNING,
		LOG,
		RECOVERACTION,
		MYROOM,
		ONCLICK,
		ONDOUBLECLICK
	}
}
