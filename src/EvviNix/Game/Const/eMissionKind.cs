/*
 * Mission kinds from 1: Normal 1, SpEvent 2, Compe 3; 0 is unnamed.
 */
namespace EvviNix.Game.Const
{
	[System.Serializable]
	public enum eMissionKind
	{
		Normal = 1,
		SpEvent,
		Compe
	}
}
