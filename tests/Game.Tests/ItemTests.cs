// The item jobs: dress-up, dress composition, dress enhancement, selling and the present box, each
// through its request wrapper as its screen makes it, against the server stand-in, with the presents that the
// server's data set gives a new user (a ribbon part P5001, a dress chip 1001, 2 x 1000 coins, 50 gems and a
// bundle of 17 body parts).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class ItemTests
	{
		const uint BodySlot = 1;		// the starter body part, worn by the doll
		const uint LegsSlot = 3;		// the starter legs part, worn by the doll

		static cInvItem Inventory { get { return cInvItem.GetManager(); } }

		static int Coins { get { return cUserDataManager.GetManager().GetCrystal(); } }

		static UserPresentPacketList PresentBox
		{
			get { return (UserPresentPacketList)SingletonBehaviour<IDBManager>.Instance[eIDBD.arc_present]; }
		}

		/// <summary>
		/// A new user and the present box as the menu loads it.
		/// </summary>
		static void NewUser(GameRun run)
		{
			run.NewUser();
			LoadPresentBox();
		}

		static void LoadPresentBox()
		{
			cGetPresentBoxDataRequest request = GameRun.Request<cGetPresentBoxDataRequest>("present_request_object");
			request.AttachComponent();
			request.ReqStart();
			Assert.True(GameRun.Finish(request));
		}

		/// <summary>
		/// GetPresent as the gift list sends it, for the packets in the box of the given item ids.
		/// </summary>
		static GetPresent.ResultGetPresent TakePresents(params string[] itemIds)
		{
			string[] ids = PresentBox.Where(p => !p.received && itemIds.Contains(p.present[0].itemId)).Select(p => p.index).ToArray();
			cGetPresentRequest request = GameRun.Request<cGetPresentRequest>("cGetPresentRequest");
			request.AttachComponent(ids);
			request.ReqStart();
			Assert.True(GameRun.Finish(request));
			return (GetPresent.ResultGetPresent)request.ResponseInfo;
		}

		static cPartsAbsorptionRequest Enhance(uint dressSlot, uint chipSlot)
		{
			cPartsAbsorptionRequest request = GameRun.Request<cPartsAbsorptionRequest>("DressEnhance");
			request.AttachComponent(dressSlot, chipSlot);
			request.ReqStart();
			Assert.True(GameRun.Finish(request));
			return request;
		}

		/// <summary>
		/// A screen's private member, called or read as the screen itself does.
		/// </summary>
		static object Call(object screen, string name)
		{
			return screen.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
		}

		static object Field(object screen, string name)
		{
			return screen.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
		}

		static cPartsCompositionRequest Compose(uint baseSlot, uint stuffSlot)
		{
			cPartsCompositionRequest request = GameRun.Request<cPartsCompositionRequest>("PartsComposition");
			request.AttachComponent(baseSlot, new uint[] { stuffSlot });
			request.ReqStart();
			GameRun.RunUntil(() => !request.IsWaitingRequest());
			return request;
		}

		// GetPresent moves the chosen presents into the coins, the wallet's gems and the inventory; the box
		// loaded again shows them received and keeps the rest.
		[Fact]
		public void PresentsGoToTheCoinsTheGemsAndTheInventory()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				Assert.Equal(5, PresentBox.Count(p => !p.received));
				uint gems = cUserDataManager.GetManager().GetFreeJem();

				TakePresents("P5001", "1001", "1000", "50");
				LoadPresentBox();

				Assert.Equal(new string[] { "P1001" }, PresentBox.Where(p => !p.received).Select(p => p.present[0].itemId));
				Assert.Equal(5000, Coins);
				Assert.Equal(gems + 50, cUserDataManager.GetManager().GetFreeJem());
				Assert.Contains(Inventory.GetDressInfoSimpleList(), p => p.ItemId == "P5001");
				Assert.Contains(Inventory.GetMaterialInfoList(), m => m.ItemId == "1001");
			}
		}

		// The bundle of 17 parts doesn't fit the 16 empty slots: GetPresent gives nothing with status
		// LIMIT_OF_INVENTORY, and the bundle stays in the box.
		[Fact]
		public void APresentThatDoesNotFitTheInventoryStaysInTheBox()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				int items = Inventory.GetItemCount();

				GetPresent.ResultGetPresent result = TakePresents("P1001");
				LoadPresentBox();

				Assert.Equal((int)GetPresent.eResultCode.LIMIT_OF_INVENTORY, result.status);
				Assert.Empty(result.presentIds);
				Assert.False(PresentBox.Single(p => p.present[0].itemId == "P1001").received);
				Assert.Equal(items, Inventory.GetItemCount());
			}
		}

		// Within the box's half hour, a load with Req_ForceGet set asks the server again: the review reward that
		// came since is in the box.
		[Fact]
		public void AForcedLoadOfThePresentBoxAsksTheServerAgain()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				cGetReviewReward review = GameRun.Request<cGetReviewReward>("GetReviewReward");
				review.AttachComponent();
				review.ReqStart();
				Assert.True(GameRun.Finish(review));

				cGetPresentBoxDataRequest request = GameRun.Request<cGetPresentBoxDataRequest>("present_request_object");
				request.AttachComponent();
				request.mLoadModule.Req_ForceGet = true;
				request.ReqStart();
				Assert.True(GameRun.Finish(request));

				Assert.Equal(6, PresentBox.Count(p => !p.received));
			}
		}

		// The ribbon that the dress selection lists (its saved sort and filter) is put on the doll and saved as
		// the dress-up screen saves it: the user's doll wears it, and the doll's parameters change by the parts.
		[Fact]
		public void DressUpPutsTheChosenPartOnTheDoll()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("P5001");
				cScrDialogItemFilter.InitCursor(cScrDialogItemFilter.enmMode.Dress);
				cItemFilter.SelectFilterType(cDressType.eDressType.Ribbon);
				List<cPartsInfo> ribbons = Inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon);
				ribbons.Sort(cItemSort.CompareByInfo);
				cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
				cMenuDollEquipInfo orgParam = new cMenuDollEquipInfo(doll.ParamInfo.ParamEquips);
				uint power = doll.ParamInfo.TotalParam.power;

				doll.ParamInfo.ParamEquips.SetInfo(cDressType.eDressType.Ribbon, ribbons[0]);
				cSceneLoader.GetMan().StartCoroutine(cScrDressUp2.co_ChangeEquip(doll, doll.ParamInfo, orgParam, new cMenuDollEquipInfo(doll.ParamInfo.VisualEquips)));
				Assert.True(GameRun.RunUntil(() => GameObject.Find("DollEquipmentPartsChange") == null));

				UserDollData saved = ((UserDollDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll])[doll.ParamInfo.UniqueId.ToString()];
				Assert.Equal(ribbons[0].SlotNo, saved.extendPartsSlot_1);
				Assert.Equal(0u, saved.hairPartsSlot);
				cMenuDollParameterInfo now = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
				Assert.Equal(ribbons[0].SlotNo, now.ParamEquips.GetInfo(cDressType.eDressType.Ribbon).SlotNo);
				Assert.Equal(power + ribbons[0].POW - orgParam.GetInfo(cDressType.eDressType.Hair).POW, now.TotalParam.power);
				Assert.True(((cPartsInfo)Inventory.GetItemInfo(ribbons[0].SlotNo)).isEquipped());
			}
		}

		// The ribbon fed to the worn legs part as the composition screen sends it, with the base and the stuff as
		// its select screens keep them: the screen's exp (no bonus: another part of another region, told by the
		// parts rows of the data bundle) and cost predict the level that the server gives and the coins it takes,
		// and the ribbon is gone.
		[Fact]
		public void CompositionFeedsTheStuffToTheBasePart()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "2");
				LoadPresentBox();
				TakePresents("P5001");
				cPartsInfo ribbon = Inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon).Single();
				SingletonFactory<cTemporaryStorage>.getInstance().Save(Common.Game.Const.eTemporaryStorage.COMPOSITE_BASE_DRESS, LegsSlot);
				SingletonFactory<cTemporaryStorage>.getInstance().Save("SelectItemList", new List<cItemInfo> { ribbon });
				cScrDressComposition screen = new GameObject("DressComposition").AddComponent<cScrDressComposition>();
				Call(screen, "InitBaseDressDetail");
				Call(screen, "InitDressDetailList");
				Call(screen, "CalcParameter");
				int level = ((cPartsInfo)Field(screen, "mBaseDress")).PredictLevel((int)(uint)Field(screen, "mExpNum"));

				Call(screen, "Decide");
				Assert.True(GameRun.RunUntil(() => GameObject.Find("PartsComposition") == null), "the composition did not end");

				Assert.Equal(120u, (uint)Field(screen, "mExpNum"));
				Assert.Equal((uint)level, ((cPartsInfo)Inventory.GetItemInfo(LegsSlot)).Level);
				Assert.Null(Inventory.GetItemInfo(ribbon.SlotNo));
				Assert.Equal(3000 - (int)(uint)Field(screen, "mNeedCrystalNum"), Coins);
			}
		}

		// A clone of the fed part (as the doll's parameters are cloned for the dress screens) keeps the exp fed
		// into it, so it is worth as much as stuff.
		[Fact]
		public void AClonedPartKeepsTheExpFedIntoIt()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("P5001");
				Compose(LegsSlot, Inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon).Single().SlotNo);
				cPartsInfo legs = (cPartsInfo)Inventory.GetItemInfo(LegsSlot);

				Assert.NotEqual(0u, legs.DevotedExp);
				Assert.Equal(legs.CompositeExpFloat, cPartsInfo.Clone(legs).CompositeExpFloat);
			}
		}

		// After the chip has taken all the coins, the composition is refused with NotEnoughTheGamecoin: the
		// wrapper's not-enough state, and the ribbon stays.
		[Fact]
		public void CompositionWithoutTheCoinsIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("P5001", "1001", "1000");
				Enhance(BodySlot, Inventory.GetMaterialInfoList().Single().SlotNo);
				cPartsInfo ribbon = Inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon).Single();

				cPartsCompositionRequest request = Compose(BodySlot, ribbon.SlotNo);

				Assert.Equal(cPartsCompositionRequest.StateNotEnoughCost, request.State);
				Assert.Equal(0, Coins);
				Assert.NotNull(Inventory.GetItemInfo(ribbon.SlotNo));
			}
		}

		// The chip that the enhancement's material screen offers (the one it doesn't mark, by its master row) is
		// merged into the body part (one material place at rarity 1), adds its speed to the part and leaves the
		// inventory; the coins pay the cost that the screen shows, 5000 for its rarity.
		[Fact]
		public void EnhancementMergesTheChipIntoTheDress()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("1001", "1000");
				cInvScrollInfoView list = new GameObject("ScrollView").AddComponent<cInvScrollInfoView>();
				cScrDressEnhanceSelectMaterial select = new GameObject("DressEnhanceSelectMaterial").AddComponent<cScrDressEnhanceSelectMaterial>();
				typeof(cScrItemSelectBase).GetField("mScrollInfoView", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(select, list);
				Call(select, "InitNotSelectedButton");
				cMaterialInfo chip = list.GetAllItemList().OfType<cMaterialInfo>().Single(m => !m.isNotSelected());
				uint chipNo = chip.ItemNo;
				uint speed = ((cPartsInfo)Inventory.GetItemInfo(BodySlot)).SPD + chip.SPD;
				int cost = chip.DressEnhanceCost();

				Assert.True(Enhance(BodySlot, chip.SlotNo).IsSucceeded());

				cPartsInfo body = (cPartsInfo)Inventory.GetItemInfo(BodySlot);
				Assert.Equal(new uint[] { chipNo }, body.GetMaterials());
				Assert.Equal(speed, body.SPD);
				Assert.False(body.CanAddMaterial());
				Assert.Null(Inventory.GetItemInfo(chip.SlotNo));
				Assert.Equal(5000 - cost, Coins);
			}
		}

		// The chip without the coins for it: NotEnoughTheGamecoin reaches the wrapper, which keeps the code and
		// starts its error; the chip and the coins stay.
		[Fact]
		public void EnhancementWithoutTheCoinsStartsTheError()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("1001");
				cMaterialInfo chip = Inventory.GetMaterialInfoList().Single();
				bool errorStarted = false;

				cPartsAbsorptionRequest request = GameRun.Request<cPartsAbsorptionRequest>("DressEnhance");
				request.AttachComponent(BodySlot, chip.SlotNo);
				request.ErrorStartCallback = delegate() { errorStarted = true; };
				request.ReqStart();

				Assert.True(GameRun.RunUntil(() => errorStarted), "the error did not start");
				Assert.Equal(eApiResultCode.NotEnoughTheGamecoin, request.ResultCode);
				Assert.NotNull(Inventory.GetItemInfo(chip.SlotNo));
				Assert.Equal(3000, Coins);
			}
		}

		// The ribbon and the chip sold as the sale screen sends its selection: the slots and the part are gone and
		// the coins gained the price that the screen shows, the sales prices of the part row and the material row.
		[Fact]
		public void SellingTurnsThePartIntoCoins()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);
				TakePresents("P5001", "1001");
				cPartsInfo ribbon = Inventory.GetDressInfoSimpleList(cDressType.eDressType.Ribbon).Single();
				cMaterialInfo chip = Inventory.GetMaterialInfoList().Single();

				cSellItemRequest request = GameRun.Request<cSellItemRequest>("SellItem");
				request.AttachComponent(new uint[] { ribbon.SlotNo, chip.SlotNo });
				request.ReqStart();
				Assert.True(GameRun.Finish(request));

				Assert.Null(Inventory.GetItemInfo(ribbon.SlotNo));
				Assert.Null(Inventory.GetItemInfo(chip.SlotNo));
				Assert.Null(((UserPartsEntities)SingletonBehaviour<IDBManager>.Instance[eIDBD.parts_entity])[ribbon.EntityNo.ToString()]);
				Assert.Equal(3000 + (int)ribbon.SalesPrice + (int)chip.SalesPrice, Coins);
			}
		}

		// A worn part is refused with AlreadyEquippedToEitherDoll, which the module hands to the wrapper's bad
		// choice: the part and the coins stay.
		[Fact]
		public void SellingAWornPartIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				NewUser(run);

				cSellItemRequest request = GameRun.Request<cSellItemRequest>("SellItem");
				request.AttachComponent(new uint[] { BodySlot });
				request.ReqStart();
				Assert.True(GameRun.RunUntil(() => request.ResultCode != eApiResultCode.Unknown));

				Assert.Equal(eApiResultCode.AlreadyEquippedToEitherDoll, request.ResultCode);
				Assert.NotNull(Inventory.GetItemInfo(BodySlot));
				Assert.Equal(3000, Coins);
			}
		}
	}
}
