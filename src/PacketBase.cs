// Wire format of the API calls (the server stand-in answers in it).
//
// Request: HTTP POST, form-urlencoded, to ServerAccess.ApiURL (the server URL that ServerApi builds
// from ConfigSelector.Comm, or the "api_endpoint" that GetApiEndpoint stored in ServerEndPoint).
//   api          UID of the API in ApiInternalData, e.g. "N01.003LI" for Login
//   session_key  ServerAccess.SessionKey, the "sessionId" of the last Login ("" before it)
//   <name>       each SetParam value as invariant-culture text (uint 1 -> "1", bool -> "True")
//   <name>[]     one field per element of a SetParamList array, in order (none for null or empty)
//
// Reply: HTTP 200 with a UTF-8 JSON object
//   {"result_code":0,                                    eApiResultCode number, 0 = Success
//    "server_time":{"date":"2015-04-14 06:00:00"},         optional, UTC: sets nLibAccess.DateTime.AdjustUtcNow
//    "data":"<payload as JSON text>",                      optional: handed to Delegate as it is ("" if absent)
//    "partial":"<data updates as JSON text>"}              optional, given to IDBManager.ProcessPartialPacketData
//                                                         before Delegate runs, in the form
//       {"<eIDBD name>":{"<scope number>":{"<partial name>":{"<key>[@<key2>]":"<entry as JSON text>" or null}}}}
//   A refused session is a reply like any other: {"result_code":10002} (InvalidSessionKey).
//
// Client codes: an HTTP error status 403/404/500/503 gives the HttpStatus code of that number, any
// other transport failure CommNetworkError, an empty body CommResponseBodyEmpty, and a body that is
// not such an object (or has no result_code) CommResponseIllegalFormat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using EvviNix.Game.Const;


/// <summary>
/// API通信パケット. Collects the parameters of one call, posts them and hands the result code and
/// the payload to Delegate.
/// </summary>
public class PacketBase : MonoBehaviour
{
	/// <summary>
	/// 結果受け取り. result_data is the payload alone, without the envelope.
	/// </summary>
	public delegate void DelegateMethod(eApiResultCode result_code, string result_data);

	/// <summary>
	/// 通信失敗時の動作.
	/// </summary>
	public enum ServiceAction
	{
		None,		// 失敗をそのまま結果として返す
		RetryOK,	// Comm.InternalFailedRetryCount 回まで自動で再送する
	}

	/// <summary>
	/// 結果受け取りデリゲート. Taken when post is called.
	/// </summary>
	public DelegateMethod Delegate { set; get; }

	/// <summary>
	/// 再送の直前に呼ばれる.
	/// </summary>
	public Action RetryCallback { set; get; }

	/// <summary>
	/// 最後に送信したAPI.
	/// </summary>
	public eApiInfo latestApiName
	{
		get
		{
			return this.latestApi;
		}
	}

	private eApiInfo latestApi = eApiInfo.UnknownAPI;
	private List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
	private ServiceAction serviceAction = ServiceAction.None;
	private string latestRequest = null;
	private string latestResult = null;

	/// <summary>
	/// パラメータと前回の結果を消去.
	/// </summary>
	public void ClearPacket()
	{
		this.paramList.Clear();
		this.latestRequest = null;
		this.latestResult = null;
	}

	/// <summary>
	/// 送信設定を初期化.
	/// </summary>
	public void InitPacket()
	{
		this.serviceAction = ServiceAction.None;
	}

	public void ChangeServiceRetryAction(ServiceAction action)
	{
		this.serviceAction = action;
	}

