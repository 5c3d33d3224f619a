/**
 * StartUpBrandNewDay.cs
 */
using System.Collections;
using UnityEngine;

public class StartUpBrandNewDay : ApiModuleBase
{
	/// <summary> 処理モード. </summary>
	public enum eMode
	{
		/// <summary> 情報取得. </summary>
		StartUpBrandNewDay = 0,
    }
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void IStartUpBrandNewDaySucceeded();
    }

    /// <summary>
    /// Member names are turned into SendMessage method names with ToString(), so they must match
    /// the receiver's methods exactly.
    /// </summary>
    private enum eMessageHandler
    {
		IStartUpBrandNewDaySucceeded,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
    }

    /// <summary> コンストラクタ </summary>
    public StartUpBrandNewDay() { }

	protected override IEnumerator CoMain()
	{
		switch (Mode) {
		case (int)eMode.StartUpBrandNewDay:
			// The request carries no parameters of its own.
			ResWait = true;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _StartUpBrandNewDay_DelegateWithData;
			APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.StartUpBrandNewDay, false, false, null);

			while( ResWait) yield return genDefaultApiResponceWaitObject();
			// On failure the delegate has already sent a cancel or fatal message, so nothing more
			// is sent.
			if( !ResSuccess){
				yield break;
			}
			break;
		}
		// The success message carries no argument.
		gameObject.SendMessage(eMessageHandler.IStartUpBrandNewDaySucceeded.ToString(), null, SendMessageOptions.RequireReceiver);
    }

	private void _StartUpBrandNewDay_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
        // Unlike SerialCode there is no retry branch: every code other than Success and user
        // cancellation is sent as fatal after a result dump.
        switch (result_code)
        {
        case EvviNix.Game.Const.eApiResultCode.Success:
            ResSuccess = true;
            break;

        case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
            break;

        default:
            APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
            break;
        }
        ResWait = false;
    }
}
