/*
 * Fetches rival data, optionally for one rival id, and turns the JSON list in the response into
 * Rival objects whose nested JSON strings are then parsed into user and doll snapshot objects.
 * CoMain builds and posts the request and waits on ResWait. _DelegateWithData parses the body,
 * calls DeserializeData on each Rival, stores the list in Res_RivalList and sets ResSuccess.
 * CoMain then sends that list through the success message; other result codes are routed to
 * continue, cancel or fatal messages instead.
 */
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using LitJson;
using UnityEngine;

public class GetRivalData : ApiModuleBase
{

    /// <summary>
    /// One entry of the response list; the three *Json strings carry nested JSON, and after a
    /// successful parse each string is set to null, so the parsed object is the only copy left.
    /// </summary>
    [System.Serializable]
	public class Rival
	{
		public uint dollPid;
		public string rivalId;
        public string rivalUserJson;
        public string rivalDollJson;
        public string rivalPartsJson;
		public PublicUserData publicUserData;
		public UserDollSnapshot dollSnapshotData;
		
		/// <summary>
		/// Parses both containers first, then copies rivalId into gameuserId of each parsed object
		/// that is non-null, so both carry the entry's rivalId.
		/// </summary>
		public void DeserializeData()
		{
			DeserializePublicUserDataContainer();
			DeserializeUserDollSnapshotContainer();
			
			if ( null != publicUserData ) {
				publicUserData.gameuserId = this.rivalId;
			}
			if ( null != dollSnapshotData ) {
				dollSnapshotData.gameuserId = this.rivalId;
			}
		}
		
		void DeserializePublicUserDataContainer()
		{
			if (null == rivalUserJson) {
				return;
			}
			
			// A literal "null" string is treated like a missing value: the method returns,
			// publicUserData keeps its previous value and the string is left in place.
			if ( "null" == rivalUserJson ) {
				return;
			}
			
			publicUserData = JsonMapper.ToObject<PublicUserData>( rivalUserJson );
			
			rivalUserJson	= null;
		}
		
		void DeserializeUserDollSnapshotContainer()
		{
			if ( null == rivalDollJson ) {
				return;
			}
			
			if ( "null" == rivalDollJson ) {
				return;
			}
			
			// A snapshot is built only when both the doll and the parts JSON are present; if
			// either is null or "null", dollSnapshotData is left unchanged and neither string is
			// cleared.
			if ( null == rivalPartsJson ) {
				return;
			}
			
			if ( "null" == rivalPartsJson ) {
				return;
			}
			
			UserDoll_DollSnapshotContainer	doll 	= JsonMapper.ToObject<UserDoll_DollSnapshotContainer>( rivalDollJson );
			rivalDollJson 	= null;
			
			// Parts are keyed by string, with one UserDoll_PartsSnapshotContainer per key, and the
			// whole dictionary becomes the snapshot's partsDetail.
			var	parts										= JsonMapper.ToObject<Dictionary<string, UserDoll_PartsSnapshotContainer>>( rivalPartsJson );
			rivalPartsJson	= null;
			
			this.dollSnapshotData					= new UserDollSnapshot();
			this.dollSnapshotData.dollDetail		= doll;
			this.dollSnapshotData.partsDetail		= parts;
		}
	};

	/// <summary>
	/// インターフェイス.
	/// 通信の結果を受け取りたいクラスはこのインターフェイスを継承させる
	/// </summary>
	public interface IMessageHandler : IMessageHandlerBase
	{
		/// <summary>
		/// 結果受け取り関数
		/// </summary>
		/// <param name="rival_list">ライバル情報のリスト</param>
		void IGetRivalDataSucceeded(List<Rival> rival_list);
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
	enum eMessageHandler
	{
		IGetRivalDataSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};

	public enum eMode
	{
		Default = 0,
	};

	//-----------------------------
	// Req
    public string Req_RivalId{ get; set; }
	//-----------------------------
	// Res
    public List<Rival> Res_RivalList{ get; set; }

    /// <summary>
    /// Coroutineメイン処理
    /// </summary>
    /// <returns>Coroutine IEnumerator</returns>
    protected override IEnumerator CoMain()
	{
		switch ((eMode)this.Mode) {
		case 0:
            // API RESPONCE WAITING ENABLED
            ResWait = true;

            //---------------------------------
            // Web 通信
            APIPacket.ClearPacket();
            APIPacket.InitPacket();
            APIPacket.Delegate = new PacketBase.DelegateMethod(this._DelegateWithData);
            // rival_id is sent only when Req_RivalId is non-empty; null or "" posts the request
            // with no rival id.
            if(!string.IsNullOrEmpty(Req_RivalId))
            {
                APIPacket.SetParam("rival_id", Req_RivalId);
            }

            APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetRivalData);

            // WAIT UNTIL API RESPONCE ARRIVED
            while( ResWait ) yield return genDefaultApiResponceWaitObject();
            // SHOW ERROR MESSAGE IF API FAILED
            if( !ResSuccess ) yield break;
            //---------------------------------

			break;
		}

		this.gameObject.SendMessage(eMessageHandler.IGetRivalDataSucceeded.ToString(), this.Res_RivalList, SendMessageOptions.DontRequireReceiver);

		yield break;
	}

	/// <summary>
	/// ライバル情報受け取り
	/// </summary>
	/// <param name="result_code">結果コード</param>
	/// <param name="result_data">戻りJSON文字列</param>
	void _DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
				/*-----------------------------------------
					ここが呼ばれているのが良くわからない
				  -----------------------------------------*/
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.DbWriteFailed:
			case eApiResultCode.TsmTransactionResultUnknown:
				{
					// 通信途中でエラーが発生した状態
					// サーバー側ではないエラーの場合はこれになるので、中断した動作の再開を行う
					this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver );
					
					break;
				}

			case eApiResultCode.CommConnectionCanceledByUser:
				{
					this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
					break;
				}
			
			/*-----------------------------------------
				処理完了
			  -----------------------------------------*/
			case eApiResultCode.Success:
				{
					// A parse exception is logged and leaves result null, which is then handled as
					// a decode failure below.
					List<Rival> result	= null;
					try
					{
						result	= JsonMapper.ToObject<List<Rival>>( result_data );
					}
					catch( System.Exception e )
					{
						UnityEngine.Debug.LogException(e);						
						UnityEngine.Debug.LogError("Data parse error in Rival");
					}
					
					// The fatal message here carries CommResponseDecodeFailed instead of the
					// received Success code; the break skips storing the list and ResSuccess is
					// not set on this path.
					if (null == result) {
						APIPacket.currentResultDump();
						this.gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver);
						break;
					}
					
					// Each Rival parses its nested JSON before the list is stored, so receivers
					// get publicUserData and dollSnapshotData filled wherever the strings allowed
					// it.
					foreach( var rival in result )
					{
						rival.DeserializeData();
					}
					
					// Res_RivalList is assigned only on this path; CoMain passes it to the success
					// message.
					Res_RivalList	= result;
					
					this.ResSuccess = true;
					break;
				}
			
				/*-----------------------------------------
					不明
				  -----------------------------------------*/
			default:
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
					break;
				}
		}

		// API RESPONCE WAITING DISABLED
		this.ResWait = false;
	}
}
