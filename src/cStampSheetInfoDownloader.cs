/*
 * Downloads and caches stamp sheet data by sheet id. Download answers at once with 1 if the
 * sheet's entry is under three minutes old, waits while another request is running, and otherwise
 * calls the API and stores the converted oStampSheetData with a timestamp. Init must run before
 * the getters, because they index the dictionaries it creates. oStampSheetData groups the received
 * stamps by number, keeps the highest number as Blocks, and pushes the sheet's stamp count back
 * into the downloader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// compe_stamp_sheetの台紙データをダウンロードする

public class cStampSheetInfoDownloader : SingletonBehaviour<cStampSheetInfoDownloader>
{
	/// <summary>
	/// Cache lifetime in seconds: 3*60 = 180.
	/// </summary>
	private const int c_cacheTimeSpan = 3*60;
	private Dictionary<string, oStampSheetData> m_sheetData = null;	// シートごとのデータ
	private Dictionary<string, int> m_stampCount = null;	// シートごとのスタンプ数
	private Dictionary<string, DateTime> m_cacheTime = null; // データごとにキャッシュを持つ

	/// <summary>
	/// Requests are serialized through this flag, so at most one API request started by Download
	/// runs at a time.
	/// </summary>
	private bool m_calling = false;	// 電文中フラグ
	private bool m_apiEnd = false;	// 電文終了フラグ


	/////////////////////////////////////////////////////////////////////////
	// DL関係
	/////////////////////////////////////////////////////////////////////////
	// DLリクエスト
	public void Download(string strSheetId,System.Action<int> cbApiEnd = null)
	{
		if(string.IsNullOrEmpty(strSheetId)) return;
		if(isCached(strSheetId))
		{
			// キャッシュに有効なデータがあれば、すぐ返す
			if(cbApiEnd != null) cbApiEnd(1);
			return;
		}
		// 呼び出し中は終了を待ってから要求
		if(m_calling)
		{
			// The retry goes back through Download, so the cache is checked again; a sheet fetched
			// by the running request then answers from cache.
			StartCoroutine(co_WaitAndDownload(strSheetId,cbApiEnd));
			return;
		}
		// APIで取ってくる
		StartCoroutine(co_GetStampSheetInfoWithCallback(strSheetId,cbApiEnd));
	}

	// API終了後にコールバックを呼ぶ
	private IEnumerator co_GetStampSheetInfoWithCallback(string strSheetId,System.Action<int> cbApiEnd)
	{
		yield return StartCoroutine(co_GetStampSheetInfo(strSheetId));
		// Reports 1 only if the sheet is cached now. A failed fetch still gives 1 if an older
		// entry is under 180 seconds old.
		if(cbApiEnd != null) cbApiEnd(isCached(strSheetId) ? 1 : 0);
	}

	// 実行中の要求の終了を待ってから要求
	private IEnumerator co_WaitAndDownload(string strSheetId,System.Action<int> cbApiEnd)
	{
		while(m_calling) { yield return null; }
		Download(strSheetId,cbApiEnd);
	}

	// API叩いて取ってくる
	public IEnumerator co_GetStampSheetInfo(string strSheetId)
	{
		m_calling = true;
		m_apiEnd = false;

		GameObject apiRequest = new GameObject("apireqStampSheetMasterData");
		cGetCompeStampSheetRequest apiScript = apiRequest.AddComponent<cGetCompeStampSheetRequest>();
		apiScript.AttachComponent(strSheetId);
		// 失敗した時のおまけ動作
		apiScript.ErrorCallback = ()=>{
		};
		apiScript.ReqStart();

		while(apiScript.IsWaitingRequest()){
			yield return null;
		}

		if (apiScript.IsSucceeded())
		{
			var data0 = apiScript.Result;
			// 正常に取得できたとき
			var data1 = new oStampSheetData(data0);
			SaveSheetData(strSheetId,data1);
		} else {
			// 失敗時の処理
			Debug.LogError("------------------ download StampSheetInfo failed.");
		}
		// The flags are reset only after the request object is destroyed; clearing m_calling
		// releases any waiting co_WaitAndDownload.
		Destroy(apiRequest);
		apiRequest = null;
		m_apiEnd = true;
		m_calling = false;
	}

	// Apiの電文状況を知らせる聴診器
	public bool isApiEnd()
	{
		// Stays true after a request ends until the next request starts.
		return m_apiEnd;
	}


	// main passから呼ぼう
	public void Init()
	{
		// The null check lets repeat calls keep existing data; all three dictionaries are created
		// together.
		if(m_sheetData == null){
			m_sheetData = new Dictionary<string, oStampSheetData>();
			m_sheetData.Clear();
			m_stampCount = new Dictionary<string, int>();
			m_stampCount.Clear();
			m_cacheTime = new Dictionary<string, DateTime>();
			m_cacheTime.Clear();
		}
	}

	public int GetStampCount(string strSheetId)
	{
		if(string.IsNullOrEmpty(strSheetId)) return 0;
		return m_stampCount.ContainsKey(strSheetId) ? m_stampCount[strSheetId] : 0;
	}

	public void SetStampCount(string strSheetId,int nStamp)
	{
		if(string.IsNullOrEmpty(strSheetId)) return;
		m_stampCount[strSheetId] = nStamp;
	}

	/////////////////////////////////////////////////////////////////////////
	// キャッシュ・データ管理部
	/////////////////////////////////////////////////////////////////////////

	// キャッシュ時間の取得
	private DateTime GetCacheTime(string strSheetId)
	{
		if(string.IsNullOrEmpty(strSheetId)) return DateTime.MinValue;
		// An unknown sheet reports MinValue, which isCached treats as expired.
		return m_cacheTime.ContainsKey(strSheetId) ? m_cacheTime[strSheetId] : DateTime.MinValue;
	}

	// キャッシュ時間のセット
	private void SetCacheTime(string strSheetId,DateTime time0)
	{
		if(string.IsNullOrEmpty(strSheetId)) return;
		m_cacheTime[strSheetId] = time0;
	}

	// キャッシュがまだ有効か
	private bool isCached(string strSheetId)
	{
		if(string.IsNullOrEmpty(strSheetId)) return false;
		var cashTime0 = GetCacheTime(strSheetId);
		// Example: data saved 100 seconds ago gives 100 < 180, so it counts as cached; a
		// never-saved sheet measures from MinValue and is always expired.
		return (DateTime.Now - cashTime0).TotalSeconds < c_cacheTimeSpan;
	}

	// シートデータの取得
	public oStampSheetData GetData(string strSheetId)
	{
		if(string.IsNullOrEmpty(strSheetId)) return null;
		return m_sheetData.ContainsKey(strSheetId) ? m_sheetData[strSheetId] : null;
	}

	// シートデータの保存
	private void SaveSheetData(string strSheetId,oStampSheetData data0)
	{
		if(string.IsNullOrEmpty(strSheetId)) return;
		m_sheetData[strSheetId] = data0;
		// Only a successful save stamps the time, so failures never refresh the cache.
		SetCacheTime(strSheetId,DateTime.Now);
	}





	// Awake と Destroy以外、いじらなくていい
	protected override void AwakeImpl(){}
	protected override void DestroyImpl(){}
}



/////////////////////////////////////////////////////////////////////////
// 台紙情報のデータ保管クラス。
/////////////////////////////////////////////////////////////////////////
public class oStampSheetData
{
	public string SheetId{
		get{return m_sheetId;}
	}
	private string m_sheetId = string.Empty;

	public int Blocks{
		// Holds the highest stamp number seen during Convert, not the number of entries.
		get{return m_maxIndex;}
	}
	private int m_maxIndex = 0;


	public Dictionary<int, oStampSheetData1> Stamps{
		get{
			// Created lazily, so Stamps is never null.
			if(m_stamps != null) return m_stamps;
			m_stamps = new Dictionary<int, oStampSheetData1>();
			m_stamps.Clear();
			return m_stamps;
		}
	}
	private Dictionary<int,oStampSheetData1> m_stamps = null;

	// データの参照
	public oStampSheetData1 Get(int nIdx)
	{
		// A missing index gets a new empty entry that is added, so Get never returns null.
		if(Stamps.ContainsKey(nIdx)){ return Stamps[nIdx];}
		var ret = new oStampSheetData1(nIdx);
		Stamps.Add(nIdx,ret);
		return ret;
	}




	// 単純コンストラクタ
	public oStampSheetData(){}



	// Jsonからのコンストラクタ
	public oStampSheetData(GetCompeStampSheet.GetCompeStampSheetResult data0)
	{
		var successFlag = Convert(data0);
		if(!successFlag){
			// Logged only when the result is null, which leaves an empty sheet.
			Debug.LogError("error.");
		}
	}


	public bool Convert(GetCompeStampSheet.GetCompeStampSheetResult data0)
	{
		if(data0 == null) return false;

		// 基本データ本体はクラス内にとっておく
		m_sheetId = data0.sheet_id;

		var info0 = cStampSheetInfoDownloader.Instance;
		if(info0!=null){
			// Writes into the downloader's count dictionary, so Init must have run.
			info0.SetStampCount(m_sheetId,(int)data0.stamp_num);
		}

		// スタンプ情報の変換
		var stamp01 = data0.mst_stamp_list;
		var n = stamp01.Length;
		for(int i=0;i<n;++i)
		{
			var stamp0 = stamp01[i];
			var idx = (int)stamp0.stamp_num;
			// Example: stamp numbers 1, 3, 3 give Blocks 3, and the two stamps numbered 3 share
			// one entry.
			if(m_maxIndex < idx){ m_maxIndex = idx; }
			var data1 = Get(idx);
			data1.Add(stamp0);		// 台紙情報を追加する
		}

		// 各スロットに設定されているスタンプを、ソートしておく
		foreach(var dataPair in Stamps){
			var stamp0 = dataPair.Value;
			if(stamp0!=null){
				stamp0.Sort();
			}
		}

		return true;
	}

}
