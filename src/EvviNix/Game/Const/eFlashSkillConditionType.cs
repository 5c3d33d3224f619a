/*
 * Flash skill condition kinds from 1: a training count, or one of six doll parameters.
 */
namespace EvviNix.Game.Const
{
    [System.Serializable]
	public enum eFlashSkillConditionType
	{
		TrainingCount = 1,
		DollParamaterPower = 2,
		DollParamaterSpeed = 3,
		DollParamaterMental = 4,
		DollParamaterTechnic = 5,
		DollParamaterStamina = 6,
		DollParamaterCondition = 7
	}
}
