// Stand-in of the game's server: the data updates that go with a reply (the envelope's "partial"), in the form
// that IDBManager.ProcessPartialPacketData reads: {"<eIDBD name>":{"1":{"<group>":{"<key>":"<entry as JSON text>"}}}}.
// The tables go out from the last eIDBD to the first: a part's entity before the slot that holds it, the slots
// before the dolls that wear them, the user's common data last.
using System.Collections.Generic;
using LitJson;
using GameSys.Data.IDB;

namespace GameServer
{
	public class PartialData
	{
		private SortedDictionary<eIDBD, Dictionary<string, Dictionary<string, string>>> mTables
			= new SortedDictionary<eIDBD, Dictionary<string, Dictionary<string, string>>>(Comparer<eIDBD>.Create((a, b) => b.CompareTo(a)));

		/// <summary>
		/// The entry as it is now, under the table's partial group and key (keys of two parts joined by '@').
		/// </summary>
		public void Add(eIDBD table, string group, string key, object entry)
		{
			if (!mTables.ContainsKey(table))
			{
				mTables[table] = new Dictionary<string, Dictionary<string, string>>();
			}
			if (!mTables[table].ContainsKey(group))
			{
				mTables[table][group] = new Dictionary<string, string>();
			}
			mTables[table][group][key] = JsonMapper.ToJson(entry);
		}

		/// <summary>
		/// The updates as JSON text, null when there are none.
		/// </summary>
		public string ToJson()
		{
			if (mTables.Count == 0)
			{
				return null;
			}
			Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>> root
				= new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>();
			foreach (KeyValuePair<eIDBD, Dictionary<string, Dictionary<string, string>>> table in mTables)
			{
				root[table.Key.ToString()] = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
				root[table.Key.ToString()]["1"] = table.Value;
			}
			return JsonMapper.ToJson(root);
		}
	}
}
