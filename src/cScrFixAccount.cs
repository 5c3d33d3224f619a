/*
 * Repairs a player's account by running two server requests in sequence and then entering the home
 * flow. The boot message switches the connect service to manual mode and starts co_FixAccount.
 * That coroutine runs co_CreateUserData, then co_LoadingUserData only if mbConectSuccess was set,
 * and calls OpenMainRoom only after a second success. Each request lives on a temporary GameObject
 * whose callbacks set the shared success flag, switch the request to automatic mode on error or
 * title return, and destroy the object. The ending message stops the sequence, and co_FixAccount
 * sets automatic mode again whenever it runs to completion.
 */
using System.Collections;
using UnityEngine;

public class cScrFixAccount : cScene
{
    /// <summary>
    /// Shared result flag: each request coroutine clears it before starting and only its
    /// SucceededCallback sets it, so co_FixAccount always reads the outcome of the most recent
    /// request.
    /// </summary>
    private bool mbConectSuccess;

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
        // Started by name so that the string form of StopCoroutine in the ending message can stop
        // it; Unity only matches coroutines that were started by name.
        StartCoroutine("co_FixAccount");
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

        StopCoroutine("co_FixAccount");
    }
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    private IEnumerator co_FixAccount()
    {
        ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);

        yield return StartCoroutine("co_CreateUserData");

        // A failed or unfinished creation leaves the flag false, so neither loading nor the room
        // change happens, but the mode is still set back to automatic at the end.
        if(mbConectSuccess)
            yield return StartCoroutine("co_LoadingUserData");

        if (mbConectSuccess)
            OpenMainRoom();

        ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
    }

    private IEnumerator co_CreateUserData()
    {
        // Cleared first so a true value left from an earlier run cannot count as success if this
        // request ends without calling SucceededCallback.
        mbConectSuccess = false;

        GameObject apiRequest = new GameObject("CreateUserData");
        cUserInitializationRequest script = apiRequest.AddComponent<cUserInitializationRequest>();
        script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
        script.AttachComponent();
        script.SucceededCallback = () => {
            mbConectSuccess = true;
            cTutorial.Instance.AddDummyProgress();
        };
        // On an error or a return to title, the request itself is switched to automatic mode so it
        // no longer runs under the manual mode this scene set.
        script.ErrorStartCallback = () => {
            script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
        };
        script.TitleBackCallback = () => {
            script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
        };
        script.DestroyCallback = () => {
            Destroy(apiRequest);
        };
        script.ReqStart();

        // Polls once per frame until the request stops waiting, then waits one more frame before
        // co_FixAccount reads mbConectSuccess.
        while (script.IsWaitingRequest())
        {
            yield return null;
        }
        yield return null;
    }

    private IEnumerator co_LoadingUserData()
    {
        mbConectSuccess = false;

        GameObject apiRequest = new GameObject("LoadingUserData");
        cLoadingUserDataRequest script = apiRequest.AddComponent<cLoadingUserDataRequest>();
        script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
        script.AttachComponent();
        script.SucceededCallback = () => {
            mbConectSuccess = true;
        };
        script.ErrorStartCallback = () => {
            script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
        };
        script.TitleBackCallback = () => {
            script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
        };
        script.DestroyCallback = () => {
            Destroy(apiRequest);
        };

        while (script.IsWaitingRequest())
        {
            yield return null;
        }
        yield return null;
    }

    private void OpenMainRoom()
    {
        cMenuDollManager.GetManager().ResetStatusMenuDoll(1u);
        // Automatic mode is set here before the scene change, ahead of the same call at the end of
        // co_FixAccount.
        ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);


        // Players for whom IsLoginToEvent is true get the login tutorial instead of the menu, and
        // any active dedicated loading scene is ended first.
        if (cTutorial.Instance.IsLoginToEvent())
        {
            if (cScrDedicatedLoading.IsActiveScene())
            {
                cScrDedicatedLoading.EndScene();
            }
            cTutorial.Instance.PlayTutorial(cTutorial.enmType.Login);
        }
        else
            cScrMenu.ChangeScene();
    }

    /// <summary>
    ///   タイトル画面に遷移する
    /// </summary>
    public static void Error()
    {
        // Restores automatic mode before the title scene change, matching what co_FixAccount does
        // when it completes.
        ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
        cScrTitle.ChangeScene(false);
    }
}
