/*
 * Race-time doll status built on cStatusInfo, either from seven stat values or from a cPartsParam,
 * with a way to raise every stat to a floor.
 */
using UnityEngine;

/// <summary>
/// 競馬娘ステータス情報
/// </summary>
[System.Serializable]
public class cRaceDollStatusInfo : cStatusInfo{
	public cRaceDollStatusInfo(int pow,int spd,int tec,int stm,int men,int hea,int gau) : base(pow,spd,tec,stm,men,hea,gau){

	}

	public cRaceDollStatusInfo(cPartsParam param)
	{
		SetStatus(param);
	}

	new public void SetStatus(int pow, int spd, int tec, int stm, int men, int hea, int gau)
	{
		base.SetStatus(pow, spd, tec, stm, men, hea, gau);
	}

	/// <summary>
	/// ステータスの最低値を指定する（主に0以下になるとレースが実施できないため）
	/// </summary>
	/// <param name="min">最低値</param>
	public void Threshold(int min)
	{
		// Each stat becomes max(min, stat): with min 1, a Power of -3 becomes 1 and a Speed of 40
		// stays 40.
		SetStatus(Mathf.Max(min, Power), Mathf.Max(min, Speed), Mathf.Max(min, Technique),
				Mathf.Max(min, Stamina), Mathf.Max(min, Mental), Mathf.Max(min, Heat),
				Mathf.Max(min, GaugeSpeed));
	}
}
