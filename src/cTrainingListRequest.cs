/*
 * Handles messages from TrainingList modules. Success completes the request with a null result,
 * and a continue code retries with the reported mode.
 */
using EvviNix.Game.Const;

public class cTrainingListRequestBase<T> : cAPIModuleRequest<T>,
	ApiModuleBase.IMessageHandlerBase,
	TrainingList.IMessageHandler
		where T : TrainingList
{
	public void IMissionDataLoadingSucceeded()
	{
		Debug.Log("********************** TRAINING DATA LOADING SUCCEEDED ************************");
		this.Succeeded(null);
	}

	public void IHasNeedContinueCode(TrainingList.eMode current_mode)
	{
		Debug.Log("********************** TRAINING DATA LOADING NEED CONTINUE ************************");
		this.Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		// The endpoint is read from the loaded module instance, not fixed here.
		return this.mLoadModule.TrainingApiName;
	}
}

public class cTrainingListRequest : cTrainingListRequestBase<TrainingList> {}

public class cUserTrainingDataRequest : cTrainingListRequestBase<TrainingList> {}
