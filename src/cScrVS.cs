/*
 * Parent scene for the VS screens. Boot defers to the base class. At scene end the CompeRace atlas
 * textures are deleted unless the loader's current scene group is Mission or VS.
 */
using UnityEngine;

//==============================================================================
/**
 * @file		cScrVS.cs
 * @brief	VS画面
 *==============================================================================
 */
public class cScrVS : cParentScene
{
	// 初期化開始
	public override void ListenSceneBootPhaseWaitMessage (IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage (listener);
	}

	/// <summary>
	/// シーンの終了処理
	/// </summary>
	public override void SceneEndNortifyMessage (IWaitListener listener)
	{
		// 次のシーンが、出場したときの画面かどうか
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		if( context.sceneCurrentGroup != cSceneGroup.Group.Mission && context.sceneCurrentGroup != cSceneGroup.Group.VS )
		{
			// 出場したものでなければ職のテクスチャを破棄する
			cAtlasManager.GetManager().DeleteTexture( cAtlasManager.eSceneType.CompeRace ) ;
		}
	}
}
