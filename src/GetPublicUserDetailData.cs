/*
 * Fetches public details and doll snapshots for a set of users, given either as game-user IDs or
 * as user IDs, with an optional ranking name. CoMain builds and posts the request and waits on
 * ResWait. The callback parses the reply into Res_UserDetailData, expands each entry's containers,
 * and stores them in the friend or helper tables chosen by UserType. Users of type Other are
 * parsed but not stored. A SnsDataNotFound reply is parsed and stored the same way but reported
 * through ISnsDataNotFound; ResSuccess stays false for it, so no success message follows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// パブリックのユーザーデータを取得するAPI
/// </summary>
public class GetPublicUserDetailData : ApiModuleBase
{
    /// <summary>
    /// 取得ユーザー種別
    /// </summary>
    public enum eUserType
    {
        /// <summary>
        /// Friend selects the friend tables, and Helper selects the helper tables. Other is not
        /// stored at all.
        /// </summary>
        Friend = 0,     ///< フレンド
        Helper,         ///< ヘルパー
        Other,          ///< その他
    }

    #region リクエストパラメータ
    /// <summary>
    /// GameUserImageからGameUserIdを取得したものを入れてください
    /// </summary>
    public string[] Req_GameUserIds { get; set; }
            
    /// <summary>
    /// GameUserImageからUserIdを取得したものを入れてください
    /// </summary>
    public string[] Req_UserIds { get; set; }
    
    /// <summary>
    /// ランキングについてきた値
    /// </summary>
    public string Req_RankingId { get; set; }
    #endregion

	#region レスポンスパラメータ
	/// <summary>
	/// ユーザーリストの取得結果
	/// </summary>
	public GetPublicUserDetailDataInfo Res_UserDetailData
	{ get; set; }
    #endregion

    #region メソッドハンドラ定義
    public interface IMessageHandler:ApiModuleBase.IMessageHandlerBase
    {
        void IGetPublicUserDetailDataSucceeded( GetPublicUserDetailData.GetPublicUserDetailDataInfo user_result );
        void ISnsDataNotFound();
        void IUserIdNotfound();
        void IInvalidParam();
        void IHasNeedContinueCode(GetPublicUserDetailData.eMode current_mode);
    }
    #endregion

    #region 内部実装
    private enum eMessageHandler
    {
        IGetPublicUserDetailDataSucceeded = 0,
        ISnsDataNotFound,
        IUserIdNotfound,
        IInvalidParam,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    #endregion
    
    /// <summary>
	/// 使用モード
	/// </summary>
	public enum eMode
	{
		GetPublicUserDetailData = 0,	///< ユーザー詳細データ取得
	}

    /// <summary>
	/// データ種別
	/// </summary>
	public eUserType UserType
    { get; set; }

    /// <summary>
    /// メイン処理実装部
    /// </summary>
    protected override IEnumerator CoMain()
    {
        //------------------------------------------------
        // モードごとに、処理を分ける
        //------------------------------------------------
        switch( (GetPublicUserDetailData.eMode)Mode )
        {
            //------------------------------------------------
            // ユーザー詳細データを取得する
            //------------------------------------------------
			case GetPublicUserDetailData.eMode.GetPublicUserDetailData:
				{
					ResWait = true;
					ResSuccess = false;
					APIPacket.ClearPacket();
					APIPacket.InitPacket();
					APIPacket.Delegate = _GetPublicUserDetailData_DelegateWithData;

                    // Game-user IDs take precedence, so when both arrays are set only gameuser_ids
                    // is sent. When neither is set, no ID list goes out.
                    if (Req_GameUserIds != null)
                        APIPacket.SetParamList("gameuser_ids", Req_GameUserIds);
                    else if (Req_UserIds != null)
                        APIPacket.SetParamList("user_ids", Req_UserIds);

                    // Both null and "" leave ranking_name out of the request.
                    if(!string.IsNullOrEmpty(Req_RankingId))
                        APIPacket.SetParam("ranking_name", Req_RankingId);
                    
					APIPacket.post<ServerAccess.Result>( eApiInfo.GetPublicUserDetailData );

					while (ResWait)
					{ yield return genDefaultApiResponceWaitObject(); }
					// On failure the callback has already sent its own message, so the coroutine
					// just ends.
					if (!ResSuccess) { yield break; }
				}
				break;
        }

        //------------------------------------------------
        // 成功
        //------------------------------------------------
        gameObject.SendMessage( eMessageHandler.IGetPublicUserDetailDataSucceeded.ToString(), Res_UserDetailData, SendMessageOptions.DontRequireReceiver );
		yield break;
	}

	/// <summary>
	/// APIの実行結果に応じた処理を行います。
	/// </summary>
	private void _GetPublicUserDetailData_DelegateWithData( eApiResultCode result_code, string result_data )
	{
		// The tables are chosen before the result code is checked. Any UserType other than Friend,
		// including Helper and Other, selects public_helper_data and helper_user_doll_snapshot.
		eIDBD puserId = (eUserType.Friend.Equals(UserType))? eIDBD.public_friend_data : eIDBD.public_helper_data;
		eIDBD usnapshotId = (eUserType.Friend.Equals(UserType))? eIDBD.friend_user_doll_snapshot : eIDBD.helper_user_doll_snapshot;

        switch( result_code )
		{
		default:                            { APIPacket.currentResultDump(); gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.TsmTransactionResultUnknown:
		case eApiResultCode.DbReadFailed:
        case eApiResultCode.DbWriteFailed:      { gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver ); } break;
        case eApiResultCode.CommConnectionCanceledByUser: { gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.Success:
			{
				try
				{
                    // The raw response text is logged on every success before parsing.
                    Debug.Log("GetPublicUserDetailDataInfo --- "+ result_data);
					Res_UserDetailData = LitJson.JsonMapper.ToObject<GetPublicUserDetailDataInfo>( result_data );
				}
				catch( System.Exception e )
				{
					Debug.LogException( e );
					Debug.LogError( "Data parse error in GetPublicUserDetailDataInfo" );
				}

                // A null result is reported as CommResponseDecodeFailed and leaves ResSuccess
                // false.
                if( Res_UserDetailData == null )
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver );
                    break;
                }

                // Both arrays are expanded before any storing, so the tables receive the expanded
                // objects.
                foreach (PublicUserData data in Res_UserDetailData.PublicUserData)
                {
                    if (data == null)
                        continue;

                    data.DeserializePublicUserDataContainer();
                }

                foreach (UserDollSnapshot data in Res_UserDetailData.UserDollSnapshot)
                {
                    if (data == null)
                        continue;

                    data.DeserializeAllContainer();
                }

				// For Other, the parsed data is only kept in Res_UserDetailData and sent with the
				// success message; no table is touched.
				if(eUserType.Other.Equals(UserType))
				{
					ResSuccess = true;
					break;
				}

				//------------------------------------------------
				// DatabaseListの更新
				//------------------------------------------------
				PublicUserDataList publicList = SingletonBehaviour<IDBManager>.Instance[puserId] as PublicUserDataList;
				// Each array is wrapped in a new list, and true is always passed as the second
				// argument here.
				publicList.applyData(new List<PublicUserData>(Res_UserDetailData.PublicUserData), true);

				UserDollSnapshotList userDollSnapshotList = SingletonBehaviour<IDBManager>.Instance[usnapshotId] as UserDollSnapshotList;
				userDollSnapshotList.applyData(new List<UserDollSnapshot>(Res_UserDetailData.UserDollSnapshot), true);

				ResSuccess = true;
			} break;

        // This reply still carries user data, so it goes through the same parse, expansion and
        // decode-failure check as Success.
        case eApiResultCode.SnsDataNotFound:
            {
                try
                {
                    Res_UserDetailData = LitJson.JsonMapper.ToObject<GetPublicUserDetailDataInfo>(result_data);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in GetPublicUserDetailDataInfo");
                }

                if (Res_UserDetailData == null)
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver);
                    break;
                }

                foreach (PublicUserData data in Res_UserDetailData.PublicUserData)
                {
                    if (data == null)
                        continue;

                    data.DeserializePublicUserDataContainer();
                }

                foreach (UserDollSnapshot data in Res_UserDetailData.UserDollSnapshot)
                {
                    if (data == null)
                        continue;

                    data.DeserializeAllContainer();
                }

				// As in the success path, Friend and Helper store into the tables chosen above,
				// while Other stores nothing.
				if( !eUserType.Other.Equals(UserType))
				{
					//------------------------------------------------
					// DatabaseListの更新
					//------------------------------------------------
					PublicUserDataList publicList = SingletonBehaviour<IDBManager>.Instance[puserId] as PublicUserDataList;
					publicList.applyData(new List<PublicUserData>(Res_UserDetailData.PublicUserData), true);

					UserDollSnapshotList userDollSnapshotList = SingletonBehaviour<IDBManager>.Instance[usnapshotId] as UserDollSnapshotList;
					userDollSnapshotList.applyData(new List<UserDollSnapshot>(Res_UserDetailData.UserDollSnapshot), true);
				}

                // The message carries no data, so a listener has to read Res_UserDetailData
                // itself. ResSuccess is not set, so CoMain sends no success message afterwards.
                gameObject.SendMessage(eMessageHandler.ISnsDataNotFound.ToString(), SendMessageOptions.DontRequireReceiver);
            } break;
		// An unknown user ID and a response in an illegal format are both reported through
		// IUserIdNotfound.
		case eApiResultCode.UserIdNotfound:
        case eApiResultCode.CommResponseIllegalFormat:
        {
            gameObject.SendMessage(eMessageHandler.IUserIdNotfound.ToString(), SendMessageOptions.DontRequireReceiver);
        } break;
        case eApiResultCode.InvalidParam:
        {
            // Reported without the code, unlike the fatal path.
            gameObject.SendMessage(eMessageHandler.IInvalidParam.ToString(), SendMessageOptions.DontRequireReceiver);
        } break;
		}

		// Always cleared, so the wait loop in CoMain ends for every result code.
		ResWait = false;
	}

	/// <summary>
	/// GetPublicUserDetailDataの結果
	/// </summary>
	[Serializable]
	public class GetPublicUserDetailDataInfo
	{
		/// <summary>
		/// The field names must match the JSON keys exactly for LitJson to fill them.
		/// </summary>
		public PublicUserData[] PublicUserData;
		public UserDollSnapshot[] UserDollSnapshot;
	}
}
