/*
 * Acts as the message receiver for the GetEpisodeScenarioDataList module: a success message marks
 * the request succeeded, and a continue-code message retries it in the mode the module reported.
 */
using UnityEngine;


public class cGetEpisodeScenarioDataListRequest : cAPIModuleRequest<GetEpisodeScenarioDataList>, GetEpisodeScenarioDataList.IMessageHandler
{
	public cGetEpisodeScenarioDataListRequest() : base() { }

	// 継承での初期化処理
	public override void AttachComponent()
	{
		base.AttachComponent();
	}

	// --------------------------------------------------
	// IMessageHandler
	// --------------------------------------------------

	public void IGetEpisodeScenarioDataListSucceeded()
	{
		Debug.Log("********************** GET EPISODE SCENARIO SUCCEEDED ************************");
		Succeeded();
	}

	public void IHasNeedContinueCode(GetEpisodeScenarioDataList.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");
		// The mode is passed as its int value, which is what Retry takes.
		Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetEpisodeScenarioDataList;
	}
}
