/*
 * Creates a new doll on the server through a two-step coroutine and tells the host object when the
 * whole sequence has finished. CoMain runs the step chosen by Mode. The CreateDoll step posts the
 * request and waits until _CreateDoll_DelegateWithData clears ResWait. On success it restarts at
 * GetUserDollData, which loads the new doll through a temporary cGetUserDollDataRequest. On that
 * success it restarts at MAX, which has no case and so falls through to the success message and
 * the "mission" update signal. Failures are reported to receivers through SendMessage.
 */
using UnityEngine;
using System.Collections;




public class CreateDoll
	: ApiModuleBase
{
	/// <summary>
	/// Doll number sent as the "doll_no" parameter of the creation post; set it before the
	/// CreateDoll step runs.
	/// </summary>
	public uint Req_DollNo { get; set; }
	
	/// <summary>
	/// Filled from add_no only after both result stores succeed, then passed to the data fetch and
	/// to the final success message; it keeps the uint default of 0 until then.
	/// </summary>
	private uint Res_NewDollNo { get; set; }
	
	
	
	
	
	/// <summary>
	/// Receivers of this module's SendMessage calls implement these; the method names must match
	/// the eMessageHandler names used as message strings.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void ICreateDollSucceeded(uint new_doll_no);
		void IProgressUpdateNortify( eMode completed_mode );
	}


	


	#region ICoroutine
	/// <summary>
	/// Overrider
	/// </summary>
	protected override IEnumerator CoMain()
	{
		// MAX and any other value have no case here, so they skip the switch and reach the success
		// notification below.
		switch ((eMode)Mode)
		{
			case eMode.CreateDoll:
				// Set before posting so that the loop below cannot finish before the response
				// delegate has run.
				ResWait = true;
				// The packet is cleared and reinitialised so that parameters and the delegate from
				// an earlier use are not carried into this post.
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _CreateDoll_DelegateWithData;
				APIPacket.SetParam("doll_no", Req_DollNo);
				APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.MakeNewDollCurrentChange);
				// Ends only when _CreateDoll_DelegateWithData sets ResWait to false, which it does
				// for every result code.
				while (ResWait)
				{
					yield return genDefaultApiResponceWaitObject();
				}
				// ResSuccess is set only on the Success branch of the delegate, after both result
				// stores succeed; on any other result this coroutine just ends.
				if (ResSuccess)
				{
					reqStart( (int)eMode.GetUserDollData );
				}
				yield break;


			case eMode.GetUserDollData:
				// ResSuccess is reset so that only this step's SucceededCallback can mark it as
				// successful.
				ResWait = true;
				ResSuccess = false;
				// A temporary GameObject hosts the fetch component and is destroyed again in
				// DestroyCallback.
				GameObject apiRequest = new GameObject("GetUserDollData");
				cGetUserDollDataRequest script = apiRequest.AddComponent<cGetUserDollDataRequest>();
				// Uses the number stored by the creation step, not Req_DollNo.
				script.AttachComponent(Res_NewDollNo);
				script.SucceededCallback = () => { ResSuccess = true; };
				// This wait ends in DestroyCallback rather than in the success callback, so a
				// failed fetch also releases the loop, with ResSuccess still false.
				script.DestroyCallback = () =>
				{
					ResWait = false;
					Destroy(apiRequest);
				};

				script.ReqStart();
				while (ResWait)
				{
					yield return genDefaultApiResponceWaitObject();
				}

				if (ResSuccess)
				{
					// Restarting with MAX sends the next run past the switch to the success
					// notification.
					reqStart((int)eMode.MAX);
				}
				yield break;
		}


		// Reached only when Mode matches neither case; DontRequireReceiver keeps Unity from
		// reporting an error when no object handles the message.
		gameObject.SendMessage(eMessageHandler.ICreateDollSucceeded.ToString()
								, Res_NewDollNo
								, SendMessageOptions.DontRequireReceiver);


		// After a successful creation the "mission" data is flagged for update through the shared
		// update-signal table.
		GameSys.Data.IDB.Impl.DataUpdateSignals signal
			= SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.update_signal] as GameSys.Data.IDB.Impl.DataUpdateSignals;
		signal.markSignale("mission");


		yield break;
		
	}
	#endregion //ICoroutine



	/// <summary>
	/// LitJson fills these fields by matching JSON key names, so renaming a field stops it from
	/// being filled.
	/// </summary>
	[System.Serializable]
	private class InstantiationResult
	{
		public string headers;
		public string add_data;
		public uint add_no;
		public uint[] rmv_inv_list;
		public uint[] rmv_patrs_list;
	}


	/// <summary>
	/// Each name is sent with ToString as a SendMessage method name, so renaming a member changes
	/// which receiver method is called.
	/// </summary>
	private enum eMessageHandler
	{
		ICreateDollSucceeded = 0,
		IProgressUpdateNortify,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	public enum eMode
	{
		CreateDoll = 0,
		GetUserDollData,	
	
		MAX,
	}


	


	/// <summary>
	/// Response delegate for the creation post. It reports the result code to receivers and must
	/// finish by clearing ResWait, because CoMain waits on it.
	/// </summary>
	private void _CreateDoll_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		EvviNix.Game.Const.eApiResultCode lResultCode = result_code;
		switch( lResultCode )
		{
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
		case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			// The current mode is passed so that the receiver can retry the same step.
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(),
									(eMode)Mode,
									SendMessageOptions.DontRequireReceiver );
			break;

		case EvviNix.Game.Const.eApiResultCode.InactiveUserDoll:
		case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			// The response is dumped before fatal codes are reported.
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(),
									result_code,
									SendMessageOptions.DontRequireReceiver );
			break;

		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(),
									result_code,
									SendMessageOptions.DontRequireReceiver );
			break;

		case EvviNix.Game.Const.eApiResultCode.Success:
		{
			InstantiationResult lResInfo = null;
			// A JSON parse exception is logged, not rethrown, which leaves lResInfo null for the
			// check below.
			try
			{
				lResInfo = LitJson.JsonMapper.ToObject<InstantiationResult>(result_data);
			}
			catch (System.Exception excep_)
			{
				Debug.LogException(excep_);
				Debug.LogError( "Data parse error in DollInstantiation" );
			}

			// A null result from either a parse failure or empty data is reported as
			// CommResponseDecodeFailed rather than the Success code that arrived.
			if (lResInfo == null)
			{
				APIPacket.currentResultDump();
				gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(),
										EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed,
										SendMessageOptions.DontRequireReceiver );
				break;
			}


			// Headers are stored first; if this store fails, the doll data is not stored and the
			// step is offered for retry.
			if( SingletonBehaviour<IDBManager>.Instance.ProcessResultData( GameSys.Data.IDB.eIDBD.doll_headers, lResInfo.headers, false ) == false )
			{
				gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(),
										(eMode)Mode,
										SendMessageOptions.DontRequireReceiver );
				break;
			}

			// The doll data is stored under add_no as a string key, so add_no 42 is stored under
			// "42".
			if( SingletonBehaviour<IDBManager>.Instance.ProcessResultData( GameSys.Data.IDB.eIDBD.user_doll, lResInfo.add_data, lResInfo.add_no.ToString() ) == false )
			{
				gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(),
										(eMode)Mode,
										SendMessageOptions.DontRequireReceiver );
				break;
			}
			// Set only after both stores succeed, so a partial store never changes the number or
			// marks success.
			Res_NewDollNo = lResInfo.add_no;
			ResSuccess = true;
			break;
		}

		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(),
									result_code,
									SendMessageOptions.DontRequireReceiver );
			break;
		}

		// Each case uses break rather than return, so this line runs for every result and releases
		// the wait loop in CoMain.
		ResWait = false;
	}
}
