/*
 * Wraps the GetReviewReward module. Success calls Succeeded, and a code that can be retried calls
 * Retry with the reported mode. AttachComponent is declared new and only forwards to the base, so
 * it adds nothing over the inherited method.
 */
using UnityEngine;

public class cGetReviewReward : cAPIModuleRequest<GetReviewReward>, ApiModuleBase.IMessageHandlerBase, GetReviewReward.IMessageHandler
{
	public cGetReviewReward()
	{
	}
	
	public new void AttachComponent()
	{
		base.AttachComponent();
	}
	
	// GetReviewReward
	public void IGetReviewRewardSucceeded()
	{
		Debug.Log("********************** GETREVIEWREWARD SUCCEEDED ************************");
		Succeeded();
	}
	
	public void IHasNeedContinueCode(GetReviewReward.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
		Retry((int)current_mode);
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetReviewReward;
	}
}
