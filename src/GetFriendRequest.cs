/*
 * Requests a login bonus of the type in Req_Type and, on success, sends the parsed result to
 * listeners on the same GameObject. CoMain resets the APIPacket, registers
 * _LoginBonus_DelegateWithData as its callback, posts, and yields until that callback clears
 * ResWait. ResSuccess is set only by the callback and decides whether the success message goes
 * out. Every outcome is reported through SendMessage using names from eMessageHandler, so a
 * receiver's method names must match those enum names exactly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// ログインボーナスを取得するAPI
/// </summary>
public class GetFriendRequest : ApiModule_CheckTimeSpan
{
	/// <summary>
	/// 受け取りボーナス種類
	/// </summary>
	public enum eMode
	{
		GetLoginBonus = 0,	///< ログイン時
	}

    #region リクエストパラメータ

	/// <summary>
	/// 受け取りボーナス種類
	/// </summary>
	public uint Req_Type{ get; set;}

    #endregion

    #region レスポンスパラメータ

	/// <summary>
	/// ログインボーナスの結果
	/// </summary>
	private LoginBonusInfo Res_LoginBonusInfo
    { get; set; }

	#endregion

	#region メソッドハンドラ定義
	public interface IMessageHandler:ApiModuleBase.IMessageHandlerBase
	{
	    void ILoginBonusSucceeded();
        void IHasNeedContinueCode(GetFriendRequest.eMode current_mode);
	}
	#endregion

	#region 内部実装
	private enum eMessageHandler
	{
	    ILoginBonusSucceeded = 0,
        IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

    /// <summary>
	/// 通信完了から、クールタイムを判定する時間の長さ
	/// </summary>
	protected override double CheckSpanSec { get { return 300.0; } } // 5 min

	/// <summary>
	/// メイン処理実装部
	/// </summary>
	protected override IEnumerator CoMain()
    {
        //------------------------------------------------
        // モードごとに、処理を分ける
        //------------------------------------------------
        switch( (GetFriendRequest.eMode)Mode )
        {
            //------------------------------------------------
            // ログインボーナスを受け取る
            //------------------------------------------------
			case GetFriendRequest.eMode.GetLoginBonus:
				{
					// ResWait must be raised before posting because the callback lowers it.
					// ResSuccess is reset so that a success from an earlier run does not count for
					// this one.
					ResWait = true;
					ResSuccess = false;
					// The packet is cleared and re-initialised before its delegate and parameters
					// are set, so nothing from a previous request is carried into this one.
					APIPacket.ClearPacket();
					APIPacket.InitPacket();
					APIPacket.Delegate = _LoginBonus_DelegateWithData;
					APIPacket.SetParam( "type", Req_Type );
					APIPacket.post<ServerAccess.Result>( eApiInfo.GetLoginBonus );

					// The loop keeps yielding the default wait object until the callback sets
					// ResWait to false.
					while (ResWait)
					{ yield return genDefaultApiResponceWaitObject(); }
					// On every failure path the callback has already sent its own message, so the
					// coroutine stops without sending the success message.
					if (!ResSuccess) { yield break; }
				}
				break;
        }

        //------------------------------------------------
        // 成功
        //------------------------------------------------
        gameObject.SendMessage( eMessageHandler.ILoginBonusSucceeded.ToString(), Res_LoginBonusInfo, SendMessageOptions.DontRequireReceiver );
		yield break;
	}

	/// <summary>
	/// APIの実行結果に応じた処理を行います。
	/// </summary>
	private void _LoginBonus_DelegateWithData( eApiResultCode result_code, string result_data )
	{
        // TsmTransactionResultUnknown, DbReadFailed and DbWriteFailed all raise
        // IHasNeedContinueCode with the current mode. A user cancel raises IHasComCanceledByUser.
        // Any code not listed dumps the result and raises IHasFatalErrorCode with the raw code.
        switch( result_code )
		{
		default:                            { APIPacket.currentResultDump(); gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.TsmTransactionResultUnknown:
		case eApiResultCode.DbReadFailed:
        case eApiResultCode.DbWriteFailed:      { gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver ); } break;
        case eApiResultCode.CommConnectionCanceledByUser: { gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.Success:
			{
				//------------------------------------------------
				// 文字列をパースして、ゲームオブジェクトを生成する
				//------------------------------------------------
				LoginBonusInfo result = null;
				try
				{
					// A parse exception is caught and logged here, so result stays null and falls
					// through to the check below.
					result = LitJson.JsonMapper.ToObject<LoginBonusInfo>( result_data );
				}
				catch( System.Exception e )
				{
					Debug.LogException( e );
					Debug.LogError( "Data parse error in LoginBonusPrize" );
				}

                // A null result, whether thrown or parsed as null, is reported as
                // CommResponseDecodeFailed. The break leaves ResSuccess false.
                if( result == null )
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver );
                    break;
                }

                Res_LoginBonusInfo = result;
                // The key is stored only after a successful parse, and it is the bonus type as
                // text, so type 0 gives "0".
                UpdateKeepUpKey(Req_Type.ToString());
                ResSuccess = true;
			} break;
		}

		// Cleared on every path, including errors, because CoMain's wait loop depends on it.
		ResWait = false;
	}

	/// <summary>
	/// ログインボーナスの結果
	/// </summary>
	[Serializable]
	public class LoginBonusInfo
	{
        /// <summary>
        /// LitJson fills these fields by name, so each field name must match its key in the
        /// response JSON.
        /// </summary>
        public uint bonusId;
        public uint sheetId;
		public uint stamp;
        public LoginBonusPrize[] bonus_prize_list;
        public uint now_stamp_number;
        public uint next_stamp_number;

		public void Print()
		{
            Debug.Log("bonusId:"+bonusId+" sheetId:"+sheetId+" stamp:"+stamp+" now_stamp_number:"+now_stamp_number+" next_stamp_number:"+next_stamp_number);
		}
	}

	/// <summary>
	/// ログインボーナスの結果
	/// </summary>
	[Serializable]
	public class LoginBonusPrize
	{
        /// <summary>
        /// itemType is mapped by LitJson onto eItemType, so the response value has to fit that
        /// enum.
        /// </summary>
        public uint stamp;
        public eItemType itemType;
        public string itemId;
        public uint count;

        public void Print()
        {
            Debug.Log("stamp:" + stamp + " itemType:" + itemType + " itemId:" + itemId + " count:" + count);
        }
	}
}
