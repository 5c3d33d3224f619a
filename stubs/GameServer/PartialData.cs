// Stand-in of the game's server: the data updates that go with a reply, in the "partial" of the envelope as
// IDBManager.ProcessPartialPacketData reads them: {"<eIDBD name>":{"1":{"<partial group>":{"<key>":"<entry as JSON text>"}}}}.
using LitJson;
using GameSys.Data.IDB;

namespace GameServer
{
	public class PartialData
	{
		private JsonData mTables = new JsonData();

		public PartialData()
		{
			mTables.SetJsonType(JsonType.Object);
		}

		/// <summary>
		/// The entry of the table under its key, for the fields of the partial group (e.g. "all"); returns this.
		/// </summary>
		public PartialData Add(eIDBD table, string group, string key, object entry)
		{
			JsonData groups = Child(Child(mTables, table.ToString()), "1");
			Child(groups, group)[key] = JsonMapper.ToJson(entry);
			return this;
		}

		/// <summary>
		/// The updates as JSON text, null when there are none.
		/// </summary>
		public string ToJson()
		{
			return (mTables.Count == 0) ? null : mTables.ToJson();
		}

		private static JsonData Child(JsonData parent, string name)
		{
			if (!parent.ContainsKey(name))
			{
				JsonData child = new JsonData();
				child.SetJsonType(JsonType.Object);
				parent[name] = child;
			}
			return parent[name];
		}
	}
}
