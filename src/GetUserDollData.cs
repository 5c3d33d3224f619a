using System;
using System.Collections;
using LitJson;
using GameSys.Data;
using EvviNix.Game.Const;
using eIDBD = GameSys.Data.IDB.eIDBD;

/// <summary>
/// Get user doll data
/// </summary>
public class GetUserDollData : ApiModuleBase
{
    #region Public enumerators definition
    /// <summary>
    /// Define API instructions mode of this module
    /// </summary>
    public enum eMode
    {
        GetUserDollData = 0,
    }
    #endregion

	#region Public Properties
	public uint Req_DollNo										{ get; set; }
	#endregion

	#region Module main functions
	protected override IEnumerator CoMain ()
    {
		switch((eMode)Mode) 
		{
		case eMode.GetUserDollData:
			ResWait = true;
			APIPacket.ClearPacket ();
			APIPacket.InitPacket ();
			APIPacket.Delegate = _DelegateWithData;
			APIPacket.SetParam ("doll_no", Req_DollNo);
			APIPacket.post<ServerAccess.Result> (eApiInfo.GetUserDollData);		// J0
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject ();
			}
			if (!ResSuccess) {
				yield break;
	        }
			break;
		}
		// This fires only after the cache was updated. Handlers read the doll from the cache,
		// since no data is passed with the message.
		gameObject.SendMessage (eMessageHandler.IGetUserDollDataSucceeded.ToString ());
    }
	#endregion
	#region private methods

	/// <summary>
	/// API response delegate
	/// </summary>
	private void _DelegateWithData(eApiResultCode result_code,string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:
			// The response is stored in the local cache under the requested doll number. A failed
			// store is treated as retryable, not fatal.
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_doll,result_data,Req_DollNo.ToString())) {
				gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			} else {
				ResSuccess = true;
			}
			break;
			
		// A database read failure on the server is reported as a retry with the fixed mode instead
		// of a fatal error.
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetUserDollData);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		// This is cleared on every path so the wait loop in CoMain ends.
		ResWait = false;

	}
	#endregion

	#region Message handler define
	/// <summary>
	/// Define for message handler
	/// </summary>
	private enum eMessageHandler
	{
		IGetUserDollDataSucceeded = 0,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}

	/// <summary>
	/// This module-specified message-handler interface
	/// if you want callback functions
	/// Must to implement.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetUserDollDataSucceeded ();

		/// <summary>
		/// A retry is needed for the current mode.
		/// </summary>
		void IHasNeedContinueCode	(GetUserDollData.eMode current_mode);
	}
	#endregion
}
