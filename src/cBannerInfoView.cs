/*
 * Fills a help banner from a cBannerInfo and makes its button change scenes. SetInfoView stores
 * the info, sets the atlas, picks the sprite and then wires the button. ChangeScene later reads
 * the stored info, so SetInfoView must run first.
 */
using UnityEngine;

public class cBannerInfoView : MonoBehaviour
{
    private cBannerInfo mBannerInfo;

    public void SetInfoView(cBannerInfo info)
    {
        mBannerInfo = info;

        SetBannerAtlas(mBannerInfo.BannerAtlasName);
        SetBanner(mBannerInfo.BannerAtlasName);
        SetButtonEvent();
    }

    /// <summary>
    /// バナーのアトラスを決定する
    /// </summary>
    /// <param name="atlasName"></param>
    private void SetBannerAtlas(string atlasName)
    {
        UISprite target_icon = this.GetComponentInChildren<UISprite>();
        if (target_icon == null)
        {
            return;
        }

        // The atlas comes from the "Help" asset bundle. For BannerAtlasName "event" it loads the
        // atlas "banner_event", and SetBanner then picks the sprite of that same name from it.
        FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();
        string bundleName = "Help";

        string assetName = "banner_" + atlasName;

        UIAtlas atlas = factory.load<UIAtlas>(bundleName, assetName);

        target_icon.atlas = atlas;
    }

    /// <summary>
    /// バナー画像を決定
    /// </summary>
    /// <param name="name"></param>
    private void SetBanner(string name)
    {
        UISprite target_icon = this.GetComponentInChildren<UISprite>();
        if (target_icon == null)
        {
            return;
        }
        string sprName = "banner_" + name;
        target_icon.spriteName = sprName;
    }

    /// <summary>
    /// ボタン動作
    /// </summary>
    private void SetButtonEvent()
    {
        UIButton button = this.GetComponentInChildren<UIButton>();
        // The handler is passed by name, so ChangeScene must keep this exact name for the button
        // to reach it.
        cButtonUtl.AddButtonEvent(button, this, "ChangeScene");
    }

    private void ChangeScene()
    {
        if (mBannerInfo == null) { return; }
        cSceneLoader.GetMan().ChangeScene(mBannerInfo.SceneName);
    }
}
