/*
 * An event button that first runs the base event button setup and then replaces its background
 * with an event-specific banner, loaded by atlas from an asset bundle. It also unlocks the event's
 * scenario through a request component held on a temporary GameObject.
 */
using UnityEngine;

/// <summary>
/// [イベントボタンInfoのView]
/// </summary>
public class cDateEventButtonInfoView : cEventButtonInfoView {
	public cDateEventButtonInfoView() { // ctor.
	}

    public void SetDateEventButtonInfo(cDateEventButtonInfo info) {
        SetEventButtonInfo (info, false);

		// The banner row is looked up by event id; if there is no row, the background set by the
		// base setup stays.
		oEventBannerTable1 tableData = cScenarioMan.LoadEventBannerTable(info.ScnEvent.EvtId);
		if (tableData != null) {
			UIAtlas atlas = GetAtlas(tableData.BannerId);
			SetBGSprite(atlas, tableData.BannerId);
		}
    }

    /// <summary>
    /// シナリオが解除できていない場合には解除する
    /// </summary>
    /// <param name="success">成功時</param>
    /// <param name="error">失敗時</param>
    protected override void UnlockScenario(System.Action success, System.Action error) {
		// The temporary object holds the request, and DestroyCallback removes it once the request
		// is finished.
		var apiRequest = new GameObject("UnlockUniqueScenario");
		var action = apiRequest.AddComponent<cUnlockUniqueScenarioRequest>();
        action.AttachComponent((int)mEventButtonInfo.Type, mEventButtonInfo.ScnEvent.EvtId);
		action.SucceededCallback = () => {
            if (success != null) success();
        };
		action.DestroyCallback = () => {
			Destroy(apiRequest);
		};
		action.ReqStart();
    }

	/// <summary>
	///  バナーを取得
	/// </summary>
	/// 
	/// <returns>The banner.</returns>
	/// <param name="bannerId">Banner identifier.</param>
	private UIAtlas GetAtlas(int bannerId) {
		UIAtlas atlas = null;
		string atlasName = string.Format ("EventBanner_{0}", bannerId);
		// The bundle name is the CalcBundleId result padded to three digits, so 7 gives
		// EventBanner_007, while the atlas inside the bundle is named by the raw banner id.
		int bundleId = cFilename.CalcBundleId (bannerId, 40);
		string bundleName = "" + bundleId;
		bundleName = bundleName.PadLeft (3, '0');
		string bundleNameFull = "EventBanner_" + bundleName;
		FactoryAssetFromAssetBundle<UIAtlas> fact = new FactoryAssetFromAssetBundle<UIAtlas> ();
		atlas = fact.load (bundleNameFull, atlasName);
		return atlas;
	}

	private void SetBGSprite(UIAtlas atlas, int spriteId) {
		Transform t = transform;
		string spriteName = string.Format("EventBanner_{0}", spriteId);
		string spriteOnName = string.Format("EventBannerOn_{0}", spriteId);
		// The atlas is assigned before the sprite name so that the name is looked up in the banner
		// atlas.
		cSpriteUtl.SetAtlas (t, atlas);
		cSpriteUtl.SetSprite (t, spriteName);
		UIButton btn = t.GetComponent<UIButton>();
		if (btn != null) {
			// Every button state uses the normal banner except pressed, which uses the
			// EventBannerOn_ variant.
			btn.normalSprite = spriteName;
			btn.hoverSprite = spriteName;
			btn.pressedSprite = spriteOnName;
			btn.disabledSprite = spriteName;
		}
	}
}
