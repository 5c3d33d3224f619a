/*
 * Posts an album slot number to the SetAlbumDollSnapshot API and uses no response data. CoMain
 * resets ResWait and ResSuccess, posts the slot and waits. The delegate marks success or sends a
 * continue, cancel or fatal message, and clears ResWait. The success message carries no arguments,
 * so receivers must get the slot from their own state.
 */
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using UnityEngine;

public class SetAlbumDollSnapshot : ApiModuleBase
{
	/// <summary>
	/// インターフェイス.
	/// 通信の結果を受け取りたいクラスはこのインターフェイスを継承させる
	/// </summary>
	public interface IMessageHandler : IMessageHandlerBase
	{
		/// <summary>
		/// 結果受け取り関数
		/// </summary>
		void ISetAlbumDollSnapshotSucceeded();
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
		ISetAlbumDollSnapshotSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};

	public enum eMode
	{
		SetAlbumDollSnapshot = 0,
	};

	//-----------------------------
	// Req
	public uint Req_SlotNo{ get; set; }

    //-----------------------------
	// Res

    /// <summary>
    /// Coroutineメイン処理
    /// </summary>
    /// <returns>Coroutine IEnumerator</returns>
    protected override IEnumerator CoMain()
	{
		switch ((eMode)this.Mode) {
		case 0:
			{
                // API RESPONCE WAITING ENABLED
                this.ResWait = true;
                // Because ResSuccess is cleared here, only a Success code in this run lets CoMain
                // reach the success message.
                this.ResSuccess = false;

                //---------------------------------
                // Web 通信
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod(this._SetAlbumDollSnapshot_DelegateWithData);
                // Req_SlotNo is a uint, so the value sent as "slot" cannot be negative.
                APIPacket.SetParam("slot", this.Req_SlotNo );
                APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.SetAlbumDollSnapshot);

                // WAIT UNTIL API RESPONCE ARRIVED
                while (ResWait) yield return genDefaultApiResponceWaitObject();
                // SHOW ERROR MESSAGE IF API FAILED
                if (!ResSuccess) yield break;
                //---------------------------------

                break;
            }
		}  // switch( Mode )

        this.gameObject.SendMessage( eMessageHandler.ISetAlbumDollSnapshotSucceeded.ToString(), SendMessageOptions.DontRequireReceiver );

		yield break;
	}

	/// <summary>
	/// アルバム登録結果受け取り
	/// </summary>
	/// <param name="result_code">結果コード</param>
	/// <param name="result_data">戻りJSON文字列</param>
	void _SetAlbumDollSnapshot_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		// Every case breaks out of the switch, so ResWait is cleared for all codes; only Success
		// sets ResSuccess.
		switch( result_code )
		{
				/*-----------------------------------------
				    逐次投入したりしない
				  -----------------------------------------*/
			case eApiResultCode.DbReadFailed:
			// DbReadFailed, DbWriteFailed and TsmTransactionResultUnknown all send the continue
			// message with the current Mode.
			case eApiResultCode.DbWriteFailed:
			case eApiResultCode.TsmTransactionResultUnknown:
			{
				// 通信途中でエラーが発生した状態
				// サーバー側ではないエラーの場合はこれになるので、中断した動作の再開を行う
				this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver );
						
				break;
			}
			
			/*-----------------------------------------
				キャンセル
			  -----------------------------------------*/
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
				ResSuccess = true;
				break;
			}
			
			/*-----------------------------------------
				不明
			  -----------------------------------------*/
			default:
			{
				// Codes not listed above call currentResultDump first; the fatal message then
				// passes the received code.
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
				break;
			}
		}

		// API RESPONCE WAITING DISABLED
		this.ResWait = false;
	}
}
