/*
 * Drives the stamina ring. During the start dash it shows the boost's remaining rate in a fixed
 * color. Afterwards it shows the vital rate, colored by a gradient if one is present. A label
 * child named after the current mode is shown.
 */
using UnityEngine;

public class cVitalUI : MonoBehaviour
{
	private cColorGradientUI Gradient;
	private eType Type;
	public float vital = 1f;

	public Color[] colors = new Color[] {
		new Color(0f, 1f, 0.3764706f, 1f),
		new Color(0.9019608f, 0.43137255f, 0f, 1f)
	};

	private void Start()
	{
		Transform info = this.transform.FindChild("Stamina_Info");
		if (info != null) {
			TransformUtl.SetActiveChild(info, "cmn_font(Stamina)", false);
		}
		this.Gradient = this.gameObject.GetComponent<cColorGradientUI>();
		this.Type = eType.Start;
	}

	private void Update()
	{
		this.UpdateType();
		this.ViewGauge();
		this.ViewLabel();
	}

	private void UpdateType()
	{
		// LastSpurt is sticky: once set, the mode no longer follows the boost state.
		if (this.Type == eType.LastSpurt) {
			return;
		}
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		if (doll == null) {
			return;
		}
		if (doll.BoostManager.ExistBoost(eBoostType.StartDash)) {
			this.Type = eType.Start;
		}
		else {
			this.Type = eType.Stamina;
		}
	}

	private void ViewGauge()
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		if (doll == null) {
			return;
		}

		Transform ring = this.transform.Find("RingStamina");
		float rate = 0f;
		switch (this.Type) {
		case eType.Start: {
				cBoost boost = doll.BoostManager.FindBoost(eBoostType.StartDash);
				if (boost != null) {
					rate = boost.GetRestRateByPeakTime();
				}
				cSpriteUtl.SetColor(ring, this.colors[1]);
				break;
			}
		case eType.Stamina:
		case eType.LastSpurt:
			rate = doll.GetVitalRate();
			if (this.Gradient != null) {
				// The gradient takes a percentage, so a rate of 0.4 is passed as 40.
				cSpriteUtl.SetColor(ring, this.Gradient.CreateColor(rate * 100f));
			}
			else {
				cSpriteUtl.SetColor(ring, this.colors[0]);
			}
			break;
		}

		if (ring != null) {
			cSpriteUtl.UpdateFillAmount(ring.gameObject, rate);
		}
	}

	private void ViewLabel()
	{
		Transform info = this.transform.FindChild("Stamina_Info");
		if (info == null) {
			return;
		}
		TransformUtl.SetActiveChildren(info, false);
		// The child to show is found by the enum name: "Start", "Stamina" or "LastSpurt".
		TransformUtl.SetActiveChild(info, this.Type.ToString(), true);
	}

	public void ViewLastSpurt()
	{
		this.Type = eType.LastSpurt;
	}

	private enum eType
	{
		Start,
		Stamina,
		LastSpurt,
	}
}
