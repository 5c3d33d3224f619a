/*
 * Loads one page of a named ranking, returns it as RankingResultData and also saves it in
 * cTemporaryStorage under "ranking". Ranking derives from ApiModule_CheckTimeSpan with a check
 * span of 300 seconds, and after a successful load CoMain calls UpdateKeepUpKey(null) before
 * sending the success message. The delegate parses the body and runs Restruct on the user's entry
 * and on each list entry. It substitutes an empty structure when there is no body, and routes
 * other result codes to continue, cancel or fatal messages.
 */
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Response root: RANKING holds the ranking page and RUNLV maps string keys to unsigned values.
/// </summary>
[System.Serializable]
public class RankingResultData
{
    public RankingStruct RANKING;
    public Dictionary<string, uint> RUNLV;
}

[System.Serializable]
public class RankingStruct
{
    public RankingData user_ranking;
    public List<RankingData> ranking_list;
    
    public int max_page;
    public int current_page;
    public int count;
}

[System.Serializable]
public class RankingData
{
    public string name;
    public string user_id;
    public string doll_id;
    public int rank;
    public int score;
    public bool is_user;
    
    public bool m;
    public string u;
    public string d;
    public int r;
    public int s;
    public string o;

    /// <summary>
    /// Copies each one-letter field into its long-named counterpart (o to name, u to user_id, d to
    /// doll_id, r to rank, s to score, m to is_user) and returns this same instance. Example: an
    /// entry parsed with r = 3 and s = 1200 ends with rank 3 and score 1200.
    /// </summary>
    public RankingData Restruct()
    {
        name = o;
        user_id = u;
        doll_id = d;
        rank = r;
        score = s;
        is_user = m;

        return this;
    }
}

/// <summary>
/// ランキングを取得するAPIクラスです。
/// </summary>
public class Ranking : ApiModule_CheckTimeSpan
{
    /// <summary>
    /// Default and GetRanking run the same request branch; MAX has no branch, so with it CoMain
    /// skips the request.
    /// </summary>
    public enum eMode
    {
        Default = 0,
        GetRanking,
        MAX,
    }

	/// <summary>
	/// インターフェイス.
	/// 通信の結果を受け取りたいクラスはこのインターフェイスを継承させる
	/// </summary>
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IDataLoadingSucceeded(RankingResultData result_data);

