/*
 * Lists the player's dresses for picking the one to enhance, using the single-selection base. Each
 * dress that cannot be enhanced is added as a not-selected button, and deciding returns to
 * DressEnhanceMain.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScrDressEnhanceSelectDress : cScrItemSelectSingle
{

    // 初期化

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        //シーンのセットアップ完了待ち

        Debug.Log("-------------------------- cScrDressEnhanceSelectDress : init");
    }

    protected override void InitNotSelectedButton()
    {
        List<cPartsInfo> DressList = cInvItem.GetManager().GetDressInfoSimpleList();

        //すべてのアイテムを追加
        foreach (var dressInfo in DressList)
        {
            if (dressInfo == null) { continue; }
            // Dresses that can be enhanced are not marked, so only they stay selectable.
            if (dressInfo.CanEnhance() == true) { continue; }

            AddNotSelectedButton(dressInfo);
        }
    }

    protected override void InitSelectedButton()
    {
        base.InitSelectedButton();
    }

    // 選択終了

    protected override void Decide()
    {
        //next scene
        base.Decide();

        // The base Decide runs first, then the scene switches back to the enhancement main screen.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressEnhanceMain", false, true);
    }
}
