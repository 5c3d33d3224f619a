/*
 * Drives the player's speed meter. Each frame it shows the current speed in km/h as three integer
 * digits and one decimal digit, colored by speed type. It keeps about 120 recent speed samples,
 * which set the accelerating or decelerating state. Based on the doll's stamina percentage, it
 * switches between the speed guide and two stamina warnings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class cSpeedMeterUI : MonoBehaviour
{
	private cGameObjectList ObjectList;
	private eGuideType guideType;

	/// <summary>
	/// Indexed by eSpeedType, so the order must follow that enum's five values.
	/// </summary>
	public Color[] colors = new Color[] {
		new Color(0.3764706f, 0.8745098f, 1f, 1f),
		new Color(1f, 0.8980392f, 0.43529412f, 1f),
		new Color(0.9411765f, 0.1882353f, 0.3764706f, 1f),
		new Color(0f, 0.8f, 0.4f, 1f),
		new Color(0.6f, 0f, 0.2f, 1f)
	};

	/// <summary>
	/// Indexed by eGuideType; index 0 is also the sprite that SetSprite changes.
	/// </summary>
	private string[] GuideObjectNames = new string[] { "Sprite(Max)", "Sprite(StaminaReduction)", "Sprite(StaminaNone)" };
	private List<float> SpeedList = new List<float>();

	public eGuideType GuideType
	{
		get { return this.guideType; }
		set { this.guideType = value; }
	}

	private void Start()
	{
		this.ObjectList = new cGameObjectList(this.gameObject);
		this.ObjectList.AddRange(this.GuideObjectNames);

		// The player doll's speed up and speed down events flash the matching arrow guide.
		cPlayerManager.GetManager().GetPlayer(0).SpeedUpCallback += () => this.ViewSpeedGuide(1);
		cPlayerManager.GetManager().GetPlayer(0).SpeedDownCallback += () => this.ViewSpeedGuide(2);

		this.ViewSpeedGuide(0);
		this.ChangeGuide(eGuideType.Speed);
	}

	private void Update()
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		this.UpdateSpeedMeter(doll);
		this.ChangeGuide(this.GetGuideType());
		if (this.GetGuideType() == eGuideType.Speed) {
			this.SetSprite(this.CalcSpeedType(doll));
		}
	}

	private eGuideType GetGuideType()
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		if (doll == null) {
			return eGuideType.Speed;
		}
		int vitalPercent = doll.GetVitalPercent();
		// At 30 percent or more the speed guide shows, from 1 to 29 it is the reduction warning,
		// and at 0 or less it is the empty warning.
		if (vitalPercent >= 30) {
			return eGuideType.Speed;
		}
		if (vitalPercent > 0) {
			return eGuideType.StaminaReduction;
		}
		return eGuideType.StaminaEmpty;
	}

	private void UpdateSpeedMeter(cRaceDoll doll)
	{
		if (doll == null) {
			return;
		}

		eSpeedType speedType = this.CalcSpeedType(doll);
		float speedKph = UnitConversion.MPSToKPH(doll.GetTotalSpeed());
		int integerPart = Mathf.FloorToInt(speedKph);
		// e.g. 123.47 km/h gives 123 and 4; the decimal digit is truncated, not rounded.
		int decimalPart = (int)((speedKph - integerPart) * 10f);

		GameObject labelA = GameObject.Find("SpeedLabelA");
		this.WriteLabel(labelA, integerPart, 3, speedType);
		GameObject labelB = GameObject.Find("SpeedLabelB");
		this.WriteLabel(labelB, decimalPart, 1, speedType);
		GameObject labelC = GameObject.Find("SpeedLabelC");
		this.LabelColor(labelC, speedType);

		// Samples are taken each frame; past 120 the oldest one is dropped, so the average covers
		// a sliding window.
		this.SpeedList.Add(doll.GetSpeed());
		if (this.SpeedList.Count > 120) {
			this.SpeedList.Remove(this.SpeedList.First());
		}
	}

	private void SetSprite(eSpeedType type)
	{
		Transform sprite = this.transform.FindChild(this.GuideObjectNames[0]);
		switch (type) {
		case eSpeedType.CurveMaxSpeed:
			cSpriteUtl.SetSprite(sprite, "cmn_Spd_CurbMax");
			break;
		case eSpeedType.MaxSpeed:
			cSpriteUtl.SetSprite(sprite, "cmn_Spd_Max");
			break;
		case eSpeedType.OverDrive:
			cSpriteUtl.SetSprite(sprite, "cmn_Spd_OverDrive");
			break;
		default:
			cSpriteUtl.SetSprite(sprite, string.Empty);
			break;
		}
	}

	private eSpeedType CalcSpeedType(cRaceDoll doll)
	{
		if (doll == null) {
			return eSpeedType.Acceleration;
		}

		float maxSpeed = doll.CalcRealMaxSpeed();
		float speed = doll.GetSpeed();
		bool isCurve = doll.IsCurve();
		// On a straight, reaching the real max speed counts as MaxSpeed; otherwise the speed is
		// compared with the recent average.
		if (!isCurve && speed >= maxSpeed) {
			return eSpeedType.MaxSpeed;
		}

		float average = 0f;
		foreach (float v in this.SpeedList) {
			average += v;
		}
		// With no samples the average is 0, so any speed counts as Acceleration.
		average = this.SpeedList.Count <= 0 ? 0f : average / this.SpeedList.Count;

		if (speed < average) {
			return eSpeedType.Deceleration;
		}
		return eSpeedType.Acceleration;
	}

	private void WriteLabel(GameObject target, int intValue, int digit, eSpeedType type)
	{
		if (target == null) {
			return;
		}
		string text = intValue.ToString();
		// Pads with zeros to the digit count, e.g. 45 with 3 digits gives "045".
		text = text.PadLeft(digit, '0');
		cNguiUtl.SetLabel(target, text);
		this.LabelColor(target, type);
	}

	private void LabelColor(GameObject target, eSpeedType type)
	{
		if (target == null) {
			return;
		}
		UILabel label = target.GetComponent<UILabel>();
		if (label == null) {
			return;
		}
		label.color = this.colors[(int)type];
	}

	/// <summary>
	/// type must be 0, 1 or 2: 0 only hides both arrows, 1 shows Up and 2 shows Down.
	/// </summary>
	public void ViewSpeedGuide(int type = 0)
	{
		string[] guideNames = new string[] { null, "Sprite(Up)", "Sprite(Down)" };
		Transform root = this.transform.FindChild("UpDownUIEff");
		if (root == null) {
			return;
		}
		TransformUtl.SetActiveChildren(root, false);

		if (guideNames[type] == null) {
			return;
		}
		Transform guide = root.FindChild(guideNames[type]);
		if (guide == null) {
			return;
		}
		TransformUtl.SetActive(guide, true);
		cTweenUtl.ResetTween(guide.gameObject);
		cTweenUtl.PlayTween(guide.gameObject);
	}

	public void ChangeGuide(eGuideType guide)
	{
		this.GuideType = guide;
		this.ObjectList.ChangeActive(this.GuideObjectNames[(int)guide]);
	}

	public enum eGuideType
	{
		Speed,
		StaminaReduction,
		StaminaEmpty,
	}

	public enum eSpeedType
	{
		Deceleration,
		Acceleration,
		MaxSpeed,
		CurveMaxSpeed,
		OverDrive,
	}
}
