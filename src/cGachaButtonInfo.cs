/*
 * Plain settable data for a gacha button: the balloon flag and value, the turn count and the cost
 * number, unit and type.
 */
using UnityEngine;

public class cGachaButtonInfo
{
	public cGachaButtonInfo()
	{}

	public bool DispBalloon { get; set; }
	public int BalloonVal { get; set; }
	public int TurnNum { get; set; }
	public int CostNum { get; set; }
	public string CostUnit { get; set; }
	public int CostType { get; set; }
}
