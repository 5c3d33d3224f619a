/*
 * Read-only asset record for one timing gauge pattern: its pattern and pointer types from
 * TimingGauge, percentage bonuses, a pointer speed rate, pointer count and spacing, and a target
 * settings string. Values arrive through Unity serialization, and every property setter is
 * private, so other classes only read them.
 */
using UnityEngine;
using System;

[Serializable]
public class cTimingPatternData : ScriptableObject
{
	[SerializeField]
	private int id;

	[SerializeField]
	private TimingGauge.eTimingPatternType patternType;

	/// <summary>
	/// The percent fields are returned as stored, with no scaling to a fraction in this class.
	/// </summary>
	[SerializeField]
	private float maxSpeedBonusPercent;

	[SerializeField]
	private float accelerationBonusPercent;

	[SerializeField]
	private float pointerSpeedRatePercent;

	[SerializeField]
	private TimingGauge.ePointerType pointerType;

	[SerializeField]
	private int pointerNum;

	/// <summary>
	/// The only field with an explicit default, 0 when unset.
	/// </summary>
	[SerializeField]
	private float pointerInterval = 0.0f;

	/// <summary>
	/// Kept as a raw string, and nothing in this class parses it.
	/// </summary>
	[SerializeField]
	private string targetSettings;

	public int Id
	{
		get {return id;}
		private set{id = value;}
	}

	public TimingGauge.eTimingPatternType PatternType
	{
		get {return patternType;}
		private set{patternType = value;}
	}

	public float MaxSpeedBonusPercent
	{
		get {return maxSpeedBonusPercent;}
		private set{maxSpeedBonusPercent = value;}
	}

	public float AccelerationBonusPercent
	{
		get {return accelerationBonusPercent;}
		private set{accelerationBonusPercent = value;}
	}

	public float PointerSpeedRatePercent
	{
		get {return pointerSpeedRatePercent;}
		private set{pointerSpeedRatePercent = value;}
	}

	public TimingGauge.ePointerType PointerType
	{
		get {return pointerType;}
		private set{pointerType = value;}
	}

	public int PointerNum
	{
		get {return pointerNum;}
		private set{pointerNum = value;}
	}

	public float PointerInterval
	{
		get {return pointerInterval;}
		private set{pointerInterval = value;}
	}

	public string TargetSettings
	{
		get {return targetSettings;}
		private set{targetSettings = value;}
	}
}
