/*
 * Lists materials for dress enhancement using the single-selection base. Each material whose
 * AbsorbedType is not DressParam is added as a not-selected button, and deciding returns to
 * DressEnhanceMain.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScrDressEnhanceSelectMaterial : cScrItemSelectSingle
{

    // 初期化

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        //シーンのセットアップ完了待ち

        Debug.Log("-------------------------- cScrDressEnhanceSelectMaterial : init");
    }

    protected override void InitNotSelectedButton()
    {
        List<cMaterialInfo> MaterialList = cInvItem.GetManager().GetMaterialInfoDetailList();

        //すべてのアイテムを追加
        foreach (var materialInfo in MaterialList)
        {
            if (materialInfo == null) { continue; }

            // Materials absorbed as DressParam are not marked, so only they stay selectable.
            if (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DressParam) { continue; }

            AddNotSelectedButton(materialInfo);
        }
    }

    protected override void InitSelectedButton()
    {
        // Selected buttons are set up entirely by the base class.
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
