/*
 * Sets up the master dress menu. It moves the doll status path, shows the main doll's parameters
 * and combat power, and fills a button grid with two entries that switch to the dress composition
 * and dress enhancement scenes.
 */
using UnityEngine;

/// <summary>
/// あるじ画面のレイアウト
/// </summary>
public class cScrDressMenu : cScrDollMenuBase
{
    /// <summary>
    /// Overrides the inherited status path, so SetMainDollParameter and SetDollCombatPower in
    /// InitStatus look under the right-slide panel of the first GUI object.
    /// </summary>
    void Awake()
    {
        // 主人表示の位置変更処理
        mDollParamObjectPath = mGUIObjectNames[0] + "/line01" + "/Anchor(right)/right_slide" + "/Sprite (cmn_bg09)/status";
    }

    // 部材詰め替えシーンが始まる直前のステート
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        //ステータス設定
        InitStatus();
        //ボタンイベント設定
        InitButton();
    }


    // 主人情報初期化
    void InitStatus()
    {
        //各種パラメータの表示
        SetMainDollParameter(mDollParamObjectPath, mDollLevelObjectPath, mDollNameObjectPath);
        //総合戦闘力の更新
        SetDollCombatPower(mDollParamObjectPath, cMenuDollManager.GetManager().GetMainDoll().ParamInfo);
    }

    // ボタン初期化
    void InitButton()
    {

        //シーンオブジェクトを取得
        GameObject SceneObject = FindUIObject(mGUIObjectNames[0]);
        // If the scene object or its grid is missing, InitButton returns without touching any
        // button.
        if (SceneObject == null) { return; }
        //ボタングリッド要かを取得
        UIGrid BasterGrid = SceneObject.GetComponentInChildren<UIGrid>();
        if (BasterGrid == null) { return; }

        //表示するボタン情報リスト
        ButtonInfo[] ButtonInfoList = new ButtonInfo[]{
		    new ButtonInfo("DressComposition", "ドレス合成"),
		    new ButtonInfo("DressBuildUp", "ドレス強化")
	    };

        //グリッドの子供の数
        int GridChiledrenNum = BasterGrid.transform.childCount;
        //ボタン情報リストの数
        int ButtonInfoNum = ButtonInfoList.Length;

        // Grid children are matched to ButtonInfoList by index. With four children, children 0 and
        // 1 are shown and children 2 and 3 are hidden. Every UIButton under a shown child, nested
        // ones included, has its events cleared and then gets that entry's method.
        for (int childrenidx = 0; childrenidx < GridChiledrenNum; childrenidx++)
        {

            //グリッドから取得したリストのインデックス番号からオブジェクトを取得
            Transform ChiledrenT = BasterGrid.transform.GetChild(childrenidx);

            //取得したオブジェクトのチェック
            if (childrenidx < ButtonInfoNum)
            {
                //オブジェクトを表示有りに
                ChiledrenT.gameObject.SetActive(true);

                //ボタン情報設定処理

                //子供オブジェクトにくっ付いているボタンコンポーネント取得
                UIButton[] ButtonList = ChiledrenT.GetComponentsInChildren<UIButton>();
                //ボタンインフォを取得【 要素数は範囲チェック済み】
                ButtonInfo tmpButtonInfo = ButtonInfoList[childrenidx];

                //取得したボタンインフォの数だけLoopしてイベント付加
                foreach (var Button in ButtonList)
                {
                    //ボタンイベントをクリア
                    cButtonUtl.ClearButtonEvent(Button.gameObject);
                    //ボタンイベントをセット
                    cButtonUtl.AddButtonEvent(Button.gameObject, this, tmpButtonInfo.methodName);
                }
            }
            else
            {
                //オブジェクトを非表示に
                ChiledrenT.gameObject.SetActive(false);
            }

        }

    }

    //防具合成
    private void DressComposition()
    {
        // Switches to the composition scene in the Doll group.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressComposition", false, true);
    }

    //防具強化
    private void DressBuildUp()
    {
        // Opens the enhancement main scene, the same target the enhancement scenes return to.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressEnhanceMain", false, true);
    }

}
