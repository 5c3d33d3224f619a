using System;
using System.Collections;
using UnityEngine;
using EvviNix.Game;
using EvviNix.Game.Const;

/// <summary>
/// ミッションスタンプ画面のスタンプ情報プレビューリスト要求クラス.
/// </summary>
public class cMissionStampPreviewInfoDownloader : SingletonBehaviour<cMissionStampPreviewInfoDownloader>
{
	//キャッシュ生存期限.
	private const int c_cacheTimeSpan = 180;

	//スタンプ情報リスト.
	private oMissionStampPreviewInfoList m_itemsData = null;

	//実行中チェック用.
	private bool m_calling = false;

	//実行中のカテゴリID.
	private string m_callingCtgId = null;

	//通信終了チェック用.
	private bool m_apiEnd = false;

	//コールバック保持
	private System.Action<int> m_callback = null;

	/// <summary>
	/// Gets the prev list.
	/// </summary>
	/// <value>The prev list.</value>
	public oMissionStampPreviewInfoList PrevList
	{
		get
		{	//未初期化時のみ.
			// The cache list is created on first access, so PrevList never returns null.
			if (m_itemsData != null) return m_itemsData;

			//キャッシュ生存期限延長.
			m_itemsData = new oMissionStampPreviewInfoList(cMissionStampPreviewInfoDownloader.c_cacheTimeSpan);
			return m_itemsData;
		}
	}

	#region API

	/// <summary>
	/// GetMissionStampPreviewInfoを呼びます.
	/// </summary>
	/// <param name="strCtgId">Ctg identifier.</param>
	public void Download(string strCtgId, Action<int> cbApiEnd)
	{
		// An empty category ID is ignored and the callback is never called.
		if (string.IsNullOrEmpty(strCtgId)) return;

		//別カテゴリを実行中ならば終了を待ってから要求.
		if (m_calling && m_callingCtgId != strCtgId)
		{
			StartCoroutine(co_WaitAndDownload(strCtgId, cbApiEnd));
			return;
		}

		//コールバック登録
		m_callback = cbApiEnd;

		//ダウンロード済みならば.
		if (isCached(strCtgId))
		{
			// A cache hit reports success (1) right away without a request.
			if (m_callback != null) m_callback(1);
			return;
		}

		//もし実行中ならば戻る.
		if (m_calling) return;

		// A call for the same category made while its request is running only replaces m_callback,
		// so just the last registered callback receives the running request's result.
		StartCoroutine(co_GetMissionStampPreviewInfo(strCtgId));
		return;
	}

	//コールバックコール.
	public IEnumerator co_GetMissionStampPreviewInfo(string strCtgId)
	{
		int nResult = 1;

		m_calling = true;
		m_callingCtgId = strCtgId;
		m_apiEnd = false;

		GameObject apiRequest = new GameObject("apireqMissionStampPreviewInfo");
		cGetMissionStampPreviewInfoRequest apiScript = apiRequest.AddComponent<cGetMissionStampPreviewInfoRequest>();

		apiScript.AttachComponent(strCtgId);
		// The error callback is an empty handler, so failures are reported only through
		// IsSucceeded below.
		apiScript.ErrorCallback = delegate() {};
		apiScript.ReqStart();

		while (apiScript.IsWaitingRequest()) { yield return null; }

		if (apiScript.IsSucceeded())
		{
			//成功実行したときだけ入ります
			GetMissionStampPreviewInfo.GetMissionStampPreviewInfoResult response = apiScript.Result;
			oMissionStampPreviewInfo prev = new oMissionStampPreviewInfo(response);

			//stampリストを保存
			SavePreviewData(strCtgId, prev); 
		}
		else
		{
			Debug.LogError("------------------ download MissionStampPreviewInfoResult failed.");
			// 0 signals failure to the callback; nothing is cached, so the next Download retries.
			nResult = 0;
		}

		// The temporary request object is destroyed on both success and failure.
		GameObject.Destroy(apiRequest);
		apiRequest = null;

		m_apiEnd = true;
		m_calling = false;

		if (m_callback != null) m_callback(nResult);
	}

	//実行中の要求の終了を待ってから要求.
	private IEnumerator co_WaitAndDownload(string strCtgId, Action<int> cbApiEnd)
	{
		while (m_calling) { yield return null; }
		Download(strCtgId, cbApiEnd);
	}

	public bool isApiEnd()
	{
		return m_apiEnd;
	}

	#endregion

	/// <summary>
	/// ダウンロード済かを検索します
	/// </summary>
	/// <returns><c>true</c>, ダウンロード済みの場合は true.</returns>
	public bool isCached(string strCtgId)
	{
		oMissionStampPreviewInfoList prevData = PrevList;
		return prevData.isCached(strCtgId);
	}

	/// <summary>
	/// 取得したスタンプリストを返します
	/// </summary>
	public oMissionStampPreviewInfo Get(string strCtgId)
	{
		oMissionStampPreviewInfoList prevData = PrevList;
		return prevData.Get(strCtgId);
	}

	/// <summary>
	/// 取得したスタンプリストを保存
	/// </summary>
	private void SavePreviewData(string strCtgId, oMissionStampPreviewInfo data0)
	{
		oMissionStampPreviewInfoList prevData = PrevList;
		prevData.Add(strCtgId, data0);
	}

	/// <summary>
	/// データ消去.Project再起動時のみに使用.
	/// </summary>
	public void RemoveCache()
	{
		oMissionStampPreviewInfoList prevData = PrevList;
		if (prevData != null)
		{	//消去する
			prevData.RemoveAll();
		}
	}

	#region Mono

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void AwakeImpl()
	{
	}

	/// <summary>
	/// Destroy.
	/// </summary>
	protected override void DestroyImpl()
	{
	}

	#endregion
}
