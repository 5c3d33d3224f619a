/*
 * Contract for entries that can report a unique string key.
 */
namespace GameSys.Data.IDB
{
	public interface ISKLEntry
	{
		string GetUniqueKey();
	}
}
