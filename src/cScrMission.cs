/*
 * Parent scene of the Mission group. When it gets the scene-end message and the current group is
 * neither Mission nor VS, it frees the competition race textures held by the atlas manager.
 */
using UnityEngine;

using System.Diagnostics;

public class cScrMission : cParentScene {

    // Use this for initialization
    void Start () {	

	}
	
	// Update is called once per frame
	void Update () {
	}

    #region public methods

    public override void SceneStartNortifyMessage(IWaitListener listener) {
        Debug.Log("SceneStartNortifyMessage - Mission");
    }

    public override void SceneEndNortifyMessage(IWaitListener listener) {
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

        if( context.sceneCurrentGroup != cSceneGroup.Group.Mission && context.sceneCurrentGroup != cSceneGroup.Group.VS ) {
            cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.CompeRace);
        }

    }

    #endregion
}
