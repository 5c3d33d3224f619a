// Jobs of the shop: the gacha, buying gems after the age check, the gem shop and the exchange of points
// for items, through their screens' requests against the server stand-in. A new user holds 20 gems
// and 30 exchange points.
using System.Collections.Generic;
using System.Linq;
using Common.Game.Const;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class ShopTests
	{
		// The draw button's view with the box that the gacha list gives it (SetInfo first loads the
		// box's atlases, which are not written).
		class GachaView : cGachaInfoView
		{
			public void Show(cGachaInfo info)
			{
				mGachaInfo = info;
			}
		}

		// A screen's side of ShopConnect: the message of its last reply.
		class ShopListener : ShopConnect.IMessageHandler
		{
			public ShopConnect.eMessageHandler? Message;

			public void IConnectSuccess(object result)
			{
				Message = ShopConnect.eMessageHandler.ISuccess;
			}

			public void IConnectFailed(ShopConnect.eMessageHandler message, string errorcode)
			{
				Message = message;
			}
		}

		static IDBManager Idb
		{
			get { return SingletonBehaviour<IDBManager>.Instance; }
		}

		static cUserDataManager User
		{
			get { return cUserDataManager.GetManager(); }
		}

		// The gacha list as cScrGachaList loads it after a draw (forced: its 5-minute cache is the
		// process's, which the tests share), and its box of group 1 (the single and the eleven-draw).
		static cGachaInfo LoadGachaBox()
		{
			cGetGachaListRequest list = GameRun.Request<cGetGachaListRequest>("GetGachaList");
			list.AttachComponent(true);
			list.ReqStart();
			Assert.True(GameRun.Finish(list), "the gacha list did not load");
			cGachaInfo box = new cGachaInfo();
			foreach (MstGacha gacha in ((MstGachaList)Idb[eIDBD.m_gacha]).Where(g => g.IsStart() && g.groupId == 1))
				box.AddGachaInfo(gacha);
			return box;
		}

		// The box's prize list as the view fetches it, and a single draw from its button: 5 gems are
		// paid, the prize is one of the list's, it is in the inventory and cGachaResultInfo holds it.
		[Fact]
		public void DrawPaysItsGemsAndPutsThePrizeInTheInventory()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cGachaInfo box = LoadGachaBox();
				cGetGachaPrizeListReqest prizes = GameRun.Request<cGetGachaPrizeListReqest>("GetGachaPrizeList");
				prizes.AttachComponent(box.GetGachaId());
				prizes.ReqStart();
				Assert.True(GameRun.Finish(prizes), "the prize list did not load");
				GachaView view = new GameObject("GachaPrefab").AddComponent<GachaView>();
				view.Show(box);
				int items = User.GetItemCount();

				view.SendMessage("ExeGachaOne");
				view.SendMessage("GachaMain");		// what its cost dialog's yes calls
				cGachaResultInfo result = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(eTemporaryStorage.GACHA_RESULT) as cGachaResultInfo;
				Assert.True(GameRun.RunUntil(() => result.GachaResult != null), "the draw did not end");

				GachaMain.ResultPrize prize = result.GachaResult.gachaResult.Single();
				Assert.Contains(prizes.GachaDetailInfo.GetPrizeInfo().SelectMany(p => p.ratioInfo), r => r.prizeId == prize.itemId);
				Assert.Equal(5u, result.Cost);
				Assert.Equal(15, User.GetJem());
				Assert.Equal(items + 1, User.GetItemCount());
				Assert.Contains((UserInventory)Idb[eIDBD.user_inventory], slot => slot.itemId == prize.itemId);
			}
		}

		// The eleven-draw costs 50 gems: GachaMain is refused with NotEnoughTheVirtualcoin, which the
		// request keeps as its state and hands to its callback; nothing is paid or drawn.
		[Fact]
		public void DrawWithTooFewGemsIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				uint gachaId, count;
				LoadGachaBox().GetGachaMainInfo(1, out gachaId, out count);
				int items = User.GetItemCount();

				bool short_of_gems = false;
				cGachaMainRequest draw = GameRun.Request<cGachaMainRequest>("GachaMain");
				draw.AttachComponent(gachaId, count);
				draw.NotEnoughTheVirtualcoinCallback = () => { short_of_gems = true; };
				draw.ReqStart();

				Assert.True(GameRun.RunUntil(() => short_of_gems), "the draw was not refused");
				Assert.Equal(cGachaMainRequest.StateNotEnoughTheVirtualcoin, draw.State);
				Assert.Equal(20, User.GetJem());
				Assert.Equal(items, User.GetItemCount());
			}
		}

		// The age check as its screen boots it: the month's purchases (none) and the limits by age come
		// from the server, and the 16-19 button takes that band's limit. Then the gem screen loads the
		// products, and buying one is refused when the purchase is announced (PaymentTransaction):
		// the screen's error dialog runs, the store is never asked and the gems stay as they were.
		[Fact]
		public void AgeCheckGivesTheLimitAndAGemPurchaseEndsUnpaid()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				WaitListener boot = new WaitListener();
				cScrAgeVerification age = new GameObject("AgeVerification").AddComponent<cScrAgeVerification>();
				age.SendMessage("ListenSceneBootPhaseWaitMessage", boot);
				Assert.True(GameRun.RunUntil(() => boot.TaskCount == 0), "the age check did not load");
				age.SendMessage("Under19");
				Assert.Equal(10000, cAgeVerifyParam.PurchaseLimitMax);
				Assert.Equal(0, cAgeVerifyParam.PurchaseTotalPrice);

				PluginInterface.TestCanMakePurchases = true;
				try
				{
					cScrPurchaseScreenJem screen = new GameObject("PurchaseScreenJem").AddComponent<cScrPurchaseScreenJem>();
					screen.mGUIObjectNames = new string[] { "Common/PurchaseScreenJem" };
					screen.mPurchaseScreenJemButtonList = new cScene.cButtonEvent[0];
					screen.SendMessage("ListenSceneBootPhaseWaitMessage", boot);
					screen.SendMessage("SceneStartNortifyMessage", boot);
					PaymentConnect products = screen.GetComponent<PaymentConnect>();
					Assert.True(GameRun.RunUntil(() => products.IsBusy()), "the products were not asked for");
					Assert.True(GameRun.RunUntil(() => !products.IsBusy()), "the products did not load");

					screen.SendMessage("Purchase", "gem_6");		// its product button
					cNotificationPurchaseStartRequest start = GameObject.Find("NotificationPurchaseStart").GetComponent<cNotificationPurchaseStartRequest>();
					cNotificationPurchaseStartRequest.ServerErrorDelegate screenError = start.ServerErrorCallback;
					bool refused = false;
					start.ServerErrorCallback = () => { screenError(); refused = true; };

					Assert.True(GameRun.RunUntil(() => refused), "the purchase was not refused");
					Assert.False(PluginInterface.IsPurchaseLastError(), "the store was asked");
					Assert.Equal(20, User.GetJem());
				}
				finally
				{
					PluginInterface.TestCanMakePurchases = false;
				}
			}
		}

		// Four gem-shop screens as they run (their cost dialog's yes is Decide): a coin pack chosen from
		// the merchandise list (1000 coins for 10 gems), the box extension (5 slots for 1 gem), and after a
		// round's cost the stamina recovery (full stamina for 1 gem) and a continue of the round (1 gem),
		// which its result counts.
		[Fact]
		public void GemShopPaysGemsForACoinPackTheBoxTheStaminaAndAContinue()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				WaitListener start = new WaitListener();
				int coins = User.GetCrystal();
				cShopUtl.ViewMerchandise(1);		// the shop's coin button
				MerchandiseKey key = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.SHOP_TYPE) as MerchandiseKey;
				cShopUtl.SaveBuyMerchandise(new MerchandiseItemList(key.ShopType).GetList()[0]);
				cScrBuyMerchandise merchandise = new GameObject("BuyMerchandise").AddComponent<cScrBuyMerchandise>();
				merchandise.SendMessage("SceneStartNortifyMessage", start);
				merchandise.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => User.GetCrystal() == coins + 1000), "the coins did not arrive");
				Assert.Equal(10, User.GetJem());

				int slots = User.GetInventoryLimit();
				cScrExtendBox box = new GameObject("ExtendBox").AddComponent<cScrExtendBox>();
				box.SendMessage("SceneStartNortifyMessage", start);
				box.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => User.GetInventoryLimit() == slots + 5), "the box did not grow");
				Assert.Equal(9, User.GetJem());

				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				cScrRecoverStamina stamina = new GameObject("ShopRecoverStamina").AddComponent<cScrRecoverStamina>();
				stamina.transform.parent = new GameObject(cSceneGroup.Group.Shop.ToString()).transform;		// its group's prefab
				stamina.SendMessage("SceneStartNortifyMessage", start);
				stamina.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => User.GetStaminaNow() == cUserDataManager.STAMINA_MAX), "the stamina was not recovered");
				Assert.Equal(8, User.GetJem());

				cScrRoundContinue retry = new GameObject("RoundContinue").AddComponent<cScrRoundContinue>();
				retry.transform.parent = new GameObject(cSceneGroup.Group.Mission.ToString()).transform;
				retry.SendMessage("SceneStartNortifyMessage", start);
				retry.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => User.GetJem() == 7), "the continue was not bought");
				cResultRoundRequest result = MissionTests.Result(false, 60000);
				Assert.True(GameRun.Finish(result));
				Assert.Equal(1u, ((ResultRound.ResultRoundResult)result.ResponseInfo).retry_count);
			}
		}

		// What ShopConnect tells its screen when the shop refuses: a coin pack of 100 gems
		// (INotEnoughTheVirtualcoin), stamina when it is full (INotNeedDollRecovery), and the box past
		// its limit of 50 slots after six extensions (IExpandInventoryLimitOver).
		[Fact]
		public void GemShopRefusesWhatTheUserCannotHave()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				ShopConnect shop = new GameObject("Shop").AddComponent<ShopConnect>();
				ShopListener listener = new ShopListener();
				shop.SetListener(listener);
				System.Func<ShopConnect.eMode, Dictionary<string, object>, ShopConnect.eMessageHandler?> post = (mode, query) =>
				{
					listener.Message = null;
					shop.Post(mode, query);
					Assert.True(GameRun.RunUntil(() => listener.Message != null), mode + " did not end");
					return listener.Message;
				};

				Dictionary<string, object> pack = new Dictionary<string, object> { { "item_id", "M003" }, { "shop_type", 1 } };
				Assert.Equal(ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin, post(ShopConnect.eMode.BuyCoin, pack));
				Assert.Equal(ShopConnect.eMessageHandler.INotNeedDollRecovery, post(ShopConnect.eMode.BuyUserStaminaRecovery, null));
				for (int i = 0; i < 6; ++i)
					Assert.Equal(ShopConnect.eMessageHandler.ISuccess, post(ShopConnect.eMode.BuyExpandInventory, null));
				Assert.Equal(ShopConnect.eMessageHandler.IExpandInventoryLimitOver, post(ShopConnect.eMode.BuyExpandInventory, null));
				Assert.Equal(14, User.GetJem());
				Assert.Equal(50, User.GetInventoryLimit());
			}
		}

		// The shop screen's exchange tab as it boots, and the row of an exchange item.
		static cExchangeItemInfoView LoadExchangeRow(uint itemId)
		{
			WaitListener boot = new WaitListener();
			cScrShopSelect shop = new GameObject("ShopSelect").AddComponent<cScrShopSelect>();
			shop.mGUIObjectNames = new string[] { "Shop/ShopSelect" };
			shop.SendMessage("ListenSceneBootPhaseWaitMessage", boot);
			Assert.True(GameRun.RunUntil(() => boot.TaskCount == 0), "the exchange items did not load");

			GameObject row = new GameObject("ExchangeItem");
			new GameObject("Sprite(cmn_ico100)").transform.parent = row.transform;		// the row prefab's count icon
			new GameObject("Sprite(Mask)").transform.parent = row.transform;
			cExchangeItemInfoView view = row.AddComponent<cExchangeItemInfoView>();
			view.SetExchangeItemInfo(new cExchangeItemInfo(((MstExchangeItemList)Idb[eIDBD.m_exchange_item])[itemId.ToString()]));
			return view;
		}

		// The exchange of an item from its row (its cost dialog's yes calls the request).
		static cBuyExchangeItemRequest Exchange(uint itemId)
		{
			LoadExchangeRow(itemId).SendMessage("BuyExchangeItemRequest");
			return GameObject.Find("BuyExchangeItemRequest").GetComponent<cBuyExchangeItemRequest>();
		}

		// A part for 20 exchange points: the points are paid, the part is in the inventory and the item's
		// count is 1. The 10 points left and the 100 medals of a won compe round then pay for 5000 coins
		// (100 points).
		[Fact]
		public void ExchangePaysThePointsAndGivesTheItem()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				Assert.True(GameRun.Finish(Exchange(1)), "the exchange failed");

				Assert.Equal(10, User.GetMedal());
				Assert.Contains((UserInventory)Idb[eIDBD.user_inventory], slot => slot.itemId == "P5001");
				Assert.Equal(1u, ((UserExchangeItemList)Idb[eIDBD.user_exchange_item])["1"].exchangeCnt);

				Assert.True(GameRun.Finish(MissionTests.Enter("VS01.1", eMissionKind.Compe)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.True(GameRun.Finish(MissionTests.Result(true, 38500)));
				int coins = User.GetCrystal();
				Assert.True(GameRun.Finish(Exchange(2)), "the second exchange failed");
				Assert.Equal(10, User.GetMedal());
				Assert.Equal(coins + 5000, User.GetCrystal());
			}
		}

		// The first exchange of an item that the user never took: the row, refreshed from its info on
		// success, counts it (1 of the limit 1), though the user's record of it came with the refresh.
		[Fact]
		public void RowCountsTheFirstExchangeOfAnItem()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cExchangeItemInfoView row = LoadExchangeRow(1);
				GameObject count = new GameObject("cmn_font(ExchangeNum)");
				count.transform.parent = row.transform;
				UILabel label = count.AddComponent<UILabel>();

				row.SendMessage("BuyExchangeItemRequest");
				Assert.True(GameRun.Finish(GameObject.Find("BuyExchangeItemRequest").GetComponent<cBuyExchangeItemRequest>()), "the exchange failed");

				Assert.Equal("1/1", label.text);
			}
		}

		// 5000 coins for 100 exchange points, more than the user has: the request ends in its error
		// with WalletNotEnough, and the points and coins stay.
		[Fact]
		public void ExchangeWithTooFewPointsIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				int coins = User.GetCrystal();

				cBuyExchangeItemRequest buy = Exchange(2);
				Assert.True(GameRun.RunUntil(() => buy.ResultCode == eApiResultCode.WalletNotEnough), "the exchange was not refused");

				Assert.False(buy.IsSucceeded());
				Assert.Equal(30, User.GetMedal());
				Assert.Equal(coins, User.GetCrystal());
			}
		}

		// The shop menu buttons (AddButtonEvent) of a screen's two panels: its exit (with an exit tween)
		// clears their clicks, and its next start gives each of them its click back.
		[Fact]
		public void ShopMenuButtonsOfEveryPanelGetTheirClickBackAtTheNextStart()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				cScrNowLoading screen = new GameObject(cScrNowLoading.mAttachObjectName).AddComponent<cScrNowLoading>();
				screen.transform.parent = new GameObject(cSceneGroup.Group.Common.ToString()).transform;
				screen.mGUIObjectNames = new string[] { "Common/panel1", "Common/panel2" };
				UIButton[] buttons = screen.mGUIObjectNames.Select(panel => GameRun.UIObject(panel + "/ShopMenu").AddComponent<UIButton>()).ToArray();
				foreach (UIButton button in buttons)
					button.gameObject.AddComponent<AddButtonEvent>().event_name = AddButtonEvent.EventName.ShopMenu;
				TweenAlpha exit = GameRun.UIObject("Common/panel1").AddComponent<TweenAlpha>();
				exit.tweenGroup = 101;
				exit.duration = 0.1f;
				Engine.Step();

				cSceneLoader.SceneChangeContext context = new cSceneLoader.SceneChangeContext();
				screen.SendMessage("IListenSceneEndingWaitMessage", context);
				Assert.True(GameRun.RunUntil(() => ((WaitListener)context.listener).TaskCount == 0), "the exit did not end");
				Assert.All(buttons, button => Assert.Empty(button.onClick));
				screen.SendMessage("IListenSceneStartingWaitMessage", context);
				screen.SendMessage("ISceneStartNortifyMessage", context);

				Assert.All(buttons, button => Assert.NotEmpty(button.onClick));
			}
		}
	}
}
