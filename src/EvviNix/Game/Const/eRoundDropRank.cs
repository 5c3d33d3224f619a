/*
 * Round drop ranks; x is 0, then A, B, C and R are 1–4.
 */
namespace EvviNix.Game.Const
{
	[System.Serializable]
	public enum eRoundDropRank
	{
		x,
		A,
		B,
		C,
		R
	}
}
