/*
 * Wraps the CheckTrigger module. Its success message calls Succeeded, and a code that can be
 * retried calls Retry with the mode the module reported. AttachComponent only forwards to the
 * base.
 */
using UnityEngine;

public class cCheckTriggerRequest : cAPIModuleRequest<CheckTrigger>, ApiModuleBase.IMessageHandlerBase, CheckTrigger.IMessageHandler
{
	public cCheckTriggerRequest()
	{
	}

	public override void AttachComponent()
	{
		base.AttachComponent();
	}

	// Check Trigger
	public void ICheckTriggerSucceeded()
	{
		Debug.Log("********************** CHECK TRIGGER SUCCEEDED ************************");
		Succeeded();
	}
	
	public void IHasNeedContinueCode(CheckTrigger.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");
		Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.CheckTrigger;
	}
}
