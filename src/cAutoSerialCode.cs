/*
 * Drives the AutoSerialCode module through the shared request wrapper. Success goes to Succeeded,
 * and codes that can be retried go to Retry with the reported mode. AttachComponent hides the base
 * method with new, so a serial code from a URL-scheme launch is copied into the module only when
 * the call is made through a cAutoSerialCode reference. co_AutoSerialCode builds a temporary
 * GameObject, attaches and configures this component, starts the request and yields each frame
 * until IsWaitingRequest turns false. The object is destroyed through DestroyCallback.
 */
using UnityEngine;
using System.Collections;
using System;

public class cAutoSerialCode : cAPIModuleRequest<AutoSerialCode>, ApiModuleBase.IMessageHandlerBase, AutoSerialCode.IMessageHandler
{
	public cAutoSerialCode()
	{
	}

	public static string SentSerialCode = string.Empty;

    public new void AttachComponent()
    {
        base.AttachComponent();
        if (mLoadModule != null)
        {
            // A null result leaves Req_Serial unchanged.
            string serialCode = PluginInterface.GetSerialCodeFromURLSchemeLaunch();
            if (serialCode != null)
            {
                mLoadModule.Req_Serial = serialCode;
            }
        }
    }

	// AutoSerialCode
	public void ISendSerialCodeSucceeded()
	{
		Debug.Log("********************** AUTOSERIALCODE SUCCEEDED ************************");
		Succeeded();
	}

	public void IHasNeedContinueCode(AutoSerialCode.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
		Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.AutoSerialCode;
	}

    public static IEnumerator co_AutoSerialCode(Action successCallback = null, Action errorCallback = null)
    {
        var obj = new GameObject("AutoSerialCode");
        var script = cGameObjectUtl.AddComponentOnce<cAutoSerialCode>(obj);
        script.AttachComponent();
        script.SucceededCallback = successCallback;
        script.ErrorCallback = errorCallback;
        script.DestroyCallback = () =>
        {
            GameObject.Destroy(obj);
        };
        script.ReqStart();

        while (script.IsWaitingRequest())
        {
            yield return null;
        }
    }
}
