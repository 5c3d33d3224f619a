/*
 * Wraps the StartUpBrandNewDay module and calls Succeeded when it reports success. No retry
 * handler is declared, and the module itself has no retry branch.
 */
using UnityEngine;

public class cStartUpBrandNewDayRequest : cAPIModuleRequest<StartUpBrandNewDay>, ApiModuleBase.IMessageHandlerBase, StartUpBrandNewDay.IMessageHandler
{
	public cStartUpBrandNewDayRequest()
	{
	}

	// cStartUpBrandNewDayRequest
	public void IStartUpBrandNewDaySucceeded()
	{
		Debug.Log("********************** START UP BRAND NEW DAY SUCCEEDED ************************");
		Succeeded();
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.StartUpBrandNewDay;
	}
}
