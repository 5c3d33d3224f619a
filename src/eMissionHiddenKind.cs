/// <summary>
/// ミッションの表示条件 (MstMission.hidden), with the values of the category's hidden: 1 after
/// the user's unlock flag, 2 always within its open period, 11 after the doll's unlock flag.
/// </summary>
public enum eMissionHiddenKind
{
	User	= 1,
	AllTime	= 2,
	Doll	= 11,
}
