/*
 * Loads and lists the date events for the main doll. During boot, a coroutine requests the
 * conditional scenario data and waits for it. It then collects the distinct event-data bundle
 * names for every conditional scenario entry and waits for those bundles to load, holding the boot
 * phase open through the listener's Enter and Exit. In the starting phase the base class calls
 * InitList, which rebuilds the scroll list from the same table, keeping only the main doll's
 * entries. Each button's unlock and new states come from the user's unique-event flags.
 */
using UnityEngine;
using System.Collections;
using zScn;

using System;
using System.Collections.Generic;
using System.Linq;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;


public class cScrDateEventList : cScrEventList
{
    /// <summary>
    /// Base boot work runs first, which in cScrEventList selects the Scenario menu textures; the
    /// download coroutine then registers itself with the listener.
    /// </summary>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        base.StartCoroutine(co_GetDateEvent(listener));
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);        
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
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

    IEnumerator co_GetDateEvent(IWaitListener listener)
    {
        // This Enter pairs with the Exit at the end, so the boot phase waits for both the request
        // and the bundle load.
        listener.Enter(this);
        GameObject apiRequest = new GameObject("GetConditionalScenarioData");
        var script = apiRequest.AddComponent<cGetConditionalScequenceDataListRequest>();
        script.AttachComponent();
        // The success callback does nothing because the loop below polls IsWaitingRequest. The
        // destroy callback removes the temporary GameObject that hosts the request.
        script.SucceededCallback = () => { };
        script.DestroyCallback = () =>
        {
            Destroy(apiRequest);
        };
        script.ReqStart();
        while (script.IsWaitingRequest())
        {
            yield return null;
        }

        var conditionalList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_conditional_scenario_data] as MstConditionalScenarioDataList;
        var list0 = new List<string>();
        // Several entries can share an id and so a bundle name; the Contains check adds each name
        // once. For example, ids 5, 5 and 7 give two keys.
        foreach (var conditional in conditionalList)
        {
            int eid = (int)conditional.id;
            string strBdl = cFilename.MakeBundleName_EventData(eid);
            if (!list0.Contains(strBdl))
                list0.Add(strBdl);
        }

        bool bLoaded = false;
        var strKeys = list0.ToArray();
        // bLoaded is captured by the completion callback, and the loop below polls it once per
        // frame until the load finishes.
        AssetBundleDLFromXML.LoadFromKeys(strKeys, () =>
        {
            bLoaded = true;
        }, false, false);
        
        while (!bLoaded)
        {
            yield return null;
        }


        listener.Exit(this);
        yield break;
    }


    protected override void InitList()
    {
        var scrollInfo = GetScrollInfoView();
        scrollInfo.DeleteScrollObjectAll();

        GameObject infoButton = null;
        zScn.oScnEvent scnEvent = null;

        //ユーザー進捗情報
        //解放態状況
        var uaDates = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event] as UserAchievementUniqueEventDataList;

        var conList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_conditional_scenario_data] as MstConditionalScenarioDataList;
        var charaId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;//チェック用
        // The id that named the bundles in co_GetDateEvent is the id passed to LoadEventData here,
        // while manageNo keys the user flags and numbers the button.
        foreach (var con in conList)
        {
            if (con.dollId != charaId) continue;

            //unique_id
            int unique_id = (int)con.manageNo;

            // This is always true here. Locking is expressed only through bUnlock.
            bool bUnlockOK = true;
            bool bUnlock = uaDates.CheckFlag_DateUnlock(unique_id);//会話完了確認
            // A button counts as new until its view flag is set.
            bool bNew = !uaDates.CheckFlag_DateView(unique_id);

            scnEvent = cScenarioMan.LoadEventData((int)con.id);
            // An entry whose event data does not load gets no button, so it is silently left out
            // of the list.
            if (scnEvent == null) continue;

            infoButton = CreateButton(scnEvent, unique_id, bNew, bUnlock, bUnlockOK);
            scrollInfo.AddScrollObject(infoButton);
        }

        //スクロール位置調整
        scrollInfo.InitScrollViewPosion();
    }

    private GameObject CreateButton(zScn.oScnEvent scnEvent, int no, bool bNew, bool bUnlock, bool bUnlockOK)
    {
        // The back button is looked up when the action runs, not when the button is built.
        Action tapEvent = () =>
        {
            cScrBackButton bb = GetComponent<cScrBackButton>();
            if (bb != null)
            {
                bb.BackOff = true;
            }
        };

        cDateEventButtonInfo buttonInfo = new cDateEventButtonInfo(scnEvent, tapEvent, no, bNew, bUnlock, bUnlockOK);
        return cInfoViewButtonCreator.GetCreator().CreateDateEventButton(buttonInfo);
    }
}
