/*
 * Claims one or more gifts by id and hands the parsed server reply to the same GameObject. CoMain
 * builds the request from Req_PresentIds, posts it and waits for _GetPresent_DelegateWithData to
 * clear ResWait. The callback either parses a successful reply into Res_ResultGetPresent and sets
 * ResSuccess, or routes each error code to its own handler message. After a success, CoMain sends
 * IGetPresentSucceeded with that result and marks the shared "present" update signal, which makes
 * the gift box loader fetch again on its next run.
 */
using UnityEngine;
using System;
using System.Collections;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class GetPresent : ApiModuleBase
{
    #region Nested
    public interface IMessageHandler : IMessageHandlerBase
	{
   		void IGetPresentSucceeded( GetPresent.ResultGetPresent result_get_present );
		void IPresentFailedToSelectUserData(eApiResultCode err_code);
		void IPresentFailedToUpdateUserData(eApiResultCode err_code);
		void IHasNeedContinueCode(eMode current_mode);
		void IPresentInternalError(eApiResultCode err_code);
	}
	
	enum eMessageHandler : int {
		IGetPresentSucceeded,
		IPresentFailedToSelectUserData,
		IPresentFailedToUpdateUserData,
		IPresentInternalError,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region Enums
	public enum eMode : int {
		GetPresent,
	};

	public enum eResultCode : int {
		STATUS_SUCCESS = 0,
		STATUS_HAS_RECEIVED = 1,

		LIMIT_OF_INVENTORY = (-91),
		LIMIT_OF_GAMECOIN = (-92),
		LIMIT_OF_WHITEDOLL = (-93),
		LIMIT_OF_COIN = (-94),
	};
	#endregion 

	#region API Nested
	/// <summary>
	/// LitJson fills this from the success payload, so the field names must match the JSON keys.
	/// </summary>
	[Serializable]
    public class ResultGetPresent
    {
        public string[] presentIds;
        public int status;
    }
	#endregion

	#region Property
	public string[] Req_PresentIds { get; set; }
	
    private ResultGetPresent Res_ResultGetPresent { get; set; }
	#endregion

	#region Others
	protected override IEnumerator CoMain()
	{
		eMode mode = (eMode)this.Mode;
		
		switch (mode)
		{
		case eMode.GetPresent:
			{
				ResWait = true;

				//APIパケット初期化
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				
				//APIパケット設定
				APIPacket.Delegate = new PacketBase.DelegateMethod( _GetPresent_DelegateWithData );
				
				// A single id is sent as the scalar present_id, and two or more as the list
				// present_ids; for example, {"7","9"} becomes present_ids. A null or empty array
				// adds no id parameter at all.
				if (Req_PresentIds != null && Req_PresentIds.Length > 0)
				{
					if (Req_PresentIds.Length <= 1)
					{
						APIPacket.SetParam("present_id", Req_PresentIds[ 0 ]);
					}
					else
					{
						APIPacket.SetParamList("present_ids", Req_PresentIds);
					}
				}
				
				//APIパケット送信
				APIPacket.post<ServerAccess.Result>(eApiInfo.GetPresent);
				//レスポンスまで待機
				while(ResWait){
					yield return genDefaultApiResponceWaitObject();
				}
				if (!ResSuccess)
				{
					yield break;
				}
			}
			break;
		}
		
		this.gameObject.SendMessage( eMessageHandler.IGetPresentSucceeded.ToString(), Res_ResultGetPresent );
		
		// The signal is set only after the success message, so the next GetPresentBoxData run
		// ignores its 30-minute window and reloads.
		var signal = SingletonBehaviour<IDBManager>.Instance[eIDBD.update_signal] as DataUpdateSignals;
		signal.markSignale("present");
	}
	
	void _GetPresent_DelegateWithData(eApiResultCode result_code, string result_data)
	{
        switch (result_code)
		{
		// All three of these codes ask the listener to repeat the current mode instead of
		// reporting a failure.
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
		case eApiResultCode.TsmTransactionResultUnknown:
			this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode );
			break;

		case eApiResultCode.PresentFaliedToSelectUserdata:
			//現在の所持状態を取得するSELECT文で失敗
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IPresentFailedToSelectUserData.ToString(), result_code );
			break;
		
		case eApiResultCode.PresentFaliedToUpdateUserdata:
			//所持状態の更新に失敗
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IPresentFailedToUpdateUserData.ToString(), result_code );
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
			break;

		case eApiResultCode.Success:
			// A parse exception is logged and leaves the result null, so it falls into the same
			// decode-failure path as a null JSON result.
			ResultGetPresent result_get_present = null;
			
			try
			{
				result_get_present = LitJson.JsonMapper.ToObject<ResultGetPresent>( result_data );
				Debug.Log("LitJson   " + result_data );
			}
			catch (Exception e)
			{
				Debug.LogException( e );
				Debug.LogError( "Data parse error in GetPresent" );
			}
			
			if (result_get_present == null)
			{
				APIPacket.currentResultDump();
				// The fatal message carries CommResponseDecodeFailed instead of the Success code
				// that arrived. ResSuccess stays unset, so CoMain stops without sending the
				// success message.
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
				break;
			}
			
			Res_ResultGetPresent = result_get_present;
			
			ResSuccess = true;
			
			break;

		case eApiResultCode.PresentInternalError:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IPresentInternalError.ToString(), result_code );
			break;
		
		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
			break;
		}
	    // Cleared after every branch so that the polling loop in CoMain ends whatever the outcome.
	    ResWait = false;
	}
	#endregion
}
