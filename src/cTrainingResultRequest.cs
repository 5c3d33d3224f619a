/*
 * Receives TrainingResult's messages. The parsed result goes to ApiDataLoadingSucceededCallback,
 * then the request is marked succeeded, and a continue code retries with the given mode.
 */
using System;

public class cTrainingResultRequest : cAPIModuleRequest<TrainingResult>,
	ApiModuleBase.IMessageHandlerBase,
	TrainingResult.IMessageHandler
{
	/// <summary>
	/// Optional. When it is null, this class passes the parsed result nowhere.
	/// </summary>
	public Action<TrainingResult.TrainingApiResult> ApiDataLoadingSucceededCallback;

	public void ITrainingDataLoadingSucceeded(TrainingResult.TrainingApiResult result)
	{
		Debug.Log("********************** TRAINING RESULT LOADING SUCCEEDED ************************");
		// The result was already handed over by IApiDataLoadingSucceeded, which TrainingResult
		// sends first, so completion carries null.
		this.Succeeded(null);
	}

	public void IApiDataLoadingSucceeded(TrainingResult.TrainingApiResult result)
	{
		Debug.Log("********************** API DATA LOADING SUCCEEDED ************************");
		if(ApiDataLoadingSucceededCallback != null)
		{
			ApiDataLoadingSucceededCallback(result);
		}
	}

	public void IHasNeedContinueCode(TrainingResult.eMode current_mode)
	{
		Debug.Log("********************** TRAINING RESULT NEED CONTINUE ************************");
		this.Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return this.mLoadModule.TrainingApiName;
	}
}
