/*
 * Fetches the gacha list and hands the raw response body to IDBManager for the m_gacha table,
 * reporting completion to handlers on the same GameObject by SendMessage. CoMain first skips the
 * network entirely when Req_ForceGet is false and the base keep-up check IsKeepUp() passes, and
 * reports success straight away. Otherwise it posts the request and waits on ResWait, which the
 * callback clears. It refreshes the keep-up key only after a real successful fetch. The callback
 * sets ResSuccess only when IDBManager accepts the data, so a rejected payload ends the coroutine
 * without a success message.
 */
using System.Collections;
using System;
using System.Collections.Generic;


public class GetGachaList : ApiModule_CheckTimeSpan {

	//--- サーバー返答データ型定義 ---
	[Serializable]
	public class GachaInfo
	{
		public uint index;
		public uint gachaId;
		public string name;
		public int groupId;
		public uint type;
		public uint costType;
		public uint cost;
		public EvviNix.Game.Const.eItemType itemType;
		public string itemId;
		public uint dischargeNumber;
		public uint baseAssetId;
		public string webviewSpaceId;
		public nLibAccess.DateTime startDate;
		public nLibAccess.DateTime endDate;
    }


	public GetGachaList()
		: base()
	{
	}
	
	/// <summary>
	/// Span in seconds that this module supplies to its ApiModule_CheckTimeSpan base: 300 seconds
	/// is five minutes.
	/// </summary>
	protected override double CheckSpanSec{
		get { return 300d; }
	} 

	//--- リクエスト引数定義 ---
	public bool Req_ForceGet { get; set; }
	
	//--- サーバー返答結果 ---
	private List<GachaInfo> Res_GachaInfoList { get; set; }
    
    protected override IEnumerator CoMain()
    {
		//---------------------------------------------------------
    	//--- ＴＳＭ処理前に呼び出し元から強制呼び出しかをチェック ---
		//---------------------------------------------------------
		if( Req_ForceGet == false && IsKeepUp() )
		{
	        // 成功応答
	        this.gameObject.SendMessage( eMessageHandler.IGetGachaListSucceeded.ToString() );
			yield break;
		}
		
		
        eMode current_mode = (eMode)Mode;

        switch( current_mode )
        {
            case eMode.GetGachaList:
            {
		        // レスポンス待機中フラグ(コールバックで落す)
		        ResWait	= true;

		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
				APIPacket.Delegate	= this._GetGachaList_DelegateWithData;

        		// パケットを送信
		        APIPacket.post<ServerAccess.Result>( EvviNix.Game.Const.eApiInfo.GetGachaList );

				// レスポンス完了まで待機
		        while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }
		        // On failure the callback has already sent the error message, so the coroutine
		        // ends without reporting success and without refreshing the keep-up key.
		        if( this.ResSuccess == false ){ yield break; }

		        break; }
        }
        
        
        // The key is refreshed only after data was actually fetched and stored, so another call
        // within 300 seconds is answered from the skip path above.
        if( ResSuccess == true )
        {
          	UpdateKeepUpKey();	//キープアップ用
        }
        
	    // 成功応答
        this.gameObject.SendMessage( eMessageHandler.IGetGachaListSucceeded.ToString() );
        
		yield break;
	}
	
	//--- 完了コールバック ---
	private void _GetGachaList_DelegateWithData(EvviNix.Game.Const.eApiResultCode	result_code,
						                     string							result_data)
	{
		switch( result_code )
		{
			case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case EvviNix.Game.Const.eApiResultCode.Success:
			{
				// A body that IDBManager rejects is treated like a DB failure: the handler is
				// asked to continue with the current mode, and ResSuccess stays unset, so CoMain
				// stops.
				if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData( GameSys.Data.IDB.eIDBD.m_gacha, result_data ))
				{
					this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode );
					break;
				}
				
				// 結果レスポンス待機中フラグ
				this.ResSuccess	= true;
				
				break;
			}
			
			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Cleared on every path so that CoMain's wait loop always ends after this callback.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IGetGachaListSucceeded();
	}

	/// <summary>
	/// Member names double as SendMessage method names and must match the handler methods exactly.
	/// </summary>
	private enum eMessageHandler {
		IGetGachaListSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		GetGachaList,
	}
}
