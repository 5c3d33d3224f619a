/*
 * Fetches the user sequence data from the server once the component starts and stores it in the
 * local IDB user_sequence table. Start launches CoMain by name. CoMain installs the result
 * delegate, posts the request and polls until that delegate clears ResWait. The delegate reports
 * failures to the GameObject by SendMessage and sets ResSuccess only after the data is stored.
 * Only then does CoMain request the MAX mode, whose run sends the final success message.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetUserSequence : ApiModuleBase
{
	void Start()
	{
		StartCoroutine("CoMain");
	}
	
	// interface => API追加ソース参照

    public interface IMessageHandler : IMessageHandlerBase
    {
        void IMissingHeaders();
        void IUserDataLoadingSucceeded();
        void IProgressUpdateNortify(eMode completed_mode);
    }
	
    /// <summary>
    /// Each member's ToString result is used as a SendMessage method name, so renaming a member
    /// changes which receiver method is called.
    /// </summary>
    private enum eMessageHandler
    {
		IMissingHeaders,
		IUserDataLoadingSucceeded,
		IProgressUpdateNortify,
        IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode
    };

	public enum eMode
	{
        Default,
		GetUserSequenceData,

		MAX
	};
	
	protected override IEnumerator CoMain()
	{
		switch ((eMode)Mode)
		{
            case eMode.Default:
		    case eMode.GetUserSequenceData:
		        // Both flags are reset before posting, so a result left from an earlier run cannot
		        // end the wait or trigger the MAX step.
		        ResWait = true;
		        ResSuccess = false;
		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
		        APIPacket.Delegate = _GetUserSequenceData_DelegateWithData;
		        APIPacket.post<ServerAccess.Result>
		        (
		            EvviNix.Game.Const.eApiInfo.GetUserSequenceData,
		            false,
		            false,
		            null
		        );
		
		        while (ResWait)
		        {
		            yield return genDefaultApiResponceWaitObject();
		        }
		
		        if (ResSuccess)
		        {
		            reqStart((int)eMode.MAX);	// 無限ループ防止
		        }
				break;
	
			case eMode.MAX:
		        gameObject.SendMessage(eMessageHandler.IUserDataLoadingSucceeded.ToString());
				break;		        
		}
	}
	
	// ---- API別処理 ---- //

    private void _GetUserSequenceData_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        switch (result_code)
        {
        case EvviNix.Game.Const.eApiResultCode.Success:
            if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_sequence, result_data, false))
            {
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetUserSequenceData);
            }
            else
            {
                ResSuccess = true;
            }
            break;

        case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetUserSequenceData);
            break;

        case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
            gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
            break;

        default:
            APIPacket.currentResultDump();
            gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
            break;
        }

        // Cleared on every branch; without it the polling loop in CoMain would never end.
        ResWait = false;
    }
} // class GetUserSequence : ApiModuleBase
