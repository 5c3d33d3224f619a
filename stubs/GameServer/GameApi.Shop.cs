// Stand-in of the game's server: the shop's APIs: the gacha (its list, prize lists and draws), the month's
// purchases and the purchase limits by age, the gem shop (box extension, stamina recovery, merchandise, round
// continue) and the exchange of points for items. Each cost is paid from what the user holds; what changed
// goes back with the reply as partial updates of the client's tables. No gem is ever sold here: the payment
// APIs are refused (GameApi.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		private Random mRandom = new Random();

		partial void RegisterShopJobs()
		{
			mSessionApis[eApiInfo.GetGachaList] = WithGame(GetGachaList);
			mSessionApis[eApiInfo.GetGachaPrizeList] = WithGame(GetGachaPrizeList);
			mSessionApis[eApiInfo.GachaMain] = WithGame(GachaMain);
			mSessionApis[eApiInfo.GetPurchasePrice] = WithGame(GetPurchasePrice);
			mSessionApis[eApiInfo.GetPurchaseLimitList] = WithGame(GetPurchaseLimitList);
			mSessionApis[eApiInfo.BuyExpandInventory] = WithGame(BuyExpandInventory);
			mSessionApis[eApiInfo.BuyUserStaminaRecovery] = WithGame(BuyUserStaminaRecovery);
			mSessionApis[eApiInfo.BuyMerchandiseItem] = WithGame(BuyMerchandiseItem);
			mSessionApis[eApiInfo.BuyGameContinue] = WithGame(BuyGameContinue);
			mSessionApis[eApiInfo.GetExchangeItem] = WithGame(GetExchangeItem);
			mSessionApis[eApiInfo.BuyExchangeItem] = WithGame(BuyExchangeItem);
		}

		/// <summary>
		/// The handler, answering UninitializedUserData for an account that has no game data yet.
		/// </summary>
		private static Handler WithGame(Handler handler)
		{
			return (request, account) => (account.game == null) ? ApiReply.Error(eApiResultCode.UninitializedUserData) : handler(request, account);
		}

		#region Gacha

		/// <summary>
		/// → the draws by gachaId, as MstGachaList reads them.
		/// </summary>
		private ApiReply GetGachaList(ApiRequest request, Account account)
		{
			return ApiReply.Success(mData.MasterList("GetGachaList").ToJson());
		}

		/// <summary>
		/// gacha_id → {"prizeInfo","rarityInfo"}: the prize list of the draw's group; GachaError for an
		/// unknown draw.
		/// </summary>
		private ApiReply GetGachaPrizeList(ApiRequest request, Account account)
		{
			JsonData gacha = mData.MasterRow("GetGachaList", request.Get("gacha_id") ?? string.Empty);
			if (gacha == null)
			{
				return ApiReply.Error(eApiResultCode.GachaError);
			}
			return ApiReply.Success(mData.MasterRow("GetGachaPrizeList", gacha["groupId"].ToString()).ToJson());
		}

		/// <summary>
		/// gacha_id (discharge_number) → {"gachaResult","extraResult"}: the draw's cost is paid (costType 0
		/// coins, 1 gems, 10 game points) and its count of prizes is drawn from its group's prize list, a
		/// rarity by the rarities' ratios and then a prize of that rarity by the prizes' ratios. A part goes
		/// into the inventory, or into the present box when that is full. GachaError for an unknown draw,
		/// GachaInvalidTerm outside its period, the shortage's code when the cost can't be paid.
		/// </summary>
		private ApiReply GachaMain(ApiRequest request, Account account)
		{
			JsonData gacha = mData.MasterRow("GetGachaList", request.Get("gacha_id") ?? string.Empty);
			if (gacha == null)
			{
				return ApiReply.Error(eApiResultCode.GachaError);
			}
			if (!InPeriod(gacha["startDate"], gacha["endDate"]))
			{
				return ApiReply.Error(eApiResultCode.GachaInvalidTerm);
			}

			eItemType cost_type;
			switch ((int)gacha["costType"])
			{
			case 0: cost_type = eItemType.GCN; break;
			case 1: cost_type = eItemType.FCN; break;
			case 10: cost_type = eItemType.GPT; break;
			default: return ApiReply.Error(eApiResultCode.GachaCostTypeError);
			}
			UserGameData game = account.game;
			PartialData partial = new PartialData();
			eApiResultCode paid = Pay(game, cost_type, (uint)(int)gacha["cost"], partial);
			if (paid != eApiResultCode.Success)
			{
				return ApiReply.Error(paid);
			}

			JsonData prizes = mData.MasterRow("GetGachaPrizeList", gacha["groupId"].ToString());
			JsonData results = new JsonData();
			results.SetJsonType(JsonType.Array);
			for (int i = 0; i < (int)gacha["dischargeNumber"]; ++i)
			{
				int rarity = (int)Pick(prizes["rarityInfo"])["rarity"];
				foreach (JsonData rarity_prizes in prizes["prizeInfo"])
				{
					if ((int)rarity_prizes["rarity"] != rarity)
					{
						continue;
					}
					JsonData prize = Pick(rarity_prizes["ratioInfo"]);
					string prize_id = (string)prize["prizeId"];
					JsonData result = new JsonData();
					result["itemId"] = prize_id;
					result["itemType"] = (int)prize["itemType"];
					result["newFlag"] = !game.inventory.Exists(slot => slot.itemId == prize_id);
					result["toPresent"] = Give(game, (eItemType)(int)prize["itemType"], prize_id, 1, false, "Gacha", partial);
					results.Add(result);
					break;
				}
			}

			JsonData reply = new JsonData();
			reply["gachaResult"] = results;
			reply["extraResult"] = new JsonData();
			reply["extraResult"].SetJsonType(JsonType.Array);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// One of the rows, drawn at random by their "ratio".
		/// </summary>
		private JsonData Pick(JsonData rows)
		{
			int total = 0;
			foreach (JsonData row in rows)
			{
				total += (int)row["ratio"];
			}
			int roll = mRandom.Next(total);
			foreach (JsonData row in rows)
			{
				roll -= (int)row["ratio"];
				if (roll < 0)
				{
					return row;
				}
			}
			return null;
		}

		#endregion
		#region Purchases

		/// <summary>
		/// → {"year","month","purchasePrice"}: what the user paid for gems this month, which is nothing, as
		/// no purchase is ever granted here.
		/// </summary>
		private ApiReply GetPurchasePrice(ApiRequest request, Account account)
		{
			JsonData reply = new JsonData();
			reply["year"] = DateTime.UtcNow.Year.ToString();
			reply["month"] = DateTime.UtcNow.Month.ToString();
			reply["purchasePrice"] = 0;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// version → {"dataList","dataNum"}: the month's purchase limit of each age band, as
		/// MstPurchaseLimit reads it.
		/// </summary>
		private ApiReply GetPurchaseLimitList(ApiRequest request, Account account)
		{
			return ApiReply.Success(mData.MasterRow("GetPurchaseLimitList", "dataList").ToJson());
		}

		#endregion
		#region Gem shop

		/// <summary>
		/// → the box is extended by the price's slots (empty ones) for its gems; ExpandInventoryLimitOver
		/// when the slots beyond those of the dolls reach the box's limit, NotEnoughTheVirtualcoin when the
		/// gems are short.
		/// </summary>
		private ApiReply BuyExpandInventory(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			JsonData price = mData.ShopPrice("BuyExpandInventory");
			int extended = game.inventory.Count - mData.NewUser.makeNewDollInventorySlots * (game.dolls.Count - 1);
			if (mData.NewUser.inventorySlotMax <= extended)
			{
				return ApiReply.Error(eApiResultCode.ExpandInventoryLimitOver);
			}
			PartialData partial = new PartialData();
			eApiResultCode paid = Pay(game, eItemType.FCN, (uint)(int)price["gems"], partial);
			if (paid != eApiResultCode.Success)
			{
				return ApiReply.Error(paid);
			}

			for (int i = 0; i < (int)price["slots"]; ++i)
			{
				InventorySlot slot = new InventorySlot();
				slot.slotNo = (uint)game.inventory.Count + 1;
				game.inventory.Add(slot);
				partial.Add(eIDBD.user_inventory, "all", slot.slotNo.ToString(), slot);
			}
			return ApiReply.Success(string.Empty, partial);
		}

		/// <summary>
		/// → the stamina is made full for the price's gems. The stamina now is what is left plus one for each
		/// recovery period since the base time, up to the maximum (the client's rule): NotNeedUserStaminaRecovery
		/// when that is full, NotEnoughTheVirtualcoin when the gems are short.
		/// </summary>
		private ApiReply BuyUserStaminaRecovery(ApiRequest request, Account account)
		{
			UserData common = account.game.common;
			JsonData price = mData.ShopPrice("BuyUserStaminaRecovery");
			uint max = (uint)(int)price["staminaMax"];
			TimeSpan since = DateTime.UtcNow - DateOf(common.recoverBasetime.date);
			long recovered = (since.Ticks > 0) ? (long)since.TotalSeconds / (int)price["recoverSeconds"] : 0;
			if (max <= common.staminaLeft + recovered)
			{
				return ApiReply.Error(eApiResultCode.NotNeedUserStaminaRecovery);
			}
			PartialData partial = new PartialData();
			eApiResultCode paid = Pay(account.game, eItemType.FCN, (uint)(int)price["gems"], partial);
			if (paid != eApiResultCode.Success)
			{
				return ApiReply.Error(paid);
			}

			common.staminaLeft = max;
			common.recoverBasetime = ServerDate.Now();
			partial.Add(eIDBD.user_data, "health", common.userId, common);
			return ApiReply.Success(string.Empty, partial);
		}

		/// <summary>
		/// item_id, shop_type → the merchandise's cost is paid and its item given; InvalidParam for an unknown
		/// merchandise, the shortage's code when the cost can't be paid.
		/// </summary>
		private ApiReply BuyMerchandiseItem(ApiRequest request, Account account)
		{
			JsonData merchandise = mData.Merchandise(request.Get("item_id") + "." + request.Get("shop_type"));
			if (merchandise == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			PartialData partial = new PartialData();
			eApiResultCode paid = Exchange(account.game, (string)merchandise["cost"], (string)merchandise["item"], "Shop", partial);
			return (paid == eApiResultCode.Success) ? ApiReply.Success(string.Empty, partial) : ApiReply.Error(paid);
		}

		/// <summary>
		/// → {}: a continue of the round started is paid with the price's gems and counted for its result
		/// (retry_count); MissionInvalidContext with no round started, NotEnoughTheVirtualcoin when the gems
		/// are short.
		/// </summary>
		private ApiReply BuyGameContinue(ApiRequest request, Account account)
		{
			if (!account.game.roundStarted)
			{
				return ApiReply.Error(eApiResultCode.MissionInvalidContext);
			}
			PartialData partial = new PartialData();
			eApiResultCode paid = Pay(account.game, eItemType.FCN, (uint)(int)mData.ShopPrice("BuyGameContinue")["gems"], partial);
			if (paid != eApiResultCode.Success)
			{
				return ApiReply.Error(paid);
			}
			account.game.retryCount++;
			return ApiReply.Success("{}", partial);
		}

		#endregion
		#region Exchange

		/// <summary>
		/// → {"ItemData","UserItemData"}: the exchange items and how often the user took each, both as
		/// JSON text of a list.
		/// </summary>
		private ApiReply GetExchangeItem(ApiRequest request, Account account)
		{
			JsonData items = new JsonData();
			items.SetJsonType(JsonType.Array);
			foreach (KeyValuePair<string, JsonData> item in mData.MasterList("GetExchangeItem"))
			{
				items.Add(item.Value);
			}
			JsonData user_items = new JsonData();
			user_items.SetJsonType(JsonType.Array);
			foreach (KeyValuePair<uint, uint> count in account.game.exchangeCounts)
			{
				user_items.Add(ExchangeCount(count.Key, count.Value));
			}

			JsonData reply = new JsonData();
			reply["ItemData"] = items.ToJson();
			reply["UserItemData"] = user_items.ToJson();
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// item_id → the item's cost (exchange points) is paid and the item given, and its count goes up;
		/// InvalidParam for an unknown item, outside its period or at its limit, WalletNotEnough when the
		/// points are short.
		/// </summary>
		private ApiReply BuyExchangeItem(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			JsonData item = mData.MasterRow("GetExchangeItem", request.Get("item_id") ?? string.Empty);
			if (item == null || !InPeriod(item["expirationFrom"], item["expirationTo"]))
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			uint item_id = (uint)(int)item["id"];
			uint count;
			game.exchangeCounts.TryGetValue(item_id, out count);
			if (0 < (int)item["exchangeLimit"] && (int)item["exchangeLimit"] <= count)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			PartialData partial = new PartialData();
			eApiResultCode paid = Exchange(game, (string)item["cost"], (string)item["item"], "Exchange", partial);
			if (paid != eApiResultCode.Success)
			{
				return ApiReply.Error(paid);
			}
			game.exchangeCounts[item_id] = count + 1;
			partial.Add(eIDBD.user_exchange_item, "all", game.common.userId + "@" + item_id, ExchangeCount(item_id, count + 1));
			return ApiReply.Success(string.Empty, partial);
		}

		private static JsonData ExchangeCount(uint item_id, uint count)
		{
			JsonData entry = new JsonData();
			entry["itemId"] = item_id;
			entry["exchangeCnt"] = count;
			return entry;
		}

		#endregion
		#region Paying and giving

		/// <summary>
		/// The cost (an item container as JSON text, {"t","i","q"}) is paid and the item given: Success, or
		/// the shortage's code when the cost can't be paid.
		/// </summary>
		private eApiResultCode Exchange(UserGameData game, string cost_json, string item_json, string from, PartialData partial)
		{
			ItemContainer cost = ItemContainer.DeserializeItemContainer(cost_json);
			ItemContainer item = ItemContainer.DeserializeItemContainer(item_json);
			eApiResultCode paid = Pay(game, cost.t, Count(cost), partial);
			if (paid == eApiResultCode.Success)
			{
				Give(game, item.t, item.i, Count(item), item.tp, from, partial);
			}
			return paid;
		}

		/// <summary>
		/// The count of an item container: q of a part, material or ticket; i times q of any other item,
		/// whose i is an amount (as the client's ItemContainer reads it).
		/// </summary>
		private static uint Count(ItemContainer item)
		{
			switch (item.t)
			{
			case eItemType.PART:
			case eItemType.MTRL:
			case eItemType.EVPT:
				return (uint)item.q;
			}
			return uint.Parse(item.i) * (uint)item.q;
		}

		/// <summary>
		/// Pays an amount of the item type from what the user holds: gems (FCN, the free ones first), coins
		/// (GCN), game points (GPT) or exchange points (FMDL). Success, or the shortage's code (nothing is
		/// paid then); CostTypeError for any other type. What changed goes into the partial updates.
		/// </summary>
		private eApiResultCode Pay(UserGameData game, eItemType type, uint amount, PartialData partial)
		{
			UserData common = game.common;
			switch (type)
			{
			case eItemType.FCN:
				uint free_point = game.Points("free_point");
				if (free_point + game.Points("paid_point") < amount)
				{
					return eApiResultCode.NotEnoughTheVirtualcoin;
				}
				SetPoints(game, "free_point", free_point - Math.Min(free_point, amount), partial);
				if (free_point < amount)
				{
					SetPoints(game, "paid_point", game.Points("paid_point") - (amount - free_point), partial);
				}
				return eApiResultCode.Success;
			case eItemType.GCN:
				if (common.gameCoin < amount)
				{
					return eApiResultCode.NotEnoughTheGamecoin;
				}
				common.gameCoin -= amount;
				AddCoinUpdate(game, partial);
				return eApiResultCode.Success;
			case eItemType.GPT:
				if (common.gamePoint < amount)
				{
					return eApiResultCode.NotEnoughTheGamepoint;
				}
				common.gamePoint -= amount;
				AddCoinUpdate(game, partial);
				return eApiResultCode.Success;
			case eItemType.FMDL:
				if (game.Points("free_medal") < amount)
				{
					return eApiResultCode.WalletNotEnough;
				}
				SetPoints(game, "free_medal", game.Points("free_medal") - amount, partial);
				return eApiResultCode.Success;
			}
			return eApiResultCode.CostTypeError;
		}

		/// <summary>
		/// Gives a count of the item: coins, game points, gems or exchange points are added; each part goes
		/// into the first empty inventory slot. A part for which no slot is empty, an item sent as a present
		/// and any other item go into the present box. Says whether anything went into the present box.
		/// </summary>
		private bool Give(UserGameData game, eItemType type, string item_id, uint count, bool to_present, string from, PartialData partial)
		{
			UserData common = game.common;
			switch (to_present ? eItemType.non : type)
			{
			case eItemType.GCN:
				common.gameCoin += count;
				AddCoinUpdate(game, partial);
				return false;
			case eItemType.GPT:
				common.gamePoint += count;
				AddCoinUpdate(game, partial);
				return false;
			case eItemType.FCN:
				SetPoints(game, "free_point", game.Points("free_point") + count, partial);
				return false;
			case eItemType.FMDL:
				SetPoints(game, "free_medal", game.Points("free_medal") + count, partial);
				return false;
			case eItemType.PART:
				bool to_box = false;
				for (uint i = 0; i < count; ++i)
				{
					InventorySlot slot = mState.GiveParts(game, item_id, mData);
					if (slot == null)
					{
						game.AddPresent(1, 0, from, type, item_id, 1);
						to_box = true;
						continue;
					}
					partial.Add(eIDBD.user_inventory, "all", slot.slotNo.ToString(), slot);
					partial.Add(eIDBD.parts_entity, "all", slot.itemEntityNo.ToString(), game.parts[slot.itemEntityNo.ToString()]);
				}
				return to_box;
			}
			game.AddPresent(1, 0, from, type, item_id, count);
			return true;
		}

		/// <summary>
		/// The wallet's points of the type set, and sent as the client's UserWallet.
		/// </summary>
		private static void SetPoints(UserGameData game, string point_type, uint point, PartialData partial)
		{
			game.wallet[point_type] = point;
			JsonData entry = new JsonData();
			entry["pointType"] = point_type;
			entry["point"] = point;
			partial.Add(eIDBD.user_wallet, "all", point_type, entry);
		}

		/// <summary>
		/// The whole wallet as partial updates, as it goes with the user's common data.
		/// </summary>
		private static PartialData WalletPartial(UserGameData game)
		{
			PartialData partial = new PartialData();
			foreach (KeyValuePair<string, uint> points in new Dictionary<string, uint>(game.wallet))
			{
				SetPoints(game, points.Key, points.Value, partial);
			}
			return partial;
		}

		#endregion

		/// <summary>
		/// Whether now is within the period of two dates ({"date":...}), its end not included.
		/// </summary>
		private static bool InPeriod(JsonData start, JsonData end)
		{
			DateTime now = DateTime.UtcNow;
			return DateOf((string)start["date"]) <= now && now < DateOf((string)end["date"]);
		}

		private static DateTime DateOf(string date)
		{
			return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}
	}
}