		/// <summary>
		/// Webリクエスト処理を途中再開するための関数
		/// </summary>
		/// <param name="current_mode">中断時の eMode 値</param>
		/// <remarks>Webリクエスト処理のみを継続し、処理側（シーン）に関する処理は呼び出されません。</remarks>
		void IHasNeedContinueCode(eMode current_mode);
	};

	/// <summary>
	/// メッセージハンドラ名
	/// </summary>
	private enum eMessageHandler
	{
		IDataLoadingSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};

    private RankingResultData res_data;

	//-----------------------------
	// Req
    public bool Req_IsFromTop { get; set; }
    public string Req_DollId { get; set; }
    public int Req_Page { get; set; }
    public string Req_RankingName { get; set; }
	//キャッシュを使わず強制取得
	public bool Req_ForceGet{get;set;}
    //-----------------------------
    // Res


    protected override double CheckSpanSec { get { return 300d; } }

    /// <summary>
    /// Being virtual, this can be overridden by a derived class to post to another eApiInfo; CoMain
    /// posts to this value and cGetRankingRequest returns it from GetAPIInfo.
    /// </summary>
    public virtual eApiInfo GetRanking
    {
        get{
            return eApiInfo.GetRanking;
        }
    }
    
    /// <summary>
    /// Coroutineメイン処理
    /// </summary>
    /// <returns>Coroutine IEnumerator</returns>
	protected override IEnumerator CoMain()
	{
		switch ( (eMode)this.Mode ) {
		case eMode.Default:
		case eMode.GetRanking:
		{
			// API RESPONCE WAITING ENABLED
			this.ResWait = true;
			this.ResSuccess = false;
			
			//---------------------------------
			// Web 通信
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod (this._GetRanking_DelegateWithData);
            // is_from_top is sent as 1 only when Req_IsFromTop is true and is left out otherwise;
            // doll_id, page and name are sent every time.
            if (Req_IsFromTop)
            {
			    APIPacket.SetParam("is_from_top", 1);
            }
			APIPacket.SetParam( "doll_id", Req_DollId);
            APIPacket.SetParam( "page", Req_Page);
            APIPacket.SetParam( "name", Req_RankingName);
			
			APIPacket.post<ServerAccess.Result>( GetRanking );
			
			// WAIT UNTIL API RESPONCE ARRIVED
			while( ResWait ) yield return genDefaultApiResponceWaitObject();
			// SHOW ERROR MESSAGE IF API FAILED
			if( !ResSuccess ) yield break;
			//---------------------------------
			break;
		}
		}  // switch( Mode )
		// UpdateKeepUpKey runs only when ResSuccess is true; for a mode with no branch the request
		// is skipped, so the call then depends on ResSuccess as it already was.
		if ( ResSuccess ) UpdateKeepUpKey(null);
		this.gameObject.SendMessage( eMessageHandler.IDataLoadingSucceeded.ToString(), this.res_data, SendMessageOptions.DontRequireReceiver );
		yield break;
	}
	
	/// <summary>
	/// ランキング取得結果受け取り
	/// </summary>
	/// <param name="result_code">結果コード</param>
	/// <param name="result_data">戻りJSON文字列</param>
	void _GetRanking_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			/*-----------------------------------------
			 * 処理完了
			 -----------------------------------------*/
		case eApiResultCode.Success:
			Debug.LogWarning("_GetRanking_DelegateWithData:"+result_data);
			// res_data is cleared first, so a failed or missing body cannot leave the previous
			// response in place.
			res_data = null;
			if ( result_data != null ) {
				try{
					res_data = JsonMapper.ToObject<RankingResultData>( result_data );
				} catch( System.Exception error ){
          // A parse error is logged and reported as fatal; the break skips the storage save and
          // ResSuccess, so CoMain stops after the wait.
          Debug.LogError(error.Message);

					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
					break;
				}
			}
			
			// Example: a null result_data skips parsing and yields an empty RankingResultData with
			// a blank user entry, an empty list and an empty RUNLV, which is still saved and
			// reported as success.
			if ( res_data != null ) {
                res_data.RANKING.user_ranking = res_data.RANKING.user_ranking.Restruct();
                // The list keeps the same instances, and each is changed in place by Restruct.
                res_data.RANKING.ranking_list.ForEach(x => x = x.Restruct());
            } else {
                res_data = new RankingResultData();
			    res_data.RANKING = new RankingStruct();
                res_data.RANKING.user_ranking = new RankingData();
                res_data.RANKING.ranking_list = new List<RankingData>();
                res_data.RUNLV = new Dictionary<string, uint>();
			}
			
						
			SingletonFactory<cTemporaryStorage>.getInstance().Save( "ranking", (object)res_data );
			
			ResSuccess = true;
			break;
		// DbReadFailed sends the continue message, passing eMode.GetRanking every time;
		// DbWriteFailed and TsmTransactionResultUnknown are not listed and fall through to the
		// fatal default.
		case eApiResultCode.DbReadFailed:
			// 異常回復しました・・・的な受信パケット
			this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetRanking, SendMessageOptions.DontRequireReceiver );
			break;
			
			/*-----------------------------------------
			 * キャンセル
			 -----------------------------------------*/
		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
			break;
			
			/*-----------------------------------------
			 * 不明
			 -----------------------------------------*/
		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
			break;
		}
		
		// API RESPONCE WAITING DISABLED
		this.ResWait = false;
	}
}
