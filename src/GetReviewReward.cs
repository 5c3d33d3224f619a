/*
 * Claims the review reward from the server with a parameterless request and reports the outcome by
 * SendMessage. CoMain resets both flags, posts, and waits until the delegate clears ResWait. It
 * then sends IGetReviewRewardSucceeded only if ResSuccess was set. The delegate reports retryable,
 * cancelled and fatal codes itself.
 */
using UnityEngine;
using System.Collections;

using EvviNix.Game.Const;

//
// API.GetReviewReward require component.
//
public class GetReviewReward : ApiModuleBase {
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IGetReviewRewardSucceeded();
		void IHasNeedContinueCode(eMode current_mode);
	}
	
	#region Message Handler
	private enum eMessageHandler {
		IGetReviewRewardSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

	public enum eMode {
		GetReviewReward,
	}

	protected override IEnumerator CoMain() {
		// Execute main process by mode
		switch ((eMode)Mode) {
		case eMode.GetReviewReward:
			// Both flags are set before post because the delegate may write them as soon as a
			// result arrives.
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod(this._GetReviewReward_DelegateWithData);
			APIPacket.post<ServerAccess.Result>(eApiInfo.GetReviewReward, false, false, null);
			
			while(ResWait) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (!ResSuccess) {
				yield break;
			}
			break;
		}

		gameObject.SendMessage(eMessageHandler.IGetReviewRewardSucceeded.ToString());
		yield break;
	}

	#region Delegate method
	private void _GetReviewReward_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.DbReadFailed:			// DB Read error
		case eApiResultCode.DbWriteFailed:			// DB Write error
		// Retryable server-side failures go back to the receiver with the current mode so it can
		// call again.
		case eApiResultCode.TsmTransactionResultUnknown:// Tsm library error
			// Continue
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.CommConnectionCanceledByUser:	// Connection canceled by user
			// Canceld
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		case eApiResultCode.Success:
			ResSuccess = true;
			break;

		// Unrecognised codes are dumped for diagnosis and reported as fatal; ResSuccess stays
		// false.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Reached for every code, so CoMain's loop always ends after one result.
		ResWait = false;
	}
	#endregion
}
