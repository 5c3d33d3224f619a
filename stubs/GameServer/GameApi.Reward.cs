// Stand-in of the game's server: the rewards that go to the present box (a stamp sheet's prizes, an event's
// rewards, a rating term's rewards), told as the client's cRewardDetail reads them, the rating history
// of a doll's terms that the rating term's rewards follow, and the turns of a doll's life, whose new term
// or end queues the doll's rating sequence (RATING_INTERIM), which the rating term's fetch finishes.
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

namespace GameServer
{
	public partial class GameApi
	{
		/// <summary>
		/// An item reward (an item container as JSON text) put in the user's present box with the message,
		/// as the client's cRewardDetail reads it.
		/// </summary>
		private static JsonData GiveReward(UserGameData game, string item_json, string message)
		{
			ItemContainer item = ItemContainer.DeserializeItemContainer(item_json);
			game.AddPresent(1, 0, message, item.t, item.i, (uint)item.q);
			return RewardDetail(item_json);
		}

		private static JsonData RewardDetail(string item_json)
		{
			JsonData reward = new JsonData();
			reward["rpType"] = (int)eRewardPayloadType.ITEM;
			reward["rpJson"] = item_json;
			reward["scene"] = 0;
			reward["from"] = 0;
			reward["toPresent"] = true;
			return reward;
		}

		/// <summary>
		/// The doll's rating history brought up to date, as cRatingInfo and the rating screens read it: entry t
		/// the grade (the rating level less one) that term t (each 14 turns of its life, cDollTurnInfo's
		/// rating count) ended at, entry 0 the final grade, that of the term its life ends in. The rating
		/// changes only with a round's result, which brings the history up to date first, so each term that
		/// ended since ended at the rating as it is; each such term's rewards go to the present box.
		/// </summary>
		private void CloseRatingTerms(UserGameData game, UserDoll doll)
		{
			List<uint> history = JsonMapper.ToObject<List<uint>>(string.IsNullOrEmpty(doll.ratingHistory) ? "[]" : doll.ratingHistory);
			int level = new cRatingInfo((int)doll.ratingPoint, null).GetLevel();
			int ended = new cDollTurnInfo(doll.ageLiveTime).GetRatingDispNum() + ((doll.lifetimeLeft == 0) ? 1 : 0);
			if (history.Count == 0)
			{
				history.Add(0);
			}
			while (history.Count <= ended)
			{
				history.Add((uint)level - 1);
				if (doll.lifetimeLeft == 0)
				{
					history[0] = (uint)level - 1;
				}
				foreach (string reward in mData.RatingRewards(level))
				{
					GiveReward(game, reward, "Rating");
				}
			}
			doll.ratingHistory = JsonMapper.ToJson(history);
		}

		/// <summary>
		/// The doll's rating term as GetDollRatingTerm tells it: term t + 1 in the turns of its life that
		/// cDollTurnInfo counts as rating t (each 14 turns), 0 once its life is over (the final rating).
		/// </summary>
		private static uint RatingTerm(UserDoll doll)
		{
			return (doll.lifetimeLeft == 0) ? 0 : (uint)new cDollTurnInfo(doll.ageLiveTime).GetRatingDispNum() + 1;
		}

		/// <summary>
		/// The doll lives the turns and has the life less; when that moves it into another term (a new
		/// one, or the final rating as its life ends), RATING_INTERIM becomes its sequence, added to the
		/// data updates.
		/// </summary>
		private static void PassDollTurns(UserGameData game, UserDoll doll, uint turns, uint life, PartialData partial)
		{
			uint term = RatingTerm(doll);
			doll.ageLiveTime += turns;
			doll.lifetimeLeft -= Math.Min(doll.lifetimeLeft, life);
			if (RatingTerm(doll) != term)
			{
				SetDollSequence(game, doll, (uint)eDollSequenceType.RATING_INTERIM, partial);
			}
		}

		/// <summary>
		/// The doll's own sequence (user_sequence's entry "1." and its pid) set to the code, added to the data updates.
		/// </summary>
		private static void SetDollSequence(UserGameData game, UserDoll doll, uint code, PartialData partial)
		{
			UserSequence sequence = game.SetSequence(eSequenceType.DOLL, doll.dollPid.ToString(), code);
			partial.Add(eIDBD.user_sequence, "all", sequence.GetUniqueKey(), sequence);
		}
	}
}
