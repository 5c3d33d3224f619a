/*
 * Static shop helpers that work through the cTemporaryStorage singleton. ViewMerchandise stores
 * the shop type and optional id, then starts the MerchandiseList scene. SaveBuyMerchandise stores
 * the chosen item under BUY_MERCHANDISE.
 */
using UnityEngine;
using LitJson;
using EvviNix.Game;
using Common.Game;

	public class cShopUtl
	{
		// 商品表示遷移
		public static void ViewMerchandise(uint shopType, string id = null)
		{
			// Saved before StartScene is called, so the key is already in storage when the scene
			// is started.
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.SHOP_TYPE, new MerchandiseKey(id, shopType));
			cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "MerchandiseList", "OnStartScene", "MerchandiseList");
		}

		// 商品選択遷移
		public static void SaveBuyMerchandise(MerchandiseItem item)
		{
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.BUY_MERCHANDISE, item);
		}
	}
