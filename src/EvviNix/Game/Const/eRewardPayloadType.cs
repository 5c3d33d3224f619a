/*
 * Reward payload kinds, numbered by declaration order from ITEM (0) to PERSON_PARAM (9).
 */
namespace EvviNix.Game.Const
{
	/// <summary>リワードタイプ</summary>
	[System.Serializable]
	public enum eRewardPayloadType
	{
		ITEM,
		SKILL,
		PARAMS_BIAS,
		PARAMS_GROW,
		REGIST_BIAS,
		REGIST_GROW,
		BASE_PARAMS,
		FLAG_REG_F,
		FLAG_REG_C,
		PERSON_PARAM
	}
}
