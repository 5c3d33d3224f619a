/*
 * Forwards the StartTakeover module's success message, with its result, to Succeeded. It overrides
 * AttachComponent only to call the base, and it reports StartTakeover as its API.
 */
using UnityEngine;

using EvviNix.Game.Const;

using GameSys.Data;

public class cStartTakeoverRequest : cAPIModuleRequest<StartTakeover>, StartTakeover.IMessageHandler
{
	//
	//  メソッド
	//

	public override void AttachComponent()
	{
		base.AttachComponent();
	}

	public void IStartTakeoverSucceeded(StartTakeover.StartTakeoverResult startTakeoverResult)
	{
		Debug.Log( "********************** TAKE OVER SUCCEEDED ************************" );
		StartTakeoverSucceeded(startTakeoverResult);
	}

	private void StartTakeoverSucceeded(StartTakeover.StartTakeoverResult startTakeoverResult)
	{
		Succeeded(startTakeoverResult);
	}

	//
	//  基底メソッド
	//

	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.StartTakeover;
	}
}