	/// <summary>
	/// パラメータ追加. A second value under the same name is sent as well; RemoveParam drops both.
	/// </summary>
	public void SetParam(string name, object value)
	{
		this.paramList.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// 配列パラメータ追加.
	/// </summary>
	public void SetParamList(string name, string[] values)
	{
		if (values == null)
		{
			return;
		}
		foreach (string value in values)
		{
			this.SetParam(name + "[]", value);
		}
	}

	public void RemoveParam(string name)
	{
		this.paramList.RemoveAll(p => p.Key == name || p.Key == name + "[]");
	}

	public void post(eApiInfo api)
	{
		this.post<ServerAccess.Result>(api);
	}

	/// <summary>
	/// 送信. The reply is read as T. Every caller passes the defaults of the last three arguments,
	/// which select nothing else.
	/// </summary>
	public void post<T>(eApiInfo api, bool reserved1 = false, bool reserved2 = false, object reserved3 = null) where T : ServerAccess.Result
	{
		this.latestApi = api;
		this.StartCoroutine(this.co_Post<T>(api, this.Delegate));
	}

	/// <summary>
	/// 直前の通信内容をログへ出力.
	/// </summary>
	public void currentResultDump()
	{
		UnityEngine.Debug.Log("[PacketBase] " + this.latestApiName + "\n>> " + this.latestRequest + "\n<< " + this.latestResult);
	}

	private IEnumerator co_Post<T>(eApiInfo api, DelegateMethod method) where T : ServerAccess.Result
	{
		SingletonBehaviour<ConnectServiceManager>.Instance.StartConnect();

		WWW www = this.Send(api);
		yield return www;

		for (int retry = 0; !string.IsNullOrEmpty(www.error) && this.serviceAction == ServiceAction.RetryOK
			&& retry < SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount; ++retry)
		{
			if (this.RetryCallback != null)
			{
				this.RetryCallback();
			}
			www = this.Send(api);
			yield return www;
		}

		T result = null;
		eApiResultCode result_code;
		if (!string.IsNullOrEmpty(www.error))
		{
			this.latestResult = www.error;
			result_code = GetTransportErrorCode(www.error);
		}
		else
		{
			this.latestResult = www.text;
			if (string.IsNullOrEmpty(www.text))
			{
				result_code = eApiResultCode.CommResponseBodyEmpty;
			}
			else
			{
				try
				{
					result = LitJson.JsonMapper.ToObject<T>(www.text);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				result_code = (result != null) ? (eApiResultCode)result.result_code : eApiResultCode.CommResponseIllegalFormat;
			}
		}

		// Only a failed exchange counts as an error here; a server's result code is the caller's.
		SingletonBehaviour<ConnectServiceManager>.Instance.EndConnect(result == null);

		string result_data = string.Empty;
		if (result != null)
		{
			if (result.server_time != null)
			{
				nLibAccess.DateTime.AdjustUtcNow = result.server_time.Parse();
			}
			if (!string.IsNullOrEmpty(result.partial))
			{
				SingletonBehaviour<IDBManager>.Instance.ProcessPartialPacketData(result.partial);
			}
			if (result.data != null)
			{
				result_data = result.data;
			}
		}

		if (method != null)
		{
			method(result_code, result_data);
		}
	}

	private WWW Send(eApiInfo api)
	{
		WWWForm form = new WWWForm();
		form.AddField("api", ApiInternalData.defines[(int)api].UID);
		form.AddField("session_key", ServerAccess.SessionKey ?? string.Empty);

		string url = ServerAccess.Instance.ApiURL;
		this.latestRequest = url + " api=" + ApiInternalData.defines[(int)api].UID;
		foreach (KeyValuePair<string, string> p in this.paramList)
		{
			form.AddField(p.Key, p.Value);
			this.latestRequest += " " + p.Key + "=" + p.Value;
		}

		return new WWW(url, form);
	}

	/// <summary>
	/// "404 Not Found" gives HttpStatusNotFoundFound; a failure without such a status gives
	/// CommNetworkError.
	/// </summary>
	private static eApiResultCode GetTransportErrorCode(string error)
	{
		int status;
		if (int.TryParse(error.Split(' ')[0], out status) && 400 <= status && status < 600
			&& Enum.IsDefined(typeof(eApiResultCode), status))
		{
			return (eApiResultCode)status;
		}
		return eApiResultCode.CommNetworkError;
	}
}
