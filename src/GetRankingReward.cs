/*
 * Requests the ranking reward from the server and reports success straight away while the base
 * class's keep-up check holds. When a request is made, CoMain waits on ResWait until the delegate
 * clears it. Only a successful response refreshes the keep-up key, and a failure ends the
 * coroutine after the delegate has sent its own message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class GetRankingReward : ApiModule_CheckTimeSpan
{
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetRankingRewardSucceeded();
		void IHasNeedContinueCode(GetRankingReward.eMode current_mode);
	};

	private enum eMessageHandler
	{
		IGetRankingRewardSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};

	public enum eMode
	{
		GetRankingReward,
	}

	protected override double CheckSpanSec { get { return 1800; } }

	protected override IEnumerator CoMain()
	{
		// For any other Mode value the request block is skipped and success is sent without
		// contacting the server.
		if(Mode == (int)eMode.GetRankingReward)
		{
			if(IsKeepUp() == true)
			{
				gameObject.SendMessage(	eMessageHandler.IGetRankingRewardSucceeded.ToString());
				yield break;
			}

			eMode error_mode = (eMode)Mode;

			switch (error_mode)
			{
			case eMode.GetRankingReward:
				// ResSuccess is reset here, so a true value left from an earlier run does not
				// carry over if this request fails.
				ResSuccess = false;
				ResWait = true;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _GetRankingReward_DelegateWithData;
				APIPacket.post<ServerAccess.Result>(eApiInfo.GetRankingReward, false);
				while(ResWait)
				{
					yield return genDefaultApiResponceWaitObject();
				}

				if(ResSuccess == false)
				{
					yield break;
				}
				break;

			default: break;
			}
		}
		if(ResSuccess)
		{
			UpdateKeepUpKey();
		}
		gameObject.SendMessage(	eMessageHandler.IGetRankingRewardSucceeded.ToString());
		yield break;
	}

	private void _GetRankingReward_DelegateWithData(
		eApiResultCode result_code, 
		string result_data)
	{
		switch (result_code)
		{
		case EvviNix.Game.Const.eApiResultCode.Success:
			ResSuccess = true;
			break;
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			// Only a database read failure is treated as retryable here, and it always names
			// GetRankingReward as the mode to retry.
			gameObject.SendMessage(	eMessageHandler.IHasNeedContinueCode.ToString(),
									eMode.GetRankingReward);
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(	eMessageHandler.IHasComCanceledByUser.ToString(),
									result_code);
			break;
		// Every unlisted code, including connection errors, is reported as fatal after the current
		// result is dumped.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(	eMessageHandler.IHasFatalErrorCode.ToString(),
									result_code);
			break;
		}

		ResWait = false;
	}
}
