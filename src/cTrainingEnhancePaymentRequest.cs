/// <summary>
/// Handles the enhance payment module's messages. Success calls Succeeded(null), and a continue
/// message calls Retry with the mode it carries. A coin shortage shows an OK dialog whose button
/// changes to the TrainingMenu scene.
/// </summary>
public class cTrainingEnhancePaymentRequest : cAPIModuleRequest<TrainingEnhancePayment>, ApiModuleBase.IMessageHandlerBase, TrainingEnhancePayment.IMessageHandler
{
    public cTrainingEnhancePaymentRequest() : base() { }

    public void IDataLoadingSucceeded()
    {
        UnityEngine.Debug.Log("********************** TRAINING RESULT LOADING SUCCEEDED ************************");
        Succeeded(null);
    }

    public void IHasNeedContinueCode(TrainingEnhancePayment.eMode current_mode)
    {
        UnityEngine.Debug.Log("********************** TRAINING RESULT NEED CONTINUE ************************");
        Retry((int)current_mode);
    }
	
	// チューニング用
	public void NotEnoughTheGamecoinError()
	{
		cMenuTextManager man = cMenuTextManager.GetManager();
		if( man == null ) {
			return;
		}
		
		// Texts are looked up under the key NotEnoughTheGamecoin. Entries 1 and 2 become the title
		// and message, so at least three entries are needed.
		string[] menu_texts = man.GetMenuTexts( "NotEnoughTheGamecoin");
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
