// Stand-in of the game's server: the outcome of one API call, a result code, the payload that goes into
// the reply's "data" as JSON text and the data updates that go into its "partial".
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using LitJson;

namespace GameServer
{
	public class ApiReply
	{
		public eApiResultCode code;
		public string data;
		public JsonData partial;		// {"<eIDBD name>":{"1":{"<partial group>":{"<key>":"<entry as JSON text>"}}}}, null for none

		public static ApiReply Success(string data)
		{
			ApiReply reply = new ApiReply();
			reply.code = eApiResultCode.Success;
			reply.data = data;
			return reply;
		}

		public static ApiReply Error(eApiResultCode code)
		{
			ApiReply reply = new ApiReply();
			reply.code = code;
			return reply;
		}

		/// <summary>
		/// The reply with an update of the client's table: the fields of the partial group taken from the
		/// entry under its key ("key1@key2" for a table of two keys).
		/// </summary>
		public ApiReply Update(eIDBD table, string group, string key, object entry)
		{
			if (this.partial == null)
			{
				this.partial = new JsonData();
			}
			if (!this.partial.ContainsKey(table.ToString()))
			{
				this.partial[table.ToString()] = new JsonData();
				this.partial[table.ToString()]["1"] = new JsonData();
			}
			JsonData scope = this.partial[table.ToString()]["1"];
			if (!scope.ContainsKey(group))
			{
				scope[group] = new JsonData();
			}
			scope[group][key] = JsonMapper.ToJson(entry);
			return this;
		}
	}
}
