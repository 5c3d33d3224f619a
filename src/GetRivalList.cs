/*
 * Requests the rival list for a mission and doll, with rival type, ratio and group id, and
 * delivers a RivalListResult through the success message. CoMain resets ResWait and ResSuccess,
 * posts all five parameters and waits. _RivalList_DelegateWithData parses the body, walks the
 * user, snapshot and NPC arrays to expand each element's nested JSON, and stores the result in
 * Res_RivalList. An empty body or "[]" is accepted as a successful, empty result, while other
 * codes are routed to continue, cancel or fatal messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using LitJson;
using UnityEngine;

public class GetRivalList : ApiModuleBase
{
	/// <summary>
	/// Top-level shape of the response; an array the body leaves out stays null after parsing, and
	/// all arrays stay null when the body is empty or "[]".
	/// </summary>
	[Serializable]
	public class RivalListResult
	{
		public PublicUserData[] RivalPublicUserData;
		public UserDollSnapshot[] RivalUserMaxSnapshot;	// 全滅時の育成ドールデータ
		public cRunLevelInfo[] RivalTimeLv;
		public NPCResult[] NPC;
		public cRunLevelInfo RUNDATA;
	}
	
	/// <summary>
	/// One NPC rival; base_params_json and base_regist_json hold nested JSON that the two
	/// Deserialize methods turn into baseStatus and baseResist.
	/// </summary>
	[Serializable]
	public class NPCResult
	{
		public int group_id;
		public int rival_id;
		public int ratio;
		public int level;
		public string base_params_json;
		public string base_regist_json;
		public cStatusInfo baseStatus;
        public cResistInfo baseResist;
		public string awake_skill;
		public int acquire_point;
		public int base_drop;
		public int drop_lot_groupid;
		
		/// <summary>
		/// Parses base_params_json through ParamsContainer, keeps only the resulting status info
		/// and then sets the string to null, so baseStatus is the only copy kept.
		/// </summary>
		public void DeserializeBiasParamsContainer()
		{
			baseStatus = ( ParamsContainer.DeserializeParamsContainer( base_params_json ) ).GetStatusInfo();
			
			base_params_json = null;
		}
		
		public void DeserializeBiasResistContainer()
		{
			// Same pattern as the params method, for base_regist_json into baseResist.
			baseResist = ( ResistContainer.DeserializeResistContainer( base_regist_json ) ).GetResistInfo();
			
			base_regist_json = null;
		}
    }
	

	/// <summary>
	/// インターフェイス.
	/// 通信の結果を受け取りたいクラスはこのインターフェイスを継承させる
	/// </summary>
	public interface IMessageHandler : IMessageHandlerBase
	{
		/// <summary>
		/// 結果受け取り関数
		/// </summary>
		/// <param name="rivalListResult">ライバルのリスト情報</param>
		void IGetRivalListSucceeded(RivalListResult rivalListResult);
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
		IGetRivalListSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};

	/// <summary>
	/// GetRivalList (0) is the only mode; CoMain casts Mode to this enum and runs the request only
	/// for this value.
	/// </summary>
	public enum eMode
	{
		GetRivalList = 0,
	};

	//-----------------------------
	// Req
	public string Req_MissionId { get; set; }
	public uint Req_DollPid { get; set; }
	public int Req_RivalType { get; set; }
	public int Req_Ratio { get; set; }
	public int Req_GroupId { get; set; }

	//-----------------------------
	// Res
	RivalListResult Res_RivalList { get; set; }

    /// <summary>
    /// Coroutineメイン処理
    /// </summary>
    /// <returns>Coroutine IEnumerator</returns>
    protected override IEnumerator CoMain()
	{
		switch ((eMode)this.Mode) {
		case eMode.GetRivalList:
		{
			// API RESPONCE WAITING ENABLED
			this.ResWait = true;
			// ResSuccess is cleared before the request, so a success left over from an earlier run
			// cannot let CoMain send the success message after a failed one.
			this.ResSuccess = false;
						
			//---------------------------------
			// Web 通信
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod (this._RivalList_DelegateWithData);

			// All five parameters are sent whatever their values, with no empty check, unlike
			// rival_id in GetRivalData.
			APIPacket.SetParam( "mission_id", this.Req_MissionId );
			APIPacket.SetParam( "doll_pid", this.Req_DollPid );
			APIPacket.SetParam( "rival_type", this.Req_RivalType );
			APIPacket.SetParam( "ratio", this.Req_Ratio );
			APIPacket.SetParam( "group_id", this.Req_GroupId );
			
			APIPacket.post<ServerAccess.Result>( eApiInfo.GetRivalList );
			
			// WAIT UNTIL API RESPONCE ARRIVED
			while( ResWait ) yield return genDefaultApiResponceWaitObject();
			// SHOW ERROR MESSAGE IF API FAILED
			if( !ResSuccess ) yield break;
			//---------------------------------

			break;
		}
		}  // switch( Mode )
		
		this.gameObject.SendMessage( eMessageHandler.IGetRivalListSucceeded.ToString(), this.Res_RivalList, SendMessageOptions.DontRequireReceiver );
		yield break;
	}

	void _RivalList_DelegateWithData(eApiResultCode result_code, string result_data)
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
				RivalListResult result	= null;
				
				// Example: a body of "[]" or "" skips parsing and becomes a new RivalListResult
				// with null arrays, which still counts as success; any other body must parse, or
				// it is reported as CommResponseDecodeFailed.
				if ( result_data!=string.Empty && result_data!="[]" ) {
					try
					{
						result	= JsonMapper.ToObject<RivalListResult>( result_data );
					}
					catch( System.Exception e )
					{
						UnityEngine.Debug.LogException(e) ;						
						UnityEngine.Debug.LogError("Data parse error in RivalListResult");
					}
					
					if (null == result) {
						APIPacket.currentResultDump();
						this.gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver);
						break;
					}
						
                    // Any of the three arrays may be absent from the body; a missing array is
                    // treated as empty.
                    foreach ( PublicUserData pud in result.RivalPublicUserData ?? new PublicUserData[0] )
                    {
                        pud.DeserializePublicUserDataContainer();
                    }
						
                    foreach ( UserDollSnapshot uds in result.RivalUserMaxSnapshot ?? new UserDollSnapshot[0] ) 
                    {
                        uds.DeserializeAllContainer();                              
                    }
                    
                    // Every NPC in the array runs the params step before the resist step.
                    foreach ( NPCResult npc in result.NPC ?? new NPCResult[0] )
                    {
                        npc.DeserializeBiasParamsContainer();
                        npc.DeserializeBiasResistContainer();
					}
				}
				else {
					result	= new RivalListResult();
				}
				// Both the parsed result and the empty result reach this assignment; the
				// decode-failure break above is the only Success path that skips it.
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
};
