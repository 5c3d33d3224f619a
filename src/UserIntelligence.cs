/// <summary>
/// Lets the player's touch decide when the doll starts.
/// </summary>
public class UserIntelligence : IntelligenceBase
{
	public override void MakeDecision()
	{
	}

	public override bool DecideStartTiming(float inputTime)
	{
		return cUtl.CheckTouch();
	}
}
