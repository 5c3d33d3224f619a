/// <summary>
/// Handles the training payment module's messages. Success calls Succeeded(null), and a continue
/// message calls Retry with the mode it carries. A coin shortage shows an OK dialog that returns to
/// the training menu.
/// </summary>
public class cTmpTrainingPaymentRequest : cAPIModuleRequest<TmpTrainingPayment>, ApiModuleBase.IMessageHandlerBase, TmpTrainingPayment.IMessageHandler
{
    public cTmpTrainingPaymentRequest() : base() { }

    public void IDataLoadingSucceeded()
    {
        UnityEngine.Debug.Log("********************** TRAINING RESULT LOADING SUCCEEDED ************************");
        Succeeded(null);
    }

    public void IHasNeedContinueCode(TmpTrainingPayment.eMode current_mode)
    {
        UnityEngine.Debug.Log("********************** TRAINING RESULT NEED CONTINUE ************************");
        Retry((int)current_mode);
    }
	
	// チューニング用
	public void NotEnoughTheGamecoinError()
	{
		cMenuTextManager man = cMenuTextManager.GetManager();
		// Without a text manager, no dialog is shown and the scene stays as it is.
		if( man == null ) {
			return;
		}
		
		string[] menu_texts = man.GetMenuTexts( "NotEnoughTheGamecoinError");
		// Entries 1 and 2 hold the title and message, so the text list must have at least three
		// entries.
		string title_txt  = menu_texts[1];
		string message_txt   = menu_texts[2];

		// Ok Only 
		cScrCommon.ShowDialogOK( title_txt, message_txt, "",  
			() => {  cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Training,
						"TrainingMenu", false, true); }, null );
	}

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
    {
        return mLoadModule.TrainingApiName;
    }
}
