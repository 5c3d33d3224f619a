/*
 * Sends the mission ids and their kinds to the run level API and waits for the reply. On success
 * it sends IGetRunLvSucceeded, with the parsed dictionary, to its own game object. The completion
 * callback parses the payload and sets ResSuccess, and it clears ResWait for every result code,
 * which ends the coroutine's wait loop. Each failure is reported by its own message and stops the
 * coroutine before the success message.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;


/// <summary>
/// 走行レベル取得. Gets the player's run level of each mission asked for, keyed by mission id.
/// </summary>
public class GetRunLv : ApiModuleBase {

	public GetRunLv()
		: base()
	{
	}

	//--- リクエスト引数定義 ---
	public List<string> Req_MissionIdList { get; set; }
	public List<eMissionKind> Req_MissionKindList { get; set; }		// Req_MissionIdList と同じ並び

	//--- サーバー返答結果 ---
	public Dictionary<string, cRunLevelInfo> Res_RunLevelInfoDict { get; set; }

	protected override IEnumerator CoMain()
	{
		eMode current_mode = (eMode)Mode;

		switch( current_mode )
		{
			case eMode.GetRunLv:
			{
				ResWait		= true;
				ResSuccess	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._GetRunLv_DelegateWithData;

				APIPacket.SetParamList( "mission_id_list", Req_MissionIdList.ToArray() );
				// Both request lists must be set before the call. Each kind is sent as its numeric
				// value in text, one kind_list[] field per element, so its position must match the
				// mission id at the same index.
				APIPacket.SetParamList( "kind_list", Req_MissionKindList.ConvertAll( kind => ((uint)kind).ToString() ).ToArray() );

				APIPacket.post<ServerAccess.Result>( eApiInfo.GetRunLv );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				if( this.ResSuccess == false ){ yield break; }

				break; }
		}

		// 成功応答
		this.gameObject.SendMessage( eMessageHandler.IGetRunLvSucceeded.ToString(), Res_RunLevelInfoDict );

		yield break;
	}

	//--- 完了コールバック ---
	private void _GetRunLv_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.DbWriteFailed:
			{
				// Database failures ask the handler to continue at this mode instead of being
				// fatal, and ResSuccess stays false, so CoMain stops without the success message.
				this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode );
				break;
			}

			case eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case eApiResultCode.Success:
			{
				Dictionary<string, cRunLevelInfo> iRunLevelInfoDict = null;
				try{
					iRunLevelInfoDict = LitJson.JsonMapper.ToObject<Dictionary<string, cRunLevelInfo>>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"RunLevelInfo");
				}

				// A payload that fails to parse leaves the dictionary null and is reported as
				// CommResponseDecodeFailed, even though the server answered Success.
				if( iRunLevelInfoDict == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				this.Res_RunLevelInfoDict	= iRunLevelInfoDict;
				this.ResSuccess	= true;
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// This runs after every branch, so the wait loop in CoMain always ends, and ResSuccess
		// tells it whether to go on.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IGetRunLvSucceeded( Dictionary<string, cRunLevelInfo> infoDict );
		void IHasNeedContinueCode( eMode mode );
	}

	private enum eMessageHandler {
		IGetRunLvSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		GetRunLv,
	}
}
