/*
 * Skill effect codes numbered implicitly from DSH (0) to EVT (38); inserting a member shifts every
 * later number.
 */
namespace EvviNix.Game.Const
{
	[System.Serializable]
	public enum eSkillActualType
	{
		DSH,
		COL,
		ACL,
		SPD,
		STM,
		CRV,
		STS,
		STSA,
		STSS,
		STST,
		STSP,
		STSR,
		STSH,
		STSG,
		RESR,
		RESS,
		RESD,
		RESW,
		RESH,
		SKL,
		SKLA,
		SKLS,
		SKLT,
		SKLP,
		SKLR,
		SKLH,
		SKLG,
		PRT,
		PRTA,
		PRTS,
		PRTT,
		PRTP,
		PRTR,
		PRTH,
		PRTG,
		COMB,
		EXP,
		LOT,
		EVT
	}
}
