/*
 * Posts ExitMission with no request parameters and waits for the delegate. Success sends
 * IExitMissionSucceeded without data. Database failures pass the mode back for a retry, and
 * MissionInvalidContext gets its own message.
 */
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;


/// <summary>
/// ミッション離脱. Tells the server that the player leaves the mission entered.
/// </summary>
public class ExitMission : ApiModuleBase {

	public ExitMission()
		: base()
	{
	}

	protected override IEnumerator CoMain()
	{
		eMode current_mode = (eMode)Mode;

		switch( current_mode )
		{
			case eMode.ExitMission:
			{
				ResWait		= true;
				ResSuccess	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._ExitMission_DelegateWithData;

				// No SetParam call comes between InitPacket and the post, so the request carries
				// none of its own parameters.
				APIPacket.post<ServerAccess.Result>( eApiInfo.ExitMission );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				if( this.ResSuccess == false ){ yield break; }

				break; }
		}

		// 成功応答
		this.gameObject.SendMessage( eMessageHandler.IExitMissionSucceeded.ToString() );

		yield break;
	}

	//--- 完了コールバック ---
	private void _ExitMission_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.DbWriteFailed:
			{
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
				this.ResSuccess	= true;
				break;
			}

			case eApiResultCode.MissionInvalidContext:
			{
				// Unlike the other named codes in these modules, this one also dumps the result
				// before sending its own message.
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasMissionInvalidContext.ToString(), result_code );
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Placed after the switch, so every code ends the wait in CoMain.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IExitMissionSucceeded();
		void IHasMissionInvalidContext( eApiResultCode err_code );
		void IHasNeedContinueCode( eMode current_mode );
	}

	private enum eMessageHandler {
		IExitMissionSucceeded,
		IHasMissionInvalidContext,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		ExitMission,
	}
}
