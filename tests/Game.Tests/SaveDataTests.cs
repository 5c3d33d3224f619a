// The save data that the boot rests on (SysDataManager over SecureSaveData's "DC01" + MD5 + cipher
// around BinaryFormatter).
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class SaveDataTests
	{
		// What is saved loads back; once a byte of the file is altered, Load refuses it and counts
		// the error that cSceneLoader.InitSysDataManager checks for.
		[Fact]
		public void SavedDataLoadsBackAndAnAlteredFileIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				comm.account.gameuserID.Val = "123456";
				Assert.True(SysDataManager.SaveAt<SystemData.CommData>());
				comm.account.gameuserID.Val = "changed";

				Assert.Equal(0, SysDataManager.Load());
				Assert.Equal("123456", SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val);

				string file = Directory.GetFiles(Engine.DataFolder, comm.SaveName + ".sys", SearchOption.AllDirectories)[0];
				byte[] bytes = File.ReadAllBytes(file);
				bytes[4] ^= 1;		// the first byte of the MD5 after "DC01"
				File.WriteAllBytes(file, bytes);

				Assert.Equal(1, SysDataManager.Load());
				Assert.False(SysDataManager.LoadAt<SystemData.CommData>());
			}
		}

		// A save file that isn't there deserializes to null.
		[Fact]
		public void DeserializingAMissingFileGivesNull()
		{
			using (new GameRun(false))
			{
				Assert.Null(new FileHandle(Path.Combine(Engine.DataFolder, "missing.dat")).deserialize());
			}
		}
	}
}
