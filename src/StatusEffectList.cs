/*
 * Computes integer status bonuses for a race doll from a list of entries, each pairing a status
 * type with percentage tables. StatusEffectList sums across all entries either the effect for one
 * eStatusEffectType or the resistance for one weather type. Each KeyValueStatusEffect picks the
 * doll's stat matching its Type and scales it by a percentage from StatusEffect or cResistInfo.
 * Integer division truncates each entry's share before the sum.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class StatusEffectList
{
	[SerializeField]
	List<KeyValueStatusEffect> StatusList = new List<KeyValueStatusEffect>();

	public  void Add(KeyValueStatusEffect data)
	{
		StatusList.Add(data);
	}

	public int CalcTotalStatus(cRaceDollStatusInfo statusInfo, eStatusEffectType type)
    {
        // An empty list sums to 0.
        return StatusList.Select(val => val.CalcStatusEffect(statusInfo, type)).Sum();
	}
    public int CalcWeatherResistTotalStatus(cRaceDollStatusInfo statusInfo, int weatherType)
    {
        return StatusList.Select(val => val.CalcWeatherResist(statusInfo, weatherType)).Sum();
    }
}

[Serializable]
public class KeyValueStatusEffect
{
    [SerializeField]
    public eStatusType Type;      //パラメータの種類
    [SerializeField]
    public StatusEffect StatusEffect;  //効果量(%)

    // 天候耐性
    [SerializeField]
    public cResistInfo WeatherResistPercent;
    /// <summary>
    /// ステータスタイプからパラメータを取得
    /// </summary>
    /// <returns></returns>
    private int GetParameter(cRaceDollStatusInfo statusInfo)
    {
        // Types not listed give 0, so such an entry adds nothing to either total.
        switch (Type)
        {
            case eStatusType.Power:
                return statusInfo.Power;
            case eStatusType.Speed:
                return statusInfo.Speed;
            case eStatusType.Technique:
                return statusInfo.Technique;
            case eStatusType.Stamina:
                return statusInfo.Stamina;
            case eStatusType.Mental:
                return statusInfo.Mental;
            case eStatusType.Heat:
                return statusInfo.Heat;
            case eStatusType.GaugeSpeed:
                return statusInfo.GaugeSpeed;
            default:
                return 0;
        }       
    }

    /// <summary>
    /// パラメータに基づいてステータス効果量を計算
    /// </summary>
    /// <returns></returns>
    public int CalcStatusEffect(cRaceDollStatusInfo statusInfo, eStatusEffectType type)
    {
        int param = GetParameter(statusInfo);
        int effect = StatusEffect.GetStatus(type);
        // Multiplies before dividing, then truncates toward zero. For example, stat 250 with 12
        // percent gives 3000 / 100 = 30, and stat 250 with 7 percent gives 1750 / 100 = 17.
        return param * effect / 100;
    }

    public int CalcWeatherResist(cRaceDollStatusInfo statusInfo, int weatherType)
    {
        int resist = 0;
        // Weather types 2 to 6 pick the rain, snow, desert, wind and heat percentages. Any other
        // value leaves resist at 0, so the result is 0.
        switch (weatherType)
        {
            case 2: resist = WeatherResistPercent.Rain; break;
            case 3: resist = WeatherResistPercent.Snow; break;
            case 4: resist = WeatherResistPercent.Desert; break;
            case 5: resist = WeatherResistPercent.Wind; break;
            case 6: resist = WeatherResistPercent.Heat; break;
        }
        // Uses the same percent-of-stat scaling and truncation as CalcStatusEffect.
        return GetParameter(statusInfo) * resist / 100;
    }
}

[Serializable]
public class StatusEffect
{
	/// <summary>
	/// Each field is a whole-number percentage selected by GetStatus and divided by 100 in
	/// CalcStatusEffect.
	/// </summary>
	public int	MaxSpeedPercent;
	public int	AutoAccelPercent;
	public int	TapAccelPercent;
	public int	TimingGaugeSpeedPercent;
	public int	OverHeatPercent;
	public int	CurvePercent;
	public int	EndurancePercent;
	public int	StartDashAccelPercent;
	public int	StartDashTimePercent;
	public int	TapAccelTimePercent;
	public int DefaultSpeedPercent;

    public int GetStatus(eStatusEffectType type)
    {
        switch (type)
        {
            case eStatusEffectType.MaxSpeed:
                return MaxSpeedPercent;
            case eStatusEffectType.AutoAccel:
                return AutoAccelPercent;
            case eStatusEffectType.TapAccel:
                return TapAccelPercent;
            case eStatusEffectType.TimingGaugeSpeed:
                return TimingGaugeSpeedPercent;
            case eStatusEffectType.OverHeat:
                return OverHeatPercent;
            case eStatusEffectType.CurveDeceleration:
                return CurvePercent;
            case eStatusEffectType.Endurance:
                return EndurancePercent;
            case eStatusEffectType.StartDashAccel:
                return StartDashAccelPercent;
            case eStatusEffectType.StartDashTime:
                return StartDashTimePercent;
            case eStatusEffectType.TapAccelTime:
                return TapAccelTimePercent;
            case eStatusEffectType.DefaultSpeed:
                return DefaultSpeedPercent;
        }
        // Effect types without a case give 0.
        return 0;
    }
}
