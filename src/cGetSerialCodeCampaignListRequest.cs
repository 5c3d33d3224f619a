/*
 * Wraps the GetSerialCodeCampaignList module. On success the SerialCodeInfo array passes through a
 * private helper to Succeeded(info), and a code that can be retried calls Retry with the reported
 * mode. No AttachComponent is declared here, so the inherited one is used.
 */
using UnityEngine;

public class cGetSerialCodeCampaignListRequest : cAPIModuleRequest<GetSerialCodeCampaignList>, ApiModuleBase.IMessageHandlerBase, GetSerialCodeCampaignList.IMessageHandler
{
	public cGetSerialCodeCampaignListRequest()
	{
	}

	// GetSerialCodeCampaignList
	public void IGetSerialCodeCampaignListSucceeded(GetSerialCodeCampaignList.SerialCodeInfo[] info)
	{
		Debug.Log("********************** GET SERIAL CODE CAMPAIGN LIST SUCCEEDED ************************");
		GetSerialCodeCampaignListSucceeded(info);
	}

	public void IHasNeedContinueCode(GetSerialCodeCampaignList.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
		Retry((int)current_mode);
	}

	private void GetSerialCodeCampaignListSucceeded(GetSerialCodeCampaignList.SerialCodeInfo[] info)
	{
		Succeeded(info);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetSerialCodeCampaignList;
	}
}
