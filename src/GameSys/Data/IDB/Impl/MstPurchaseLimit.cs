/*
 * Keeps the purchase-limit master as a single keyed entry holding an array of Limit rows. Each row
 * has an age range and an upper limit. MstPurchaseLimitList updates that entry one key at a time
 * from JSON: null text removes it, and other text replaces it.
 */
using EvviNix.Game.Const;
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 購入上限データ。
	/// </summary>
	[Serializable]
	public class MstPurchaseLimitList : BaseListMasterData<MstPurchaseLimit>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.purchase_limit;
		}

		public static eIDBD ADBDataTag {
			get {return eIDBD.purchase_limit;}
		}

		/// <summary>
		/// Returns false on a null parse result or an exception, which is logged. Otherwise it
		/// returns true, including after a removal.
		/// </summary>
		public override bool applyForInnerEntryFromJSON(string json_text, string key)
		{
			if(json_text == null)
			{
				// Matches by GetUniqueKey, which is always "dataList". So only a key of "dataList"
				// removes anything.
				list.RemoveMatches(x => 
				{
					return x.GetUniqueKey() == key;
				});
				
				return true;
			}
			
			try
			{
				MstPurchaseLimit target = JsonMapper.ToObject<MstPurchaseLimit>(json_text);
				if(target == null)	return false;
				
				// Stored under the caller's key, not under the entry's own GetUniqueKey.
				list[key] = target;
			}
			catch(Exception e)
			{
				UnityEngine.Debug.LogException(e);
				UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
				return false;
			}
			
			return true;
		}

	}

	/// <summary>
	/// 購入上限。
	/// </summary>
	[Serializable]
	public class MstPurchaseLimit : ISKLEntry 
	{
		public Limit[] dataList;
		public int dataNum;

		/// <summary>
		/// キーの作成。
		/// 今のところはそのまま。
		/// 複合キーが必要になった場合はちゃんと作るっ☆（≧▽≦）ノ
		/// </summary>
		/// <returns></returns>
		public string GetUniqueKey()
		{
			// Every instance returns the same constant. Keyed storage therefore holds at most one
			// purchase-limit entry under this key.
			return UniqueKey;
		}

		public static string UniqueKey
		{
			get {return "dataList";}
		}

		[Serializable]
		public class Limit
		{
			public Limit(){}
			/// <summary>
			/// All three fields start at -1 and keep that value when the JSON omits them.
			/// </summary>
			public int ageMin = -1;
			public int ageMax = -1;
			public int upperLimit = -1;
		}
	}
}
