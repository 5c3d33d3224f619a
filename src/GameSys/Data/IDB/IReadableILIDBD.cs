/*
 * Read-only string-keyed lookup; out T lets a view of a derived type be used as one of a base
 * type.
 */
namespace GameSys.Data.IDB
{
	public interface IReadableILIDBD<out T>
	{
		T this[string key] { get; }
	}
}
