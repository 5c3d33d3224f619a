/*
 * Lists items for picking one base item for composition, and stops the user from picking a base
 * that is already one of the chosen materials. The boot step puts the filter dialog into
 * composition mode and reads the current filter type before the base class goes on. The start step
 * registers the filter button. The chosen materials are read from temporary storage under
 * "SelectItemList". Decide saves the picked slot under the composite-base key and changes to the
 * DressComposition scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Game;
using Common.Game.Const;
using EvviNix.Game.Const;

public class cScrDressCompositionSelectSingle : cScrItemSelectSingle {
    //---------------------------------------------------------------------
    private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
        new cScene.cButtonEvent("Anchor(topright)/right_slide/Sprite(cmn_button10)", "OpenDialogFilter"),
    };

    //---------------------------------------------------------------------
    public cScrDressCompositionSelectSingle()
    {

    }
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // Runs before the base boot step, so mItemFilterType already holds the composition filter
        // type when the base class continues.
        cScrDialogItemFilter.InitCursor(cScrDialogItemFilter.enmMode.Comp);
        mItemFilterType = cItemFilter.GetFilterType();
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{

        // Set before the base start step is called, so the flag is already in effect there.
        cfgSelectedPartsCannotPush = true;

        base.SceneStartNortifyMessage(listener);

        foreach (var v0 in mButtonList) {
			cButtonUtl.AddButtonEvent(v0.buttonName, this,v0.methodName);
		}

	}

    protected override void InitSelectedButton()
    {
        base.InitSelectedButton();

        // Marks each inventory entry whose slot number matches an entry in the stored list; if
        // there is no stored list, only the base class marking remains.
        cTemporaryStorage storage = cTemporaryStorage.getInstance();
        System.Object obj = storage.Load("SelectItemList");
        List<cItemInfo> list = obj as List<cItemInfo>;
        if (list == null) {
            return;
        }

        cInvItem man = cInvItem.GetManager();
        // A missing inventory manager gives an empty list, so nothing is marked.
        List<cItemInfo> infos = man == null 
                                ? new List<cItemInfo>() 
                                : man.GetItemInfoList();
        foreach (var item in infos) {
            if (item == null) {
                continue;
            }
            // The first match ends the inner loop, so an item is marked once even if its slot
            // appears twice in the stored list.
            foreach (var temp in list) {
                if (temp == null) {
                    continue;
                } else if (temp.SlotNo == item.SlotNo) {
                    item.orSelected();
                    break;
                }
            }
            if (list.Count <= 0) {
                break;
            }
        }
    }

    protected override void InitNotSelectedButton()
    {
        base.InitNotSelectedButton();

        cTemporaryStorage storage = cTemporaryStorage.getInstance();
        object obj = storage.Load("SelectItemList");

        // Each stored material item gets its own not-selected button.
        if (obj != null) {
            List<cItemInfo> list = obj as List<cItemInfo>;
            foreach (var item in list) {
                AddNotSelectedButton(item);
            }
        }

    }

    /// <summary>決定</summary>
    protected override void Decide()
    {
        base.Decide();
        cTemporaryStorage derm = cTemporaryStorage.getInstance();

        System.Object obj = derm.Load("SelectDressItem");
        if (obj == null) {
            Debug.LogError(" - no BaseDress. tempStorage:null");
        }

        cPartsInfo info = obj as cPartsInfo;
        if (info == null) {
            Debug.LogError(" - not cPartsInfo.");
        } else {
            uint nSlot = info.SlotNo;
            // If the picked base is also a chosen material, Decide returns without saving and
            // without changing scene, so the user stays on this list.
            if (isInMaterials(nSlot)) {
                // 合成可能リストに同じ物のスロット番号が含まれていたら、合成素材へ行不可。
                return;
            }
            derm.Save(eTemporaryStorage.COMPOSITE_BASE_DRESS, nSlot);
        }

        cSceneLoader.GetMan().ChangeScene(
                                    cSceneGroup.Group.Doll
                                    , "DressComposition", false, true);
    }
    private void OpenDialogFilter()
    {

        cScrCommon.ShowDialogItemFilter(
                      cScrDialogItemFilter.enmMode.Comp
                    , ItemFilterExe
        );
    }
    /// <summary>
    /// Filter dialog callback: re-reads the filter type the dialog set and applies it to the list
    /// again.
    /// </summary>
    private void ItemFilterExe()
    {
        cItemFilter.eFilterType type = cItemFilter.GetFilterType();
        ItemFilter(type);
    }

    protected override void callbackFinishedMakeList()
    {
    }

    /// <summary>
    /// Returns true only when nSlot is non-zero and equals the SlotNo of an entry in the stored
    /// list; slot 0 or a missing list gives false.
    /// </summary>
    private bool isInMaterials(uint nSlot)
    {
        if (nSlot == 0) {
            return false;
        }

        cTemporaryStorage derm = cTemporaryStorage.getInstance();
        System.Object obj = null; 

        // get 'already selected items', for except own items.
        List<cItemInfo> list = null;
        obj = derm.Load("SelectItemList");
        list = obj as List<cItemInfo>;
        if (list == null) {
            return false;
        }
        foreach (var item in list) {
            if (item.SlotNo == nSlot) {
                return true;
            }
        }
        return false;
    }
}
