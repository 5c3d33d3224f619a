/*
 * Runs a chain of pending user and doll sequence steps read from the user_sequence data table.
 * StartAction queues a calendar check and then a sequence-list pass on mActionQueue, and
 * co_StartNextAction runs one queued action at a time; each handler calls StartNextAction itself
 * when it finishes, which pulls the next action. A sequence-list pass handles one user entry and
 * then one entry for the main doll, dispatching by code to coroutines that start a scene and wait
 * until it closes. A data-change listener sets mbSequenceUpdate, which ends most of those waits
 * and makes the pass queue itself again. mbEnabledCoroutine and cSceneLoader.WaitingChain stay set
 * until a pass ends with no change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using EvviNix.Game;
using Const = EvviNix.Game.Const;

public class cSequenceManager : SingletonBehaviour<cSequenceManager>
{
    private bool mForceCalendarOpen = true;
    /// <summary>
    /// Set by StartAction and cleared only at the end of a co_CheckSequenceList pass that saw no
    /// data change, so a second StartAction call cannot start a parallel chain.
    /// </summary>
    public bool mbEnabledCoroutine;
    private bool mCalendarOpened;
    /// <summary>
    /// Raised by OnSequenceUpdateDelegate on any user_sequence change, cleared at the start of each
    /// sequence-list pass and after helper selection.
    /// </summary>
    private bool mbSequenceUpdate;
    /// <summary>
    /// FIFO of chain steps; each StartNextAction call dequeues and runs exactly one, so steps
    /// advance only when the running step asks for the next.
    /// </summary>
    private Queue<System.Action> mActionQueue = new Queue<System.Action>();
    public Queue<System.Action> ActionQueue { get { return this.mActionQueue; } }

    protected override void AwakeImpl() { }
    protected override void DestroyImpl() { }

    void Start()
    {
        IDBManager.OnIDBDataChangedEventRegistry reg = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.user_sequence);
        // Removing before adding keeps at most one subscription of this handler even if the
        // registration runs again.
        reg.inGlobal -= OnSequenceUpdateDelegate;
        reg.inGlobal += OnSequenceUpdateDelegate;
    }

    void OnSequenceUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
    {
        // Any change to user_sequence raises the flag; the changed keys are not inspected.
        mbSequenceUpdate = true;
        Debug.LogWarning("mbSequenceUpdate true");
    }

    static System.Action boo;
    /// <summary>
    /// シーケンス確認
    /// </summary>
    public bool CheckSequence(cSceneLoader.SceneChangeContext context)
    {
        // Without a user data manager or a fixed account no sequence is reported, and no chain
        // starts.
        if (cUserDataManager.GetManager() == null)
        {
            return false;
        }

        if (!cUserDataManager.GetManager().IsFixedAccount())
        {
            return false;
        }

        UserSequenceList userSeqList = IDBManager.Instance[eIDBD.user_sequence] as UserSequenceList;

        cMenuDoll doll = cDollUtl.GetMainDoll();
        // With no main doll the pid is empty, so the doll part of the filter matches only entries
        // whose subtype is empty.
        string dollPid = doll == null ? string.Empty : doll.ParamInfo.DollPid.ToString();

        // Counts entries that still need handling: every user entry, plus this doll's entries
        // other than ALTERNATION and HELPER_SELECT, skipping any whose code equals
        // eSequenceFinish.ALL.
        int listCount = userSeqList.FindAll(x =>
            x.code != (uint)Const.eSequenceFinish.ALL
          &&
            (x.type == (uint)Const.eSequenceType.USER
          ||
            (x.type == (uint)Const.eSequenceType.DOLL
          && x.subtype == dollPid
          && x.code != (uint)Const.eDollSequenceType.ALTERNATION
          && x.code != (uint)Const.eDollSequenceType.HELPER_SELECT
          ))
        ).Count;

        // Example: one DOLL entry for this doll with code RATING_INTERIM gives a count of 1, so
        // the method returns true; a chain is started only when the current scene is "Menu", and
        // in any other scene the caller just learns that entries are pending.
        if (listCount > 0)
        {
            if (context.sceneCurrent == "Menu")
            {
                StartAction();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// ユーザーシーケンスの存在確認
    /// </summary>
    public bool CheckUserSequence(Const.eUserSequenceType seqType)
    {
        UserSequenceList userSeqList = IDBManager.Instance[eIDBD.user_sequence] as UserSequenceList;
        // Matches on type and code only, so a USER entry with that code counts whatever its
        // subtype.
        UserSequence findData = userSeqList.Find(x => x.type == (uint)Const.eSequenceType.USER && x.code == (uint)seqType);
        return (findData != null);
    }

    /// <summary>
    /// 人形シーケンスの存在確認
    /// </summary>
    public bool CheckDollSequence(Const.eDollSequenceType seqType)
    {
        cMenuDoll doll = cDollUtl.GetMainDoll();
        string dollPid = doll == null ? string.Empty : doll.ParamInfo.DollPid.ToString();

        UserSequenceList userSeqList = IDBManager.Instance[eIDBD.user_sequence] as UserSequenceList;
        // Unlike CheckSequence, no codes are excluded here, so ALTERNATION and HELPER_SELECT
        // entries are found too.
        UserSequence findData = userSeqList.Find(x => x.type == (uint)Const.eSequenceType.DOLL && x.subtype == dollPid && x.code == (uint)seqType);
        return (findData != null);
    }

    /// <summary>
    /// Queues the calendar step and then the sequence-list step, and starts the first after the
    /// delay; if the account checks fail, nothing is queued but any actions already in the queue
    /// still advance.
    /// </summary>
    public void StartAction(float delay = 0.0f)
    {
        if (cUserDataManager.GetManager() != null)
        {
            if (cUserDataManager.GetManager().IsFixedAccount())
            {
                // Returning here also skips StartNextAction, so calling StartAction while a chain
                // runs does not push it forward a step.
                if (mbEnabledCoroutine) return;
                mbEnabledCoroutine = true;
                // Flags the running chain on the scene loader; it is cleared only at the end of
                // co_CheckSequenceList.
                cSceneLoader.WaitingChain = true;

                // Order matters: the calendar step finishes with StartNextAction, which is what
                // runs CheckSequenceList.
                mActionQueue.Enqueue(CheckDispCalendar);
                mActionQueue.Enqueue(CheckSequenceList);
            }
        }

        StartNextAction(delay);
    }

    public void StartNextAction(float delay = 0.0f)
    {
        StartCoroutine(co_StartNextAction(delay));
    }

    IEnumerator co_StartNextAction(float delay)
    {
        yield return new WaitForSeconds(delay);

        // An empty queue ends the chain here without error.
        if (mActionQueue.Count <= 0) yield break;

        System.Action action = mActionQueue.Dequeue();

        if (action != null)
        {
            action();
        }
    }

    void CheckDispCalendar()
    {
        StartCoroutine(co_DispCalendar());
    }

    /// <summary>
    /// Waits until the Home-group "Calendar" scene is no longer active, then advances the queue to
    /// the next step.
    /// </summary>
    IEnumerator co_DispCalendar()
    {
        CheckDispCalendarProcess();

        cSceneLoader man = cSceneLoader.GetMan();

        // カレンダーが表示されいるかどうかチェック
        while (man.IsActiveScene(cSceneGroup.Group.Home, "Calendar"))
        {
            yield return null;
        }

        StartNextAction();
    }

    void CheckDispCalendarProcess()
    {
    }

    /// <summary>
    /// カレンダー表示を強制
    /// </summary>
    public void ForceDispCalendar()
    {
        // Called outside the queue, but co_DispCalendar still ends with StartNextAction, so
        // whatever is queued runs after the calendar closes.
        this.mForceCalendarOpen = true;
        this.mCalendarOpened = false;

        this.CheckDispCalendar();
    }

    /// <summary>
    /// Reports whether user_sequence changed since the flag was last cleared; the wait loops use it
    /// to stop waiting for their scene.
    /// </summary>
    bool CheckUpdate(string message)
    {
        if (mbSequenceUpdate)
        {
            return true;
        }
        return false;
    }

    void CheckSequenceList()
    {
        StartCoroutine(co_CheckSequenceList());
    }

    IEnumerator co_CheckSequenceList()
    {

        // Emptying the queue means a re-queued pass is the only pending step, with nothing left
        // over from an earlier pass.
        mActionQueue.Clear();

        UserSequenceList userSeqList = IDBManager.Instance[eIDBD.user_sequence] as UserSequenceList;

        // Cleared before any handler runs, so only changes arriving during this pass cause a
        // re-run.
        mbSequenceUpdate = false;

        // Only the first USER entry with subtype "0" is handled per pass; further entries wait for
        // later passes.
        UserSequence userSeq = userSeqList.Find(x => x.type == (uint)Const.eSequenceType.USER && x.subtype == "0");
        if (userSeq != null)
        {
            yield return StartCoroutine(co_CheckSequenceType(userSeq));
        }

        // A change during the user step re-reads the table on a fresh pass and skips the doll step
        // this time, e.g. an UPDATE_DAY entry replaced by EXECUTE_SCENARIO is picked up by the
        // next pass.
        if (mbSequenceUpdate)
        {
            mActionQueue.Enqueue(CheckSequenceList);
            StartNextAction();
            yield break;
        }

        cMenuDoll doll = cDollUtl.GetMainDoll();
        string dollPid = doll == null ? string.Empty : doll.ParamInfo.DollPid.ToString();
        // Only the first DOLL entry whose subtype matches the main doll's pid is handled in this
        // pass.
        UserSequence dollSeq = userSeqList.Find(x => x.type == (uint)Const.eSequenceType.DOLL && x.subtype == dollPid);
        if (dollSeq != null)
        {
            yield return StartCoroutine(co_CheckSequenceType(dollSeq));
        }

        if (mbSequenceUpdate)
        {
            mActionQueue.Enqueue(CheckSequenceList);
            StartNextAction();
            yield break;
        }

        // Reached only when neither step saw a change: the UI camera is enabled again and both
        // chain flags are released, so the queue is not advanced further.
        cNguiUtl.EnableUICamera(true);

        cSceneLoader.WaitingChain = false;
        mbEnabledCoroutine = false;

    }

    IEnumerator co_CheckSequenceType(UserSequence seq)
    {
        // Types other than USER and DOLL fall through and only cost one frame.
        switch (seq.type)
        {
            case (uint)Const.eSequenceType.USER:
                yield return StartCoroutine(co_CheckSequenceTypeUser(seq));
                break;
            case (uint)Const.eSequenceType.DOLL:
                yield return StartCoroutine(co_CheckSequenceTypeDoll(seq));
                break;
        }
        yield return null;
    }

    IEnumerator co_CheckSequenceTypeUser(UserSequence seq)
    {
        // Codes not listed here do nothing but yield one frame.
        switch (seq.code)
        {
            case (uint)Const.eUserSequenceType.UPDATE_DAY:
                Debug.LogWarning("co_UpdateDay");
                yield return StartCoroutine(co_UpdateDay());
                break;

            case (uint)Const.eUserSequenceType.EXECUTE_SCENARIO:
                Debug.LogWarning("co_ExecuteScenario");
                yield return StartCoroutine(co_ExecuteScenario());
                break;

            case (uint)Const.eUserSequenceType.CHECK_TRIGGER:
                Debug.LogWarning("co_CheckTrigger");
                yield return StartCoroutine(co_CheckTrigger());
                break;
        }
        yield return null;
    }

    IEnumerator co_CheckSequenceTypeDoll(UserSequence seq)
    {
        cMenuDoll doll = cDollUtl.GetMainDoll();
        if (doll == null) yield break;
        // Entries for a doll other than the current main doll are skipped.
        if (seq.subtype != doll.DollData.dollPid.ToString()) yield break;
        switch (seq.code)
        {
            case (uint)Const.eDollSequenceType.RATING_INTERIM:
                // IsHaveLifeOK chooses between the interim rating flow and the final rating flow
                // for RATING_INTERIM entries.
                if (doll.ParamInfo.IsHaveLifeOK())
                {
                    Debug.LogWarning("co_RatingInterim");
                    yield return StartCoroutine(co_RatingInterim());
                }
                else
                {
                    Debug.LogWarning("co_RatingFinal");
                    yield return StartCoroutine(co_RatingFinal());
                }
                break;

            case (uint)Const.eDollSequenceType.ALTERNATION:
                Debug.LogWarning("co_Alternation");
                yield return StartCoroutine(co_Alternation(doll));
                break;

            case (uint)Const.eDollSequenceType.HELPER_SELECT:
                Debug.LogWarning("co_HelperSelect");
                yield return StartCoroutine(co_HelperSelect());
                break;
        }

        yield return null;
    }

    IEnumerator co_UpdateDay()
    {
        // The wait runs only if the BrandNewDay scene was preloaded; otherwise the step finishes
        // at once.
        bool bActive = CheckUpdateDayProcess();
        if (bActive)
        {
            cSceneLoader man = cSceneLoader.GetMan();

            while (man.IsActiveScene(cSceneGroup.Group.Common, "BrandNewDay"))
            {
                if (CheckUpdate("co_UpdateDay"))
                {
                    break;
                }
                yield return null;
            }
        }

    }

    bool CheckUpdateDayProcess()
    {
        bool bSetScene = false;

        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        // With no current scene name nothing is preloaded and false is returned.
        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            return bSetScene;
        }

        cSceneLoader man = cSceneLoader.GetMan();

        if (CheckProcessOK(context.sceneCurrent))
        {
            man.PreloadStartScene(cSceneGroup.Group.Common, "BrandNewDay", cSceneObserver.Group.Default);
            bSetScene = true;
        }

        return bSetScene;
    }

    IEnumerator co_ExecuteScenario()
    {
        CheckExecuteScenarioProcess();

        cSceneLoader man = cSceneLoader.GetMan();

        while (man.IsActiveScene(cSceneGroup.Group.Event, "ExecuteScenario"))
        {
            if (CheckUpdate("co_ExecuteScenario"))
            {
                break;
            }
            yield return null;
        }
    }

    void CheckExecuteScenarioProcess()
    {
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            return;
        }

        // If a scenario is already loaded, no new execution is booted; co_ExecuteScenario then
        // waits only on the ExecuteScenario scene.
        if (cScenarioManager.Instance.CheckLoaded())
        {
            return;
        }

        cSceneLoader man = cSceneLoader.GetMan();

        if (CheckProcessOK(context.sceneCurrent))
        {
            // The completion callback passes the returned scenario id list, when it is not null,
            // to SequenceEventScenarios.
            cScrExecuteScenario.Boot(null,
            () =>
            {
                if (cScrExecuteScenario.sResultData.scenario_id_list != null)
                {
                    cScenarioManager.Instance.SequenceEventScenarios(cScrExecuteScenario.sResultData.scenario_id_list);
                }
            }
            );
        }
    }

    IEnumerator co_CheckTrigger()
    {
        CheckCheckTriggerProcess();

        cSceneLoader man = cSceneLoader.GetMan();

        // Ends when the CheckTrigger scene closes or the sequence data changes.
        while (man.IsActiveScene(cSceneGroup.Group.Common, "CheckTrigger"))
        {
            if (CheckUpdate("co_CheckTrigger"))
            {
                break;
            }
            yield return null;
        }
    }

    void CheckCheckTriggerProcess()
    {
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            return;
        }

        cSceneLoader man = cSceneLoader.GetMan();

        if (CheckProcessOK(context.sceneCurrent))
        {
            man.PreloadStartScene(cSceneGroup.Group.Common, "CheckTrigger", cSceneObserver.Group.Default);
        }
    }

    IEnumerator co_RatingInterim()
    {
        // The interim event and scene change must finish before the wait on the rating scenes
        // begins.
        yield return StartCoroutine(co_CheckDollLiveTimeProcess());

        cSceneLoader man = cSceneLoader.GetMan();

        while (man.IsActiveScene(cSceneGroup.Group.Doll, "InterimRating") || man.IsActiveScene(cSceneGroup.Group.Doll, "RatingReward"))
        {
            if (CheckUpdate("co_RatingInterim"))
            {
                break;
            }
            yield return null;
        }
    }

    IEnumerator co_RatingFinal()
    {
        CheckLifeProcess();

        cSceneLoader man = cSceneLoader.GetMan();

        // Keeps waiting while any rating, reward, event window, loaded scenario or LifeSpanEnd
        // scene is still up, since the final rating can pass through several of these.
        while (man.IsActiveScene(cSceneGroup.Group.Doll, "FinalRating") || man.IsActiveScene(cSceneGroup.Group.Doll, "RatingReward") ||
            man.IsActiveScene(cSceneGroup.Group.Event, "EventWindow") || cScenarioManager.Instance.CheckLoaded() || man.IsActiveScene(cSceneGroup.Group.Doll, "LifeSpanEnd"))
        {
            if (CheckUpdate("co_RatingFinal"))
            {
                break;
            }
            yield return null;
        }
    }

    IEnumerator co_CheckDollLiveTimeProcess()
    {
        cMenuDoll doll = cDollUtl.GetMainDoll();
        if (doll == null) yield break;
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            yield break;
        }
        bool bChange = false;

        // From RoundResult the event runs only when a mission cache with ResultInfo exists and its
        // vd flag is not true; any other scene name does nothing.
        if (CheckProcessOK(context.sceneCurrent))
        {
            bChange = true;
        }
        else if (context.sceneCurrent == "RoundResult")
        {
            cMissionInfoCache cache = cMissionManager.LoadMissionCache();
            if (cache == null) yield break;
            if (cache.ResultInfo == null) yield break;
            if (cache.ResultInfo.vd == true) yield break;

            bChange = true;
        }

        if (bChange)
        {
            // The scene change waits until the pre-rating event has fully closed.
            yield return StartCoroutine(co_InterimRatingEvent(doll));
            cScrInterimRating.ChangeScene();
        }
    }

    IEnumerator co_InterimRatingEvent(cMenuDoll doll)
    {

        cSceneLoader man = cSceneLoader.GetMan();

        // Waits out an event window that is already open, so the event below is not started on top
        // of it.
        while (man.IsActiveScene(cSceneGroup.Group.Event, "EventWindow"))
        {
            yield return null;
        }

        if (cTutorial.Instance.IsSequenceRating())
        {
            cTutorial.Instance.PlayTutorial(cTutorial.enmType.SequenceRating);
        }
        else
        {
            // Falls back to this id when the doll, its params or its turn info is missing.
            int scenario_id = 9301101;            // デフォルト値
            if (doll != null && doll.ParamInfo != null)
            {
                cDollTurnInfo dollTurnInfo = doll.ParamInfo.TurnInfo;

                if (dollTurnInfo != null)
                {
                    // Chosen from the doll id and the rating display number of the current turn.
                    scenario_id = cInterimRatingInfo.GetRatingBeforeEventId(doll.ParamInfo.DollId, dollTurnInfo.GetRatingDispNum());
                }
            }

            cScenarioManager.Instance.LoadEventScenario(cScenarioManager.eScenarioEventType.Conditional, scenario_id);
            cScenarioManager.Instance.StartEventScenario();
        }

        // Waiting for the window to open and then close again makes this coroutine end only after
        // the event started above has been dismissed.
        while (!man.IsActiveScene(cSceneGroup.Group.Event, "EventWindow"))
        {
            yield return null;
        }

        while (man.IsActiveScene(cSceneGroup.Group.Event, "EventWindow"))
        {
            yield return null;
        }

    }

    void CheckLifeProcess()
    {
        cMenuDoll doll = cDollUtl.GetMainDoll();

        if (doll == null)
        {
            return;
        }

        bool bCheckOK = false;

        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            return;
        }

        // Same gating as co_CheckDollLiveTimeProcess, but here a LifeSpanEnd start scene is added
        // instead of running an event.
        if (CheckProcessOK(context.sceneCurrent))
        {
            bCheckOK = true;
        }
        else if (context.sceneCurrent == "RoundResult")
        {
            cMissionInfoCache cache = cMissionManager.LoadMissionCache();
            if (cache == null)
            {
                return;
            }

            if (cache.ResultInfo == null)
            {
                return;
            }

            if (cache.ResultInfo.vd == true)
            {
                return;
            }

            bCheckOK = true;
        }

        if (bCheckOK)
        {
            cSceneLoader man = cSceneLoader.GetMan();
            man.AddStartScene(cSceneGroup.Group.Doll, "LifeSpanEnd", cSceneObserver.Group.Default);
        }
    }

    bool CheckProcessOK(string sceneName)
    {
        return true;
    }

    bool CheckHelperSelectProcessOK(string sceneName)
    {
        // Helper selection is opened only from these scenes; elsewhere CheckHelperSelectProcess
        // changes nothing.
        if (sceneName == "Menu") return true;
        if (sceneName == "MissionSelect") return true;
        if (sceneName == "MissionSelect2") return true;
        if (sceneName == "TrainingMenu") return true;
        if (sceneName == "TrainingDetail") return true;
        if (sceneName == "DollChangeMenu") return true;
        return false;
    }

    bool CheckCalenderProcessOK(string sceneName)
    {
        if (sceneName == "Menu") return true;
        if (sceneName == "MissionSelect") return true;
        if (sceneName == "MissionSelect2") return true;
        if (sceneName == "TrainingMenu") return true;
        if (sceneName == "TrainingDetail") return true;
        return false;
    }

    /// <summary>
    /// Sets the doll flag without opening a scene, so the pass continues after one frame.
    /// </summary>
    IEnumerator co_Alternation(cMenuDoll doll)
    {
        CheckAlternationProcess(doll);
        yield return null;
    }
    void CheckAlternationProcess(cMenuDoll doll)
    {
        doll.ParamInfo.Alternation = true;
    }

    IEnumerator co_HelperSelect()
    {
        if (cTutorial.Instance.IsHelper())
        {
            // During the helper tutorial, selection waits until the tutorial allows a helper
            // change.
            while (!cTutorial.Instance.IsHelperChangeOK())
            {
                yield return null;
            }
        }

        CheckHelperSelectProcess();

        cSceneLoader man = cSceneLoader.GetMan();

        while (man.IsActiveScene(cSceneGroup.Group.Friend, "HelperSelect"))
        {
            yield return null;
        }

        // Clearing the flag here means changes made during helper selection do not make
        // co_CheckSequenceList run another pass.
        mbSequenceUpdate = false;

        yield return null;

    }

    void CheckHelperSelectProcess()
    {
        bool bSetScene = false;

        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if (string.IsNullOrEmpty(context.sceneCurrent))
        {
            return;
        }

        // If the current scene is not in the allowed list, no scene is opened and the wait in
        // co_HelperSelect ends at once.
        if (CheckHelperSelectProcessOK(context.sceneCurrent))
        {
            bSetScene = true;
        }

        if (bSetScene)
        {
            cSceneLoader man = cSceneLoader.GetMan();
            man.ChangeScene(cSceneGroup.Group.Friend, "HelperSelect");
        }
    }
}
