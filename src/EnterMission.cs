/*
 * Posts the mission id and kind, then waits for the delegate. The reply body is never read, so
 * success carries no data. Result codes split into retryable database failures, which pass the
 * current mode back, a not-open group, a closing group, cancel, and fatal for the rest.
 */
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;


/// <summary>
/// ミッション参加. Tells the server which mission the player enters.
/// </summary>
public class EnterMission : ApiModuleBase {

	public EnterMission()
		: base()
	{
	}

	//--- リクエスト引数定義 ---
	public string Req_MissionId { get; set; }
	public eMissionKind Req_MissionKind { get; set; }

	protected override IEnumerator CoMain()
	{
		eMode current_mode = (eMode)Mode;

		switch( current_mode )
		{
			case eMode.EnterMission:
			{
				ResWait		= true;
				ResSuccess	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._EnterMission_DelegateWithData;

				APIPacket.SetParam( "mission_id", Req_MissionId );
				// The mission kind enum is sent as its uint value.
				APIPacket.SetParam( "kind", (uint)Req_MissionKind );

				APIPacket.post<ServerAccess.Result>( eApiInfo.EnterMission );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				if( this.ResSuccess == false ){ yield break; }

				break; }
		}

		// 成功応答
		this.gameObject.SendMessage( eMessageHandler.IEnterMissionSucceeded.ToString() );

		yield break;
	}

	//--- 完了コールバック ---
	private void _EnterMission_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.DbWriteFailed:
			{
				// The current mode is passed so the receiver knows which request to repeat.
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
				// result_data is ignored; only the code matters.
				this.ResSuccess	= true;
				break;
			}

			// 公開期間外、またはロック中
			case eApiResultCode.MissionClosingByLock:
			case eApiResultCode.MissionNoMatch:
			{
				this.gameObject.SendMessage( eMessageHandler.IMissionNotOpen.ToString(), result_code );
				break;
			}

			// 締切
			case eApiResultCode.MissionClosingByProgress:
			case eApiResultCode.MissionClosingByExpiation:
			{
				this.gameObject.SendMessage( eMessageHandler.IMissionClosing.ToString(), result_code );
				break;
			}

			default:
			{
				// Only unexpected codes dump the packet result before the fatal message.
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Cleared after the switch, so every code releases the wait.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IEnterMissionSucceeded();
		void IMissionNotOpen( eApiResultCode resultCode );
		void IMissionClosing( eApiResultCode resultCode );
		void IHasNeedContinueCode( eMode mode );
	}

	private enum eMessageHandler {
		IEnterMissionSucceeded,
		IMissionNotOpen,
		IMissionClosing,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		EnterMission,
	}
}
