/*
 * Wraps the SerialCode module and turns its outcome messages into State values and optional
 * callbacks. AttachComponent attaches the module and copies the campaign id and code into it when
 * the module exists. Success calls Succeeded with no argument, so the parsed SerialCodeResult is
 * not passed on. Each rejection sets State to one of the constants below and then calls the
 * matching callback if one is set. Not-found shares the generic error path and max-limit shares
 * the used path. Codes that can be retried call Retry with the reported mode.
 */
using UnityEngine;
using GameSys;
using System;

public class cSerialCodeRequest : cAPIModuleRequest<SerialCode>, ApiModuleBase.IMessageHandlerBase, SerialCode.IMessageHandler
{
	public cSerialCodeRequest()
	{
	}

	/// <summary>
	/// Written to State by the rejection handlers before their callback runs, so a callback can
	/// read which case occurred.
	/// </summary>
	public const int StateSerialCodeError = 0x03;
	public const int StateSerialCodeExpiration = 0x04;
	public const int StateSerialCodeMissLock = 0x05;
	public const int StateSerialCodeUsed = 0x06;

	public Action SerialCodeErrorCallback { get; set; }
	public Action SerialCodeExpirationCallback { get; set; }
	public Action SerialCodeMissLockCallback { get; set; }
	public Action SerialCodeUsedCallback { get; set; }

	public void AttachComponent(string campaignId, string code)
	{
		base.AttachComponent();
		if (mLoadModule != null)
		{
			mLoadModule.Req_CampaignId = campaignId;
			mLoadModule.Req_Code = code;
		}
	}

	// SerialCode
	public void ISerialCodeSucceeded(SerialCode.SerialCodeResult serialCode)
	{
		Debug.Log("********************** SERIAL CODE SUCCEEDED ************************");
		SerialCodeSucceeded();
	}

	public void ISerialCodeError(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE ERROR [ " + err_code + " ] ************************");
		SerialCodeError();
	}

	public void ISerialCodeMissLock(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE MISS LOCK [ " + err_code + " ] ************************");
		SerialCodeMissLock();
	}

	public void ISerialCodeExpiration(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE EXPIRATION [ " + err_code + " ] ************************");
		SerialCodeExpiration();
	}

	public void ISerialCodeNotFound(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE NOT FOUND [ " + err_code + " ] ************************");
		// Not-found has no constant of its own and reports StateSerialCodeError.
		SerialCodeError();
	}

	public void ISerialCodeUsed(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE USED [ " + err_code + " ] ************************");
		SerialCodeUsed();
	}

	public void ISerialCodeMaxLimit(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** SERIAL CODE MAX LIMIT [ " + err_code + " ] ************************");
		// Max-limit takes the used path, so State becomes StateSerialCodeUsed.
		SerialCodeUsed();
	}

	public void IHasNeedContinueCode(SerialCode.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
		Retry((int)current_mode);
	}

	private void SerialCodeSucceeded()
	{
		Succeeded();
	}

	private void SerialCodeError()
	{
		State = StateSerialCodeError;
		// The callbacks are optional. With none set, only State records the outcome.
		if (SerialCodeErrorCallback != null)
		{
			SerialCodeErrorCallback();
		}
	}

	private void SerialCodeExpiration()
	{
		State = StateSerialCodeExpiration;
		if (SerialCodeExpirationCallback != null)
		{
			SerialCodeExpirationCallback();
		}
	}

	private void SerialCodeMissLock()
	{
		State = StateSerialCodeMissLock;
		if (SerialCodeMissLockCallback != null)
		{
			SerialCodeMissLockCallback();
		}
	}

	private void SerialCodeUsed()
	{
		State = StateSerialCodeUsed;
		if (SerialCodeUsedCallback != null)
		{
			SerialCodeUsedCallback();
		}
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.SerialCode;
	}
}
