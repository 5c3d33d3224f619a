/*
 * Base class for scrollable event-list scenes. Boot selects the Scenario menu textures for the
 * list buttons, and the starting phase calls the virtual InitList that subclasses fill. The ending
 * phase clears the scroll objects, and the end notification deletes the Scenario textures. The
 * scroll view is always found under the first entry of mGUIObjectNames.
 */
using UnityEngine;

public class cScrEventList : cScene
{
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // リスト内ボタンのテクスチャEvent用ロード
        cAtlasManager man = cAtlasManager.GetManager();
        man.SetMenuTexture(cAtlasManager.eSceneType.Scenario);

    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // InitList runs after the base starting work, so the scene's UI objects can already be
        // searched.
        InitList();
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        EndList();
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // リスト内ボタンのテクスチャEvent解放
        cAtlasManager man = cAtlasManager.GetManager();
        man.DeleteTexture(cAtlasManager.eSceneType.Scenario);
    }


    /// <summary>
    /// The default does nothing, so a scene that does not override this shows an empty list.
    /// </summary>
    protected virtual void InitList()
    {

    }

    private void EndList()
    {
        cScrollInfoView scrInfo = GetScrollInfoView();
        // The null check lets the ending phase pass when the scroll view is not found.
        if (scrInfo != null)
        {
            scrInfo.DeleteScrollObjectAll();
        }        
    }

    protected cScrollInfoView GetScrollInfoView()
    {
        GameObject baseObj = FindUIObject(mGUIObjectNames[0]);
        return cNguiUtl.GetScrollInfoView(baseObj);
    }
}
