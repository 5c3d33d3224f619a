/// <summary>
/// Receives TrainingUnlockPayment's messages. Success completes the request with null, and a
/// continue code retries with the reported mode. A coin shortfall shows an OK dialog built from
/// entries 1 and 2 of the NotEnoughTheGamecoin menu texts, and its button changes scene to
/// TrainingMenu in the Training group. Without a text manager, nothing is shown.
/// </summary>
public class cTrainingUnlockPaymentRequest : cAPIModuleRequest<TrainingUnlockPayment>,
	ApiModuleBase.IMessageHandlerBase,
	TrainingUnlockPayment.IMessageHandler
{
	public void IDataLoadingSucceeded()
	{
		Debug.Log("********************** TRAINING RESULT LOADING SUCCEEDED ************************");
		Succeeded(null);
	}

	public void IHasNeedContinueCode(TrainingUnlockPayment.eMode current_mode)
	{
		Debug.Log("********************** TRAINING RESULT NEED CONTINUE ************************");
		this.Retry((int)current_mode);
	}

	public void NotEnoughTheGamecoinError()
	{
		cMenuTextManager manager = cMenuTextManager.GetManager();
		if (manager == null)
		{
			return;
		}
		string[] strArray = manager.GetMenuTexts("NotEnoughTheGamecoin");
		string first = strArray[1];
		string str2 = strArray[2];
		cScrCommon.ShowDialogOK(first, str2, string.Empty, delegate {
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Training, "TrainingMenu", false, true);
		}, null, 0);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return this.mLoadModule.TrainingApiName;
	}
}
