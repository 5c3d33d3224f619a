/// <summary>
/// 特殊な日付変更 (stored as eTemporaryStorage.DATE_CHANGE): a change of the partner doll, as
/// cScrDollAlternation stores it.
/// </summary>
public enum eSpecialDateChange
{
	DOLL_CHANGE	= 2,
}
