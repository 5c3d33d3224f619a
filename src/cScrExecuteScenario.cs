/*
 * Sends the execute scenario request for a set of scenario ids while this scene preloads, keeps
 * the response in a static field, and then ends itself. Callers go through Boot, which stores the
 * ids and an optional callback before starting the preload. On success the result is stored, the
 * callback runs and the scene ends. On failure the scenario manager is told of the error and the
 * scene closes, and in the branch for a scenario already playing a move to the title screen is
 * queued.
 */
using static ExecuteScenario;
using System.Collections;
using UnityEngine;

/// <summary>
/// シナリオの見得を通信して保持しておくためのシーン.
/// これがある間に他のシーンは読み込まれないので注意.
/// </summary>
public class cScrExecuteScenario : cScene
{
    public static ExecuteScenario.ExecuteScenarioResult sResultData = null;

    private static int[] sScenarioIds = null;
    private static System.Action sAction = null;

    public static cExecuteScenarioRequest ApiRequestModule = null;              //! API通信モジュール

    // 開始前処理.
    public override void ListenPreloadSceneWaitMessage(IWaitListener listener)
    {
        base.ListenPreloadSceneWaitMessage(listener);
        // The result is cleared before the request, so readers see null until the new response
        // arrives.
        sResultData = null;

        StartCoroutine(co_ExecuteScenario());
    }

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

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

    /// <summary>
    /// シーンのオブジェクトを破棄する前に必要な処理
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // Only the ids and callback are cleared here. sResultData stays set after the scene ends
        // and is reset only at the next preload.
        sScenarioIds = null;
        sAction = null;
    }

    private IEnumerator co_ExecuteScenario()
    {
        // Whether a scenario is already playing decides which failure handler is set, and the
        // value is also passed to SilentReqStart.
        bool isPlaying = SingletonBehaviour<cScenarioManager>.Instance.Playing;

        // サイレント通信.
        GameObject apiRequest = new GameObject("ExecuteScenario");
        var script = apiRequest.AddComponent<cExecuteScenarioRequest>();

        ApiRequestModule = script;
        script.AttachComponent(sScenarioIds);

        script.SucceededCallback = () =>
        {
            // APIアクセス成功時
            this.ExecuteScenario(script.ResponseInfo as ExecuteScenarioResult);
        };


        if( !isPlaying )
        {
            script.TitleBackCallback = () =>
            {
                SingletonBehaviour<cScenarioManager>.Instance.Error();

                CloseExecuteScenario();
                cSceneLoader.SetPreloadEndAction(() =>
                {
                });
            };
        }
        else
        {
            script.ErrorCallback = () =>
            {
                SingletonBehaviour<cScenarioManager>.Instance.Error();

                CloseExecuteScenario();
                cSceneLoader.WaitingChain = true;
                cSceneLoader.SetPreloadEndAction(() =>
                {
                    // タイトルへ.
                    cScrTitle.ChangeScene(false);
                });
            };
        }

        // The request lives on its own GameObject, and this callback destroys it.
        script.DestroyCallback = () =>
        {
            Destroy(apiRequest);
        };

        script.SilentReqStart(SceneGroup, SceneName, !isPlaying);

        yield return null;
    }

    private void ExecuteScenario(ExecuteScenarioResult resData)
    {
        // The result is stored before sAction runs, so the callback can already read sResultData.
        sResultData = resData;

        if (sAction != null)
        {
            sAction();
        }

        // シーン終了.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Event, "ExecuteScenario", false);
    }

    private void CloseExecuteScenario()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Event, "ExecuteScenario", false);
    }

    public static void Boot(int[] scenarioIds, System.Action callback = null)
    {
        // The ids and callback must be set before the preload starts, because co_ExecuteScenario
        // reads sScenarioIds when it builds the request.
        sScenarioIds = scenarioIds;
        sAction = callback;

        cSceneLoader.GetMan().PreloadStartScene(cSceneGroup.Group.Event, "ExecuteScenario",
                                                cSceneObserver.Group.Event, true);
    }
}
