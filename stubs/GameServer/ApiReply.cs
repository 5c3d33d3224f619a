// Stand-in of the game's server: the outcome of one API call, a result code, the payload that goes into
// the reply's "data" as JSON text and the data updates that go into its "partial".
using EvviNix.Game.Const;

namespace GameServer
{
	public class ApiReply
	{
		public eApiResultCode code;
		public string data;
		public string partial;

		public static ApiReply Success(string data)
		{
			ApiReply reply = new ApiReply();
			reply.code = eApiResultCode.Success;
			reply.data = data;
			return reply;
		}

		public static ApiReply Success(string data, PartialData partial)
		{
			ApiReply reply = Success(data);
			reply.partial = partial.ToJson();
			return reply;
		}

		public static ApiReply Error(eApiResultCode code)
		{
			ApiReply reply = new ApiReply();
			reply.code = code;
			return reply;
		}
	}
}
