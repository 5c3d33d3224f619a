// Stand-in of the game's server: the encoding of a master data list, the inverse of what the client's
// BaseMasterData undoes: "<md5 hex>:<json>" as UTF-8, deflated (PluginInterface.GZDeflate), enciphered
// with PackUtility.cryptDataFromKey under the key "<version> <dataSize>", then Base64.
using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
	public static class MasterDataStream
	{
		/// <summary>
		/// The reply {"version":...,"dataSize":...,"dataStream":...} of the list. A client that
		/// already holds this version gets no stream.
		/// </summary>
		public static string Reply(string version, string client_version, string payload_json)
		{
			JsonData reply = new JsonData();
			reply["version"] = version;
			if (version == client_version)
			{
				reply["dataSize"] = 0;
				reply["dataStream"] = string.Empty;
				return reply.ToJson();
			}

			byte[] text = Encoding.UTF8.GetBytes(Md5Hex(Encoding.UTF8.GetBytes(payload_json)) + ":" + payload_json);
			byte[] buffer = new byte[text.Length + 1024];
			int size = PluginInterface.GZDeflate(buffer, text, text.Length, 9);
			PackUtility.cryptDataFromKey(true, buffer, 0, size, version + " " + text.Length, true);

			reply["dataSize"] = text.Length;
			reply["dataStream"] = Convert.ToBase64String(buffer, 0, size);
			return reply.ToJson();
		}

		private static string Md5Hex(byte[] data)
		{
			StringBuilder hex = new StringBuilder();
			foreach (byte b in MD5.HashData(data))
			{
				hex.Append(b.ToString("x2"));
			}
			return hex.ToString();
		}
	}
}
