// The game's master-data package rule, through the plug-in bridge's compression.
using System;
using System.Text;
using GameSys.Data.IDB;
using Xunit;

namespace Game.Tests
{
	public class PluginInterfaceTests
	{
		/// <summary>
		/// A master table that keeps the decoded text it is given.
		/// </summary>
		private class TextMasterData : BaseMasterData
		{
			public string mApplied;

			public override eIDBD getADBDataTag()
			{
				return default(eIDBD);
			}

			public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
			{
				mApplied = json_text;
				return this;
			}
		}

		/// <summary>
		/// A master package is the deflated JSON, encrypted with "version size" as the key, in
		/// Base64: applying it hands the table its JSON and takes on its version.
		/// </summary>
		[Fact]
		public void MasterDataPackageDecodesToItsJsonAndVersion()
		{
			string json = "{\"res_list\":{\"1\":{\"id\":\"1\"}},\"res_count\":1}";
			byte[] plain = Encoding.UTF8.GetBytes(json);
			byte[] packed = new byte[4096];
			int size = PluginInterface.GZDeflate(packed, plain, plain.Length, 9);
			PackUtility.cryptDataFromKey(true, packed, 0, size, "7 " + plain.Length, true);
			string package = "{\"dataSize\":" + plain.Length + ",\"dataStream\":\"" + Convert.ToBase64String(packed, 0, size) + "\",\"version\":\"7\"}";

			TextMasterData data = new TextMasterData();

			Assert.Same(data, data.applyFromJSON(package, false));
			Assert.Equal(json, data.mApplied);
			Assert.Equal("7", data.DataVersion);
		}
	}
}
