/*
 * Declares the gacha scene classes: a webview scene whose lifecycle overrides only forward to the
 * base class, an empty parent scene and an empty placeholder scene. The webview scene builds its
 * page URL from a gacha id. GetURL reads that id from temporary storage and removes it in the same
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class cScrGachaDetailList : cScrWebviewBase
{
	public override void ListenSceneBootPhaseWaitMessage (IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage (listener);
	}
	
	public override void ListenSceneStartingWaitMessage (IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage (listener);
	}
	
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage (listener);
	}
	
	public override void ListenSceneEndingWaitMessage (IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage (listener);
	}
	
	public override void ListenSceneShutdownWaitMessage (IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage (listener);
	}
	
	public override void SceneEndNortifyMessage (IWaitListener listener)
	{
		base.SceneEndNortifyMessage (listener);
	}

	protected override string GetURL()
	{
		// The id is removed as soon as it is read, so each stored id feeds only one URL lookup.
		uint id = (uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load(Common.Game.Const.eTemporaryStorage.GACHA_ID);
		SingletonFactory<cTemporaryStorage>.getInstance(false).Remove(Common.Game.Const.eTemporaryStorage.GACHA_ID);
		return cMenuTextManager.GetManager().GetGachaDetailWebURL(id);
	}
}

/// <summary>
/// ガチャ・スクリプト・親
/// </summary>
public class cScrGacha : cParentScene {
	void Start () {
	
	}
	
	void Update () {
	
	}
}

public class cScrGachaComingSoon : cScene
{
}
