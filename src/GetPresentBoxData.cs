/*
 * Loads gift box data into the IDB table named by PresentIDB and reports completion to the same
 * GameObject. CoMain first checks the shared "present" signal, Req_ForceGet and the base time-span
 * check to decide whether a request is needed at all. If one is, it posts the API named by
 * PresentBoxDataApiName and waits for the callback, which hands the payload to
 * IDBManager.ProcessResultData. A successful load refreshes the keep-up timestamp, sends the
 * success message and clears the signal that GetPresent sets.
 */
using UnityEngine;
using System.Collections;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// Loads the gift box at most once every 30 minutes unless a claim has marked it changed since or
/// Req_ForceGet is set.
/// </summary>
public class GetPresentBoxData : ApiModule_CheckTimeSpan 
{
    #region Nested
    public interface IMessageHandler : IMessageHandlerBase
	{
   		void IPresentBoxDataLoadingSucceeded();
		void IHasNeedContinueCode(eMode current_mode);
	}
	
	enum eMessageHandler : int {
		IPresentBoxDataLoadingSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region Enums
	public enum eMode : int {
		PresentBoxData,
		MAX,
	};
	#endregion

	#region Properties
	/// <summary>
	/// Virtual so that a derived loader can point the same flow at another API and IDB table. The
	/// request wrapper also reads this API name for its error dialogs.
	/// </summary>
	public virtual eApiInfo PresentBoxDataApiName { get{ return eApiInfo.GetPresentBoxData; } }
	public virtual eIDBD PresentIDB { get { return eIDBD.arc_present; } }
	#endregion

	#region Property
	protected override double CheckSpanSec
	{
		get
		{
			// Evaluates to 1800 seconds, the window used by base.IsKeepUp().
			return 60.0 * 30.0; // 30分
		}
	}
	
	public bool Req_ForceGet { get; set; }
	#endregion
	#region Others
	protected override IEnumerator CoMain()
	{
		var signal = SingletonBehaviour<IDBManager>.Instance[eIDBD.update_signal] as DataUpdateSignals;
		
		if (Mode == (int)eMode.PresentBoxData)
		{
			// Skips the request unless Req_ForceGet is set, while the "present" signal is clear and
			// the last successful load is still within CheckSpanSec.
			if (!Req_ForceGet && !signal.checkSignal("present") && base.IsKeepUp())
			{
				this.gameObject.SendMessage( eMessageHandler.IPresentBoxDataLoadingSucceeded.ToString() );
				yield break;
			}
		}
		
		eMode mode = (eMode)this.Mode;
		
		switch (mode)
		{
		case eMode.PresentBoxData:
			{
				ResWait = true;
				ResSuccess = false;

				//APIパケット初期化
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				
				//APIパケット設定
				APIPacket.Delegate = new PacketBase.DelegateMethod(_GetPresentBoxData_DelegateWithData);
				
				//APIパケット送信
				APIPacket.post<ServerAccess.Result>(PresentBoxDataApiName, false, false);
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
		
		// 成功していれば更新
		if (ResSuccess)
		{
			// The timestamp moves only on success, so after a failed load the next call is not
			// held back by the 30-minute window.
			base.UpdateKeepUpKey();
		}
		
		this.gameObject.SendMessage( eMessageHandler.IPresentBoxDataLoadingSucceeded.ToString() );
		
		signal.unmarkSignal("present");
	}
	#endregion
	#region API response & error handling
	void _GetPresentBoxData_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.Success:
			// If the IDB cannot take the payload, the module asks to continue and retry rather
			// than reporting a fatal error, and ResSuccess stays false.
			if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(PresentIDB, result_data, false))
			{
				ResSuccess = true;
			}
			else
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode );
			}
			break;
		case eApiResultCode.DbReadFailed:
			this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
			break;
		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
			break;
		}
		
	    ResWait = false;
	}
	#endregion
}
