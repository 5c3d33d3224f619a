/*
 * Shows the merchandise of one shop in a scroll view and hands a chosen item to the purchase
 * scene. The shop is identified by a MerchandiseKey read from temporary storage under SHOP_TYPE,
 * once at the starting phase and again at start notification. The boot phase resolves the first
 * GUI object as root, the starting phase rebuilds the list from a button prefab, and the start
 * notification sets the title, hides the notice balloon and binds the back button. Clicking an
 * item saves it and swaps this scene for BuyMerchandise; the back key plays a button sound and
 * then runs the back button's handler.
 */
using System.Diagnostics;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Common.Game;
using Random = UnityEngine.Random;
using Common.Game.Const;

public class cScrMerchandiseList : cScene
{
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // 先に一つ初期化しておく
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
        {
            // Resolved during boot so the root is ready before the later phases look up objects
            // through it.
            InitRoot(mGUIObjectNames[0]);
        }
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // 遷移元から渡されたキー情報を取得
        var shopKey = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.SHOP_TYPE) as MerchandiseKey;
        var itemList = new MerchandiseItemList(shopKey.ShopType);
        // スクロールビュー内のテンプレートオブジェクトをクローン出来る様にする
        var scroll = cNguiUtl.GetScrollInfoView(FindUIObject(mGUIObjectNames[0]));
        var template = scroll.GetScrollObject(0);
        GameObject data = null;
        // Deletes every scroll entry after the first, leaving only the entry at index 0, which is
        // then hidden; list items come from the coin_panel prefab, not from that entry.
        while (null != (data = scroll.GetScrollObject(1)))
        {
            scroll.DeleteScrollObject(data);
        }
        template.SetActive(false);
        var res = Resources.Load("Prefabs/Gui/Menu/Button/coin_panel");
        itemList.GetList().ForEach(v =>
        {
            var obj = MonoBehaviour.Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;
            obj.SetActive(true);
            var view = obj.AddComponentOnce<cMerchandiseItemInfoView>();
            view.SetInfo(v);
            // Captures this iteration's view, so each entry passes its own view to
            // OnClickItemButton.
            view.OnClickCallback += () => 
            {
                this.OnClickItemButton(view);
            };
            scroll.AddScrollObject(obj);
        });
        // Resets the scroll position once all entries are added.
        scroll.InitScrollViewPosion();
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        this.Init();
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    #region private
    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        var shopKey = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.SHOP_TYPE) as MerchandiseKey;

        // 各UIの初期化
        this.SetTitle(shopKey.ShopType);
        this.HideDialogNotice();    // 吹き出しを非表示にする
        this.AddBackButton();       // 戻るボタン
    }

    /// <summary>
    /// タイトルに何のアイテム画面か表示する
    /// </summary>
    private void SetTitle(uint shopType)
    {
        var o = FindUIObject(mGUIObjectNames[0]);
        var tag = o.FindInChildren("cmn_font(title)");
        // The title text key is built from the shop type; for example, type 3 gives "shop.name_3".
        var itemName = cText.get(string.Format("shop.name_{0}", shopType));
        cNguiUtl.SetLabel(tag, itemName);
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    private void AddBackButton()
    {
        var o = FindUIObject(mGUIObjectNames[0]);
        var back = o.FindInChildren("cmn_button07(back)");
        cButtonUtl.AddButtonEvent(back, this, "OnClickBackButton");
    }

    /// <summary>
    /// 吹き出しを隠す
    /// </summary>
    private void HideDialogNotice()
    {
        var o = FindUIObject(mGUIObjectNames[0]);
        var notice = o.FindInChildren("Sprite (cmn_button10)");
        if(null != notice)
        {
            notice.SetActive(false);
        }
    }
    #endregion

    #region call back
    /// <summary>
    /// [Back]フリックか戻るボタンが押された
    /// </summary>
    private void OnClickBackButton()
    {
        // つど画面を閉じて、遷移元の画面に戻る
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "MerchandiseList", "OnEndScene", string.Empty, false);
        // After this scene is closed, the back-key message is also sent to the Training and Doll
        // scene groups.
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
    }

    /// <summary>
    /// 商品を押された
    /// </summary>
    /// <param name="view"></param>
    private void OnClickItemButton(cMerchandiseItemInfoView view)
    {
        view.ItemModel.Dump();
        // The chosen model is saved before this scene ends and BuyMerchandise starts.
        cShopUtl.SaveBuyMerchandise(view.ItemModel);
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "MerchandiseList", false);
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "BuyMerchandise", false);
    }
    #endregion

    #region cButtonExpand

    protected override void OnBackButton()
    {
        // 通常状態でなければ、バックボタンでの処理を終了
        if (this.m_state != eState.Main || this.m_root == null)
        {
            return;
        }

        // 拡縮のTweenが再生中は抜ける
        var tweenScaleArray = this.m_root.GetComponentsInChildren<TweenScale>();
        // Any enabled TweenScale under the root means a scale animation is still running, so the
        // back key is ignored until it finishes.
        if (tweenScaleArray != null)
        {
            foreach (var tweenScale in tweenScaleArray)
            {
                if (tweenScale == null || tweenScale.enabled == false)
                {
                    continue;
                }
                return;
            }
        }

        // ボタン押下の代わりにcButtonExpandのPlaySE()及びボタンイベントを呼ぶ
        var buttonExpandArray = this.m_root.GetComponentsInChildren<cButtonExpand>();
        if (buttonExpandArray != null)
        {
            foreach (var buttonExpand in buttonExpandArray)
            {
                if (buttonExpand == null)
                {
                    continue;
                }

                // 決定SEのボタンは飛ばし、それ以外の最初のボタンのSEを再生する
                if (buttonExpand.Situation == SoundController.SfxSituation.Decide)
                {
                    continue;
                }

                // Invoked by message name in place of a button press sound; the break limits it to
                // one button.
                buttonExpand.SendMessage("PlaySE");
                break;
            }
        }

        // Component.SendMessage calls OnClickBackButton on this GameObject's scripts, reaching the
        // private handler by name.
        base.SendMessage("OnClickBackButton");
    }

    #endregion
}
