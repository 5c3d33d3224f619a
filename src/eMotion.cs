/// <summary>
/// レース中のモーションID (cRaceDoll.PlayAnimation): the ready pose at the countdown, after
/// the standby motion (1), and the start of the run, which cRaceDoll.Run also plays.
/// </summary>
public enum eMotion
{
	Ready	= 2,
	Run		= 4,
}
