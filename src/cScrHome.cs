/*
 * Keeps a home parent scene whose lifecycle overrides only write a debug log line naming the
 * phase.
 */
using UnityEngine;
public class cScrHome : cParentScene
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	// 初期化のwaitを管理する場合に、操作を禁止したい場合に派生させる
	public override void ListenSceneBootPhaseWaitMessage (IWaitListener listener)
	{
		// None of these overrides calls its base method, so each phase's cParentScene behaviour is
		// replaced by the log line alone.
		Debug.Log("ListenSceneBootPhaseWaitMessage - Home");
	}
	
	// 開始待機となった時に呼ばれる
	// シーンマネージャのListenStartingWaitMessageも参照のこと
	public override void ListenSceneStartingWaitMessage (IWaitListener listener)
	{
		Debug.Log("ListenSceneStartingWaitMessage - Home");
	}
	
	// 開始後に呼ばれる
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		Debug.Log("SceneStartNortifyMessage - Home");
	}
	
	// 終了待機中
	public override void ListenSceneEndingWaitMessage (IWaitListener listener)
	{
		Debug.Log("ListenSceneEndingWaitMessage - Home");
	}
	
	// 破棄待機中
	public override void ListenSceneShutdownWaitMessage (IWaitListener listener)
	{
		Debug.Log("ListenSceneShutdownWaitMessage - Home");
	}
	
	// シーン終了時
	public override void SceneEndNortifyMessage (IWaitListener listener)
	{
		Debug.Log("SceneEndNortifyMessage - Home");
	}
}
