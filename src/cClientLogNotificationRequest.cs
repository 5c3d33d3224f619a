/*
 * Sends a client log file through the ClientLogNotification module. AttachComponent reads the file
 * first and gives up with FatalError when the text is null or empty; otherwise it attaches the
 * module and copies type, subtype and text into it. On success the file is flushed before
 * Succeeded runs. Every error ends in FatalError, and a code that could be retried is only logged,
 * not retried.
 */
using UnityEngine;
using GameSys;

public class cClientLogNotificationRequest : cAPIModuleRequest<ClientLogNotification>, ApiModuleBase.IMessageHandlerBase , ClientLogNotification.IMessageHandler
{
	public cClientLogNotificationRequest()
	{
	}

	public string LogFilePath;

	public bool AttachComponent(uint type, uint subtype, string path)
	{
		// Cleared before the read, so the early FatalError path already runs without these
		// callbacks and without the loading display.
		ErrorCallback = null;
		ErrorDecideCallback = null;
		ErrorStartCallback = null;
		VisibleLoading = false;
		LogFilePath = path;
		var logdata = SingletonBehaviour<EvviNix.Logger>.Instance.ReadString(LogFilePath);
		if (string.IsNullOrEmpty(logdata)) {
			FatalError();
			return false;
		}
		base.AttachComponent();
		if (mLoadModule != null)
		{
			mLoadModule.Req_Type = type;
			mLoadModule.Req_SubType = subtype;
			mLoadModule.Req_LogData = logdata;
		}
		return true;
	}

	void OnDestroy()
	{
		Debug.Log("OnDestroy {0}", gameObject.name);
		// When this component is destroyed, its GameObject is destroyed as well.
		GameObject.Destroy(gameObject);
	}
	
	// ClientLogNotification
	public void IClientLogNotificationSucceeded()
	{
		Debug.Log("********************** CLIENT LOG NOTIFICATION SUCCEEDED ************************");
		EvviNix.Logger.Flush(LogFilePath);
		Succeeded();
	}

	public void IHasNeedContinueCode(ClientLogNotification.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
	}
	
	protected override void Error(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** FATAL ERROR ************************");
		FatalError();
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.ClientLogNotification;
	}
}
