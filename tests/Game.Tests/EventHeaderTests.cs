// The home screen's figures: the header (cScrHeader) builds cHeaderInfo from cUserDataManager
// and the main doll that cMenuDollManager chose from the user data of the login.
using System.Linq;
using System.Reflection;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class EventHeaderTests
	{
		// After the login: the new user's 20 gems and 3000 crystals, the main doll's name (doll02's
		// character data), turn and condition, the game's first turn and full stamina (3, the cap of
		// the recovery rule). After the gift list's 50 gems and a composition paid in crystals, the
		// header shows both; after a round's cost the stamina recovers by the rule of cUserDataManager.
		[Fact]
		public void HeaderShowsTheUsersFiguresAfterTheLoginAndAfterCostsPaid()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "1");
				UserDollData doll = ((UserDollDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll]).Single();

				cHeaderInfo header = Header();
				Assert.Equal(20, header.JemNum);
				Assert.Equal(3000, header.CristalNum);
				Assert.Equal("Doll Two", header.DollName);
				Assert.Equal((int)doll.AgeLiveTime, header.DollTurnInfo.Turn);
				Assert.Equal((int)doll.Physical, header.ConditionInfo.Condition);
				Assert.Equal(0, header.GameTurnInfo.Turn);
				Assert.Equal(cUserDataManager.STAMINA_MAX, header.Energy);

				TakePresents("P5001", "50");
				cInvItem inventory = cInvItem.GetManager();
				cPartsInfo body = (cPartsInfo)inventory.GetItemInfo(1);
				cPartsCompositionRequest compose = GameRun.Request<cPartsCompositionRequest>("PartsComposition");
				compose.AttachComponent(body.SlotNo, new uint[] { inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon).Single().SlotNo });
				compose.ReqStart();
				Assert.True(GameRun.Finish(compose));

				header = Header();
				Assert.Equal(70, header.JemNum);
				Assert.Equal(3000 - (int)body.CompositeCost, header.CristalNum);

				// A round's cost (2) paid from the stamina, then one recovery time later one point back.
				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", EvviNix.Game.Const.eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.Equal(cUserDataManager.STAMINA_MAX - 2, Header().Energy);
				nLibAccess.DateTime.AdjustUtcNow = nLibAccess.DateTime.AdjustUtcNow.AddSeconds(cUserDataManager.RECOVERY_TIME);
				Assert.Equal(cUserDataManager.STAMINA_MAX - 1, Header().Energy);
			}
		}

		/// <summary>
		/// The header's figures as its scene builds them once it has started (the scene's prefab not
		/// written: its bare object).
		/// </summary>
		static cHeaderInfo Header()
		{
			cScrHeader header = new GameObject("Header").AddComponent<cScrHeader>();
			header.SceneStartNortifyMessage(null);
			cHeaderInfo info = (cHeaderInfo)typeof(cScrHeader).GetMethod("CreateHeaderInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(header, null);
			Object.DestroyImmediate(header.gameObject);
			return info;
		}

		/// <summary>
		/// The present box as the menu loads it, and GetPresent as the gift list sends it for the
		/// presents of the given item ids.
		/// </summary>
		static void TakePresents(params string[] itemIds)
		{
			cGetPresentBoxDataRequest box = GameRun.Request<cGetPresentBoxDataRequest>("present_request_object");
			box.AttachComponent();
			box.ReqStart();
			Assert.True(GameRun.Finish(box));
			UserPresentPacketList presents = (UserPresentPacketList)SingletonBehaviour<IDBManager>.Instance[eIDBD.arc_present];
			cGetPresentRequest take = GameRun.Request<cGetPresentRequest>("cGetPresentRequest");
			take.AttachComponent(presents.Where(p => itemIds.Contains(p.present[0].itemId)).Select(p => p.index).ToArray());
			take.ReqStart();
			Assert.True(GameRun.Finish(take));
		}
	}
}
