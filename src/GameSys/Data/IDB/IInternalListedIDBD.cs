/*
 * A string-keyed, enumerable collection of T that adds a writable indexer and predicate search.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameSys.Data.IDB
{
	public interface IInternalListedIDBD<T> : IEnumerable, IReadableILIDBD<T>, IEnumerable<T>
	{
		/// <summary>
		/// new hides the read-only indexer of the base view, adding a setter.
		/// </summary>
		new T this[string key] { get; set; }
		T Find(System.Predicate<T> match);
	}
}
